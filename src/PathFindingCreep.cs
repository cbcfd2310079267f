/*
 * Drives one enemy from spawn to death. Start looks up scene objects and sets speed, life and
 * sprites by object name, while bosses take inspector values. Update moves the enemy down the
 * playground each frame; for bosses it also sways the parent sideways and fires lasers from
 * animator states. Shoot is the damage entry point. Speed is scaled by shootEffect, which Shoot,
 * BombEffect and the edge check set to 0 and ContinueMyWay restores to 1, and by moving, which
 * FreezeEffect clears for three seconds. A kill updates counters, achievements and the wave
 * manager's score, and OnDestroy reports the removal back to the wave manager.
 */
using System.Collections;
using UnityEngine;

public class PathFindingCreep : MonoBehaviour
{
	public enum objectsSorts
	{
		creep,
		boss
	}

	/// <summary>
	/// Creep entries take speed, life and sprites from the object name in Start; boss entries use
	/// inspector life and a 1.5 base speed, and run the animator-driven attack code in Update.
	/// </summary>
	public objectsSorts sort;

	public Sprite frozenSprite;

	/// <summary>
	/// Units per second before the shootEffect and bossEffect factors; only Start sets it, and it
	/// stays 0 for a non-boss whose name matches no case.
	/// </summary>
	private float mySpeed;

	public float speedMultiplier;

	public int myDammage = 1;

	[HideInInspector]
	public float myLife;

	public float life;

	/// <summary>
	/// A 0 or 1 factor on every Translate in Update: 0 holds the enemy still while it is hit,
	/// bombed or dying.
	/// </summary>
	public int shootEffect = 1;

	public GameObject mp3GameObject;

	/// <summary>
	/// Starts at 0, so a boss flips its sideways direction on its very first frame, then every 1 or
	/// 2 seconds.
	/// </summary>
	private float timeRandomDirection;

	/// <summary>
	/// Set to 0 once a boss's parent descends to y 3.3, ending its downward drift; creeps keep 1.
	/// </summary>
	private float bossEffect = 1f;

	private float timeBoss;

	private int translationDirection = 1;

	private float _lifeBar;

	private float lifebarStartScaleX;

	public float attackWaitTime = 4f;

	private bool _isRunning = true;

	[HideInInspector]
	public bool moving = true;

	/// <summary>
	/// Number of loops of the current animator state before a boss fires on its own; ShootLazer
	/// sets it to 999 while a shot is in progress.
	/// </summary>
	private int waitForShoot = 2;

	private Transform _healthBar;

	private GameObject explosionPrefab;

	private AudioSource audioEmitter;

	[Header("Boss")]
	public string name;

	public GameObject lazerPrefab;

	private float timeLazer;

	private RectTransform lazPos_1;

	private RectTransform lazPos_2;

	private SpriteRenderer _creepSprite;

	public Sprite _notHappy;

	public Sprite _prevenant;

	public Sprite _attack;

	public Material _depthSprite;

	private float time;

	private float randomTimeAnim;

	private bool shoot;

	private Animator anim;

	private RectTransform _rT;

	private Transform _pG;

	private float _borderY;

	private Player player;

	private Color _tmp;

	private GameObject _depthPS;

	[Header("PowerUp")]
	private GameObject _powerUp;

	private PowerUpGenerator _powerUpGen;

	private ComboController comboController;

