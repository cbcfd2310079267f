// Stand-in for the Heyzap ads SDK: a rewarded (incentivized) ad and a plain video ad.
// Fetch loads one ad, Show plays the loaded one and uses it up; nothing is downloaded here,
// so an ad is "played" by logging a line and telling the listener at once.
using UnityEngine;

namespace Heyzap
{
	public static class HZIncentivizedAd
	{
		public delegate void AdDisplayListener(string state, string tag);

		private static bool loaded;
		private static AdDisplayListener listener;

		public static void Fetch() => loaded = true;

		public static bool IsAvailable() => loaded;

		public static void SetDisplayListener(AdDisplayListener displayListener) => listener = displayListener;

		public static void Show()
		{
			if (!loaded)
				return;
			loaded = false;
			Debug.Log("[Ads] rewarded video shown");
			if (listener != null)
			{
				listener("show", "");
				listener("incentivized_result_complete", "");
				listener("hide", "");
			}
		}
	}

	public static class HZVideoAd
	{
		private static bool loaded;

		public static void Fetch() => loaded = true;

		public static bool IsAvailable() => loaded;

		public static void Show()
		{
			if (!loaded)
				return;
			loaded = false;
			Debug.Log("[Ads] video shown");
		}
	}
}
