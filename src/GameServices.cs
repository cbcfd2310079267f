/*
 * Opens the leaderboard or achievements screen when the game service is initialized. Otherwise the
 * click calls Init instead and opens no screen itself.
 */
using UnityEngine;
using EasyMobile;
public class GameServices : MonoBehaviour {

	public void OnShowLeaderboard () {

        if (GameServiceManager.IsInitialized())
        {
            GameServiceManager.ShowLeaderboardUI();
        }
        else
        {
            GameServiceManager.Init();
        }
    }
	
	public void OnShowAchievements () {

        if (GameServiceManager.IsInitialized())
        {
            GameServiceManager.ShowAchievementsUI();
        }
        else
        {
            GameServiceManager.Init();
        }
   }
}
