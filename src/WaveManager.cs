/*
 * Drives wave-based creep spawning and scoring. Update watches _creepCount, the state shared by
 * every method here; when it reaches 0 while not paused, Update computes per-type creep totals for
 * the next wave, splits them into packs and starts GenerateWave (or GenerateBossWave) to spawn
 * them over time. Other components report kills through CreepDead, which lowers the count until
 * the next wave can start, and report points through AddScoreCreep and addScoreCombo. stopTheWave
 * clears the field and pauses, and continueTheWave rebuilds the same wave number. ApplyPowerUp
 * acts on every creep in CreepsList.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class WaveManager : MonoBehaviour
{
    /// <summary>
    /// Taken from this object in Start; ApplyPowerUp swaps its clip between nukeSound and
    /// freezeSound.
    /// </summary>
    private AudioSource powerUpSound;
    public AudioClip nukeSound;
    public AudioClip freezeSound;

    /// <summary>
    /// While true, Update starts no new wave even with no creeps left; stopTheWave sets it and
    /// continueTheWave clears it.
    /// </summary>
    public bool isPaused = false;
    /// <summary>
    /// Incremented by Update at each new wave; it drives the per-type counts, the boss check and
    /// the "WAVE n" label.
    /// </summary>
    public int wave;

    /// <summary>
    /// Spawn origin, rewritten just before each pack or boss appears and read by CreateCreep
    /// callers, NewCreep and NewBoss.
    /// </summary>
    Vector3 origineWavePos = Vector3.zero;

    public GameObject nukeWave;

    private GameObject Creep_1, Creep_2, Creep_3;
    /// <summary>
    /// Prefabs indexed by creep type: 0 Mp3, 1 Ipod, 2 Computer.
    /// </summary>
    private GameObject[] _creeps;

    /// <summary>
    /// Creeps still alive in this wave: the per-type totals plus one for a boss, lowered by
    /// CreepDead. A wave ends only at exactly 0.
    /// </summary>
    private int _creepCount;
    private Text scoreTxt;

    [HideInInspector]
    public Text waveTxt;
    /// <summary>
    /// Root objects spawned this wave; ApplyPowerUp and stopTheWave act on them, CreepDead removes
    /// them, and Update replaces the list at each wave start.
    /// </summary>
    public List<GameObject> CreepsList;
    public int scoreCount;
    private float timeIntervalCreep = 0.6f;
    public int creepPerWave;
    public int firstWaveStepUp, secondWaveStepUp;
    public float speed = 0.8f;
    public int minCreeps, maxCreeps;
    public float multiplier;
    public float delayNukeWave;
    private BossController bossController;
    private bool isWaveBoss;
    private float nbOfUsbAtLevelOne;
    private int firstLevelIpod, firstLevelPc;
    /// <summary>
    /// Extra seconds per creep in the pack just spawned, added to timeIntervalCreep before the next
    /// pack.
    /// </summary>
    private float additionalTimeByCreepPackageCount = 0.2f;
    private int bossWaveMinusWaveCreep;
    /// <summary>
    /// Slope of every per-type count: each type gains 0.8 creeps per wave before rounding.
    /// </summary>
    float a = 0.8f;
    float b = 10f;
    private int creep_usb_count_current_wave, creep_ipod_count_current_wave, creep_pc_count_current_wave;
    /// <summary>
    /// Random.Range with int bounds excludes the maximum, so a drawn pack size is 3, 4 or 5.
    /// </summary>
    private int NB_MIN_PER_PACK = 3, NB_MAX_PER_PACK = 6;

    /// <summary>
    /// Packs for the current wave, each holding a creep count and a type code (1 USB, 2 Ipod, 3
    /// PC); Update builds the list and GenerateWave consumes it.
    /// </summary>
    List<CreepPackage> creepsPackageList;

    /// <summary>
    /// Stores tuning values and zeroes the score; it leaves wave, _creepCount and the score label
    /// untouched.
    /// </summary>
    public void init(int _nbUSB, int _waveIpod, int _wavePc, float _timeIntervalCreep, float _additionalTimeByCreepPackageCount, int _bossWaveMinusWaveCreep)
    {
        nbOfUsbAtLevelOne = _nbUSB;
        firstLevelIpod = _waveIpod;
        firstLevelPc = _wavePc;
        scoreCount = 0;
        timeIntervalCreep = _timeIntervalCreep;
        additionalTimeByCreepPackageCount = _additionalTimeByCreepPackageCount;
        bossWaveMinusWaveCreep = _bossWaveMinusWaveCreep;
    }


    /// <summary>
    /// The scene must contain objects named "Game Manager", "Wave_Txt" and "Score_txt", or the
    /// GetComponent calls here throw on a null result from Find.
    /// </summary>
    void Start()
    {
        powerUpSound = GetComponent<AudioSource>();
        bossController = GameObject.Find("Game Manager").GetComponent<BossController>();

        bossController.Restart();

        Creep_1 = Resources.Load("Prefabs/Creeps/Mp3_Creep") as GameObject;
        Creep_2 = Resources.Load("Prefabs/Creeps/Ipod_Creep") as GameObject;
        Creep_3 = Resources.Load("Prefabs/Creeps/Computer_Creep") as GameObject;

        // Array order must match the type codes minus one that GenerateWave passes to CreateCreep.
        _creeps = new GameObject[3];
        _creeps[0] = Creep_1;
        _creeps[1] = Creep_2;
        _creeps[2] = Creep_3;

        waveTxt = GameObject.Find("Wave_Txt").GetComponent<Text>();
        scoreTxt = GameObject.Find("Score_txt").GetComponent<Text>();
        scoreTxt.text = "" + scoreCount;
        waveTxt.gameObject.SetActive(false);
    }


    void Update()
    {
        // _creepCount starts at 0, so the first unpaused frame starts a wave; after that, a new
        // wave starts only once CreepDead has brought the count back to 0.
        if (waveCompleted() && !isPaused)
        {
            // This ends any spawn coroutine left from the last wave, and also any FreezeEffect
            // coroutines that ApplyPowerUp started on this component.
            StopAllCoroutines();
            wave++;
            // The stored flag limits the Rookie unlock to one time, even if wave 10 is reached
            // again after continueTheWave.
            if (wave == 10 && !PlayerPrefsElite.GetBoolean("9WaveInRow"))
            {
                EasyMobile.GameServiceManager.UnlockAchievement(EasyMobile.EM_GameServiceConstants.Achievement_Rookie);
                PlayerPrefsElite.SetBoolean("9WaveInRow", true);
            }
            _creepCount = 0;

            creepsPackageList = new List<CreepPackage>();

            // With nbOfUsbAtLevelOne 3, wave 1 gives round(0.8 + 3) = 4 and wave 5 gives round(4 +
            // 3) = 7. A negative total is clamped to 0 and left out of _creepCount.
            creep_usb_count_current_wave = (int)Mathf.Round(a * wave + nbOfUsbAtLevelOne);
            if (creep_usb_count_current_wave >= 0)
            {
                _creepCount += creep_usb_count_current_wave;
            }
            else
            {
                creep_usb_count_current_wave = 0;
            }

            // This equals round(0.8 * (wave - firstLevelIpod) + 1), so it is 1 at wave
            // firstLevelIpod. With firstLevelIpod 5, wave 1 gives round(-2.2) = -2, clamped to 0,
            // and wave 6 gives round(1.8) = 2.
            creep_ipod_count_current_wave = (int)Mathf.Round(a * wave + (1 - a * firstLevelIpod));
            if (creep_ipod_count_current_wave >= 0)
            {
                _creepCount += creep_ipod_count_current_wave;
            }
            else
            {
                creep_ipod_count_current_wave = 0;
            }

            // Same formula as the Ipod count, with firstLevelPc.
            creep_pc_count_current_wave = (int)Mathf.Round(a * wave + (1 - a * firstLevelPc));
            if (creep_pc_count_current_wave >= 0)
            {
                _creepCount += creep_pc_count_current_wave;
            }
            else
            {
                creep_pc_count_current_wave = 0;
            }

            // The pack sizes for a type always sum to its total, so _creepCount matches the number
            // of creeps GenerateWave will spawn.
            while (creep_usb_count_current_wave > 0)
            {
                int generatedCreepCount = UnityEngine.Random.Range(NB_MIN_PER_PACK, NB_MAX_PER_PACK);
                // Integer division is at least 1 exactly when the remainder can fill a whole pack
                // of the drawn size.
                if ((creep_usb_count_current_wave / generatedCreepCount) >= 1)
                {
                    CreepPackage cp = new CreepPackage(generatedCreepCount, 1);
                    creepsPackageList.Add(cp);
                    creep_usb_count_current_wave -= generatedCreepCount;
                }
                else
                {
                    // Otherwise the rest goes out as one-creep packs. This loop's bound shrinks as
                    // it runs, so it can stop early and the outer while adds what remains: 4 left
                    // with a drawn size of 5 gives three singles, then one more.
                    for (int i = 0; i <= creep_usb_count_current_wave; i++)
                    {
                        CreepPackage cp = new CreepPackage(1, 1);
                        creepsPackageList.Add(cp);
                        creep_usb_count_current_wave -= 1;
                    }
                }
            }

            while (creep_ipod_count_current_wave > 0)
            {
                int generatedCreepCount = UnityEngine.Random.Range(NB_MIN_PER_PACK, NB_MAX_PER_PACK);
                if ((creep_ipod_count_current_wave / generatedCreepCount) >= 1)
                {
                    CreepPackage cp = new CreepPackage(generatedCreepCount, 2);
                    creepsPackageList.Add(cp);
                    creep_ipod_count_current_wave -= generatedCreepCount;
                }
                else
                {
                    for (int i = 0; i <= creep_ipod_count_current_wave; i++)
                    {
                        CreepPackage cp = new CreepPackage(1, 2);
                        creepsPackageList.Add(cp);
                        creep_ipod_count_current_wave -= 1;
                    }
                }
            }

            while (creep_pc_count_current_wave > 0)
            {
                int generatedCreepCount = UnityEngine.Random.Range(NB_MIN_PER_PACK, NB_MAX_PER_PACK);
                if ((creep_pc_count_current_wave / generatedCreepCount) >= 1)
                {
                    CreepPackage cp = new CreepPackage(generatedCreepCount, 3);
                    creepsPackageList.Add(cp);
                    creep_pc_count_current_wave -= generatedCreepCount;
                }
                else
                {
                    for (int i = 0; i <= creep_pc_count_current_wave; i++)
                    {
                        CreepPackage cp = new CreepPackage(1, 3);
                        creepsPackageList.Add(cp);
                        creep_pc_count_current_wave -= 1;
                    }
                }
            }


            Utils.Shuffle(creepsPackageList);

            CreepsList = new List<GameObject>();
            // bossController decides which wave numbers are boss waves. Both coroutines are
            // started by name so that stopTheWave can stop them by the same name.
            if (!bossController.IsWaveBoss(wave))
            {
                StartCoroutine("GenerateWave", wave);
                isWaveBoss = false;
            }
            else
            {
                StartCoroutine("GenerateBossWave", wave);
                isWaveBoss = true;
            }
            waveCompleted();
        }
    }

    /// <summary>
    /// Shows the wave label, waits 3 s, then spawns each pack at a random point near y = 6 and
    /// pauses after it.
    /// </summary>
    IEnumerator GenerateWave(int level)
    {
        Invoke("ShowWaveTxt", 0);
        yield return new WaitForSeconds(3);

        foreach (CreepPackage element in creepsPackageList)
        {
            float dynamicX = UnityEngine.Random.Range(-2f, 2f);
            float dynamicY = UnityEngine.Random.Range(-0.5f, 0.5f);
            origineWavePos = new Vector3(dynamicX, 6f + dynamicY, 0);
            if (element.count > 1)
            {
                for (int i = 0; i < element.count; i++)
                {
                    // Creep i of a pack sits at offset Utils.positionsCreepsPackage[i], so that
                    // array needs at least five entries, the largest pack size.
                    CreateCreep(element.type - 1, origineWavePos + Utils.positionsCreepsPackage[i]);
                }
            }
            else
            {
                // The type code minus one gives the _creeps index.
                CreateCreep(element.type - 1, origineWavePos);
            }
            // The gap grows with pack size: 0.6 + 0.2 * 5 = 1.6 s after a five-creep pack at the
            // default interval and time per creep.
            yield return new WaitForSeconds((timeIntervalCreep + (additionalTimeByCreepPackageCount * element.count)));
        }
    }

    // Type : Mp3 = 0, Ipod = 1, Ordi = 2
    private void CreateCreep(int _type, Vector3 _pos)
    {
        GameObject tile = _creeps[_type];
        GameObject newTile = Instantiate(tile, _pos, Quaternion.identity);

        // Renaming drops the "(Clone)" suffix that Instantiate adds, so AddScoreCreep's exact name
        // checks match.
        switch (_type)
        {
            case 0:
                newTile.name = "Mp3_Creep";
                break;
            case 1:
                newTile.name = "Ipod_Creep";
                break;
            case 2:
                newTile.name = "Computer_Creep";
                break;
            default:
                break;
        }

        // With worldPositionStays false, _pos ends up as a position relative to this object.
        newTile.transform.SetParent(transform, false);
        newTile.GetComponent<PathFindingCreep>().speedMultiplier = speed;
        CreepsList.Add(newTile);
    }

    IEnumerator GenerateBossWave(int level)
    {
        Invoke("ShowWaveTxt", 0);

        // The current wave's packs still spawn through GenerateWave alongside the boss.
        StartCoroutine("GenerateWave", wave - bossWaveMinusWaveCreep);

        // Counting the boss means the wave ends only after the boss and every pack creep are dead.
        _creepCount++;

        // The boss appears after the same 3 s delay that GenerateWave uses before its first pack.
        yield return new WaitForSeconds(3);

        float dynamicX = UnityEngine.Random.Range(-1.7f, 1.7f);
        float dynamicY = UnityEngine.Random.Range(-0.5f, 0.5f);
        origineWavePos = new Vector3(dynamicX, 6f + dynamicY, 0);

        NewBoss();
    }

    public void addScoreCombo(int score)
    {
        scoreCount += score;
        scoreTxt.text = "" + scoreCount;
    }

    /// <summary>
    /// Awards points by exact object name: Mp3 1, Ipod 2, Computer 3, boss 10. The boss keeps
    /// Unity's clone suffix because NewBoss does not rename it. Any other name adds nothing but
    /// still refreshes the label.
    /// </summary>
    public void AddScoreCreep(string name)
    {

        if (name == "Ipod_Creep")
        {
            scoreCount += 2;
        }
        else if (name == "Mp3_Creep")
        {
            scoreCount += 1;
        }
        else if (name == "Computer_Creep")
        {
            scoreCount += 3;
        }
        else if (name == "Boss_Creep_1(Clone)")
        {
            scoreCount += 10;
        }

        scoreTxt.text = "" + scoreCount;
    }

    public void CreepDead(GameObject creep)
    {
        _creepCount -= 1;
        // A boss reports through a child whose parent is tagged Boss, and that parent is the
        // object CreepsList holds.
        if (creep.transform.parent.tag == "Boss")
        {
            CreepsList.Remove(creep.transform.parent.gameObject);
        }
        else
        {
            CreepsList.Remove(creep);
        }

        // waveCompleted needs exactly 0, so without this clamp a negative count would keep the
        // next wave from starting.
        if (_creepCount <= 0)
        {
            _creepCount = 0;
        }

        waveCompleted();
    }

    /// <summary>
    /// Setting isPaused keeps Update from starting a wave. _creepCount is left as is, and the list
    /// is emptied after every tracked creep is destroyed.
    /// </summary>
    public void stopTheWave()
    {
        isPaused = true;
        // A string-based StopCoroutine stops only coroutines started by the same name, which is
        // how Update and GenerateBossWave start them; FreezeEffect coroutines keep running.
        StopCoroutine("GenerateWave");
        StopCoroutine("GenerateBossWave");
        foreach (GameObject obj in CreepsList)
        {
            Destroy(obj.gameObject);
        }

        CreepsList = new List<GameObject>();
    }

    /// <summary>
    /// Stepping wave back with the count at 0 makes the next Update increment it again and rebuild
    /// that wave from scratch, so a wave stopped at 7 restarts as wave 7.
    /// </summary>
    public void continueTheWave()
    {

        wave--;
        isPaused = false;
        _creepCount = 0;
        Debug.Log("waveCompleted(): " + waveCompleted());
    }


    /// <summary>
    /// Handles "Bomb" and "Freeze"; any other string does nothing. Every object in CreepsList needs
    /// at least one child, because GetChild(0) is read for each.
    /// </summary>
    public void ApplyPowerUp(string powerUpTxt)
    {
        if (powerUpTxt == "Bomb")
        {
            powerUpSound.clip = nukeSound;
            powerUpSound.pitch = 1;
            powerUpSound.Play();

            // This local wave hides the field inside the block. The nuke object lives for its
            // current animation state's length plus delayNukeWave.
            GameObject wave = Instantiate(nukeWave);
            Destroy(wave, wave.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length + delayNukeWave);
            Camera.main.GetComponent<CameraShake>().ShakeMe(.05f, .7f, 1);

            foreach (GameObject creep in CreepsList)
            {
                // PathFindingCreep sits on the first child when that child is tagged Creep, and on
                // the root otherwise.
                if (creep.transform.GetChild(0).tag == "Creep")
                {
                    creep.transform.GetChild(0).GetComponent<PathFindingCreep>().BombEffect();
                }
                else
                {
                    creep.GetComponent<PathFindingCreep>().BombEffect();
                }
            }
        }
        else if (powerUpTxt == "Freeze")
        {
            Camera.main.GetComponent<DamagedFlash>().TookDamage(Color.blue);

            powerUpSound.clip = freezeSound;
            powerUpSound.pitch = 1;
            powerUpSound.Play();

            foreach (GameObject creep in CreepsList)
            {
                if (creep.transform.GetChild(0).tag == "Creep")
                {
                    // These coroutines run on this component, so the StopAllCoroutines in Update
                    // at the next wave ends them.
                    StartCoroutine(creep.transform.GetChild(0).GetComponent<PathFindingCreep>().FreezeEffect());
                }
                else
                {
                    StartCoroutine(creep.GetComponent<PathFindingCreep>().FreezeEffect());
                }
            }
        }
    }

    /// <summary>
    /// Picks a random type limited by level: below firstWaveStepUp it is always Mp3, and below
    /// secondWaveStepUp the index drops by one. With steps 3 and 6, level 4 turns a roll of 2 into
    /// Ipod.
    /// </summary>
    void NewCreep(GameObject[] tileArray, int i, int level)
    {
        int index = UnityEngine.Random.Range(0, tileArray.Length);

        if (level < firstWaveStepUp)
        {
            index = 0;
        }

        if (level < secondWaveStepUp && index > 0)
        {
            index--;
        }

        GameObject tile = tileArray[index];
        GameObject newTile = Instantiate(tile, origineWavePos, Quaternion.identity);

        switch (index)
        {
            case 0:
                newTile.name = "Mp3_Creep";
                break;
            case 1:
                newTile.name = "Ipod_Creep";
                break;
            case 2:
                newTile.name = "Computer_Creep";
                break;
            default:
                break;
        }

        newTile.transform.SetParent(transform, false);
        newTile.GetComponent<PathFindingCreep>().speedMultiplier = speed;
        CreepsList.Add(newTile);
    }

    /// <summary>
    /// Spawns bossController's current boss at origineWavePos, and only logs if there is none.
    /// Assigning parent keeps the world position, unlike the SetParent(..., false) used for creeps.
    /// </summary>
    void NewBoss()
    {
        GameObject currentBoss = bossController.GetCurrentBoss();
        if (currentBoss != null)
        {
            GameObject newTile = Instantiate(currentBoss, origineWavePos, Quaternion.identity);
            newTile.transform.parent = transform;
            CreepsList.Add(newTile);
        }
        else
        {
            Debug.Log("Le boss n'a pas été instancié");
        }
    }

    /// <summary>
    /// Shows "WAVE n" for 2 s; HideWaveTxt is scheduled by name through Invoke.
    /// </summary>
    public void ShowWaveTxt()
    {
        waveTxt.text = "WAVE " + wave;
        waveTxt.gameObject.SetActive(true);
        Invoke("HideWaveTxt", 2);
    }

    private void HideWaveTxt()
    {
        waveTxt.gameObject.SetActive(false);
    }

    /// <summary>
    /// True only when the count is exactly 0.
    /// </summary>
    bool waveCompleted()
    {
        if (_creepCount == 0)
        {
            return true;
        }

        return false;
    }
}