	private void Start()
	{
		// Copied here for bosses, which return before the switch below; the other creeps copy it
		// again once the switch has set their type's life.
		myLife = life;
		comboController = GameObject.Find("Score_Panel").GetComponent<ComboController>();
		if ((bool)base.GetComponent<Animator>())
		{
			anim = base.GetComponent<Animator>();
		}
		audioEmitter = GetComponent<AudioSource>();
		_powerUpGen = GameObject.Find("Playground").GetComponent<PowerUpGenerator>();
		_powerUp = Resources.Load<GameObject>("Prefabs/PowerUp");
		_depthPS = Resources.Load<GameObject>("Prefabs/Depth_PartSys");
		// Sprite colour at 40% alpha, applied on death to fade the body.
		_tmp = GetComponent<SpriteRenderer>().color;
		_tmp.a = 0.4f;
		player = GameObject.Find("Score_Panel").GetComponent<Player>();
		_pG = GameObject.Find("Playground").GetComponent<Transform>();
		_rT = GetComponent<RectTransform>();
		// The playground's top edge in world y: its centre plus half its scale height.
		_borderY = _pG.transform.position.y + _pG.transform.localScale.y / 2f;
		_healthBar = base.gameObject.transform.Find("HealthBar").gameObject.GetComponent<Transform>();
		lifebarStartScaleX = _healthBar.localScale.x;
		_creepSprite = GetComponent<SpriteRenderer>();
		// The int overload excludes its upper bound, so the first sprite swap comes after 1
		// second; later delays are floats from 0.5 to 1.
		randomTimeAnim = Random.Range(1, 2);
		explosionPrefab = Resources.Load<GameObject>("Prefabs/creep_explosion");
		if (sort == objectsSorts.boss)
		{
			mySpeed = 1.5f * speedMultiplier;
			// ShootLazer divides its wait by this speed: with multiplier 1 the speed is 1.5, and a
			// 4 s attackWaitTime becomes about 2.67 s.
			anim.speed = mySpeed;
			if ((bool)base.gameObject.transform.Find("Lazer_Start_Pos_1"))
			{
				lazPos_1 = base.gameObject.transform.Find("Lazer_Start_Pos_1").gameObject.GetComponent<RectTransform>();
			}
			if ((bool)base.gameObject.transform.Find("Lazer_Start_Pos_2"))
			{
				lazPos_2 = base.gameObject.transform.Find("Lazer_Start_Pos_2").gameObject.GetComponent<RectTransform>();
			}
			return;
		}
		// Any other object name leaves mySpeed at 0 and keeps the inspector's life.
		switch (base.gameObject.name)
		{
		case "Ipod_Creep":
			mySpeed = 1f * speedMultiplier;
			life = 3f;
			_notHappy = Resources.Load<Sprite>("Sprites/Creeps/ipod0002");
			_prevenant = Resources.Load<Sprite>("Sprites/Creeps/ipod0000");
			_attack = Resources.Load<Sprite>("Sprites/Creeps/ipod0001");
			_depthSprite = Resources.Load<Material>("Materials/IpodDeathMat");
			break;
		case "Mp3_Creep":
			mySpeed = 3f * speedMultiplier;
			life = 1f;
			_notHappy = Resources.Load<Sprite>("Sprites/Creeps/usbkey");
			_prevenant = Resources.Load<Sprite>("Sprites/Creeps/usbkey");
			_attack = Resources.Load<Sprite>("Sprites/Creeps/usbkey");
			_depthSprite = Resources.Load<Material>("Materials/Mp3DeathMat");
			break;
		case "Computer_Creep":
			mySpeed = 0.6f * speedMultiplier;
			life = 5f;
			_notHappy = Resources.Load<Sprite>("Sprites/Creeps/computer0003");
			_prevenant = Resources.Load<Sprite>("Sprites/Creeps/computer0000");
			_attack = Resources.Load<Sprite>("Sprites/Creeps/computer0002");
			_depthSprite = Resources.Load<Material>("Materials/ComputerDeathMat");
			break;
		}
		myLife = life;
	}

