using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using System;

/// <summary>
/// Bridges Unity IAP to the shop UI. It registers the ad-removal product and five coin packs, fills
/// their price and title labels once the store answers, and adds purchased coins to the "Coins"
/// value kept through PlayerPrefsElite.
/// </summary>
public class IAPManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Price labels for the five coin packs, in the same order as kProductIDCoins1 to
    /// kProductIDCoins5.
    /// </summary>
    public Text IAPCoins1;
    public Text IAPCoins2;
    public Text IAPCoins3;
    public Text IAPCoins4;
    public Text IAPCoins5;

    public Text txtCoinsAmount;

    /// <summary>
    /// Title labels for the same five packs. Each takes the store's localized title, or a fixed
    /// uppercase name when that title is empty.
    /// </summary>
    public Text txtCoinsPack1;
    public Text txtCoinsPack2;
    public Text txtCoinsPack3;
    public Text txtCoinsPack4;
    public Text txtCoinsPack5;
    
    /// <summary>
    /// The coins each pack grants are read from these labels' text at purchase time, so each must
    /// hold a plain integer.
    /// </summary>
    public Text amountCoinsPack1;
    public Text amountCoinsPack2;
    public Text amountCoinsPack3;
    public Text amountCoinsPack4;
    public Text amountCoinsPack5;


    public Button btnNoAds;

    // Unity IAP objects 
    private IStoreController controller;
    /// <summary>
    /// Both references are set together in OnInitialized. IsInitialized treats the store as ready
    /// only when neither is null.
    /// </summary>
    private IExtensionProvider extensions;



    // Product identifiers for all products capable of being purchased: 
    // "convenience" general identifiers for use with Purchasing, and their store-specific identifier 
    // counterparts for use with and outside of Unity Purchasing. Define store-specific identifiers 
    // also on each platform's publisher dashboard (iTunes Connect, Google Play Developer Console, etc.)

    // General product identifier for the consumable item. 
    private static string kProductIDNonConsumable = "No_Ads";
    private static string kProductIDConsumable = "consumable";

    /// <summary>
    /// General ids, used with controller.products.WithID and compared in ProcessPurchase.
    /// OnInitialized matches the same values as literal strings, so a rename must be made in both
    /// places.
    /// </summary>
    private static string kProductIDCoins1 = "fistful_coins";
    private static string kProductIDCoins2 = "pouch_coins";
    private static string kProductIDCoins3 = "bucket_coins";
    private static string kProductIDCoins4 = "chest_coins";
    private static string kProductIDCoins5 = "wagon_coins";

    /// <summary>
    /// This id is never registered with the builder; it is only compared in ProcessPurchase.
    /// </summary>
    private static string kProductIDSubscription = "subscription";


    // Store-specific product identifiers 
    //
    // Google reserves your product ID. If you publish your game with an in-app item 
    // and then remove that item later, that item’s ID still remains linked to your 
    // package name. You can never reuse a product ID for an item that has been published 
    // for an app, even if you decide to permanently remove the item. You also cannot reuse 
    // an item’s ID across apps. The normal workaround is to simply use a different ID 
    // the second time around (e.g. fish_pack_2 or whatever).
    private static string kProductNameGGPNonConsumable = "com.zaltalia.playordie.ggp.noads";
    /// <summary>
    /// Store-specific names. Each pair maps to one general id through the IDs table in
    /// InitializePurchasing: GGP for Google Play, iOS for the Apple App Store.
    /// </summary>
    private static string kProductNameiOSNonConsumable = "com.zaltalia.playordie.ios.noads";
    
    private static string kProductNameGGPCoins1 = "com.zaltalia.playordie.ggp.firstpack";
    private static string kProductNameiOSCoins1 = "com.zaltalia.playordie.ios.firstpack";

    private static string kProductNameGGPCoins2 = "com.zaltalia.playordie.ggp.secondpack";
    private static string kProductNameiOSCoins2 = "com.zaltalia.playordie.ios.secondpack";

    private static string kProductNameGGPCoins3 = "com.zaltalia.playordie.ggp.thirdpack";
    private static string kProductNameiOSCoins3 = "com.zaltalia.playordie.ios.thirdpack";

    private static string kProductNameGGPCoins4 = "com.zaltalia.playordie.ggp.fourthpack";
    private static string kProductNameiOSCoins4 = "com.zaltalia.playordie.ios.fourthpack";

    private static string kProductNameGGPCoins5 = "com.zaltalia.playordie.ggp.fifthpack";
    private static string kProductNameiOSCoins5 = "com.zaltalia.playordie.ios.fifthpack";

    /// <summary>
    /// Starts store setup as soon as the object loads. The null check stops a repeat call from
    /// registering again once a controller exists.
    /// </summary>
    public void Awake()
    {

        if (controller == null)
        {

            InitializePurchasing();
        }

    }

    /// <summary>
    /// Builds the catalogue and starts asynchronous initialization. The answer arrives later in
    /// OnInitialized or OnInitializeFailed, and until then BuyProductID refuses purchases.
    /// </summary>
    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {

            return;
        }


        // StandardPurchasingModule selects the store for the running platform; the IDs tables
        // below choose which store-specific name that store sees.
        var module = StandardPurchasingModule.Instance();
        var builder = ConfigurationBuilder.Instance(module);
        //IAP
        builder.AddProduct(kProductIDNonConsumable, ProductType.NonConsumable, new IDs
        {
            { kProductNameGGPNonConsumable, GooglePlay.Name },
                { kProductNameiOSNonConsumable, AppleAppStore.Name },
        });



        // Coin packs are Consumable, so the same pack can be bought repeatedly, and each purchase
        // must be credited in ProcessPurchase.
        builder.AddProduct(kProductIDCoins1, ProductType.Consumable, new IDs
        {
            { kProductNameiOSCoins1, AppleAppStore.Name },
            { kProductNameGGPCoins1, GooglePlay.Name },
        });

        builder.AddProduct(kProductIDCoins2, ProductType.Consumable, new IDs
        {
            { kProductNameiOSCoins2, AppleAppStore.Name },
            { kProductNameGGPCoins2, GooglePlay.Name },
        });

        builder.AddProduct(kProductIDCoins3, ProductType.Consumable, new IDs
        {
            { kProductNameiOSCoins3, AppleAppStore.Name },
            { kProductNameGGPCoins3, GooglePlay.Name },
        });

        builder.AddProduct(kProductIDCoins4, ProductType.Consumable, new IDs
        {
            { kProductNameiOSCoins4, AppleAppStore.Name },
            { kProductNameGGPCoins4, GooglePlay.Name },
        });

        builder.AddProduct(kProductIDCoins5, ProductType.Consumable, new IDs
        {
            { kProductNameiOSCoins5, AppleAppStore.Name },
            { kProductNameGGPCoins5, GooglePlay.Name },
        });

        // This object is passed as the IStoreListener, so OnInitialized, ProcessPurchase and
        // OnPurchaseFailed are all called on it.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        Debug.Log("IAP is initialized");
        // Both references come only from OnInitialized, so this stays false until the store has
        // answered.
        return controller != null && extensions != null;
    }

    /// <summary>
    /// Restores only on Apple players; on other platforms the call just logs. Restored items arrive
    /// again through ProcessPurchase, which sets the ad-removal flag again.
    /// </summary>
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = extensions.GetExtension<IAppleExtensions>();

            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");


            });
        }
        // Otherwise ...
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }


    public void BuyNonConsumable()
    {
        BuyProductID(kProductIDNonConsumable);
    }

    /// <summary>
    /// productId must be one of the general ids registered above, not a store-specific name. An
    /// unknown id makes WithID find nothing, and the attempt is only logged.
    /// </summary>
    public void BuyConsumable(string productId)
    {
        BuyProductID(productId);
    }


    /// <summary>
    /// Every failure path here only writes a log line and the caller gets no result. The real
    /// outcome arrives later through ProcessPurchase or OnPurchaseFailed.
    /// </summary>
    void BuyProductID(string productId)
    {
        try
        {
            // If Purchasing has been initialized ...
            if (IsInitialized())
            {
                // ... look up the Product reference with the general product identifier and the Purchasing 
                // system's products collection.
                Product product = controller.products.WithID(productId);

                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                    // asynchronously.
                    controller.InitiatePurchase(product);

                }
                // Otherwise ...
                else
                {
                    // ... report the product look-up failure situation  
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            // Otherwise ...
            else
            {
                // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
                // retrying initiailization.
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }
        catch (Exception e)
        {
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }



    //  
    // --- IStoreListener 
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Overall Purchasing system, configured with products for this application.
        this.controller = controller;
        // Store specific subsystem, for accessing device-specific store features.
        this.extensions = extensions;

        //List all available items
        Debug.Log("Available items:");

        // Only products the store reports as purchasable get their labels filled; the others keep
        // the text set in the scene.
        foreach (var item in controller.products.all)
        {
            if (item.availableToPurchase)
            {
                if (item.definition.id == "fistful_coins")
                {
                    IAPCoins1.GetComponent<Text>().text = "" + item.metadata.localizedPriceString;
                    if (item.metadata.localizedTitle == string.Empty)
                    {
                        txtCoinsPack1.GetComponent<Text>().text = "FISTFUL OF COINS";
                    }
                    else
                    {
                        string myInput = item.metadata.localizedTitle;
                        // Replaces the fixed bracketed suffix with a single space, so a title made
                        // of "Pouch of Coins" plus that suffix shows as "Pouch of Coins " with a
                        // trailing space.
                        string myOutput = myInput.Replace(" (Play Or Die)", " ");
                        txtCoinsPack1.GetComponent<Text>().text = "" + myOutput;
                    }
                }
                if (item.definition.id == "pouch_coins")
                {
                    IAPCoins2.GetComponent<Text>().text = "" + item.metadata.localizedPriceString;
                    if (item.metadata.localizedTitle == string.Empty)
                    {
                        txtCoinsPack2.GetComponent<Text>().text = "POUCH OF COINS";
                    }
                    else
                    {
                        string myInput = item.metadata.localizedTitle;
                        string myOutput = myInput.Replace(" (Play Or Die)", " ");
                        txtCoinsPack2.GetComponent<Text>().text = "" + myOutput;
                    }
                }
                if (item.definition.id == "bucket_coins")
                {
                    IAPCoins3.GetComponent<Text>().text = "" + item.metadata.localizedPriceString;
                    if (item.metadata.localizedTitle == string.Empty)
                    {
                        txtCoinsPack3.GetComponent<Text>().text = "BUCKET OF COINS";
                    }
                    else
                    {
                        string myInput = item.metadata.localizedTitle;
                        string myOutput = myInput.Replace(" (Play Or Die)", " ");
                        txtCoinsPack3.GetComponent<Text>().text = "" + myOutput;
                    }
                }
                if (item.definition.id == "chest_coins")
                {
                    IAPCoins4.GetComponent<Text>().text = "" + item.metadata.localizedPriceString;
                    if (item.metadata.localizedTitle == string.Empty)
                    {
                        txtCoinsPack4.GetComponent<Text>().text = "CHEST OF COINS";
                    }
                    else
                    {
                        string myInput = item.metadata.localizedTitle;
                        string myOutput = myInput.Replace(" (Play Or Die)", " ");
                        txtCoinsPack4.GetComponent<Text>().text = "" + myOutput;
                    }
                }
                if (item.definition.id == "wagon_coins")
                {
                    IAPCoins5.GetComponent<Text>().text = "" + item.metadata.localizedPriceString;
                    if (item.metadata.localizedTitle == string.Empty)
                    {
                        txtCoinsPack5.GetComponent<Text>().text = "WAGON OF COINS";
                    }
                    else
                    {
                        string myInput = item.metadata.localizedTitle;
                        string myOutput = myInput.Replace(" (Play Or Die)", " ");
                        txtCoinsPack5.GetComponent<Text>().text = "" + myOutput;
                    }
                }

                // Logs title, description, currency code, numeric price and formatted price,
                // joined by " - ".
                Debug.Log(string.Join(" - ",
                new[]
                {
                        item.metadata.localizedTitle,
                        item.metadata.localizedDescription,
                        item.metadata.isoCurrencyCode,
                        item.metadata.localizedPrice.ToString(),
                        item.metadata.localizedPriceString
                }));
            }
        }

    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
    }

    /// <summary>
    /// Called for every completed purchase and, on Apple, for each restored transaction. For coin
    /// packs the balance is read, raised by the pack amount, then written to both the label and
    /// storage, so the two match afterwards.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Read once before the branches; only the coin-pack branches write it back.
        int coins = PlayerPrefsElite.GetInt("Coins");

        // A consumable product has been purchased by this user.
        if (String.Equals(args.purchasedProduct.definition.id, kProductIDCoins1, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // The coin pack has been successfully purchased, add its coins to the player's balance.
            coins += int.Parse(amountCoinsPack1.text);
            txtCoinsAmount.text = "" + coins;
            PlayerPrefsElite.SetInt("Coins", coins);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDCoins2, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // The coin pack has been successfully purchased, add its coins to the player's balance.
            coins += int.Parse(amountCoinsPack2.text);
            txtCoinsAmount.text = "" + coins;
            PlayerPrefsElite.SetInt("Coins", coins);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDCoins3, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // The coin pack has been successfully purchased, add its coins to the player's balance.
            coins += int.Parse(amountCoinsPack3.text);
            txtCoinsAmount.text = "" + coins;
            PlayerPrefsElite.SetInt("Coins", coins);
        }

        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDCoins4, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // The coin pack has been successfully purchased, add its coins to the player's balance.
            coins += int.Parse(amountCoinsPack4.text);
            txtCoinsAmount.text = "" + coins;
            PlayerPrefsElite.SetInt("Coins", coins);
        }

        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDCoins5, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // The coin pack has been successfully purchased, add its coins to the player's balance.
            coins += int.Parse(amountCoinsPack5.text);
            txtCoinsAmount.text = "" + coins;
            PlayerPrefsElite.SetInt("Coins", coins);
        }

        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // Ad removal has been purchased; remember it and disable the button.
            PlayerPrefsElite.SetInt("NoAdsBought", 1);
            btnNoAds.interactable = false;
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDSubscription, StringComparison.Ordinal))
        {
            // Logged only; no reward is granted for this id.
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Only logs. storeSpecificId is the store's name for the item, not the general id.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
    }

}
