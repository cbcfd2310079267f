/*
 * Counts consecutive hits into a combo. When no hit arrives within comboTimeOut seconds, a combo
 * of two or more becomes bonus score and an animated label. addOneToCurrentCombo restarts the
 * timeout, Update ends the combo once it runs out, and while isShowing is positive it plays the
 * slide of the combo text and the rising score text. Restart must run before a combo ends, since
 * only Restart sets waveManager and comboUI.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComboController : MonoBehaviour {

    public int currentCombo;

    float time = 0;
    RectTransform comboRectTransform;
    float comboTxtPositionX;
    float showComboTime = 0;
    int isShowing = 0;

    WaveManager waveManager;

    public float showComboTxtTime;
    public AnimationCurve showComboTxtCurve;
	public GameObject comboGameObject;
	public float comboTimeOut;
    public string comboTxt;
    Text comboUI;
    public GameObject addScoreText_Anim;
    public float speed;
    public Gradient addScoreText_Anim_Gradient;

    void Start()
    {
        comboRectTransform = comboGameObject.GetComponent<RectTransform>();
        comboTxtPositionX = comboRectTransform.anchoredPosition.x;
    }

    public void Restart()
    {
        waveManager = GameObject.FindGameObjectWithTag("GameController").GetComponent<WaveManager>();
        isShowing = 0;
        comboRectTransform.anchoredPosition = new Vector3(comboTxtPositionX, comboRectTransform.anchoredPosition.y, 0);
        comboUI = comboGameObject.GetComponent<Text>();
    }

    void Update()
    {
		time += Time.deltaTime;
		if (time >= comboTimeOut)
        {
            stopedCurrentCombo();
        }

        if(isShowing > 0)
        {
            showComboTxt();
        }
    }

    public void addOneToCurrentCombo()
    {
        time = 0;
        currentCombo++;
    }

	void stopedCurrentCombo()
	{
		// The bonus steps with combo size: up to 10 gives 1, up to 20 gives 4, then 8, 15 and 30,
		// and 40 above 50. Example: 15 hits give +4, and the label shows 14, one less than the hit
		// count.
		if (currentCombo > 1) {
            int value = (currentCombo - 1);
            int scoreValue = 1;
            if (currentCombo <= 10)
            {
                scoreValue = 1;
            }
            else if (currentCombo <= 20)
            {
                scoreValue = 4;
            }
            else if (currentCombo <= 30)
            {
                scoreValue = 8;
            }
            else if (currentCombo <= 40)
            {
                scoreValue = 15;
            }
            else if (currentCombo <= 50)
            {
                scoreValue = 30;
            }
            else
            {
                scoreValue = 40;
            }

            waveManager.addScoreCombo(scoreValue);

            comboUI.text = comboTxt+": " + value;
            addScoreText_Anim.GetComponent<Text>().text = "+" + (scoreValue);
			isShowing += 1;
			time = 0;
		}
		// A single hit or none adds nothing, but the counter is still cleared.
		currentCombo = 0;
	}

    void showComboTxt()
    {
        showComboTime += Time.deltaTime / showComboTxtTime;
        // When a second show is pending (isShowing 2), the call takes the reset branch first, so
        // the animation restarts from the beginning for the newest combo.
        if (showComboTime <= 1 && isShowing < 2)
        {
            // Animation for new Combo
            var value = (-2 * comboTxtPositionX) * showComboTxtCurve.Evaluate(showComboTime) + comboTxtPositionX;
            comboRectTransform.anchoredPosition = new Vector3(value, comboRectTransform.anchoredPosition.y, 0);

            // Animation for the added score
            addScoreText_Anim.SetActive(true);
            RectTransform addScoreTxtRec = addScoreText_Anim.GetComponent<RectTransform>();
            addScoreTxtRec.anchoredPosition = new Vector2(addScoreTxtRec.anchoredPosition.x, Mathf.Clamp(addScoreTxtRec.anchoredPosition.y,0,30)  + (showComboTime * speed));
            addScoreText_Anim.GetComponent<Text>().color = addScoreText_Anim_Gradient.Evaluate(showComboTime);
        }
        else
        {
            addScoreText_Anim.transform.localPosition = new Vector2(addScoreText_Anim.GetComponent<RectTransform>().anchoredPosition.x,0);
            showComboTime = 0;
            comboRectTransform.anchoredPosition = new Vector3(comboTxtPositionX, comboRectTransform.anchoredPosition.y, 0);
            isShowing -= 1;
        }
    }

}
