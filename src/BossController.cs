/*
 * Flags every waveBetweenBoss-th wave as a boss wave and picks a random boss prefab, limiting how
 * often each of the first four bosses can be chosen. Start zeroes the four pick counters.
 * IsWaveBoss clears them once every counter has reached two. GetCurrentBoss keeps drawing until it
 * lands on a boss picked fewer than four times.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
public class BossController : MonoBehaviour
{
	public GameObject[] allBoss;

	private WaveManager waveManager;

	public int waveBetweenBoss;

	private int[] probabilityBoss;
	//how many times each boss has been chosen since the last reset
	private int currentIndice;
	//stock the current boss's index

	private void Start()
	{
		probabilityBoss = new int[4];
		probabilityBoss[0] = 0;
		probabilityBoss[1] = 0;
		probabilityBoss[2] = 0;
		probabilityBoss[3] = 0;
	}

	public void Restart()
	{
		waveManager = GameObject.FindGameObjectWithTag("GameController").GetComponent<WaveManager>();
		currentIndice = 0;
	}

	public bool IsWaveBoss(int wave){
		bool isBoss = false;

		if(wave%waveBetweenBoss == 0){
			ResetProbability ();
			isBoss = true;
			currentIndice++;
		}
		return isBoss;
	}

	public GameObject GetCurrentBoss(){
		GameObject choiceBoss = null;
		while (choiceBoss == null) {//just a little bit not efficient
			// With five bosses, Range(0, 20) gives 0 to 19, which the division turns into 0 to 4;
			// the clamp below folds 4 into 3, so index 3 comes up twice as often as each other
			// index.
			int random = UnityEngine.Random.Range(0, (allBoss.Length-1)*5)/4;
			if(random>3){
				random=3;
			}
			if(probabilityBoss[random]<4){
				probabilityBoss[random] = probabilityBoss [random] + 1;
				choiceBoss = allBoss [random];
			}
		}
		return choiceBoss;
	}

	void ResetProbability(){
		bool isFull = true;
		foreach (int score in probabilityBoss) {
			if(score<2){
				isFull = false;
			}
		}
		if (isFull) {
			probabilityBoss[0] = 0;
			probabilityBoss[1] = 0;
			probabilityBoss[2] = 0;
			probabilityBoss[3] = 0;
		}
	}
}
