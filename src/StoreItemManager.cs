using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the player's items in the shop, from this device's save or from the signed-in account.
/// </summary>
public class StoreItemManager : MonoBehaviour
{
    public Text coinsTxt;

    public void RefreshItemsLocal()
    {
        coinsTxt.text = string.Empty + PlayerPrefsElite.GetInt("Coins");
    }

    /// <summary>
    /// The account's coins win over the local ones; an account with none gets the local balance.
    /// </summary>
    public void ConnectedToPlayFab()
    {
        PlayFabClientAPI.GetUserData(new GetUserDataRequest(), result =>
        {
            if (result.Data != null && result.Data.ContainsKey("Coins"))
            {
                PlayerPrefsElite.SetInt("Coins", int.Parse(result.Data["Coins"].Value));
                RefreshItemsLocal();
            }
            else
            {
                var request = new UpdateUserDataRequest
                {
                    Data = new Dictionary<string, string> { { "Coins", string.Empty + PlayerPrefsElite.GetInt("Coins") } }
                };
                PlayFabClientAPI.UpdateUserData(request, updated => RefreshItemsLocal(), OnPlayFabError);
            }
        }, OnPlayFabError);
    }

    private void OnPlayFabError(PlayFabError error)
    {
        Debug.LogWarning(error.GenerateErrorReport());
        RefreshItemsLocal();
    }
}
