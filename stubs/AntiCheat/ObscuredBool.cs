// Anti-Cheat Toolkit stand-in: ObscuredBool, a bool kept XOR-encoded with a per-instance random key.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredBool : IEquatable<ObscuredBool>
	{
		int key, hidden;

		ObscuredBool(bool value) { key = Random.Shared.Next(); hidden = (value ? 1 : 0) ^ key; }

		public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }
		/// <summary>
		/// Unlike the toolkit's ObscuredBool, reading never checks with its cheating detector here.
		/// </summary>
		public static implicit operator bool(ObscuredBool value) { return (value.hidden ^ value.key) != 0; }

		public override string ToString() { return ((bool)this).ToString(); }
		public bool Equals(ObscuredBool other) { return (bool)this == (bool)other; }
		public override bool Equals(object obj) { return obj is ObscuredBool && Equals((ObscuredBool)obj); }
		public override int GetHashCode() { return ((bool)this).GetHashCode(); }
	}
}
