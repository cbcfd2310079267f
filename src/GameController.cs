using UnityEngine;

/// <summary>
/// Behaviour-free component; its prefab is what GameManager instantiates as the round's wave
/// holder.
/// </summary>
public class GameController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
