// Anti-Cheat Toolkit stand-in: ObscuredFloat, a float whose bits are kept XOR-encoded with a per-instance random key.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredFloat : IEquatable<ObscuredFloat>
	{
		int key, hidden;

		ObscuredFloat(float value) { key = Random.Shared.Next(); hidden = BitConverter.SingleToInt32Bits(value) ^ key; }

		public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat(value); }
		/// <summary>
		/// Unlike the toolkit's ObscuredFloat, decoding here never checks for tampering or alerts
		/// its cheating detector.
		/// </summary>
		public static implicit operator float(ObscuredFloat value) { return BitConverter.Int32BitsToSingle(value.hidden ^ value.key); }
		public static ObscuredFloat operator ++(ObscuredFloat value) { return value + 1f; }
		public static ObscuredFloat operator --(ObscuredFloat value) { return value - 1f; }

		public override string ToString() { return ((float)this).ToString(); }
		public string ToString(string format) { return ((float)this).ToString(format); }
		public bool Equals(ObscuredFloat other) { return ((float)this).Equals((float)other); }
		public override bool Equals(object obj) { return obj is ObscuredFloat && Equals((ObscuredFloat)obj); }
		public override int GetHashCode() { return ((float)this).GetHashCode(); }
	}
}
