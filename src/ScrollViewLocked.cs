using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Class permettant que le content (pas le viewport) au script de ne pas bouger où que ce soit
/// </summary>
public class ScrollViewLocked : MonoBehaviour {
	/// <summary>
	/// Stops momentum first, then disables the ScrollRect so the content stays put.
	/// </summary>
	void Start () {
		var sr = this.gameObject.GetComponentInParent<ScrollRect>();
		sr.StopMovement();
		sr.enabled = false;
	}
	void Update () {		
	}
}
