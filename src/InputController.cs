using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//This script is attached to the Playground and uses its position and scale to determine if a vinyl can be thrown by a user

public class InputController : MonoBehaviour
{
    /// <summary>
    /// Handles touch for throwing. The first finger either collects a power-up, or below the
    /// playground's top edge it spawns a vinyl, charges it while held, drags it and throws it when
    /// the finger crosses the edge or lifts.
    /// </summary>
    private Vector2 firstPressPos;
    private Vector2 secondPressPos;
    private Vector2 currentSwipe;
    /// <summary>
    /// Hold time, counted in milliseconds from the first touch, after which the vinyl's power
    /// becomes powerOfBigVinyl.
    /// </summary>
    public int timeToBigVinylInMilliSec;
    public int powerOfBigVinyl;
    private AudioClip chargedVinylSound;
    private AudioClip powerUpPickedSound;
    private AudioClip chargingVinylSound;
    private GameObject powerUpLeftSlot;
    private GameObject powerUpRightSlot;
    private GameObject vinylPrefab;
    private GameObject vinylInstance;
    private Vector3 _pos;
    private bool _isOk;
    private DateTime _newDate;
    private DateTime _theDate;
    private bool _isBigVinyl;
    private bool _isVinylHold;
    private GameObject pSV;
    private ParticleSystem _myPSinChildren;
    private float _borderPlaygroundY;
    private GameObject prefabChargeVinyl;
    private GameObject prefabVinylCharged;
    private GameObject chargeVariable;
    private GameObject particlesVariable;
    private GameObject particlesCharged;
    private Player player;
    private WaveManager waveManager;


    // Start is called before the first frame update
    void Start()
    {
        // A placeholder with isFree true, so vinylInstance is not null at the start and the first
        // real touch does not destroy it.
        vinylInstance = new GameObject();
        vinylInstance.AddComponent<VinylController>();
        vinylInstance.GetComponent<VinylController>().isFree = true;
        _isVinylHold = false;

        chargedVinylSound = Resources.Load<AudioClip>("Audio/SFX/sfx_disc_charged");
        powerUpPickedSound = Resources.Load<AudioClip>("Audio/SFX/sfx_powerup_picked");
        chargingVinylSound = Resources.Load<AudioClip>("Audio/SFX/sfx_vinyl_charged");
        particlesCharged = Resources.Load<GameObject>("Prefabs/Pop_Particle System");


        powerUpLeftSlot = GameObject.FindGameObjectWithTag("PowerUpLeftSlot");
        powerUpRightSlot = GameObject.FindGameObjectWithTag("PowerUpRightSlot");


        pSV = Resources.Load<GameObject>("Prefabs/fx_particle_vinyle");
        prefabChargeVinyl = Resources.Load<GameObject>("Prefabs/vinyl_charge");
        prefabVinylCharged = Resources.Load<GameObject>("Prefabs/vinyl_loaded");
        vinylPrefab = Resources.Load<GameObject>("Prefabs/vinyl");

        // Find the limit for throwing disk; triggered by the scaled height of the Playground.
        _borderPlaygroundY = transform.position.y + transform.localScale.y / 2; 

        // Find the Player object, so we can use the AddDamage() method when the player picks up a coin.
        player = GameObject.Find("Score_Panel").GetComponent<Player>();
        waveManager = GameObject.FindGameObjectWithTag("GameController").gameObject.GetComponent<WaveManager>();

    }

    // Update is called once per frame
    void Update()
    {
        Swipe();
    }


