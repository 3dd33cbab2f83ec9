// NGUI stand-in: UILabel (its height follows the text: lines × fontSize, as a label that resizes its height).
public class UILabel : UIWidget
{
	public string text = "";
	public int fontSize = 16;

	public override int height { get { return (text ?? "").Split('\n').Length * fontSize; } }
}
