// Stand-in for the UI toolkit's UIAtlas: the sprite sheet a sprite draws from (nothing is drawn here).
using UnityEngine;

public class UIAtlas : MonoBehaviour {
}
