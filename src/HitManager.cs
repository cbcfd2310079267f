/*
 * Handles laser hits on the object it sits on. Each entering collider tagged Lazer spawns a
 * particle prefab at its position and is destroyed. A Player-tagged holder then adds one damage to
 * Player, and a Vinyl-tagged holder destroys itself.
 */
using UnityEngine;

public class HitManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    void OnTriggerEnter2D(Collider2D other){
        if( other.gameObject.tag == "Lazer"){
           GameObject particle =  ((GameObject)Resources.Load("Prefabs/LazerDestroyedParticles"));
           Instantiate(particle,other.transform.position,particle.transform.rotation);
            Destroy(other.gameObject);
            if(gameObject.tag == "Player"){

                GameObject.Find("Score_Panel").GetComponent<Player>().AddDamage(1);

            }else if(gameObject.tag == "Vinyl"){
                Debug.Log(gameObject.tag);
                Destroy(gameObject);
            }
        }
    }
}
