// Stand-in of NGUI's widgets (UIWidget, UILabel, UISprite) and UIAtlas: they keep what is set on them, draw nothing.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
	public int depth { get; set; }
}

public class UILabel : UIWidget
{
	public string text { get; set; } = "";
}

public class UISprite : UIWidget
{
	public UIAtlas atlas { get; set; }
	public string spriteName { get; set; }
}

public class UIAtlas : MonoBehaviour
{
}