	private void Update()
	{
		if (_isRunning)
		{
			// Compares the creep's bottom edge (centre minus half its scaled rect height) with the
			// playground top; reaching it costs the player myDammage and removes the creep.
			if (_rT.localPosition.y - _rT.rect.height * _rT.localScale.y / 2f <= _borderY)
			{
				shootEffect = 0;
				GetComponent<Collider2D>().enabled = false;
				// Destroy takes effect at the end of the frame, so the rest of Update still runs
				// this frame. The death particles are left where the creep was, not parented to it.
				Object.Destroy(base.gameObject);
				_isRunning = false;
				player.AddDamage(myDammage);
				GameObject gameObject = Object.Instantiate(_depthPS, base.transform.position, Quaternion.identity) as GameObject;
				ParticleSystemRenderer particleSystemRenderer = gameObject.GetComponent<ParticleSystem>().GetComponent<Renderer>() as ParticleSystemRenderer;
				particleSystemRenderer.renderMode = ParticleSystemRenderMode.Mesh;
				particleSystemRenderer.material = _depthSprite;
			}
		}
		if (!_isRunning)
		{
			shootEffect = 0;
		}
		else
		{
			time += Time.deltaTime;
			// Alternates _prevenant and _attack; after a hit has set _notHappy, the next swap goes
			// back to _prevenant. Bosses use their animator instead.
			if (time > randomTimeAnim && sort != objectsSorts.boss && moving)
			{
				if (_creepSprite.sprite != _prevenant)
				{
					_creepSprite.sprite = _prevenant;
				}
				else
				{
					_creepSprite.sprite = _attack;
				}
				time = 0f;
				randomTimeAnim = Random.Range(0.5f, 1f);
			}
		}
		// Frozen enemies stop here, with no animator checks and no movement.
		if (!moving)
		{
			return;
		}
		if (sort == objectsSorts.boss)
		{
			// StartCoroutine runs ShootLazer up to its first yield at once, so it reads shoot and
			// the attack flag before the lines below clear them.
			if (anim.GetCurrentAnimatorStateInfo(0).IsName("boss_attack") && shoot)
			{
				StartCoroutine(ShootLazer(0));
			}
			if (anim.GetCurrentAnimatorStateInfo(0).IsName("boss_attack"))
			{
				anim.SetBool("attack", false);
				anim.SetBool("hit", false);
				shoot = false;
			}
			// A hit re-arms shoot, so the next boss_attack state fires a laser.
			if (anim.GetCurrentAnimatorStateInfo(0).IsName("boss_hit"))
			{
				shoot = true;
				anim.SetBool("hit", false);
			}
			if (anim.GetCurrentAnimatorStateInfo(0).IsName("boss_attack2"))
			{
				anim.SetBool("attack2", false);
				anim.SetBool("hit", false);
				shoot = false;
			}
			// normalizedTime counts completed loops of the current state, so with waitForShoot 2
			// the boss fires after two plays.
			if ((float)waitForShoot <= anim.GetCurrentAnimatorStateInfo(0).normalizedTime && !shoot)
			{
				shoot = true;
				// With more than two animator parameters the attack is drawn from 0 to
				// parameterCount - 1, and ShootLazer maps 1 and 2 to attack2 and the rest to
				// attack; with 4 parameters, 0 and 3 give attack.
				if (anim.parameterCount > 2)
				{
					StartCoroutine(ShootLazer(Random.Range(0, anim.parameterCount)));
				}
				else
				{
					StartCoroutine(ShootLazer(0));
				}
			}
			timeBoss += Time.deltaTime;
			// Random.Range(1, 3) on ints gives 1 or 2 seconds before the next flip.
			if (timeBoss >= timeRandomDirection)
			{
				timeRandomDirection = Random.Range(1, 3);
				timeBoss = 0f;
				translationDirection *= -1;
			}
			if (base.transform.parent.position.y <= 3.3f)
			{
				bossEffect = 0f;
			}
			// Past x 1.8 or -1.8 the direction is forced back toward the centre and the flip timer
			// restarts.
			if (base.transform.parent.position.x >= 1.8f)
			{
				translationDirection = -1;
				timeBoss = 0f;
			}
			else if (base.transform.parent.position.x <= -1.8f)
			{
				translationDirection = 1;
				timeBoss = 0f;
			}
			// Bosses move their parent, which carries both the sideways sway and the descent;
			// shootEffect 0 halts both.
			base.transform.parent.Translate(Vector3.right * Time.deltaTime * mySpeed * (float)translationDirection * (float)shootEffect);
		}
		if (sort == objectsSorts.boss)
		{
			base.transform.parent.Translate(Vector3.down * Time.deltaTime * mySpeed * (float)shootEffect * bossEffect);
		}
		else
		{
			base.transform.Translate(Vector3.down * Time.deltaTime * mySpeed * (float)shootEffect * bossEffect);
		}
	}

