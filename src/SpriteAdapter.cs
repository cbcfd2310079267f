using UnityEngine;

/// <summary>
/// Class permettant d'adapter automatiquement un sprite à sa taille d'origine à la taille de l'écran du GameObject sur lequel se trouve le script.
/// </summary>
public class SpriteAdapter : MonoBehaviour {
	void Start () {
		ResizeSpriteToScreen();
	}

	/// <summary>
	/// Stretches the sprite to fill the orthographic camera view, ignoring its aspect ratio.
	/// </summary>
	public void ResizeSpriteToScreen() {
		var sr = GetComponent<SpriteRenderer>();
		if (sr == null) return;
		// Scale is reset first, although the size is read from the sprite bounds, which do not
		// change with scale.
		transform.localScale = new Vector3(1, 1, 1);
		var width = sr.sprite.bounds.size.x;
		var height = sr.sprite.bounds.size.y;	
		double worldScreenHeight = Camera.main.orthographicSize * 2.0d;
		// An orthographic size of 5 on a 1920x1080 portrait screen gives a world view of 10 high
		// and 5.625 wide.
		double worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;
		transform.localScale = new Vector3((float)worldScreenWidth / width, (float)worldScreenHeight / height, 0);
	}
}
