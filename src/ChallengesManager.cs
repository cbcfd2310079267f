/*
 * Runs a two-slot challenge system and a timed ad-reward button. Awake loads every challenge from
 * an XML file in persistent storage, seeded from a bundled resource on first run. Start then
 * builds the UI for the challenges whose AssignedTo is 1 or 2, using counters read from player
 * prefs. EndGame or CheatMode passes those counters through RefreshChallengeProgress, which
 * completes a challenge once its counter reaches Condition; clicking a completed item pays its
 * Gift, and NewChallenge fills the freed slot. Each change is written back to the XML by ID, while
 * Update separately counts down a cooldown after each ad click and re-enables the ad buttons when
 * it ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

public class ChallengesManager : MonoBehaviour
{
    /// <summary>
    /// Cached copies of the four player-prefs counters; RefreshChallengeProgress re-reads all of
    /// them from prefs before use, so prefs hold the authoritative values.
    /// </summary>
    private int _nbGame;
    private int _nbBossKills;
    private int _nbCreepKills;
    private int _scoreOneGame;

    /// <summary>
    /// Every challenge loaded from XML; AssignedTo 1 or 2 places it in that slot and 0 leaves it
    /// free. Challenge is a reference type (the null checks and ?. on it require that), so slot
    /// entries are the same objects as list entries and changes through challengesData show up
    /// here.
    /// </summary>
    private List<Challenge> challengeList;

    private GameObject notif;
    public float notifTime;
    public GameObject notifPrefab;
    private Vector3 notifPosition;
    public Transform notifFolder;
    public Transform coinsAnimStart;
    public GameObject notifChallenge;
    public GameObject fbGift;
    private int neverAskMeRate;
    public int scoreToActivePopup;

    public GameObject challengeCompletePrefab;
    public GameObject challengeGoingPrefab;

    /// <summary>
    /// UI item per slot, indexed by slot number minus one, kept in step with challengesData.
    /// </summary>
    private GameObject[] currentChallenges;

    public Transform challengeHolder;

    private Challenge[] challengesData;

    public const int FIRST_CHALLENGE_POS = 1;
    public const int SECOND_CHALLENGE_POS = 2;

    public List<Button> adButtons;
    public List<Text> adTimers;

    public float hours;
    public float minutes;
    public float seconds;
    /// <summary>
    /// DateTime ticks of the last ad click, persisted as a string under LastAdClicked; it stays 0
    /// when never clicked, so the elapsed time is huge and the cooldown counts as over.
    /// </summary>
    private ulong lastAdClicked;

    void Awake()
    {
        // Loading in Awake makes the list available before Start builds the slots.
        challengeList = LoadFromXml();
        CheckFacebookLike();
    }
    // Use this for initialization
    void Start()
    {
        if(PlayerPrefsElite.GetString("LastAdClicked") != string.Empty)
        {
            lastAdClicked = ulong.Parse(PlayerPrefsElite.GetString("LastAdClicked"));
        }

        if (!isAdReady())
        {
            disableAdButton();
        }

        currentChallenges = new GameObject[2];
        challengesData = new Challenge[2];
        _nbGame = PlayerPrefsElite.GetInt("TotalGame");
        _nbBossKills = PlayerPrefsElite.GetInt("nbBossKills");
        _nbCreepKills = PlayerPrefsElite.GetInt("nbCreepKills");
        _scoreOneGame = PlayerPrefsElite.GetInt("scoreOneGame");
        // Captured before GetCurrentChallenge because its refresh can set IsDone. FindLast picks
        // the same entry the slot ends up with, since GetCurrentChallenge overwrites the refs on
        // every match.
        bool firstDoneAtLoad = challengeList.FindLast(c => c.AssignedTo == FIRST_CHALLENGE_POS)?.IsDone == true;
        bool secondDoneAtLoad = challengeList.FindLast(c => c.AssignedTo == SECOND_CHALLENGE_POS)?.IsDone == true;
        GetCurrentChallenge(FIRST_CHALLENGE_POS, ref currentChallenges[0], ref challengesData[0]);
        GetCurrentChallenge(SECOND_CHALLENGE_POS, ref currentChallenges[1], ref challengesData[1]);

        // Challenges that were already done at load never reach ChangeChallengeToComplete, which
        // adds the click listener, so the listener is added here instead. One that the refresh
        // above finishes has had its listener added there.
        if (challengesData[0] != null && firstDoneAtLoad)
        {
            currentChallenges[0].GetComponent<Button>().onClick.AddListener(() => ClicButtonChallenge(currentChallenges[0], challengesData[0]));
        }
        if (challengesData[1] != null && secondDoneAtLoad)
        {
            currentChallenges[1].GetComponent<Button>().onClick.AddListener(() => ClicButtonChallenge(currentChallenges[1], challengesData[1]));
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isAdReady())
        {
            enableAdButton();
            return;
        }
        // Ticks are 100 ns, so dividing by 10000 gives elapsed milliseconds, and remainTime is the
        // cooldown left in seconds. Example: a 30-minute cooldown (1,800,000 ms) with 600,000 ms
        // elapsed leaves 1200 s, shown as 0h 20m 0s.
        ulong t = ((ulong)DateTime.Now.Ticks - lastAdClicked)/10000;
        float remainTime = (( hours * 3600 * 1000 + minutes * 60 * 1000 + seconds *1000)-t) /1000;
        string resHour = string.Empty;

        resHour+= ((int)remainTime / 3600).ToString() + "h ";
        // Strips the whole hours so the minute and second parts come from the remainder; minutes
        // are padded to two digits, seconds are not.
        remainTime -= (int)remainTime / 3600 * 3600;
        resHour += ((int)remainTime / 60).ToString("00") + "m ";
        resHour += ((int)remainTime % 60).ToString() + "s ";
        // The second label keeps the Like text set by isAdReady until IS_LIKED is set.
        if (PlayerPrefsElite.GetBoolean("IS_LIKED"))
        {
            adTimers[1].text = resHour;
        }
        adTimers[0].text = resHour;
    }

    public void CheckFacebookLike()
    {
        // Hides the gift once its reward flag is set; runs at Awake and again after each grant.
        if (PlayerPrefsElite.GetBoolean("FbLoginCoins"))
        {
            fbGift.gameObject.SetActive(false);
        }
            
    }

    //assigner le gain au button.
    public void AddFbLoginCoins(int value)
    {
        // The flag makes the grant one-time; later calls only repeat the hide check.
        if (!PlayerPrefsElite.GetBoolean("FbLoginCoins"))
        {
            int playerCoins = PlayerPrefsElite.GetInt("Coins");
            playerCoins += value;
            PlayerPrefsElite.SetInt("Coins", playerCoins);
            PlayerPrefsElite.SetBoolean("FbLoginCoins", true);
        }
        CheckFacebookLike();
    }

    //[added for challenge integration]
    public void AddGameCount()
    {
        // TotalGame is the counter followed by challenges of any type other than Creep, Boss and
        // ScoreOG.
        _nbGame++;
        PlayerPrefsElite.SetInt("TotalGame", _nbGame);
    }
    //[/added for challenge integration]

    private void ShowNotification(string txt)
    {
        // A destroyed notification compares equal to null in Unity, so a new one goes at y 10
        // after the last has expired, and at y -45 below it while it is still showing.
        if (notif == null)
            notifPosition = new Vector3(0, 10, 0);
        else
            notifPosition = new Vector3(0, -45, 0);

        notif = Instantiate(notifPrefab, notifPosition, Quaternion.identity);
        // With worldPositionStays false, the position given to Instantiate becomes the local
        // position inside notifFolder.
        notif.transform.SetParent(notifFolder, false);
        notif.transform.Find("Text").gameObject.GetComponent<Text>().text = txt;
        Destroy(notif, notifTime);
    }

    // [added for challenge integration]
    public void CheatMode(int challengeNumber)
    {
        // challengeNumber is the slot number, 1 or 2. The counter for the challenge's type is set
        // straight to its Condition, so the refresh below completes it.
        int challengeArrayPosition = challengeNumber - 1;
        switch (challengesData[challengeArrayPosition].Type)
        {
            case "Creep":
                PlayerPrefsElite.SetInt("nbCreepKills", challengesData[challengeArrayPosition].Condition);
                break;
            case "Boss":
                PlayerPrefsElite.SetInt("nbBossKills", challengesData[challengeArrayPosition].Condition);
                break;
            case "ScoreOG":
                PlayerPrefsElite.SetInt("scoreOneGame", challengesData[challengeArrayPosition].Condition);
                break;
            default:
                PlayerPrefsElite.SetInt("TotalGame", challengesData[challengeArrayPosition].Condition);
                break;
        }
        RefreshChallengeProgress(currentChallenges[challengeArrayPosition], ref challengesData[challengeArrayPosition]);
    }
    // [/added for challenge integration]

    public void ClicButtonChallenge(GameObject challengeItem, Challenge challenge)
    {
        // The slot number is saved before AssignedTo is cleared. The challenge keeps IsDone true,
        // so NewChallenge never picks it again.
        int assignation = challenge.AssignedTo;
        challenge.AssignedTo = 0;

        StartCoroutine(GameObject.FindGameObjectWithTag("Score_Panel").GetComponent<Player>().CoinsAnimation());
        GameObject.FindGameObjectWithTag("Score_Panel").GetComponent<Player>().EditCoins(challenge.Gift);
        // Persists the cleared AssignedTo before the slot is refilled.
        WriteToXml(challenge);
        Destroy(challengeItem);
        NewChallenge(assignation);
    }

    private void NewChallenge(int assignation)
    {
        // Takes the first free, unfinished challenge in list order; when there is none, the loop
        // assigns nothing.
        for (int i = 0; i < challengeList.Count; i++)
        {
            if ((challengeList[i].AssignedTo == 0) && (challengeList[i].IsDone == false))
            {
                // The slot now shares this list entry, so the assignments below also update
                // challengeList.
                challengesData[assignation - 1] = challengeList[i];
                currentChallenges[assignation - 1] = Instantiate(challengeGoingPrefab, challengeHolder);
                switch (challengesData[assignation - 1].Type)
                {
                    case ("Creep"):
                        // Resetting the counter for the new challenge's type makes its progress
                        // count from this point.
                        PlayerPrefsElite.SetInt("nbCreepKills", 0);
                        _nbCreepKills = PlayerPrefsElite.GetInt("nbCreepKills");
                        currentChallenges[assignation - 1].transform.GetChild(0).GetComponent<Image>().sprite = (Resources.Load<Sprite>("Sprites/Challenges/challenge_icon_creep_greyed"));
                        break;
                    case ("Boss"):
                        PlayerPrefsElite.SetInt("nbBossKills", 0);
                        _nbBossKills = PlayerPrefsElite.GetInt("nbBossKills");
                        currentChallenges[assignation - 1].transform.GetChild(0).GetComponent<Image>().sprite = (Resources.Load<Sprite>("Sprites/Challenges/challenge_icon_boss_greyed"));
                        break;
                    case ("ScoreOG"):
                        PlayerPrefsElite.SetInt("scoreOneGame", 0);
                        _scoreOneGame = PlayerPrefsElite.GetInt("scoreOneGame");
                        currentChallenges[assignation - 1].transform.GetChild(0).GetComponent<Image>().sprite = (Resources.Load<Sprite>("Sprites/Challenges/challenge_icon_score_greyed"));
                        break;
                    default:
                        PlayerPrefsElite.SetInt("TotalGame", 0);
                        _nbGame = PlayerPrefsElite.GetInt("TotalGame");
                        currentChallenges[assignation - 1].transform.GetChild(0).GetComponent<Image>().sprite = (Resources.Load<Sprite>("Sprites/Challenges/challenge_icon_greyed"));
                        break;
                }

                currentChallenges[assignation - 1].transform.GetChild(1).GetComponent<Text>().text = challengesData[assignation - 1].Description;
                currentChallenges[assignation - 1].transform.Find("Reward").GetComponent<Text>().text = challengesData[assignation - 1].Gift.ToString();
                // The refresh runs before AssignedTo is set, so its write stores 0 there; the
                // write below then stores the slot, a zero score and IsDone false.
                RefreshChallengeProgress(currentChallenges[assignation - 1], ref challengesData[assignation - 1]);

                challengesData[assignation - 1].AssignedTo = assignation;
                challengesData[assignation - 1].CurrentScore = 0;
                challengesData[assignation - 1].IsDone = false;
                //Write new Current Challenge in XML
                WriteToXml(challengesData[assignation - 1]);
                break;
            }
        }
        // The badge is hidden only when neither slot holds a completed challenge waiting to be
        // claimed. A slot never filled, or left with the claimed one when none was left to take,
        // holds none.
        if ((challengesData[0] == null || !challengesData[0].IsDone || challengesData[0].AssignedTo == 0)
            && (challengesData[1] == null || !challengesData[1].IsDone || challengesData[1].AssignedTo == 0))
        {
            notifChallenge.SetActive(false);
        }
    }

    /// <summary>
    /// Copies the counter matching Type into CurrentScore, completes the challenge the first time
    /// that value reaches Condition, and otherwise redraws the bar and count; the result is written
    /// to XML either way. Example: Condition 50 with 20 creep kills sets the bar size to 0.4 and
    /// the label to 20.
    /// </summary>
    private void RefreshChallengeProgress(GameObject challengeObject, ref Challenge challengeData)
    {
        _nbGame = PlayerPrefsElite.GetInt("TotalGame");
        _nbBossKills = PlayerPrefsElite.GetInt("nbBossKills");
        _nbCreepKills = PlayerPrefsElite.GetInt("nbCreepKills");
        _scoreOneGame = PlayerPrefsElite.GetInt("scoreOneGame");
        switch (challengeData.Type)
        {
            case "Creep":
                challengeData.CurrentScore = _nbCreepKills;
                break;
            case "Boss":
                challengeData.CurrentScore = _nbBossKills;
                break;
            case "ScoreOG":
                challengeData.CurrentScore = _scoreOneGame;
                break;
            default:
                challengeData.CurrentScore = _nbGame;
                break;
        }
        float currentProgress = (float)challengeData.CurrentScore;
        float finalProgress = (float)challengeData.Condition;
        float scrollBarSize = currentProgress / finalProgress;

        // Only the first crossing completes it, and CurrentScore is clamped so a surplus is not
        // stored. With Condition 0, any non-negative score completes at once, so the bar ratio
        // computed above is never applied.
        if ((challengeData.CurrentScore >= challengeData.Condition) && challengeData.IsDone == false)
        {
            challengeData.CurrentScore = challengeData.Condition;
            challengeData.IsDone = true;
            StartCoroutine(ChangeChallengeToComplete(challengeObject, challengeData));
        }
        // A completed item is not redrawn, because ChangeChallengeToComplete has already scheduled
        // its progress bar for removal.
        if (challengeData.IsDone == false)
        {
            challengeObject.transform.Find("ProgressBar").GetComponent<Scrollbar>().size = scrollBarSize;
            // Relies on the prefab's child order: child 0 is the icon, child 1 the description,
            // and the second child of child 3 the count.
            challengeObject.transform.GetChild(3).GetChild(1).GetComponent<Text>().text = challengeData.CurrentScore + "";
        }
        WriteToXml(challengeData);
    }

    public void EndGame()
    {
        // Only non-null, unfinished slots are refreshed, so a completed one waiting to be claimed
        // does not start a second completion. The counters must already be in prefs when this
        // runs.
        if (challengesData[0] != null && (challengesData[0].IsDone == false))
        {
            RefreshChallengeProgress(currentChallenges[0], ref challengesData[0]);
        }
        if(challengesData[1] != null && (challengesData[1].IsDone == false))
        {
            RefreshChallengeProgress(currentChallenges[1], ref challengesData[1]);
        }
    }

    /// <summary>
    /// Scans the whole list, so if several entries share the slot, the last one ends up in the
    /// refs. Completed entries get the coloured icon and turn on the badge, others the greyed icon;
    /// both are then refreshed, which can complete a greyed one at once.
    /// </summary>
    private void GetCurrentChallenge(int challengePos, ref GameObject challengeItem, ref Challenge challenge)
    {
        for (int i = 0; i < challengeList.Count; i++)
        {
            if (challengeList[i].AssignedTo == challengePos)
            {
                challenge = challengeList[i];
                if (challenge.IsDone)
                {
                    challengeItem = Instantiate(challengeCompletePrefab, challengeHolder);
                    switch (challenge.Type)
                    {
                        case "Creep":
                            challengeItem.transform.GetChild(0).GetComponent<Image>().sprite = (Resources.Load<Sprite>("Sprites/Challenges/challenge_icon_creep"));
                            break;
                        case "Boss":
                            challengeItem.transform.GetChild(0).GetComponent<Image>().sprite = (Resources.Load<Sprite>("Sprites/Challenges/challenge_icon_boss"));
                            break;
                        case "ScoreOG":
                            challengeItem.transform.GetChild(0).GetComponent<Image>().sprite = (Resources.Load<Sprite>("Sprites/Challenges/challenge_icon_score"));
                            break;
                        default:
                            challengeItem.transform.GetChild(0).GetComponent<Image>().sprite = (Resources.Load<Sprite>("Sprites/Challenges/challenge_icon"));
                            break;
                    }

                    notifChallenge.SetActive(true);
                }
                else
                {
                    challengeItem = Instantiate(challengeGoingPrefab, challengeHolder);
                    switch (challenge.Type)
                    {
                        case "Creep":
                            challengeItem.transform.GetChild(0).GetComponent<Image>().sprite = (Resources.Load<Sprite>("Sprites/Challenges/challenge_icon_creep_greyed"));
                            break;
                        case "Boss":
                            challengeItem.transform.GetChild(0).GetComponent<Image>().sprite = (Resources.Load<Sprite>("Sprites/Challenges/challenge_icon_boss_greyed"));
                            break;
                        case "ScoreOG":
                            challengeItem.transform.GetChild(0).GetComponent<Image>().sprite = (Resources.Load<Sprite>("Sprites/Challenges/challenge_icon_score_greyed"));
                            break;
                        default:
                            challengeItem.transform.GetChild(0).GetComponent<Image>().sprite = (Resources.Load<Sprite>("Sprites/Challenges/challenge_icon_greyed"));
                            break;
                    }
                }
                challengeItem.transform.GetChild(1).GetComponent<Text>().text = challenge.Description;
                challengeItem.transform.Find("Reward").GetComponent<Text>().text = challenge.Gift.ToString();
                RefreshChallengeProgress(challengeItem, ref challenge);
            }
        }
    }

    /// <summary>
    /// Turns an in-progress item into a completed one in place: coloured icon, completed
    /// background, no progress bar, and a click that claims the gift. Everything before the yield
    /// runs inside StartCoroutine itself; the notification and badge follow one second later.
    /// </summary>
    private IEnumerator ChangeChallengeToComplete(GameObject challengeItem, Challenge challenge)
    {
        switch (challenge.Type)
        {
            case "Creep":
                challengeItem.transform.GetChild(0).GetComponent<Image>().sprite = (Resources.Load<Sprite>("Sprites/Challenges/challenge_icon_creep"));
                break;
            case "Boss":
                challengeItem.transform.GetChild(0).GetComponent<Image>().sprite = (Resources.Load<Sprite>("Sprites/Challenges/challenge_icon_boss"));
                break;
            case "ScoreOG":
                challengeItem.transform.GetChild(0).GetComponent<Image>().sprite = (Resources.Load<Sprite>("Sprites/Challenges/challenge_icon_score"));
                break;
            default:
                challengeItem.transform.GetChild(0).GetComponent<Image>().sprite = (Resources.Load<Sprite>("Sprites/Challenges/challenge_icon"));
                break;
        }
        challengeItem.GetComponent<Image>().sprite = (Resources.Load<Sprite>("Sprites/Challenges/complete_challenge_bg"));
        Destroy(challengeItem.transform.Find("ProgressBar").gameObject);
        challengeItem.GetComponent<Button>().onClick.AddListener(() => ClicButtonChallenge(challengeItem, challenge));
        yield return new WaitForSeconds(1f);
        ShowNotification(challenge.Description);
        notifChallenge.SetActive(true);
    }

    //[added for challenge integration]
    public List<Challenge> LoadFromXml()
    {
        var challengesList = new List<Challenge>();
        var xmlDoc = new XmlDocument();
        var challengesFilePath = Application.persistentDataPath + "/challengesXmlData.xml";
        Debug.Log(challengesFilePath);

        // On first run the bundled challengesXmlData resource supplies the defaults, and the Save
        // at the end writes them to the persistent path, which WriteToXml loads from.
        if (!File.Exists(challengesFilePath))
        {
            TextAsset challengesDataXml = (TextAsset)Resources.Load("challengesXmlData", typeof(TextAsset));
            xmlDoc.LoadXml(challengesDataXml.text);
        }
        else
        {
            xmlDoc.Load(challengesFilePath);
        }
        
        XmlNodeList xmlNodeList = xmlDoc.GetElementsByTagName("Challenge");
        foreach (XmlNode challengeNode in xmlNodeList)
        {
            XmlNodeList challengeContent = challengeNode.ChildNodes;
            var currentChallenge = new Challenge();

            // Fields are matched by element name, so their order does not matter and unknown
            // elements are skipped. A missing element leaves the field at its default, and
            // non-numeric text makes the parse throw.
            foreach (XmlNode challengeItem in challengeContent)
            {
                if (challengeItem.Name == "ID")
                {
                    currentChallenge.ID = int.Parse(challengeItem.InnerText);
                }
                else if (challengeItem.Name == "Gift")
                {
                    currentChallenge.Gift = int.Parse(challengeItem.InnerText);
                }
                else if (challengeItem.Name == "Condition")
                {
                    currentChallenge.Condition = int.Parse(challengeItem.InnerText);
                }
                else if (challengeItem.Name == "Type")
                {
                    currentChallenge.Type = challengeItem.InnerText;
                }
                else if (challengeItem.Name == "Description")
                {
                    currentChallenge.Description = challengeItem.InnerText;
                }
                else if (challengeItem.Name == "AssignedTo")
                {
                    currentChallenge.AssignedTo = int.Parse(challengeItem.InnerText);
                }
                else if (challengeItem.Name == "IsDone")
                {
                    currentChallenge.IsDone = bool.Parse(challengeItem.InnerText);
                }
                else if (challengeItem.Name == "CurrentScore")
                {
                    currentChallenge.CurrentScore = int.Parse(challengeItem.InnerText);
                }
                else if (challengeItem.Name == "IsInteractable")
                {
                    currentChallenge.IsInteractable = bool.Parse(challengeItem.InnerText);
                }
            }

            challengesList.Add(currentChallenge);
        }

        xmlDoc.Save(challengesFilePath);
        return challengesList;
    }

    public void WriteToXml(Challenge challenge)
    {
        var challengesFilePath = Application.persistentDataPath + "/challengesXmlData.xml";

        var xmlDoc = new XmlDocument();

        xmlDoc.Load(challengesFilePath);

        XmlNodeList xmlNodeList = xmlDoc.GetElementsByTagName("Challenge");
        foreach (XmlNode challengeNode in xmlNodeList)
        {         
            // Matches on the first child's text, so every Challenge element must have its ID
            // first, unlike the name-based parse in LoadFromXml.
            if (int.Parse(challengeNode.FirstChild.InnerText) == challenge.ID)
            {
                XmlNodeList challengeContent = challengeNode.ChildNodes;
                
                foreach (XmlNode challengeItem in challengeContent)
                {
                    // Only the four fields that change at run time are written; ID, Gift,
                    // Condition, Type and Description stay as loaded. Booleans are written as True
                    // or False, which bool.Parse reads back.
                    if (challengeItem.Name == "AssignedTo")
                    {
                        challengeItem.InnerText = challenge.AssignedTo + "";
                    }
                    else if (challengeItem.Name == "IsDone")
                    {
                        challengeItem.InnerText = challenge.IsDone + "";
                    }
                    else if (challengeItem.Name == "CurrentScore")
                    {
                        challengeItem.InnerText = challenge.CurrentScore + "";
                    }
                    else if (challengeItem.Name == "IsInteractable")
                    {
                        challengeItem.InnerText = challenge.IsInteractable + "";
                    }
                }
            }
        }
        xmlDoc.Save(challengesFilePath);
    }
    // [/added for challenge integration]

    public void OnAdClick()
    {
        // The click time starts the cooldown and is persisted so it survives a restart.
        lastAdClicked = (ulong)DateTime.Now.Ticks;

        PlayerPrefsElite.SetString("LastAdClicked", lastAdClicked.ToString());
        disableAdButton();
        if (Heyzap.HZVideoAd.IsAvailable())
        {
            Heyzap.HZVideoAd.Show();
        }
        // The coin reward is parsed from the first button's Reward label, so that label must hold
        // a plain integer.
        GameObject.FindGameObjectWithTag("Score_Panel").GetComponent<Player>().EditCoins(int.Parse(adButtons[0].transform.Find("Reward").GetComponent<Text>().text));
    }

    /// <summary>
    /// Ready once the elapsed time exceeds hours, minutes and seconds combined. On ready it also
    /// resets the labels, and the second one shows Like until IS_LIKED is set; Update calls this
    /// every frame.
    /// </summary>
    private bool isAdReady()
    {
        // Time system.
        ulong t = ((ulong)DateTime.Now.Ticks - lastAdClicked) / 10000;
        float remainTime = ((hours * 3600 * 1000 + minutes * 60 * 1000 + seconds * 1000) - t) / 1000;
        if (remainTime<0)
        {
            adTimers[0].text = "Watch Ads";
            if (PlayerPrefsElite.GetBoolean("IS_LIKED"))
            {
                adTimers[1].text = "Watch Ads";
            }
            else
            {
                adTimers[1].text = "Like";
            }
            return true;
        }
        
        return false;
    }

    private void enableAdButton()
    {
        adButtons[0].interactable = true;
        adButtons[0].gameObject.GetComponent<Image>().sprite = (Resources.Load<Sprite>("Sprites/Challenges/complete_challenge_bg"));
        // The second button is only touched when IS_LIKED is set; until then it keeps the state
        // the scene gave it.
        if (PlayerPrefsElite.GetBoolean("IS_LIKED"))
        {
            adButtons[1].interactable = true;
            adButtons[1].gameObject.GetComponent<Image>().sprite = (Resources.Load<Sprite>("Sprites/Challenges/complete_challenge_bg"));
        }
    }

    private void disableAdButton()
    {
        adButtons[0].interactable = false;
        adButtons[0].gameObject.GetComponent<Image>().sprite = (Resources.Load<Sprite>("Sprites/Challenges/current_challenge_small_bg"));

        Debug.Log("HHHHHHHHHHHHHHHHHHH :" + PlayerPrefsElite.GetBoolean("IS_LIKED"));
        if (PlayerPrefsElite.GetBoolean("IS_LIKED"))
        {
            adButtons[1].interactable = false;
            adButtons[1].gameObject.GetComponent<Image>().sprite = (Resources.Load<Sprite>("Sprites/Challenges/current_challenge_small_bg"));
        }
        // Requests the next video while the buttons are on cooldown.
        Heyzap.HZVideoAd.Fetch();
    } 
}