	/// <summary>
	/// Stops the enemy, then after 0.3 s deals 10 damage through ShootInstance. Since 10 exceeds
	/// each life set in Start's switch, it kills those creep types.
	/// </summary>
	public void BombEffect()
	{
		shootEffect = 0;
		Invoke("ShootInstance", 0.3f);
	}

	/// <summary>
	/// Arms an attack animation, waits attackWaitTime scaled by animator speed, then plays the
	/// laser clip and spawns a laser at each start point found in Start. It exits early when shoot
	/// is false or the attack flag is already set, so repeated starts from Update do not stack.
	/// </summary>
	private IEnumerator ShootLazer(int attackNumber)
	{
		audioEmitter.clip = Resources.Load<AudioClip>("Audio/SFX/laser");
		string attackName = "attack";
		if (attackNumber == 1 || attackNumber == 2)
		{
			// Appends the digit, giving attack2.
			attackName += 2;
		}
		if (!shoot || anim.GetBool(attackName))
		{
			yield break;
		}
		waitForShoot = 999;
		anim.SetBool(attackName, true);
		yield return new WaitForSeconds(attackWaitTime / anim.speed);
		audioEmitter.Play();
		if (lazPos_1 != null)
		{
			Object.Instantiate(lazerPrefab, lazPos_1.position, Quaternion.identity);
		}
		if (lazPos_2 != null)
		{
			Object.Instantiate(lazerPrefab, lazPos_2.position, Quaternion.identity);
		}
		// Re-arms automatic fire for 1 or 2 more loops of the current state.
		waitForShoot = Random.Range(1, 3);
	}

	/// <summary>
	/// Shows the frozen sprite and stops movement and sprite swaps for 3 seconds; it must be
	/// started with StartCoroutine. Mp3_Creep shows its sprite through mp3GameObject, so that
	/// object's sprite and animator are swapped instead.
	/// </summary>
	public IEnumerator FreezeEffect()
	{
		if (sort == objectsSorts.boss)
		{
			GetComponent<Animator>().enabled = false;
		}
		moving = false;
		if (gameObject.name == "Mp3_Creep")
		{
			mp3GameObject.GetComponent<SpriteRenderer>().sprite = frozenSprite;
			mp3GameObject.GetComponent<Animator>().enabled = false;
		}
		else
		{
			gameObject.GetComponent<SpriteRenderer>().sprite = frozenSprite;
		}
		yield return new WaitForSeconds(3f);
		if (sort == objectsSorts.boss)
		{
			GetComponent<Animator>().enabled = true;
		}
		if (gameObject != null && gameObject.name == "Mp3_Creep")
		{
			// Copies this object's sprite back onto mp3GameObject, ending the frozen look.
			mp3GameObject.GetComponent<SpriteRenderer>().sprite = GetComponent<SpriteRenderer>().sprite;
			mp3GameObject.GetComponent<Animator>().enabled = true;
		}
		moving = true;
	}

	private void ShootInstance()
	{
		Shoot(10);
	}

