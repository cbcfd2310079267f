/*
 * Switches the shop among the coins, vinyls and music panels, showing one panel and swapping the
 * header sprite to match. Enabling the shop always returns it to the coins view. The vinyls and
 * music views also become the ScrollRect's content, and the coins view leaves the content as it
 * was.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopController : MonoBehaviour {
	public Image shopMenu_Img;
	public RectTransform rtCoins;
	public RectTransform rtVinyls;
	public RectTransform rtMusics;
	/// <summary>
	/// Taken from this GameObject in Awake, so the ScrollRect must sit on the same object.
	/// </summary>
	ScrollRect sr;
	public Sprite coinsMenu_Sprite;
	public Sprite vinylsMenu_Sprite;
	public Sprite musicsMenu_Sprite;
	Vector2 VinylsStartPos;
	void Awake () {
		sr = GetComponent<ScrollRect>();
		// Restored by each selectVinylsView call so the vinyl list reopens at its starting scroll
		// position.
		VinylsStartPos = rtVinyls.anchoredPosition;
	}

	void OnEnable () {
		selectCoinsView();
	}

	public void selectCoinsView () {
		rtCoins.gameObject.SetActive(true);
		rtVinyls.gameObject.SetActive(false);
		rtMusics.gameObject.SetActive(false);
		shopMenu_Img.sprite = coinsMenu_Sprite;
	}

	public void selectVinylsView () {
		rtVinyls.anchoredPosition = VinylsStartPos;
		rtCoins.gameObject.SetActive(false);
		rtVinyls.gameObject.SetActive(true);
		rtMusics.gameObject.SetActive(false);
		// The ScrollRect scrolls only the panel assigned here.
		sr.content = rtVinyls;
		shopMenu_Img.sprite = vinylsMenu_Sprite;
	}

	public void selectMusicsView () {
		rtCoins.gameObject.SetActive(false);
		rtVinyls.gameObject.SetActive(false);
		rtMusics.gameObject.SetActive(true);
		sr.content = rtMusics;
		shopMenu_Img.sprite = musicsMenu_Sprite;		
	}
}
