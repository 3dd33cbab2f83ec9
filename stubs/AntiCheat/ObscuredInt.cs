// Anti-Cheat Toolkit stand-in: ObscuredInt, an int kept XOR-encoded with a per-instance random key.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredInt : IEquatable<ObscuredInt>, IFormattable
	{
		int key, hidden;

		ObscuredInt(int value) { key = Random.Shared.Next(); hidden = value ^ key; }

		public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
		/// <summary>
		/// Unlike the toolkit's ObscuredInt, decoding here never checks for tampering or alerts its
		/// cheating detector.
		/// </summary>
		public static implicit operator int(ObscuredInt value) { return value.hidden ^ value.key; }
		public static ObscuredInt operator ++(ObscuredInt value) { return value + 1; }
		public static ObscuredInt operator --(ObscuredInt value) { return value - 1; }

		public override string ToString() { return ((int)this).ToString(); }
		public string ToString(string format) { return ((int)this).ToString(format); }
		public string ToString(string format, IFormatProvider provider) { return ((int)this).ToString(format, provider); }
		public bool Equals(ObscuredInt other) { return (int)this == (int)other; }
		public override bool Equals(object obj) { return obj is ObscuredInt && Equals((ObscuredInt)obj); }
		public override int GetHashCode() { return ((int)this).GetHashCode(); }
	}
}
