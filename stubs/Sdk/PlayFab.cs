// Stand-in for the PlayFab client SDK: device sign-in and the signed-in account's key/value
// data. Accounts live in memory as long as the program runs; every call answers at once.
using System;
using System.Collections.Generic;
using PlayFab.ClientModels;

namespace PlayFab
{
	public class PlayFabError
	{
		private readonly string api;

		public string ErrorMessage { get; }

		public PlayFabError(string api, string errorMessage)
		{
			this.api = api;
			ErrorMessage = errorMessage;
		}

		public string GenerateErrorReport() => api + ": " + ErrorMessage;
	}

	public static class PlayFabClientAPI
	{
		private class Account
		{
			public readonly string PlayFabId = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant();
			public readonly Dictionary<string, string> Data = new Dictionary<string, string>();
		}

		private static readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
		private static Account signedIn;

		public static void LoginWithAndroidDeviceID(LoginWithAndroidDeviceIDRequest request,
			Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			const string api = "LoginWithAndroidDeviceID";
			if (string.IsNullOrEmpty(request.AndroidDeviceId))
			{
				errorCallback?.Invoke(new PlayFabError(api, "no device id was given"));
				return;
			}
			Account account;
			bool created = false;
			if (!accounts.TryGetValue(request.AndroidDeviceId, out account))
			{
				if (!request.CreateAccount)
				{
					errorCallback?.Invoke(new PlayFabError(api, "no account is linked to device " + request.AndroidDeviceId));
					return;
				}
				account = new Account();
				accounts[request.AndroidDeviceId] = account;
				created = true;
			}
			signedIn = account;
			resultCallback?.Invoke(new LoginResult { PlayFabId = account.PlayFabId, NewlyCreated = created });
		}

		public static void GetUserData(GetUserDataRequest request,
			Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			if (signedIn == null)
			{
				errorCallback?.Invoke(new PlayFabError("GetUserData", "not logged in"));
				return;
			}
			// Every key comes back, and each record has only its value, where PlayFab's
			// UserDataRecord also carries LastUpdated and Permission.
			var data = new Dictionary<string, UserDataRecord>();
			foreach (var entry in signedIn.Data)
				data[entry.Key] = new UserDataRecord { Value = entry.Value };
			resultCallback?.Invoke(new GetUserDataResult { Data = data });
		}

		public static void UpdateUserData(UpdateUserDataRequest request,
			Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			if (signedIn == null)
			{
				errorCallback?.Invoke(new PlayFabError("UpdateUserData", "not logged in"));
				return;
			}
			// Keys are only set or overwritten; PlayFab's request also has KeysToRemove for
			// deleting keys, which this one lacks.
			if (request.Data != null)
			{
				foreach (var entry in request.Data)
					signedIn.Data[entry.Key] = entry.Value;
			}
			resultCallback?.Invoke(new UpdateUserDataResult());
		}
	}
}

namespace PlayFab.ClientModels
{
	public class LoginWithAndroidDeviceIDRequest
	{
		public bool CreateAccount { get; set; }
		public string AndroidDeviceId { get; set; }
	}

	public class LoginResult
	{
		public string PlayFabId { get; set; }
		public bool NewlyCreated { get; set; }
	}

	public class GetUserDataRequest { }

	public class GetUserDataResult
	{
		public Dictionary<string, UserDataRecord> Data { get; set; }
	}

	public class UserDataRecord
	{
		public string Value { get; set; }
	}

	public class UpdateUserDataRequest
	{
		public Dictionary<string, string> Data { get; set; }
	}

	public class UpdateUserDataResult { }
}
