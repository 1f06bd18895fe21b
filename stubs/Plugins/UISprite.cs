// Stand-in for the UI add-on: an atlas sprite widget, named by sprite.
public class UISprite : UIWidget
{
	public string spriteName;
	public float fillAmount = 1f;
}
