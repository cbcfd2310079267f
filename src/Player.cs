/*
 * Runs the player side of a round: health hearts, coins, score and the game-over flow. AddDamage
 * changes health, and at zero it counts the game, clears power-ups and lasers, and starts
 * EndDelay. Unless a second chance was already used this run, EndDelay slows time and shows a
 * timed menu where the player can pay coins or watch a rewarded ad to continue with one heart.
 * Otherwise EndGame records the score, tears down the playfield and starts CoinsCounter to pay out
 * score/10 coins. Coins live in PlayerPrefsElite "Coins" and are mirrored in coinsTxt, whose text
 * several methods parse back as a number.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using Heyzap;

public class Player : MonoBehaviour {
	#region Variables
	public GameManager gameManager;

	[Header("Second Chance Menu")]
	public GameObject secondChance_Menu;
	public Button watchAds_Btn;
	public Button coin_Btn;
	public Text or_Txt;
	public Button replay_Btn;
	/// <summary>
	/// Set true only by OnWatchAds(true); EndDelay waits on it after an ad continue and then clears
	/// it.
	/// </summary>
	private bool replay = false;
	/// <summary>
	/// True after a continue, so the next death in the same run skips the menu and ends the game;
	/// cleared when the game ends.
	/// </summary>
	private bool usingSecondChance = false;
	/// <summary>
	/// Result of the second-chance menu: true from paying or watching an ad, false from closing or
	/// timing out.
	/// </summary>
	private bool continueChoise = false;
	private bool haveWatchAds = false;
	/// <summary>
	/// While true, AddDamage changes nothing; set during the ad continue until EndDelay sees
	/// replay.
	/// </summary>
	public bool isPaused = false;
	public Text continueCoinsAmount;
	public Color freezeColor;
	private Color original_Txt_Color;

	[Header("TimeScale")]
	public float timeScaleSlowMotion = 0.2f;
	/// <summary>
	/// With timeOut it paces the menu countdown: each step lasts 0.5/framerate real seconds, so 10
	/// gives 20 bar updates per second.
	/// </summary>
	public int framerate = 10;
	/// <summary>
	/// Roughly the real seconds the second-chance menu stays open, independent of
	/// timeScaleSlowMotion.
	/// </summary>
	public int timeOut = 3;
	/// <summary>
	/// Healing caps this at 5; ResetHelth sets 3 and ContinueHelth sets 1.
	/// </summary>
	public int myHealth = 4;

	[Header("Others")]
	public int nbrsSlot = 0;
	public AudioClip playerHitSound;
	public AudioClip gameOverSound;
	public Image[] hearts;
	public GameObject scoreTxt;
	public Sprite emptyHeart;
	public Sprite fullHeart;
	public GameObject _menuUI;
	public GameObject _coinsUI;
	public GameObject subCoinsTxt;
	public GameObject coinsPrefab;
	public Transform parentSubCoins;
	public Transform coinsDestination;
	public Text waveTxt;
	public Text coinsTxt;
	public Text highScore;
	/// <summary>
	/// Progress per second of a flying coin; it arrives after 1/CoinsAnimationSpeed seconds.
	/// </summary>
	public float CoinsAnimationSpeed;
	private bool isMenuActive = true;
	public Animator waveText_Animator;
	public int myCurrentScore = 0;
	public Text endCurrentScore;
	#endregion
	#region Awake/Start/Update
	/// <summary>
	/// Ads are fetched up front because CheckButtonsToSecondChanceMenu and PlayAd only check
	/// IsAvailable.
	/// </summary>
	private void Start () {
		//Preload rewarded video
		HZIncentivizedAd.Fetch ();
        HZVideoAd.Fetch();

		HZIncentivizedAd.AdDisplayListener listener = delegate(string adState, string adTag) {
             if (adState.Equals("incentivized_result_complete")){
                Debug.Log("WatchAds OK");
             }
             if (adState.Equals ("incentivized_result_incomplete")) {
                Debug.Log("The user did not watch the entire video and should not be given a   reward");
             }
        };
        HZIncentivizedAd.SetDisplayListener (listener);

		// Kept so CheckButtonsToSecondChanceMenu can restore the text after greying it.
		original_Txt_Color = or_Txt.color;

		// coinsTxt must hold only a number, since EditCoins and CoinsCounter parse it.
		coinsTxt.text = string.Empty + PlayerPrefsElite.GetInt("Coins");
		highScore.text = "BEST\n" + PlayerPrefsElite.GetInt("HighScore");
		scoreTxt.gameObject.SetActive(false);
		foreach (var heart in hearts) {
			heart.gameObject.SetActive(false);
		}
	}
	#endregion
	#region Functions
	/// <summary>
	/// The power-up is identified by the slot Image's sprite name; using it clears and hides the
	/// slot. An empty slot or an unknown name does nothing.
	/// </summary>
	public void CheckAndApplyPowerUp(GameObject powerUpSlotSprite){
		if(powerUpSlotSprite.GetComponent<Image>().sprite != null){
			switch(powerUpSlotSprite.GetComponent<Image>().sprite.name){
				case "nuke_noframe" :
					GameObject.FindGameObjectWithTag("GameController").GetComponent<WaveManager>().ApplyPowerUp("Bomb");
					powerUpSlotSprite.GetComponent<Image>().enabled = false;
					powerUpSlotSprite.GetComponent<Image>().sprite = null;
					break;
				case "freeze_noframe" :
					GameObject.FindGameObjectWithTag("GameController").GetComponent<WaveManager>().ApplyPowerUp("Freeze");
					powerUpSlotSprite.GetComponent<Image>().enabled = false;
					powerUpSlotSprite.GetComponent<Image>().sprite = null;
					break;
				default :
					break;
			}
		}
	}

	public void DisableButton(GameObject powerUpSlot){
		powerUpSlot.GetComponent<Button>().enabled = false;
	}

	public void HideScore() {
		scoreTxt.gameObject.SetActive(false);
	}

	public void OnClicPlayAnimWavetext(){
		isMenuActive = false;
		waveText_Animator.SetBool ("menuIsActive", isMenuActive);
	}

	/// <summary>
	/// Shows every heart but fills only the first three, so hearts needs at least three entries;
	/// the rest keep their current sprite.
	/// </summary>
	public void ResetHelth(){
		foreach (var heart in hearts) {
			heart.gameObject.SetActive(true);
		}
		myHealth = 3;
		for(var i = 0; i < myHealth; i++){
			hearts[i].sprite = fullHeart;
		}
	}
	/// <summary>
	/// Only hearts[0] is set full; the other hearts keep whatever sprite they had.
	/// </summary>
	public void ContinueHelth(){
		foreach (var heart in hearts) {
			heart.gameObject.SetActive(true);
		}
		myHealth = 1;
		for(var i = 0; i < myHealth; i++){hearts[i].sprite = fullHeart;}
	}

	/// <summary>
	/// Adds to the stored total rather than the displayed text.
	/// </summary>
	public void addChallengesCoins(int _coins) {
		var coins = PlayerPrefsElite.GetInt("Coins") + _coins;
		PlayerPrefsElite.SetInt("Coins",coins);
		coinsTxt.text = string.Empty + coins;
	}

	/// <summary>
	/// Appelle la méthode AddDamage de la classe Player pour appliquer des dommage au Joueur. 
	/// </summary>
	public int AddDamage (int damage) {
		// Negative damage heals. Damage applies only while health is above 0, but healing is
		// allowed at any health. Nothing changes while paused.
		if (!isPaused && (damage < 0 || myHealth > 0)) {
			gameManager.TriggerSound(playerHitSound, 0f);
			myHealth -= damage;
			// The hit that leaves health at exactly 0 skips the flash here, because EndDelay
			// flashes and shakes for the death.
			if (damage > 0 && myHealth != 0) {
				Camera.main.GetComponent<DamagedFlash>().TookDamage(Color.red);  //Rend l'écran partiellement rouge puis diminue l'alpha progressivement
				Camera.main.GetComponent<CameraShake>().ShakeMe(0.2f, 0.7f, 1.0f); //trésmble l'écran
				// hearts is zero-based, so the new health value indexes the heart just lost: going
				// from 3 to 2 empties hearts[2].
				hearts[myHealth].sprite = emptyHeart;                             //Coeur vide
				
			}
			// plusieur vie
			else if (damage < 0 && myHealth <= 5) {
				// After healing to N, hearts[N-1] is the regained heart; it is refilled, grown to
				// 1.5 and shrunk back to 1.
				StartCoroutine(UIScaleAnimZoom(hearts[myHealth - 1],new Vector3(1.5f, 1.5f, 1.5f)));			
			}
			//Vie > 5
			else if (damage < 0 && myHealth > 5) {
				// Example: healing at 5 gives 6, which is clamped back to 5 with no heart
				// animation.
				myHealth = 5;
			}
			// At 0 this empties hearts[0]; damage that comes after that is not taken.
			if (myHealth <= 0) {
				hearts[myHealth].sprite = emptyHeart;			
				// Per-death counters; achievementGameCounter also drives the ad and rating cadence
				// in EndGame.
				PlayerPrefsElite.SetInt("TotalGame", PlayerPrefsElite.GetInt("TotalGame") + 1);
				//Incrémente la session actuelle des success achievement game 

                PlayerPrefsElite.SetInt("achievementGameCounter", PlayerPrefsElite.GetInt("achievementGameCounter") + 1) ;
				// Equality checks fire each achievement only on the death that reaches that exact
				// count.
				if (PlayerPrefsElite.GetInt("achievementGameCounter") == 10) {					
					EasyMobile.GameServiceManager.UnlockAchievement("Addicted");
				}
				if (PlayerPrefsElite.GetInt("achievementGameCounter") == 100) {					
					EasyMobile.GameServiceManager.UnlockAchievement("Fan");
				}
				if (PlayerPrefsElite.GetInt("achievementGameCounter") == 1000) {					
					EasyMobile.GameServiceManager.UnlockAchievement("Huge Fan");
				}
				PlayerPrefsElite.SetInt("scoreOneGame",GameObject.FindGameObjectWithTag("GameController").GetComponent<WaveManager>().scoreCount);
				// Pickups and lasers left in play are removed before the game-over sequence.
				GameObject[] powerUps = GameObject.FindGameObjectsWithTag("PowerUp");
				foreach (GameObject powerUp in powerUps) {
					Destroy(powerUp);
				}
				GameObject[] lazers = GameObject.FindGameObjectsWithTag("Lazer");
				foreach (GameObject lazer in lazers) {
					Destroy(lazer);
				}
				StartCoroutine(EndDelay());
				return myHealth;
			}
		}
		return myHealth;
	}

	/// <summary>
	/// The price comes from the menu text. With too few coins nothing happens and the menu stays
	/// open. Hiding the menu ends EndDelay's wait loop, and clearing isPaused lets it continue
	/// without waiting for replay.
	/// </summary>
	public void payToContinue(){
		var coins = int.Parse(continueCoinsAmount.text);
		if(PlayerPrefsElite.GetInt("Coins") >= coins){
			PlayerPrefsElite.SetInt("Coins", PlayerPrefsElite.GetInt("Coins") - coins);
			coinsTxt.text = string.Empty + PlayerPrefsElite.GetInt("Coins");
			continueChoise = true;
			isPaused = false;
			secondChance_Menu.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// isPaused makes AddDamage ignore hits and makes EndDelay wait for replay. OnWatchAds(false)
	/// restores normal speed and clears any earlier replay. If no ad is available, none is shown,
	/// but EndDelay still waits.
	/// </summary>
	public void watchAdsToContinue(){
		isPaused = true;
		continueChoise = true;
		secondChance_Menu.gameObject.SetActive(false);
		replay_Btn.transform.parent.gameObject.SetActive(true);
		OnWatchAds(false);
		if (HZIncentivizedAd.IsAvailable ()) {
			HZIncentivizedAd.Show ();
		}
	}

	/// <summary>
	/// Declining: EndDelay's loop ends with continueChoise false and goes to EndGame.
	/// </summary>
	public void closeSecondChanceMenu(){
		secondChance_Menu.gameObject.SetActive(false);
		isPaused = false;
		continueChoise = false;
	}

	/// <summary>
	/// The coin button is enabled only when stored coins cover the price, and the ad button only
	/// when an ad is ready. The "or" text is greyed when either button is disabled.
	/// </summary>
	public void CheckButtonsToSecondChanceMenu(){
		if (int.Parse (continueCoinsAmount.text) > PlayerPrefsElite.GetInt("Coins")) {
			coin_Btn.interactable = false;
			Debug.Log ("Pas assez de pièce");
		} else {
			Debug.Log ("Suffisament de pièce");
			coin_Btn.interactable = true;
		}

		if (HZIncentivizedAd.IsAvailable ()) {
			Debug.Log ("Pub non disponible");
			watchAds_Btn.interactable = true;
		} else {
			Debug.Log ("Pub disponible");
			watchAds_Btn.interactable = false;
		}
		if (watchAds_Btn.interactable == false || coin_Btn.interactable == false) {
			or_Txt.color = freezeColor;
		}else{
			or_Txt.color = original_Txt_Color;
		}
	}
	#endregion
	#region CoroutineAndAction
	/// <summary>
	/// Must start only from AddDamage at zero health. It either resumes the run with one heart or
	/// ends the game.
	/// </summary>
	IEnumerator EndDelay () {
		gameManager.TriggerSound(gameOverSound, 0f);
		Camera.main.GetComponent<DamagedFlash>().TookDamage(Color.red);  //Rend l'écran partiellement rouge puis diminue l'alpha progressivement
		Camera.main.GetComponent<CameraShake>().ShakeMe(0.2f, 0.7f, 1.0f); //trésmble l'écran
		
		// A second death in the same run skips the menu and goes straight to the else branch
		// below.
		if(!usingSecondChance){
			GameObject.FindGameObjectWithTag("GameController").GetComponent<WaveManager>().stopTheWave();
			CheckButtonsToSecondChanceMenu();
			secondChance_Menu.gameObject.SetActive(true);
			Time.timeScale = timeScaleSlowMotion;
			float time = 0;
			var scrollbar = secondChance_Menu.transform.Find("ProgressBar").GetComponent<Scrollbar>();
			
			// Polls until a menu button or the timeout hides the menu. Trace at timeScale 0.2,
			// framerate 10, timeOut 3: each step waits 0.01 scaled seconds (0.05 s real) and adds
			// 0.01 to time. time/timeScale is real seconds, so the bar is 0.5 after 1.5 s and the
			// loop ends after 60 steps, at time 0.6.
			while(secondChance_Menu.gameObject.activeSelf){
				yield return new WaitForSeconds(0.5f * Time.timeScale / framerate);
				time += 0.5f * Time.timeScale / framerate; 
				scrollbar.size = -(time / Time.timeScale) / timeOut + 1;
				
				if(time >= timeOut * Time.timeScale) {
					secondChance_Menu.gameObject.SetActive(false);
					continueChoise = false;
				}
			}

			if(continueChoise){
				if(isPaused){
					// Holds the continue until OnWatchAds(true) sets replay.
					yield return new WaitWhile(() => replay == false);
					replay = false;
					isPaused = false;
				}
				usingSecondChance = true;
				ContinueHelth();
				GameObject.FindGameObjectWithTag("GameController").GetComponent<WaveManager>().continueTheWave();
				// Slow motion ends only here or after the game-over delay.
				Time.timeScale = 1;
				StopCoroutine(EndDelay());	
			}else{
				usingSecondChance = false;
				gameManager.DestroyAllGameObjects();
				// Scaled wait, so at 0.2 slow motion it takes about one real second before
				// EndGame.
				yield return new WaitForSeconds (timeScaleSlowMotion);
				Time.timeScale = 1;
				EndGame();
				StopCoroutine(EndDelay());
			}		
		} else {
			usingSecondChance = false;
			gameManager.DestroyAllGameObjects();
			yield return new WaitForSeconds (timeScaleSlowMotion);
			Time.timeScale = 1;
			EndGame();
			StopCoroutine(EndDelay());
		}
	}
	/// <summary>
	/// Both branches restore normal speed; the flag only decides whether replay is released.
	/// </summary>
	public void OnWatchAds(bool isGameShown)
    {
        if (isGameShown==false)
        {
            Time.timeScale=1;
            replay=false;
        }
        if (isGameShown==true)
        {
            Time.timeScale=1;
            replay=true;
        }
    }

	/// <summary>
	/// Lerps the scale toward targetScale over 0.2 s, then, if the target was not 1, starts a
	/// second pass back to 1.
	/// </summary>
	IEnumerator UIScaleAnimZoom(Image heart, Vector3 targetScale){
		heart.sprite = fullHeart;
		float scaleDuration = 0.2f;
		Vector3 actualScale = heart.rectTransform.localScale;
		for (float t = 0; t < 1; t += Time.deltaTime / scaleDuration) {
			heart.rectTransform.localScale = Vector3.Lerp (actualScale, targetScale, t);
			yield return null;
		}
		if (targetScale.x != 1) {
			StartCoroutine(UIScaleAnimZoom(heart, new Vector3(1f, 1f, 1f)));
		}
	}	

	void EndGame () {
		if (PlayerPrefsElite.GetInt ("NoAdsBought") != 1) {
			// Without the no-ads purchase, an interstitial plays on every fifth game.
			if (PlayerPrefsElite.GetInt ("achievementGameCounter") % 5 == 0) {
				PlayAd ();
			}
		}
		if (EasyMobile.MobileNativeRatingRequest.CanRequestRating ()) {
			// A rating is requested on games divisible by 8 but not 5, such as 8, 16 and 24 but
			// not 40, so it never coincides with the ad.
			if (PlayerPrefsElite.GetInt ("achievementGameCounter") % 5 != 0 && PlayerPrefsElite.GetInt ("achievementGameCounter") % 8 == 0) {
				EasyMobile.MobileNativeRatingRequest.RequestRating ();
			}
		}
		HideScore();
		gameManager.isPlaying = false;
		// Both power-up slot images are cleared so the next run starts empty.
		GameObject leftPowerUpSlot = GameObject.FindGameObjectWithTag("PowerUpLeftSlot").transform.GetChild(0).gameObject;
		GameObject rightPowerUpSlot = GameObject.FindGameObjectWithTag("PowerUpRightSlot").transform.GetChild(0).gameObject;
		leftPowerUpSlot.GetComponent<Image>().enabled = false;
		leftPowerUpSlot.GetComponent<Image>().sprite = null;
		rightPowerUpSlot.GetComponent<Image>().enabled = false;
		rightPowerUpSlot.GetComponent<Image>().sprite = null;
		myCurrentScore = GameObject.FindGameObjectWithTag("GameController").GetComponent<WaveManager>().scoreCount;
		EasyMobile.GameServiceManager.ReportScore(myCurrentScore, "Best Score");
		if( myCurrentScore > PlayerPrefsElite.GetInt("HighScore")){
			PlayerPrefsElite.SetInt("HighScore",myCurrentScore);
			highScore.text = "BEST\n" + PlayerPrefsElite.GetInt("HighScore") ;
		}
		endCurrentScore.text = string.Empty + myCurrentScore;
		// One coin per 10 points, rounded down: a score of 157 pays 15.
		int count = myCurrentScore / 10;
		subCoinsTxt.GetComponent<Text>().text = string.Empty + count;
		foreach (var heart in hearts) {
			heart.gameObject.SetActive(false);
		}
		waveTxt.gameObject.SetActive (true);
		isMenuActive = true;
		waveText_Animator.SetBool ("menuIsActive", isMenuActive);
		// Removing the input controller stops play input while the menu is up.
		Destroy(GameObject.FindGameObjectWithTag("Playground").GetComponent<InputController>());
		Destroy(GameObject.FindGameObjectWithTag("GameController").gameObject,1f);
		Destroy(GameObject.FindGameObjectWithTag("GameController").gameObject,1f);
		scoreTxt.GetComponent<Text>().text = "0";
		_menuUI.gameObject.SetActive(true);
		_coinsUI.gameObject.SetActive(true);
		// CoinsCounter adds the coins visually and saves the total.
		StartCoroutine (CoinsCounter (count));
	}

	/// <summary>
	/// Starts from the displayed coins rather than the stored value. The 100Coins and 1000Coins
	/// flags make each achievement unlock once.
	/// </summary>
	public void EditCoins (int diff) {
		var coins = int.Parse (coinsTxt.text) + diff;
		coinsTxt.text = string.Empty + coins;
		PlayerPrefsElite.SetInt ("Coins", coins);
		if (PlayerPrefsElite.GetInt ("Coins") >= 100 && PlayerPrefsElite.GetBoolean ("100Coins") == false) {
			EasyMobile.GameServiceManager.UnlockAchievement("Pocket Money");
			PlayerPrefsElite.SetBoolean ("100Coins", true);
		}
		if (PlayerPrefsElite.GetInt ("Coins") >= 1000 && PlayerPrefsElite.GetBoolean ("1000Coins") == false) {
			EasyMobile.GameServiceManager.UnlockAchievement("McDuck");
			PlayerPrefsElite.SetBoolean ("1000Coins", true);
		}
	}
	IEnumerator CoinsCounter (int count) {
		subCoinsTxt.SetActive (true);
		yield return new WaitForSeconds(0.5f);	
		// Each step moves one coin from the pending text to the total; the whole count takes about
		// 0.5 s. A count of 0 skips the loop.
		for (int i = 0; i < count; i ++) {
			var coinsLeft = int.Parse(subCoinsTxt.GetComponent<Text>().text);
			var myCoins = int.Parse (coinsTxt.text);
			myCoins++;
			coinsLeft--;
			coinsTxt.text = string.Empty + myCoins;
			subCoinsTxt.GetComponent<Text>().text = string.Empty + coinsLeft;
			// Picks which steps launch a flying coin. With count 7 these are i = 0, 1, 3 and 6;
			// with count 2, only i = 1.
			if (i == 1 || (i % 3 == 0 && count >= 3)) {
				StartCoroutine (CoinsAnimation ());
			}
			yield return new WaitForSeconds (0.5f / count);
		}
		subCoinsTxt.SetActive (false);
		// The total is saved only after every step, from the displayed text.
		PlayerPrefsElite.SetInt ("Coins", int.Parse (coinsTxt.text));
		if (PlayerPrefsElite.GetInt ("Coins") >= 100 && PlayerPrefsElite.GetBoolean ("100Coins") == false) {
			EasyMobile.GameServiceManager.UnlockAchievement("Pocket Money");
			PlayerPrefsElite.SetBoolean ("100Coins", true);
		}
		if (PlayerPrefsElite.GetInt ("Coins") >= 1000 && PlayerPrefsElite.GetBoolean ("1000Coins") == false) {
			EasyMobile.GameServiceManager.UnlockAchievement("McDuck");
			PlayerPrefsElite.SetBoolean ("1000Coins", true);
		}
	}

	/// <summary>
	/// Spawns a coin under parentSubCoins and lerps it to coinsDestination, then destroys it. Each
	/// coin stops the shared audio source when it finishes.
	/// </summary>
	public IEnumerator CoinsAnimation () {
		GameObject coin = Instantiate(coinsPrefab, parentSubCoins);
		parentSubCoins.GetComponent<AudioSource> ().Play ();
		Vector3 currentPos = coin.transform.position;
		float t = 0;
		while (t < 1) {
			t += Time.deltaTime * CoinsAnimationSpeed;
			coin.transform.position = Vector3.Lerp(currentPos, coinsDestination.position, t);
		    yield return null;
		}
		Destroy (coin.transform.gameObject);
		parentSubCoins.GetComponent<AudioSource> ().Stop ();
	}

	void PlayAd () {
		if (HZVideoAd.IsAvailable ()) {
			HZVideoAd.Show ();
		}
		// Fetching again readies the next ad whether or not one was shown.
		HZVideoAd.Fetch();
	}
	#endregion
}