	/// <summary>
	/// Stops the enemy, shows the health bar, and plays a hit sound and flash; it then either runs
	/// the death sequence or shrinks the bar and resumes movement after 0.3 s.
	/// </summary>
	public void Shoot(int power)
	{
		if (moving && sort != objectsSorts.boss)
		{
			_creepSprite.sprite = _notHappy;
		}
		base.gameObject.transform.Find("HealthBar").gameObject.SetActive(true);
		base.gameObject.transform.Find("HealthBar_BG").gameObject.SetActive(true);
		shootEffect = 0;
		myLife -= power;
		if (sort == objectsSorts.boss)
		{
			anim.SetBool("hit", true);
			audioEmitter.clip = Resources.Load<AudioClip>("Audio/SFX/hit");
		}
		// Pitch rises 0.1 per combo step, capped at 10 steps: a combo of 3 gives 1.3, and 10 or
		// more gives 2.
		audioEmitter.pitch = 0.1f * Mathf.Clamp(comboController.currentCombo, 0, 10) + 1f;
		audioEmitter.Play();
		StartCoroutine(FlashDamage(GetComponent<SpriteRenderer>()));
		if (myLife <= 0f)
		{
			if (sort == objectsSorts.boss)
			{
				updateKillNumbersAndScore("nbBossKills", name);
			}
			else
			{
				GameObject gameObject = Object.Instantiate(_depthPS, base.transform) as GameObject;
				ParticleSystemRenderer particleSystemRenderer = gameObject.GetComponent<ParticleSystem>().GetComponent<Renderer>() as ParticleSystemRenderer;
				particleSystemRenderer.renderMode = ParticleSystemRenderMode.Mesh;
				particleSystemRenderer.material = _depthSprite;
				Object.Destroy(gameObject, 0.5f);
			}
			// Bosses reach this call too, so a boss kill increments both the boss and the creep
			// tallies.
			updateKillNumbersAndScore("nbCreepKills");
			GetComponent<Transform>().GetComponent<SpriteRenderer>().color = _tmp;
			_healthBar.localScale = new Vector3(0f, 1f, 1f);
			GetComponent<Collider2D>().enabled = false;
			GameObject original = null;
			if (sort != objectsSorts.boss)
			{
				// The explosion is parented to the creep, so it is removed along with it 0.3 s
				// later.
				original = Object.Instantiate(explosionPrefab, base.transform);
				Object.Destroy(base.gameObject, 0.3f);
			}
			else
			{
				StartCoroutine(MultipleExplosions());
			}
			// Random.Range(1, 100) yields 1 to 99, so 50 of the 99 values (about 51%) drop a
			// power-up.
			int num = Random.Range(1, 100);
			if (num >= 50)
			{
				_powerUpGen.CreatePowerUp(base.transform.position);
			}
		}
		else
		{
			// For example, a Computer_Creep (life 5) hit for 1 has 4 left, so the bar is 0.8 of
			// its starting width.
			_lifeBar = myLife / life;
			_healthBar.localScale = new Vector3(lifebarStartScaleX * _lifeBar, _healthBar.localScale.y, 1f);
			Invoke("ContinueMyWay", 0.3f);
		}
	}

	/// <summary>
	/// Sets the sprite material's _FlashAmount to 0.5 for 0.1 s.
	/// </summary>
	private IEnumerator FlashDamage(SpriteRenderer sr)
	{
		sr.material.SetFloat("_FlashAmount", 0.5f);
		yield return new WaitForSeconds(0.1f);
		sr.material.SetFloat("_FlashAmount", 0f);
	}

	/// <summary>
	/// Spawns three double-size explosions 0.2 s apart, at the boss position and two points below
	/// it, each living 0.4 s and moved 0.12 toward negative z. After 0.6 s the boss's parent, and
	/// so the boss, is destroyed.
	/// </summary>
	private IEnumerator MultipleExplosions()
	{
		Vector3 expl1 = base.transform.position;
		Vector3 expl2 = base.transform.position + Vector3.down / 2f + Vector3.left / 2f;
		Vector3 expl3 = base.transform.position + Vector3.down / 2f + Vector3.right / 3f;
		GameObject explosion = Object.Instantiate(explosionPrefab, expl1, Quaternion.identity);
		explosion.transform.position += new Vector3(0f, 0f, -0.12f);
		explosion.transform.localScale = explosion.transform.localScale * 2f;
		Object.Destroy(explosion, 0.4f);
		yield return new WaitForSeconds(0.2f);
		explosion = Object.Instantiate(explosionPrefab, expl2, Quaternion.identity);
		explosion.transform.position += new Vector3(0f, 0f, -0.12f);
		explosion.transform.localScale = explosion.transform.localScale * 2f;
		Object.Destroy(explosion, 0.4f);
		yield return new WaitForSeconds(0.2f);
		explosion = Object.Instantiate(explosionPrefab, expl3, Quaternion.identity);
		explosion.transform.position += new Vector3(0f, 0f, -0.12f);
		explosion.transform.localScale = explosion.transform.localScale * 2f;
		Object.Destroy(explosion, 0.4f);
		yield return new WaitForSeconds(0.2f);
		Object.Destroy(base.transform.parent.gameObject);
	}

	/// <summary>
	/// Runs 0.3 s after a hit; the life check keeps an enemy that died meanwhile from moving again.
	/// </summary>
	private void ContinueMyWay()
	{
		if (myLife > 0f)
		{
			shootEffect = 1;
		}
	}

