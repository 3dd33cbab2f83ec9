using UnityEngine;

/// <summary>
/// The language numbers stored in shooterRoot.LanguageCode (an ObscuredInt, so these are ints).
/// </summary>
public static class LanguageCode
{
	public const int Korean = 0;
	public const int English = 1;
	public const int Japaness = 2;
	public const int Russian = 3;
	public const int ChineseK = 4;
	public const int ChineseB = 5;
}
