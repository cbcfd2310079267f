using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
/// <summary>
/// Cette classe permet de passer à la scéne principal après quelques secondes
/// </summary>
public class SplashScreenController : MonoBehaviour {
    public AnimationClip logoAnim;
    public string levelName;

    void Start () {
	    StartCoroutine(LoadAfterAnim());
    }

    IEnumerator LoadAfterAnim () {
        // Fixed 5-second delay; logoAnim is not used for the timing.
        yield return new WaitForSeconds(5f);
        SceneManager.LoadSceneAsync(levelName);
    }
}
