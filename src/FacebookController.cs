/*
 * Runs a shop panel that offers a one-time coin reward for opening an external page and then
 * switches to a repeatable reward. The saved IS_LIKED flag picks the mode. Start reads that flag,
 * or clears it when showFBChallenge_Debug is set, and showFbOrWa restyles the panel's children to
 * match. OnClickWebLink pays coins through Player and sets the flag on first use.
 */
using UnityEngine;
using UnityEngine.UI;

public class FacebookController : MonoBehaviour
{
    /// <summary>
    /// Children are used by index: 0 is an icon Image, 1 a Text showing the reward, and 2 the
    /// Button whose first child holds the label. Reordering them in the hierarchy breaks
    /// showFbOrWa.
    /// </summary>
    public Transform facebook_Shop_UI;
    public bool showFBChallenge_Debug;
    private Player player;

    public int coinsFromWA = 20;
    public int coinsFromFB = 10;

    private ChallengesManager challengesManager;

    // Use this for initialization
    void Start ()
    {
        challengesManager = GameObject.Find("Game Manager").GetComponent<ChallengesManager>();
        player = GameObject.Find("Score_Panel").GetComponent<Player>();
        
        if (!showFBChallenge_Debug)
        {
            showFbOrWa(PlayerPrefsElite.GetBoolean("IS_LIKED"));
        }
        else
        {
            // Debug mode clears the saved flag, so the first-time offer appears again on every
            // start.
            PlayerPrefsElite.SetBoolean("IS_LIKED", false);
            showFbOrWa(false);
        }
         
    }

    /// <summary>
    /// true switches to the repeatable mode: new icon and button sprites, a new label, coinsFromWA
    /// as the reward text (e.g. "+ 20" with the default) and a pressed sprite. false only relabels
    /// the button and leaves the other children as set in the scene.
    /// </summary>
    void showFbOrWa(bool choise)
    {
        if (choise)
        {
            facebook_Shop_UI.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Challenges/ad_icon");
            facebook_Shop_UI.GetChild(2).GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Shop/Coins Tab/btn_buy_coins");
            facebook_Shop_UI.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = "Watch Ads";
            // Keeps the label's y and moves its anchored x to 0.
            facebook_Shop_UI.GetChild(2).transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(0, facebook_Shop_UI.GetChild(2).transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition.y);
            facebook_Shop_UI.GetChild(1).GetComponent<Text>().text = "+ " + coinsFromWA;

            // A fresh SpriteState has only the pressed sprite set, so any other state sprites on
            // the button are replaced by none.
            SpriteState spriteState = new SpriteState();
            spriteState.pressedSprite = Resources.Load<Sprite>("Sprites/Shop/Coins Tab/btn_buy_coins_pressed");
            facebook_Shop_UI.GetChild(2).GetComponent<Button>().spriteState = spriteState;
        }
        else
        {
            facebook_Shop_UI.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = "Like";
        }
    }

    public void OnClickWebLink()
    {
        // The first click opens the page, restyles the panel, awards coinsFromFB once and saves
        // the flag, so later clicks take the other branch.
        if (!PlayerPrefsElite.GetBoolean("IS_LIKED"))
        {
            Application.OpenURL("http://social-page.example/game");
            showFbOrWa(true);
            player.addChallengesCoins(coinsFromFB);
            PlayerPrefsElite.SetBoolean("IS_LIKED", true);
        }
        else
        {
            facebook_Shop_UI.GetChild(2).transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(0, facebook_Shop_UI.GetChild(2).transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition.y);
            // Each later click awards coinsFromWA and notifies ChallengesManager.OnAdClick.
            player.addChallengesCoins(coinsFromWA);
            challengesManager.OnAdClick();
            
        }

    }
}
