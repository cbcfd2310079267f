/*
 * Moves a spawned power-up and schedules its removal. Awake stores the position in direction and
 * adds a trigger collider through Invoke. Update drifts the object by direction while time is
 * under animLiveTime and destroys it once lifeTime passes. DestroyAfterAnim and GoToSlot restart
 * the timer, point it upward, disable the collider and schedule destruction.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerUpController : MonoBehaviour {

	BoxCollider2D boxCollider;
	public Vector3 direction;
	public AnimationCurve speedCurve;
	public float speed;
	float time;
	public float lifeTime;
	public float animLiveTime;
	bool isInSlot;
	Vector3 slotPosition;
	#region AwakeAndUpdate

	public void Awake () {
		// Because direction starts equal to the position, Update does not move the object until
		// direction changes or the object moves.
		direction = this.transform.position;
		Invoke("ActiveMyCollider" , 0);
	}
	public void Update () {
		time += Time.deltaTime;
		if (direction != this.transform.position && time < animLiveTime) {
			// Each frame covers a fraction of the way to position + direction, scaled by the curve
			// at the current time, speed and frame time.
			this.transform.position = Vector3.Lerp(this.transform.position, this.transform.position + direction, speedCurve.Evaluate(time) * speed * Time.deltaTime );
		}
		if(time >= lifeTime && isInSlot != true){
			Destroy(this.gameObject , 0);
		}	
	}
	#endregion
	#region Functions
	/// <summary>
	/// Needs ActiveMyCollider to have run, since boxCollider is assigned there. A _life under 5
	/// plays the upward drift for animLiveTime before destruction; 5 or more destroys the object
	/// immediately.
	/// </summary>
	public void DestroyAfterAnim (int _life) {
		time = 0;
		direction = Vector3.up;
		boxCollider.enabled = false;
		if(_life < 5){
			Destroy(this.gameObject, animLiveTime);
		}else{
			Destroy(this.gameObject, 0);
		}
		
	}
	public void GoToSlot() {
		time = 0;
		direction = Vector2.up;
		boxCollider.enabled = false;
		Destroy(this.gameObject, animLiveTime );
	}
	#endregion
	#region Others
	void ActiveMyCollider () {
		boxCollider = this.gameObject.AddComponent<BoxCollider2D>();
		boxCollider.isTrigger = true;
		boxCollider.enabled = true;
	}
	#endregion
}
