// NGUI stand-in: UIWidget, the base of labels and sprites (what is drawn is not rebuilt; the state is kept).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;
	public int width = 100;
	int mHeight = 100;

	public virtual int height { get { return mHeight; } set { mHeight = value; } }
	public float alpha { get { return color.a; } set { Color c = color; c.a = value; color = c; } }

	public void MarkAsChanged() { }
}
