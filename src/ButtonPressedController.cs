/*
 * Makes a UI button's label look pressed by lowering it by diffY while the pointer is down, then
 * returns it to the anchored position Start recorded when the pointer lifts.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonPressedController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	public Text buttonTxt;
	private float initPosY;
	private float initPosX;
	private bool ispressed;
	public float diffY;

	void Start () {
		initPosY = buttonTxt.rectTransform.anchoredPosition.y;
		initPosX = buttonTxt.rectTransform.anchoredPosition.x;
	}

	public void OnPointerDown (PointerEventData eventData) {
		ispressed = true;
		// When the IS_LIKED preference is set, the pressed label also moves to x = 0, and release
		// restores the saved x.
		if (PlayerPrefsElite.GetBoolean ("IS_LIKED")) {
			buttonTxt.rectTransform.anchoredPosition = new UnityEngine.Vector2(0f, initPosY - diffY);
		} else {
			buttonTxt.rectTransform.anchoredPosition = new UnityEngine.Vector2(initPosX, initPosY - diffY);
		}
	}

	public void OnPointerUp (PointerEventData eventData) {
		ispressed = false;
		buttonTxt.rectTransform.anchoredPosition = new UnityEngine.Vector2(initPosX, initPosY);
	}
}