    //Starts as soon as there is at least one touch on the screen
    public void Swipe()
    {
        //Check for touches on the PowerUps
        if (Input.touches.Length > 0)
        {
            //Check if there any tutorial tips present
            if (GameObject.FindGameObjectWithTag("Tutorial"))
            {
                Destroy(GameObject.FindGameObjectWithTag("Tutorial"));
            }

            // Only the first touch is read; any other fingers are ignored.
            Touch t = Input.GetTouch(0);
            Vector3 touchPosition = Camera.main.ScreenToWorldPoint(t.position);
            // A zero-direction RaycastAll returns every 2D collider under the touch point.
            RaycastHit2D[] hits = Physics2D.RaycastAll(touchPosition, Vector2.zero);

            foreach (RaycastHit2D hit in hits)
            {
                //PowerUps collider
                if (hit.transform.tag == ("PowerUp"))
                {
                    player.gameManager.TriggerSound(powerUpPickedSound, 0);

                    //Check if it is a weapon or a coin
                    if (hit.transform.name.Contains("Bomb") || hit.transform.name.Contains("Freeze"))
                    {
                        //Check if in the left slot there is no image
                        if (powerUpLeftSlot.transform.GetChild(0).gameObject.GetComponent<Image>().sprite == null)
                        {
                            // A slot counts as empty while its child Image has no sprite. Left is
                            // filled before right; when both are full the power-up stays in place,
                            // but the pick-up sound has already played.
                            powerUpLeftSlot.transform.GetChild(0).gameObject.GetComponent<Image>().enabled = true;

                            //Check if it is the nuke
                            if (hit.transform.name.Contains("Bomb"))
                            {
                                powerUpLeftSlot.transform.GetChild(0).gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/PowerUps/nuke_noframe");
                            }
                            else
                            {
                                //If Freeze
                                powerUpLeftSlot.transform.GetChild(0).gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/PowerUps/freeze_noframe");
                            }

                            hit.transform.gameObject.GetComponent<PowerUpController>().GoToSlot();

                            //Enable collider on left slot
                            powerUpLeftSlot.GetComponent<Button>().enabled = true;
                        }
                        //If left slot has image assigned, check if in the right slot there is an image
                        else if (powerUpRightSlot.transform.GetChild(0).gameObject.GetComponent<Image>().sprite == null)
                        {
                            powerUpRightSlot.transform.GetChild(0).gameObject.GetComponent<Image>().enabled = true;

                            //Check if it is the nuke
                            if (hit.transform.name.Contains("Bomb"))
                            {
                                powerUpRightSlot.transform.GetChild(0).gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/PowerUps/nuke_noframe");
                            }
                            else
                            {
                                //If Freeze
                                powerUpRightSlot.transform.GetChild(0).gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/PowerUps/freeze_noframe");
                            }

                            hit.transform.gameObject.GetComponent<PowerUpController>().GoToSlot();

                            //Enable collider on right slot
                            powerUpRightSlot.GetComponent<Button>().enabled = true;
                        }
                    }
                    //If it is a coin
                    else
                    {
                        // AddDamage(-1) runs first, and its result is passed to DestroyAfterAnim.
                        hit.transform.gameObject.GetComponent<PowerUpController>().DestroyAfterAnim(player.AddDamage(-1));
                    }
                    // Ends this frame's input, so a touch on a power-up never also starts or moves
                    // a vinyl.
                    return;
                }
            }


            // A vinyl starts only on the Began phase inside the playground. A touch on a slot
            // button sets _isOk false, so later phases of that touch do nothing.
            if (t.phase == TouchPhase.Began && touchPosition.y < _borderPlaygroundY)
            {
                //Check for touches on the PowerUps
                foreach (RaycastHit2D hit in hits)
                {
                    if (hit.transform.tag == ("PowerUpRightSlot") || hit.transform.tag == ("PowerUpLeftSlot"))
                    {
                        _isOk = false;
                        return;
                    }
                }
                //Destroy actual Vinyl, if thrown already
                if (vinylInstance != null && (vinylInstance.GetComponent<VinylController>().isFree == false))
                {
                    // A vinyl not yet released (isFree false) is destroyed before a new one is
                    // made; released vinyls keep flying.
                    Destroy(vinylInstance);
                }

                // get the finger position of a new touch
                firstPressPos = new Vector2(t.position.x, t.position.y);
                // initialize _pos with the initial swipe position
                _pos = Camera.main.ScreenToWorldPoint(firstPressPos);
                // Zero z puts the vinyl on the 2D plane instead of at the camera's depth.
                _pos.z = 0;
                vinylInstance = Instantiate(vinylPrefab, _pos, Quaternion.identity);

                //Instantiate the P.S.V. inside the Vinyl
                GameObject _particlesVinyl = Instantiate(pSV, vinylInstance.transform.position, Quaternion.identity);
                _particlesVinyl.transform.parent = vinylInstance.transform;

                //Instantiate the animation of the charging
                chargeVariable = Instantiate(prefabChargeVinyl, vinylInstance.transform);

                // UTC keeps a daylight-saving shift from changing the measured hold time.
                _newDate = DateTime.UtcNow; //Time of the first touch
                _isOk = true;
                _isBigVinyl = false;
                _isVinylHold = true;
            }

            if (_isOk && touchPosition.y < _borderPlaygroundY)
            {
                _theDate = DateTime.UtcNow; //Current time, compared with the time of the first touch
                // _isBigVinyl makes the charge happen once per hold. For example, with 1000 ms
                // set, a finger held for 1.2 s promotes the vinyl on the first frame past 1 s.
                if (((_theDate - _newDate).TotalMilliseconds >= timeToBigVinylInMilliSec) && (_isBigVinyl == false) && vinylInstance != null)
                {
                    vinylInstance.GetComponent<VinylController>().myPower = powerOfBigVinyl;
                    //Instantiate the animation of the charging vinyl
                    Instantiate(prefabVinylCharged, vinylInstance.transform);
                    //Destroy the animation of the charging
                    Destroy(chargeVariable);

                    //Instantiate powerful effect
                    particlesVariable = Instantiate(particlesCharged, vinylInstance.transform);

                    player.gameManager.TriggerSound(chargedVinylSound, 0);
                    _myPSinChildren = vinylInstance.transform.GetChild(0).transform.GetComponent<ParticleSystem>();
                    _myPSinChildren.startSize = 1.0f;
                    _isBigVinyl = true;
                    //vinyl becomes bigger
                    StartCoroutine("vinylAnimZoom", vinylInstance);
                }
            }
            if (_isOk && t.phase == TouchPhase.Moved && touchPosition.y < _borderPlaygroundY)
            {
                if (vinylInstance != null)
                {
                    // Calculate the proximity vector between first and current _pos provided by the ongoing drag
                    vinylInstance.transform.position = Vector2.Lerp(_pos, new Vector2(touchPosition.x, touchPosition.y), 0.5f);
                    _pos = vinylInstance.transform.position;
                }
            }

            //check if there's an ongoing swipe and the finger has left the Playground area
            if (_isOk && touchPosition.y >= _borderPlaygroundY)
            {
                if (vinylInstance != null)
                {
                    //Remove the charge animations
                    Destroy(chargeVariable);
                    Destroy(particlesVariable);

                    // get the position of the last touch of the swipe
                    secondPressPos = new Vector2(touchPosition.x, touchPosition.y);
                    // calculate the difference
                    currentSwipe = new Vector3(secondPressPos.x - vinylInstance.transform.position.x, secondPressPos.y - vinylInstance.transform.position.y);
                    // normalize 
                    currentSwipe.Normalize();
                    // initialize _pos
                    _pos = Camera.main.ScreenToWorldPoint(firstPressPos);
                    _pos.z = 0;
                    _isOk = false;
                    _isVinylHold = false;
                    StopCoroutine("vinylAnimZoom");
                    // swipe available
                    if (vinylInstance)
                    {
                        if ((vinylInstance.GetComponent<VinylController>().isFree == false))
                        {
                            vinylInstance.GetComponent<VinylController>().GiveMeMyDirection(currentSwipe);
                            //When the vinyl is released the scale will be set on default
                            vinylInstance.transform.localScale = vinylPrefab.transform.localScale;
                            vinylInstance.GetComponent<VinylController>().isFree = true;
                        }
                    }
                }
            }

            //check if it's leaving the screen intead
            else if (t.phase == TouchPhase.Ended && touchPosition.y < _borderPlaygroundY)
            {
                if (vinylInstance != null)
                {
                    vinylInstance.GetComponent<VinylController>().isFree = true;
                    _isVinylHold = false;
                    //Remove the charge animations
                    Destroy(chargeVariable);
                    Destroy(particlesVariable);

                    // get the position of the last touch of the swipe
                    secondPressPos = new Vector2(touchPosition.x, touchPosition.y);
                    // calculate the difference
                    currentSwipe = new Vector3(secondPressPos.x - vinylInstance.transform.position.x, secondPressPos.y - vinylInstance.transform.position.y);
                    // normalize 
                    currentSwipe.Normalize();
                    // initialize _pos
                    _pos = Camera.main.ScreenToWorldPoint(firstPressPos);
                    _pos.z = 0;

                    // Normalize leaves a zero vector when the release point is on the vinyl's
                    // position; that vinyl is destroyed instead of thrown.
                    if (currentSwipe == Vector2.zero)
                    {
                        Destroy(vinylInstance.gameObject, 0);
                    }
                    else
                    {
                        StopCoroutine("vinylAnimZoom");
                        //When the vinyl is released the scale will be set on default
                        if (vinylInstance)
                        {
                            vinylInstance.transform.localScale = vinylPrefab.transform.localScale;
                        }
                        // When _isOk is false the vinyl is marked free but gets no direction.
                        if (_isOk)
                        {
                            // swipe available
                            vinylInstance.GetComponent<VinylController>().GiveMeMyDirection(currentSwipe);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Pulses the vinyl between its scale at charge time and 3.5, taking 0.15 s each way, while it
    /// stays charged and held.
    /// </summary>
    IEnumerator vinylAnimZoom(GameObject vinyl)
    {
        float scaleDuration = .15f;
        Vector3 actualScale = vinyl.transform.localScale;
        Vector3 targetScale = new Vector3(3.5f, 3.5f, 3.5f);
        while (_isBigVinyl && vinyl && _isVinylHold)
        {
            // Animacion scale up
            for (float t = 0; t < 1; t += Time.deltaTime / scaleDuration)
            {
                if (vinyl && _isVinylHold)
                {
                    vinyl.transform.localScale = Vector3.Lerp(actualScale, targetScale, t);
                    yield return null;
                }
                else if (!_isVinylHold && vinylInstance != null)
                {
                    vinylInstance.transform.localScale = vinylPrefab.transform.localScale;
                }
            }
            // Animacion scale down
            for (float t = 0; t < 1; t += Time.deltaTime / scaleDuration)
            {
                if (vinyl && _isVinylHold)
                {
                    vinyl.transform.localScale = Vector3.Lerp(targetScale, actualScale, t);
                    yield return null;
                }
                else if (!_isVinylHold && vinylInstance != null)
                {
                    vinylInstance.transform.localScale = vinylPrefab.transform.localScale;
                }
            }
        }
    }

    /// <summary>
    /// Removes every object tagged Vinyl, thrown or not, when this controller is destroyed.
    /// </summary>
    public void OnDestroy()
    {
        //Destroy all pending deque vinyls on Destroy
        GameObject[] vinylsToDestroy = GameObject.FindGameObjectsWithTag("Vinyl");
        for (int i = 0; i < vinylsToDestroy.Length; i++)
        {
            Destroy(vinylsToDestroy[i]);
        }
    }
}
