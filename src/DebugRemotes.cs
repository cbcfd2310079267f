/*
 * Shows a debug label with the remote version number when currentVersionRemote is non-zero and
 * hides it when it is zero; Start defers the check through Invoke.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugRemotes : MonoBehaviour
{
    public int currentVersionRemote;
    public Transform debug_UI;

    void Start ()
    {
        Invoke("setVersion", 0);
    }

    void setVersion()
    {
        if (currentVersionRemote == 0)
        {
            debug_UI.gameObject.SetActive(false);
        }
        else
        {
            debug_UI.gameObject.SetActive(true);
            debug_UI.GetChild(0).GetComponent<Text>().text = "version : " + currentVersionRemote;
        }
    }
}
