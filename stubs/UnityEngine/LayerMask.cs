// Unity engine stand-in: LayerMask.
namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity's, this has no NameToLayer, LayerToName or GetMask.
	/// </summary>
	public struct LayerMask
	{
		public int value;

		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	}
}
