/*
 * Chooses and spawns power-ups. CreatePowerUp rebuilds a nuke, freeze and life table from the
 * probability fields, then tries the entries in that order, each with a fresh roll. The first
 * entry whose probability is at least its roll is instantiated under this object. If none pass,
 * nothing spawns. Because earlier entries are tried first, a later entry's real chance shrinks:
 * with nuke 10 and freeze 20, freeze spawns about 0.9 × 0.2 = 18% of the time.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Objet servant de support général aux powerups
/// Il gère le CreatePowerUp qui choisit le powerup à instancier
/// </summary>

public class PowerUpGenerator : MonoBehaviour {

	PowerUp[] powerUpPrefabs;
	public PowerUp powerUpNuke;
	public PowerUp powerUpFreeze;
	public PowerUp powerUpLife;
	[Header("Controlled by remotes")]
	public int probabilityNuke;
	public int probabilityFreeze;
	public int probabilityLife;

	public void CreatePowerUp (Vector3 position) {
		powerUpPrefabs = new PowerUp[3];
		powerUpPrefabs[0] = powerUpNuke;
		// PowerUp is a struct, so this sets the array's copy; powerUpNuke itself keeps its own
		// probability.
		powerUpPrefabs[0].probability = probabilityNuke;
		powerUpPrefabs[1] = powerUpFreeze;
		powerUpPrefabs[1].probability = probabilityFreeze;
		powerUpPrefabs[2] = powerUpLife;
		powerUpPrefabs[2].probability = probabilityLife;
		var probability = Random.Range(0.01f, 100f);
		for (int i = 0; i < powerUpPrefabs.Length; i++) {
			if(powerUpPrefabs[i].probability >= probability) {
				SelectAndCreatePU(position, i);
				break;
			} else {
				probability = Random.Range(0.1f, 100f);
			}	
		}
	}

	void SelectAndCreatePU (Vector3 position, int indice) {
		GameObject powerUp;
        // The clone is parented to this generator and renamed after the entry's name.
        powerUp = Instantiate(powerUpPrefabs[indice].prefab, position, Quaternion.identity) as GameObject;
        powerUp.transform.parent = this.transform;
    	powerUp.gameObject.name = powerUpPrefabs[indice].name;
	}
	/// <summary>
	/// probability is hidden in the inspector because CreatePowerUp sets it from the probability
	/// fields.
	/// </summary>
	[System.Serializable]
	public struct PowerUp {
		public string name;
		[Range(0,100)]
		[HideInInspector]
		public float probability;
		public GameObject prefab;
	}	
}
