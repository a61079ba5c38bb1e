/*
 * Each time the object is enabled, its UISprite is set to a manhole image for the current game
 * country, with a generic image for countries not listed.
 */
using UnityEngine;

public class Manhole : MonoBehaviour {
	UISprite sprite;

	public Manhole () {
	}

	void Awake() {
		// Awake runs before OnEnable, so the sprite is cached before its first use.
		sprite = GetComponent<UISprite>();
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnEnable() {
		switch (GameManager.gameCountry) {
		case GameCountry.China:
			sprite.spriteName = "manhole_001_china";
			break;

		case GameCountry.Korea:
			sprite.spriteName = "manhole_001_korea";
			break;
			
		case GameCountry.Japan:
			sprite.spriteName = "manhole_001_japan";
			break;

		case GameCountry.Egypt:
			sprite.spriteName = "manhole_001_egypt";
			break;
			
		default:
			sprite.spriteName = "manhole_001";
			break;
		}
		// Resizes the sprite to fit the newly chosen image.
		sprite.MakePixelPerfect();	
	}
}
