// Stand-in for the UI toolkit's UISprite: keeps the name of the atlas sprite it shows.
using UnityEngine;

public class UISprite : UIBasicSprite {
	public string spriteName;
}
