/*
 * Runs the menu and round lifecycle. On start it hides the end menu, freezes the dancer and DJ
 * animations, restores the saved mixer volume, picks a random background colour pair and disables
 * the no-ads button if that purchase is stored. OnClickPlay spawns a game controller prefab,
 * passes the creep settings to WaveManager, attaches an InputController with the vinyl settings
 * and starts the animations. Update then shows the end menu whenever isPlaying is false after a
 * round has begun. DestroyAllGameObjects clears tagged gameplay objects and ends the round in
 * ChallengesManager, and TriggerSound plays clips through one shared AudioSource.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using EasyMobile;
using UnityEngine.Audio;
using System;

public class GameManager : MonoBehaviour {

    public ComboController comboController;
    public Button noAdsButton;

    public GameObject gameController;
    public GameObject playGround;
    public AudioSource MusicPlayer;
    /// <summary>
    /// Holds the clone made by the latest OnClickPlay; the next play overwrites the reference.
    /// </summary>
    private GameObject _gameController_Instance;

    [HideInInspector]
    public GameObject endMenuUI;
    [HideInInspector]
    public GameObject tutorialPrefab;
    [HideInInspector]
    public GameObject loginPopUp;

    [HideInInspector]
    public bool isPlaying = false;
    /// <summary>
    /// Shared by TriggerSound and TriggerSoundPlay; each call replaces the clip and plays it, so
    /// these methods sound only one clip at a time.
    /// </summary>
    private AudioSource audio ;

    public ParticleSystem backgroundPS;

    //DJ ANIMATION
    public List<GameObject> listDanceurs;
    public GameObject djTable;

    //two sides of a strip
    public string[] colors;

    /// <summary>
    /// Stays true until the first OnClickPlay. While it is true, Update does not open the end menu,
    /// and the next play also spawns the tutorial.
    /// </summary>
    public bool firstGame = true ; 

    //Vinyl Conf
    [Header("Vinyl")]
    public int timeToChargeVinylInMilliSecond;
    public int powerOfBigVinyl;

    //Creeps Conf
    [Header("Creep")]
    [Range(6, 20)]
    public int nbOfUstAtLevelOne;
    public int firstLevelIpod;
    public int firstLevelPC;

    /// <summary>
    /// These creep settings go unchanged to WaveManager.init on each play, in the order declared.
    /// </summary>
    public float timeIntervalCreep;
    public float additionalTimeByCreepPackageCount;
    public int bossWaveMinusWaveCreep;

    // Use this for initialization
    void Start () {
        audio = GetComponent<AudioSource>();
        endMenuUI.SetActive(false);
        stopAnim ();
        SoundOnStart();
        ChangeBackgroundColor(colors[UnityEngine.Random.Range(0, colors.Length)]);
        
        //Set NoAdsButton
        if (PlayerPrefsElite.GetInt("NoAdsBought") == 1)
        {
            this.noAdsButton.interactable = false;
        }
        gameObject.GetComponent<StoreItemManager>().RefreshItemsLocal();
    }
	
	// Update is called once per frame
	void Update () {
		// This runs every frame while idle after a round, so the end menu and animation stop are
		// reapplied until OnClickPlay sets isPlaying again.
		if(!isPlaying && !firstGame)
        {
            endMenuUI.SetActive (true) ;
            stopAnim ();
        }
	}

    //STOP DJ Animation
    void stopAnim(){
        foreach(GameObject danceur in listDanceurs){
            danceur.GetComponent<Animator>().enabled = false;
        }
        djTable.GetComponent<Animator>().enabled = false;
    }

    //PLAY DJ Animation
    void playAnim(){
       foreach(GameObject danceur in listDanceurs){
            danceur.GetComponent<Animator>().enabled = true;
        }
        djTable.GetComponent<Animator>().enabled = true;
    }

    //RESTART THE GAME
    public void OnClickPlay()
    {
        ChangeBackgroundColor(colors[UnityEngine.Random.Range(0, colors.Length)]);
        _gameController_Instance = Instantiate (gameController,Vector3.zero,Quaternion.identity);
        _gameController_Instance.GetComponent<WaveManager>()
        .init (nbOfUstAtLevelOne,
          firstLevelIpod,
          firstLevelPC,
          timeIntervalCreep,
          additionalTimeByCreepPackageCount,
          bossWaveMinusWaveCreep
         );

        //restart
        comboController.Restart();

        //playground
        playGround.AddComponent<InputController>();
        // The values are set right after AddComponent, before the new component's first frame.
        playGround.GetComponent<InputController>().timeToBigVinylInMilliSec = timeToChargeVinylInMilliSecond;
        playGround.GetComponent<InputController>().powerOfBigVinyl = powerOfBigVinyl;

        endMenuUI.SetActive(false);
        isPlaying  = true;

        // The tutorial is spawned only on the first play of a session.
        if(firstGame){
            Instantiate(tutorialPrefab);
        }
        firstGame = false;
        playAnim();
    }

    public void OnClickMute()
    {
        AudioMixer mainMixer = Resources.Load<AudioMixer>("Audio/MainMixer");
        float vol;
        mainMixer.GetFloat("Volume",out vol);
        // Mixer volume is in decibels. At or above -1 counts as on and drops to -80 (muted);
        // anything lower is restored to 0. The button and pressed sprites follow the new state.
        if (vol >= -1f)
        {
            GameObject ObjectSoundToggle = GameObject.Find("SoundOn_Btn");
            mainMixer.SetFloat("Volume", -80);
            ObjectSoundToggle.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Buttons/sound_off_btn");
            SpriteState spriteState = new SpriteState();
            // Copies the button's current states, so only the pressed sprite changes; the new
            // SpriteState made above is replaced.
            spriteState = ObjectSoundToggle.GetComponent<Button>().spriteState;
            spriteState.pressedSprite = Resources.Load<Sprite>("Sprites/Buttons/sound_off_btn_pressed");
            ObjectSoundToggle.GetComponent<Button>().spriteState = spriteState;
        }
        else
        {
            GameObject ObjectSoundToggle = GameObject.Find("SoundOn_Btn");
            mainMixer.SetFloat("Volume", 0);
            ObjectSoundToggle.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Buttons/sound_on_btn");
            SpriteState spriteState = new SpriteState();
            spriteState = ObjectSoundToggle.GetComponent<Button>().spriteState;
            spriteState.pressedSprite = Resources.Load<Sprite>("Sprites/Buttons/sound_on_btn_pressed");
            ObjectSoundToggle.GetComponent<Button>().spriteState = spriteState;
        }
        // The volume read back from the mixer is saved, so SoundOnStart can reapply it on the next
        // launch.
        mainMixer.GetFloat("Volume",out vol);
        PlayerPrefs.SetFloat("Volume", vol);
    }
    //WEB SITE
    public void OnClickWebLink()
    {
        Application.OpenURL("http://artist-site.example/");
    }

    //BANDCAMP
    public void OnClickBandcampLink()
    {
        Application.OpenURL("http://music-page.example/");
    }

    private void SoundOnStart()
    {
        AudioMixer mainMixer = Resources.Load<AudioMixer>("Audio/MainMixer");
        // GetFloat returns 0 when nothing is saved, so a first launch leaves the mixer and button
        // as they are. Only a saved negative volume, e.g. -80 after muting, is applied and
        // switches the button to the off sprite.
        float vol = PlayerPrefs.GetFloat("Volume");
        if (vol < 0)
        {
            GameObject ObjectSoundToggle = GameObject.Find("SoundOn_Btn");
            mainMixer.SetFloat("Volume", vol);
            ObjectSoundToggle.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Buttons/sound_off_btn");
            SpriteState spriteState = new SpriteState();
            spriteState = ObjectSoundToggle.GetComponent<Button>().spriteState;
            spriteState.pressedSprite = Resources.Load<Sprite>("Sprites/Buttons/sound_off_btn_pressed");
            ObjectSoundToggle.GetComponent<Button>().spriteState = spriteState;
        }
    }

    /// <summary>
    /// Destroys every object carrying one of the four tags, then calls EndGame on this object's
    /// ChallengesManager. Destroy takes effect at the end of the frame, so those objects still
    /// exist while EndGame runs.
    /// </summary>
    public void DestroyAllGameObjects()
    {
        //DESTROY CREEPS TAG
        GameObject[] creeps = GameObject.FindGameObjectsWithTag("Creep");
        
        //DESTROY LAZER TAG
        GameObject[] lazers = GameObject.FindGameObjectsWithTag("Lazer");

        //DESTROY POWER UP
        GameObject[] powerUp = GameObject.FindGameObjectsWithTag("PowerUp");

        //DESTROY Vinyl
        GameObject[] vinyl = GameObject.FindGameObjectsWithTag("Vinyl");

        if (creeps.Length > 0)
        {
            foreach (GameObject gameObject in creeps)
            {
                Destroy(gameObject);
            }
        }

        if (lazers.Length > 0)
        {
            foreach (GameObject gameObject in lazers)
            {
                Destroy(gameObject);
            }
        }

        if (powerUp.Length > 0)
        {
            foreach (GameObject gameObject in powerUp)
            {
                Destroy(gameObject);
            }
        }

        if (vinyl.Length > 0)
        {
            foreach (GameObject gameObject in vinyl)
            {
                Destroy(gameObject);
            }
        }

        gameObject.GetComponent<ChallengesManager>().EndGame();
    }

    public void ChangeBackgroundColor(string coupleOffHex)
    {
        // Clearing first removes particles already emitted in the old colours.
        backgroundPS.Clear();
        // The first two ';'-separated parts become the particle start-colour range; a string
        // without ';' makes hexColors[1] throw.
        string[] hexColors = coupleOffHex.Split(';');
        // MainModule is a struct view of the particle system, so assigning startColor on it
        // applies to the system.
        ParticleSystem.MainModule main = backgroundPS.GetComponent<ParticleSystem>().main;
        Color firstColor = new Color();
        ColorUtility.TryParseHtmlString(hexColors[0], out firstColor);
        Color secondColor = new Color();
        ColorUtility.TryParseHtmlString(hexColors[1], out secondColor);
        main.startColor = new ParticleSystem.MinMaxGradient(firstColor, secondColor);
    }

    public void TriggerSound(AudioClip clip,float delay = 0f){
        audio.clip = clip;
        // A positive delay schedules the clip with PlayDelayed; zero or a negative delay plays it
        // at once.
        if(delay > 0){
            audio.PlayDelayed(delay);
        }else{
            audio.Play();
        }
    }
    public void TriggerSoundPlay(AudioClip clip){
        audio.clip = clip;
        audio.Play();
    }

}
