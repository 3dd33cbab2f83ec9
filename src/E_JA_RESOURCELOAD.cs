/// <summary>
/// Prefab groups JAPrefabMng loads from; E_X loads from Resources "Prefabs/X/".
/// </summary>
public enum E_JA_RESOURCELOAD {
	E_JIAN
}