	/// <summary>
	/// Adds one to the PlayerPrefsElite counter named by playerPrefName and to the matching
	/// lifetime total, credits the score by object name, then checks achievements.
	/// </summary>
	private void updateKillNumbersAndScore(string playerPrefName, string bossName = "")
	{
		PlayerPrefsElite.SetInt(playerPrefName, PlayerPrefsElite.GetInt(playerPrefName) + 1);
		if (playerPrefName == "nbCreepKills")
		{
			PlayerPrefsElite.SetInt("totalCreepKills", PlayerPrefsElite.GetInt("totalCreepKills") + 1);
			GameObject.FindGameObjectWithTag("GameController").GetComponent<WaveManager>().AddScoreCreep(base.transform.gameObject.name);
		}
		if (playerPrefName == "nbBossKills")
		{
			PlayerPrefsElite.SetInt("totalBossKills", PlayerPrefsElite.GetInt("totalBossKills") + 1);
			GameObject.FindGameObjectWithTag("GameController").GetComponent<WaveManager>().AddScoreCreep(base.transform.gameObject.name);
		}
		CheckAchievements(bossName);
	}

	private void CheckAchievements(string bossName)
	{
		// These tests use ==, so each count achievement unlocks only on the kill that reaches that
		// exact total.
		if (PlayerPrefsElite.GetInt("totalCreepKills") == 100)
		{
			EasyMobile.GameServiceManager.UnlockAchievement("100 Kills");
		}
		if (PlayerPrefsElite.GetInt("totalCreepKills") == 1000)
		{
			EasyMobile.GameServiceManager.UnlockAchievement("1000 Kills");
		}
		if (PlayerPrefsElite.GetInt("totalCreepKills") == 9000)
		{
			EasyMobile.GameServiceManager.UnlockAchievement("Over 9000");
		}
		if (PlayerPrefsElite.GetInt("totalBossKills") == 10)
		{
			EasyMobile.GameServiceManager.UnlockAchievement("Boss Killer");
		}
		if (PlayerPrefsElite.GetInt("totalBossKills") == 100)
		{
			EasyMobile.GameServiceManager.UnlockAchievement("Carnage");
		}
		// Each boss achievement is guarded by a stored flag so it unlocks once.
		if (bossName == "Smartphone" && !PlayerPrefsElite.GetBoolean("SmartphoneKilled"))
		{
			EasyMobile.GameServiceManager.UnlockAchievement("Who You Gonna Call?");
			PlayerPrefsElite.SetBoolean("SmartphoneKilled", true);
		}
		if (bossName == "Hifi" && !PlayerPrefsElite.GetBoolean("HifiKilled"))
		{
			EasyMobile.GameServiceManager.UnlockAchievement("Easy HiFi");
			PlayerPrefsElite.SetBoolean("HifiKilled", true);
		}
		if (bossName == "Dancer" && !PlayerPrefsElite.GetBoolean("DancerKilled"))
		{
			EasyMobile.GameServiceManager.UnlockAchievement("Earth Shaker");
			PlayerPrefsElite.SetBoolean("DancerKilled", true);
		}
		if (bossName == "Guetta" && !PlayerPrefsElite.GetBoolean("GuettaKilled"))
		{
			EasyMobile.GameServiceManager.UnlockAchievement("Play Hard");
			PlayerPrefsElite.SetBoolean("GuettaKilled", true);
		}
	}

	/// <summary>
	/// Tells the wave manager about the removal when the enemy is a boss whose parent has a parent,
	/// or when its parent holds a WaveManager. This covers kills as well as creeps that reach the
	/// playground edge.
	/// </summary>
	private void OnDestroy()
	{
		if (sort == objectsSorts.boss && base.transform.parent.parent != null && base.gameObject != null)
		{
			GameObject.FindGameObjectWithTag("GameController").GetComponent<WaveManager>().CreepDead(base.gameObject);
		}
		else if (base.transform.parent.GetComponent<WaveManager>() != null && base.gameObject != null)
		{
			GameObject.FindGameObjectWithTag("GameController").GetComponent<WaveManager>().CreepDead(base.gameObject);
		}
	}
}
