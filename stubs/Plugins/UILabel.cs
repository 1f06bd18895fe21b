// Stand-in for the UI add-on: a text widget.
public class UILabel : UIWidget
{
	public string text = "";
	public int fontSize = 16;
}
