// Anti-Cheat Toolkit stand-in: ObscuredString, a string whose characters are kept XOR-encoded with a per-instance random key.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public class ObscuredString
	{
		readonly char key;
		readonly char[] hidden;

		ObscuredString(string value)
		{
			key = (char)Random.Shared.Next(1, char.MaxValue);
			hidden = value.ToCharArray();
			for (int i = 0; i < hidden.Length; i++) hidden[i] ^= key;
		}

		public static implicit operator ObscuredString(string value) { return value == null ? null : new ObscuredString(value); }
		public static implicit operator string(ObscuredString value)
		{
			if ((object)value == null) return null;
			char[] plain = (char[])value.hidden.Clone();
			for (int i = 0; i < plain.Length; i++) plain[i] ^= value.key;
			return new string(plain);
		}
		public static bool operator ==(ObscuredString a, ObscuredString b) { return (string)a == (string)b; }
		public static bool operator !=(ObscuredString a, ObscuredString b) { return (string)a != (string)b; }

		public override string ToString() { return this; }
		public override bool Equals(object obj) { return obj is ObscuredString && this == (ObscuredString)obj; }
		public override int GetHashCode() { return ((string)this).GetHashCode(); }
	}
}
