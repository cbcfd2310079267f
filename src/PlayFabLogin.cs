/*
 * Handles device-based PlayFab login and the pop-up panels that show its state. StartLogin sends
 * an Android device ID login. On success the callbacks mark the player connected and notify the
 * store and game manager on the same object; on failure they fall back to local store items and
 * show the error panel.
 */
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

public class PlayFabLogin : MonoBehaviour
{
	[HideInInspector]
	public bool connected;

	public GameObject alreadyConnected;

	public GameObject notConnected;

	public GameObject connectionError;

	public GameObject popUp;

	/// <summary>
	/// Creates an account on first login. The pop-up is marked as shown even when already connected
	/// and no request is sent.
	/// </summary>
	public void StartLogin()
	{
		if (!connected)
		{
			LoginWithAndroidDeviceIDRequest request = new LoginWithAndroidDeviceIDRequest
			{
				CreateAccount = true,
				AndroidDeviceId = SystemInfo.deviceUniqueIdentifier
			};
			PlayFabClientAPI.LoginWithAndroidDeviceID(request, OnLoginSuccess, OnLoginFailure);
		}
		PlayerPrefsElite.SetBoolean("DisplayedLoginPopUp", true);
	}

	private void OnLoginSuccess(LoginResult result)
	{
		PlayerPrefsElite.SetBoolean("connectedToPlayFab", true);
		Debug.Log("Congratulations, you are connected");
		connected = true;
		base.gameObject.GetComponent<StoreItemManager>().ConnectedToPlayFab();
		base.gameObject.GetComponent<GameManager>().loginPopUp.SetActive(false);
	}

	/// <summary>
	/// A failed login still refreshes store items from local data before the error is shown.
	/// </summary>
	private void OnLoginFailure(PlayFabError error)
	{
		base.gameObject.GetComponent<StoreItemManager>().RefreshItemsLocal();
		Debug.LogWarning("Something went wrong with the connection");
		Debug.LogError("Here's some debug information:");
		Debug.LogError(error.GenerateErrorReport());
		ConnectionError();
	}

	public void RefuseLogin()
	{
		PlayerPrefsElite.SetBoolean("DisplayedLoginPopUp", true);
		connectionError.SetActive(false);
		notConnected.SetActive(true);
	}

	public void DisplayPopUpContent()
	{
		if (connected)
		{
			notConnected.SetActive(false);
			alreadyConnected.SetActive(true);
		}
		else
		{
			alreadyConnected.SetActive(false);
			notConnected.SetActive(true);
		}
	}

	/// <summary>
	/// Opens the pop-up if it is hidden, then swaps the not-connected panel for the error panel.
	/// </summary>
	private void ConnectionError()
	{
		if (!popUp.activeSelf)
		{
			popUp.SetActive(true);
		}
		notConnected.SetActive(false);
		connectionError.SetActive(true);
	}
}
