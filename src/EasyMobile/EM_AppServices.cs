namespace EasyMobile
{
	#region Enums

	/// <summary>
	/// Available ad networks.
	/// </summary>
	public enum AdNetwork
	{
		/// <summary>
		/// Declaration order sets the values from None 0 to UnityAds 5. The banner, interstitial
		/// and rewarded network enums use the same numbers for the same networks.
		/// </summary>
		None,

		AdColony,
		AdMob,
		Chartboost,
		Heyzap,
		UnityAds
	}

	/// <summary>
	/// Available ad types.
	/// </summary>
	public enum AdType
	{
		Banner,
		Interstitial,
		Rewarded
	}

	/// <summary>
	/// Banner ad networks.
	/// </summary>
	public enum BannerAdNetwork
	{
		None,

		/// <summary>
		/// The explicit 2 and 4 match AdMob and Heyzap in AdNetwork, so a cast between the two
		/// enums keeps the network.
		/// </summary>
		AdMob = 2,
		Heyzap = 4
	}

    /// <summary>
    /// Possible banner positions that can be used by Extensions.UI.BannerView.
    /// </summary>
    public enum BannerAdPosition
    {
        /// <summary>
        /// Top is the default zero value of this enum.
        /// </summary>
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }

    /// <summary>
    /// Video scale mode (for the time being, this is only used in Android implementation).
    /// </summary>
    public enum ClipPlayerScaleMode
    {
        /// <summary>
        /// Use the original video resolution if the video area is larger, or scaling the video down to fit the video area if it is smaller.
        /// </summary>
        None,

        /// <summary>
        /// Scaling the video to match the height of the video area, while maintaining the aspect ratio.
        /// </summary>
        AutoHeight,

        /// <summary>
        /// Scaling the video to match the width of the video area (default), while maintaining the aspect ratio.
        /// </summary>
        AutoWidth
    }

    /// <summary>
    /// Possible service providers.
    /// </summary>
    public enum IAPAndroidStore
    {
        /// <summary>
        /// Store type Google_Play. Used for publishing your game on Android devices in Google Play Store.
        /// </summary>
        GooglePlay,

        /// <summary>
        /// Store type Amazon_APPS. Used for publishing your game on Amazon Fire devices and Android devices in the Amazon Appstore.
        /// </summary>
        AmazonAppStore,

        /// <summary>
        /// Store type Samsung_Apps. Used for publishing your game on Samsung Galax devices or Samsung Appstore.
        /// </summary>
        SamsungApps,

        /// <summary>
        /// Make Unity IAP guess the App Store.
        /// </summary>
        NotSpecified
    }

    /// <summary>
    /// Supported product types.
    /// </summary>
    public enum IAPProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    /// <summary>
    /// Supported app stores.
    /// </summary>
    public enum IAPStore
    {
        /// <summary>
        /// Values follow declaration order, so adding a store in the middle shifts every value
        /// after it.
        /// </summary>
        AmazonApps,
        AppleAppStore,
        GooglePlay,
        MacAppStore,
        SamsungApps,
        WindowsStore
    }

    /// <summary>
    /// Interstitial ad networks.
    /// </summary>
    public enum InterstitialAdNetwork
    {
        None,

        /// <summary>
        /// Same order as AdNetwork, so each value equals its AdNetwork counterpart.
        /// </summary>
        AdColony,
        AdMob,
        Chartboost,
        Heyzap,
        UnityAds
    }

    /// <summary>
    /// Rewarded ad networks.
    /// </summary>
    public enum RewardedAdNetwork
    {
        None,

        /// <summary>
        /// Same order and values as AdNetwork.
        /// </summary>
        AdColony,
        AdMob,
        Chartboost,
        Heyzap,
        UnityAds
    }

    #endregion

    #region Structs
    /// <summary>
    /// Giphy upload parameter.
    /// </summary>
    public struct GiphyUploadParams
    {
	    /// <summary>
	    /// Local path to the image to upload, this must be a gif.
	    /// </summary>
	    public string localImagePath;

	    /// <summary>
	    /// A URL to the image - an alternative to localImagePath.
	    /// </summary>
	    public string sourceImageUrl;

	    /// <summary>
	    /// Comma-separated tags to be applied to the image.
	    /// </summary>
	    public string tags;

	    /// <summary>
	    /// A URL to the source page for this upload.
	    /// </summary>
	    public string sourcePostUrl;

	    /// <summary>
	    /// Will the image be visible in search results?
	    /// </summary>
	    public bool isHidden;
    }
    #endregion
}
