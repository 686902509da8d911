/*
 * Sells and restores in-app products through Unity Purchasing and grants their rewards. Awake
 * keeps one persistent instance, Start configures seven Google Play products, and the Buy methods
 * start purchases that the store answers through ProcessPurchase or OnPurchaseFailed.
 * ProcessPurchase either posts the receipt to a validation server in a coroutine or, after a
 * restore has cleared checkReceipt, grants the product at once; both paths end in
 * handlePurchaseSuccess, which maps the product id to game rewards. The checkReceipt and isBuy
 * flags carry state from the call that started a flow to the store callback, and
 * loadingBlockOn/loadingBlockOff let the UI block input while a flow is pending.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;
using Percent;
using Percent.Event;
using Boomlagoon.JSON;

public class IapManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// True routes ProcessPurchase through server validation; BuyProductID sets it true and both
    /// restore entry points set it false, so it reflects whichever flow was started last.
    /// </summary>
    private bool checkReceipt = true;
    /// <summary>
    /// Fetched only on the surviving singleton in Awake; when it is null, purchase tracking in
    /// handlePurchaseSuccess is skipped.
    /// </summary>
    private PercentTracker percentTracker = null;
    /// <summary>
    /// Store product ids, set in the inspector; each string is used both as its Google Play id and
    /// as the key handlePurchaseSuccess compares against, so it must match the store entry exactly.
    /// </summary>
    public string inapp_no_ads = "";
    public string inapp_coin_booster = "";
    public string inapp_upgradepack = "";

    public string inapp_redStone = "";
    public string inapp_yellowStone = "";
    public string inapp_greenStone = "";
    public string inapp_blueStone = "";

    /// <summary>
    /// Static so they outlive scene loads and are shared by any instance; IsInitialized needs both
    /// set, and OnApplicationQuit clears them.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    /// <summary>
    /// Set by the first instance to wake; later duplicates destroy themselves. The setter is empty,
    /// so Instance cannot be reassigned from outside.
    /// </summary>
    private static IapManager sInstance = null;
    public static IapManager Instance { get { return sInstance; } private set { } }
    /// <summary>
    /// Optional UI hooks, null-checked before every call. On is raised when a buy or restore
    /// starts, and Off on the failure, rejection and reward paths.
    /// </summary>
    public Action loadingBlockOn;
    public Action loadingBlockOff;

    /// <summary>
    /// Receipt validation endpoints; sendPostReceipt switches to the dev one in debug builds.
    /// </summary>
    private string receiptUrl = "https://api.receipts.example/v3/receipt/validation";
    private string receiptDevUrl = "https://dev.receipts.example/v3/receipt/validation";
    private string gameID = String.Empty;


    /// <summary>
    /// Sent with each receipt; replaced by the UUIDLoader value when one exists, otherwise it keeps
    /// its previous value.
    /// </summary>
    private string uuid = "0000";
    /// <summary>
    /// Set only when BuyProductID actually starts a store purchase and cleared after each
    /// handlePurchaseSuccess, so purchases reaching ProcessPurchase without a preceding buy are not
    /// reported to the tracker.
    /// </summary>
    private bool isBuy = false;

    void Awake()
    {
        // if we don't have an [_IAP] instance set it to this object
        if (sInstance == null)
        {
            percentTracker = GetComponent<PercentTracker>();
            sInstance = this;
            DontDestroyOnLoad(gameObject);
        }
        // otherwise destroy this object
        else if (sInstance != this)
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...

        if (IsInitialized())
        {
            // ... we are done here.
            Debug.Log("init return");
            return;
        }
        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance() );

        //	Add products that will be purchasable and indicate its type.
        builder.AddProduct(inapp_no_ads, ProductType.NonConsumable, new IDs {
            { inapp_no_ads, "GooglePlay" }
        });
        // Like the no-ads product above, the coin booster is non-consumable, so ownership persists
        // and can be restored; the five products below are consumable and can be bought again.
        builder.AddProduct(inapp_coin_booster, ProductType.NonConsumable, new IDs {
            { inapp_coin_booster, "GooglePlay" }
        });
        builder.AddProduct(inapp_upgradepack, ProductType.Consumable, new IDs {
            { inapp_upgradepack, "GooglePlay" }
        });
        builder.AddProduct(inapp_redStone, ProductType.Consumable, new IDs {
            { inapp_redStone, "GooglePlay" }
        });
        builder.AddProduct(inapp_yellowStone, ProductType.Consumable, new IDs {
            { inapp_yellowStone, "GooglePlay" }
        });
        builder.AddProduct(inapp_greenStone, ProductType.Consumable, new IDs {
            { inapp_greenStone, "GooglePlay" }
        });
        builder.AddProduct(inapp_blueStone, ProductType.Consumable, new IDs {
            { inapp_blueStone, "GooglePlay" }
        });

        var googlePlayConfiguration =  builder.Configure<IGooglePlayConfiguration>();
        googlePlayConfiguration.SetPublicKey(   "YOUR_GOOGLE_PLAY_PUBLIC_KEY"  );
    
        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize (this, builder);
    }

    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyNoADS()
    {
        // Buy the Remove-Ads ID using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(inapp_no_ads);
    }

    /// <summary>
    /// Thin wrappers that only pick the product id; all buying logic lives in BuyProductID.
    /// </summary>
    public void ButCoinBooster()
    {
        BuyProductID(inapp_coin_booster);
    }

    public void ButUpgradePack()
    {
        BuyProductID(inapp_upgradepack);
    }

    public void ButRedStone()
    {
        BuyProductID(inapp_redStone);
    }

    public void ButYellowStone()
    {
        BuyProductID(inapp_yellowStone);
    }

    public void ButGreenStone()
    {
        BuyProductID(inapp_greenStone);
    }

    public void ButBlueStone()
    {
        BuyProductID(inapp_blueStone);
    }

    /// <summary>
    /// Refreshes gameID and uuid, marks the flow as a new purchase needing validation and raises
    /// loadingBlockOn before checking the store, so each early failure branch below has to lower
    /// the block again.
    /// </summary>
    private void BuyProductID(string productId)
    {
        gameID = Percent.Config.GAME_ID.ToString();

        if (Percent.UUIDLoader.hasUUID())
        {
            uuid = Percent.UUIDLoader.tryGetUUID();
        }

        checkReceipt = true;

        if (loadingBlockOn != null)
            loadingBlockOn();

        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // Marks that the next reward comes from a purchase started here, which enables
                // tracking in handlePurchaseSuccess.
                isBuy = true;
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                if (loadingBlockOff != null)
                    loadingBlockOff();

                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            Debug.Log ("BuyProductID FAIL. Not initialized.");
            if (loadingBlockOff !=null)
                loadingBlockOff ();

        }
    }

    /// <summary>
    /// Shows the one-second loading block and clears checkReceipt via RestoreCheck, then clears
    /// Unity's transaction log; any exception from the clear is only logged.
    /// </summary>
    public void MakeAndroidRestore()
    {
        RestoreCheck();
        try
        {
            UnityPurchasing.ClearTransactionLog();
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
    }

    /// <summary>
    /// Clearing checkReceipt first means the purchases the restore replays into ProcessPurchase are
    /// granted directly, without server validation.
    /// </summary>
    public void RestorePurchases()
    {
        checkReceipt = false;

        if (loadingBlockOn != null)
            loadingBlockOn();

        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            if (loadingBlockOff != null)
                loadingBlockOff();
            return;
        }

        // Only iOS and macOS players use the Apple restore; other platforms just lower the block
        // and log.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");
		
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions> ();
            // The callback only reports the outcome; restored products themselves arrive
            // separately through ProcessPurchase. Both outcomes lower the loading block.
            apple.RestoreTransactions ((result) => {
				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
				if( result ) 
                {
					Debug.Log("****************\t\t\tRestore Successsss\t\t\t****************");

					if (loadingBlockOff !=null)
						loadingBlockOff ();
				} 
                else 
                {
					Debug.Log("****************\t\t\tRestore Failedddddd\t\t\t****************");

					if (loadingBlockOff !=null)
						loadingBlockOff ();
				}
			});
        }
        else
        {
            if (loadingBlockOff != null)
                loadingBlockOff();

            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
        
    }


    /// <summary>
    /// Clears checkReceipt and shows the loading block for a fixed time; nothing is restored here,
    /// the block just lifts after the coroutine's one-second wait.
    /// </summary>
    public void RestoreCheck()
    {
        checkReceipt = false;

        if (loadingBlockOn != null)
            loadingBlockOn();

        StartCoroutine(RestoreCheckDirection());
    }

    IEnumerator RestoreCheckDirection()
    {
        yield return new WaitForSeconds(1);

        if (loadingBlockOff != null)
            loadingBlockOff();
    }


    //
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        m_StoreController = controller;
        // Both references must be set before IsInitialized returns true and purchases can start.
        m_StoreExtensionProvider = extensions;
    }


    /// <summary>
    /// Lowers the loading block because no purchase can start; IsInitialized stays false, so later
    /// buys fail inside BuyProductID.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        if (loadingBlockOff !=null)
            loadingBlockOff ();

        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Returns Complete right away in both branches, so the store finishes the transaction before
    /// the validation coroutine has an answer; the reward is granted later by the coroutine, or at
    /// once in the restore path.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {

        if ( checkReceipt == true )
        {
            StartCoroutine(sendPostReceipt(args));
        }
        else
        {
            handlePurchaseSuccess(args);
        }

        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {

        Debug.Log("OnPurchaseFailed");
        if (loadingBlockOff !=null)
            loadingBlockOff ();
    }
        

    /// <summary>
    /// Clears the static store references so IsInitialized reports false after quit.
    /// </summary>
    void OnApplicationQuit()
    {
        m_StoreController = null;
        m_StoreExtensionProvider = null;
    }


    /// <summary>
    /// Posts os, gameId, uuid and the purchase-token payload as a form, then polls until the
    /// request finishes or 10 seconds of frame time pass. A reply of exactly "false" withholds the
    /// reward; "true", any other reply and a timeout all grant it through handlePurchaseSuccess.
    /// </summary>
    IEnumerator sendPostReceipt(PurchaseEventArgs args)
    {

        Debug.Log("Start receipt validation");
        string os = String.Empty;
        string payload = String.Empty;

        // The platform field is always sent as android, whatever device runs this.
        os = "android";

            payload = buildAndroidPayload(args);
            Debug.Log("receipt payload : " + payload);

            gameID = Percent.Config.GAME_ID.ToString();

            if (Percent.UUIDLoader.hasUUID())
            {
                uuid = Percent.UUIDLoader.tryGetUUID();
            }

            WWWForm data = new WWWForm();
            data.AddField("os", os);
            data.AddField("gameId", gameID);
            data.AddField("uuid", uuid);
            data.AddField("payload", payload);

            string url = receiptUrl;

            // Logs the production URL even in debug builds, since the swap below comes after this
            // line.
            Debug.Log("url : " + url + data.data.ToString());

            //Debug 일때에는 AD서버로
            if (Debug.isDebugBuild)
            {
                url = receiptDevUrl;
            }
            WWW www = new WWW(url, data);

            // timer sums Time.deltaTime over polled frames; at 60 fps, for example, it passes 10
            // after about 600 frames.
            float timer = 0;
            while (!www.isDone)
            {
                if (timer > 10.0f)
                {
                    Debug.Log("Receipt request time expired");
                    // On timeout the purchase is still granted, so slow validation never costs the
                    // buyer the product.
                    handlePurchaseSuccess(args);
                    www.Dispose();
                    yield break;
                }

                timer += Time.deltaTime;
                yield return null;
            }

            // The loop above already waited for isDone, so this yield adds no further network
            // wait.
            yield return www;

            // Only the exact text false withholds the reward; the block is lowered here because
            // handlePurchaseSuccess, which normally lowers it, is not called on this path.
            if (www.text.Equals("false"))
            {
                www.Dispose();

                if (loadingBlockOff != null)
                    loadingBlockOff();

                yield break;
            }
            else if (www.text.Equals("true"))
            {
                Debug.Log("Receipt validation SUCCESS. It's valid receipt.");
                handlePurchaseSuccess(args);
            }
            else
            {
                Debug.Log("Receipt validation No Response.");
                handlePurchaseSuccess(args);
            }

            www.Dispose();
    }

    /// <summary>
    /// Builds the JSON body with packageName, productId and token by hand; the token is cut out of
    /// the receipt's Payload string by position rather than read through nested parsing.
    /// </summary>
    string buildAndroidPayload(PurchaseEventArgs args)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append( "{\"packageName\":\"" );
        sb.Append(Application.identifier );
        sb.Append( "\",\"productId\":\"" );
        sb.Append( args.purchasedProduct.definition.id );
        sb.Append( "\",\"token\":\"" );

        string receiptValue = args.purchasedProduct.receipt;
        JSONObject receiptObj = JSONObject.Parse(receiptValue);
        string payload = receiptObj.GetString("Payload");
        // Strips escape backslashes so the embedded json and signature fields become plain
        // searchable substrings.
        payload = payload.Replace("\\", string.Empty);
        // For a Payload shaped like {"json":"{...}","signature":"..."}, IndexOf("json") points at
        // the j, and skipping 7 characters (json plus the three characters ":") lands on the inner
        // object's opening brace.
        int jsonEndIndex = 7;
        payload = payload.Substring(payload.IndexOf("json") + jsonEndIndex);
        int signatureStartIndex = 3;
        // Likewise, 3 characters before signature is the quote right after the inner closing
        // brace, so Remove keeps text through that brace; if signature is absent, Remove gets a
        // negative index and throws.
        payload = payload.Remove(payload.IndexOf("signature") - signatureStartIndex);
        JSONObject json = JSONObject.Parse(payload);
        string purchaseToken = json.GetString("purchaseToken");

        sb.Append( purchaseToken );
        sb.Append( "\"}" );
 
        return sb.ToString();
    }

    /// <summary>
    /// Compares the product id ordinally with each configured id and applies its reward: no-ads
    /// hides the banner and updates the main window and SL, the upgrade pack adds 20 to each of the
    /// four colours, and each stone product adds 20 to one colour.
    /// </summary>
    void handlePurchaseSuccess(PurchaseEventArgs args)
    {

        bool success = false;
        // A consumable product has been purchased by this user.
        if (String.Equals(args.purchasedProduct.definition.id, inapp_no_ads, StringComparison.Ordinal))
        {
            ADManager.Instance.HideBanner();
            GameManager.Instance.mainWindows.BuyIsNoADS(true);


            GameManager.Instance.SL.isNoAds();
            success = true;
        }
        else if (String.Equals(args.purchasedProduct.definition.id, inapp_coin_booster, StringComparison.Ordinal))
        {
            GameManager.Instance.mainWindows.BuyCoinBooster(true);

            GameManager.Instance.SL.CoinBooster();

            success = true;
        }
        else if (String.Equals(args.purchasedProduct.definition.id, inapp_upgradepack, StringComparison.Ordinal))
        {
            GameManager.Instance.mainWindows.BuyUpgradePack(true);
            GameManager.Instance.SL.UpgradePack();

            int addStone = 20;
            GameManager.Instance.SL.SorketeUpgrade(GameManager.BulletColor.red, addStone);
            GameManager.Instance.SL.SorketeUpgrade(GameManager.BulletColor.yellow, addStone);
            GameManager.Instance.SL.SorketeUpgrade(GameManager.BulletColor.green, addStone);
            GameManager.Instance.SL.SorketeUpgrade(GameManager.BulletColor.blue, addStone);

            success = true;
        }
        else if (String.Equals(args.purchasedProduct.definition.id, inapp_redStone, StringComparison.Ordinal))
        {
            GameManager.Instance.SL.SorketeUpgrade(GameManager.BulletColor.red, 20);
            success = true;
        }
          else if (String.Equals(args.purchasedProduct.definition.id, inapp_yellowStone, StringComparison.Ordinal))
        {
            GameManager.Instance.SL.SorketeUpgrade(GameManager.BulletColor.yellow, 20);
            success = true;
        }
        else if (String.Equals(args.purchasedProduct.definition.id, inapp_greenStone, StringComparison.Ordinal))
        {
            GameManager.Instance.SL.SorketeUpgrade(GameManager.BulletColor.green, 20);
            success = true;
        }
        else if (String.Equals(args.purchasedProduct.definition.id, inapp_blueStone, StringComparison.Ordinal))
        {
            GameManager.Instance.SL.SorketeUpgrade(GameManager.BulletColor.blue, 20);
            success = true;
        }
        else
        {
            // An unknown id grants nothing and skips tracking, but the block is still lowered and
            // isBuy still reset below.
            Debug.Log("PURCHASE FAILED");
        }

        if (loadingBlockOff !=null)
            loadingBlockOff ( );

        if( success == true )
        {
            // Tracking fires only for ids matched above and only when isBuy shows the purchase was
            // started by BuyProductID.
            if( isBuy == true && percentTracker != null )
                percentTracker.triggerInAppPurchase(args.purchasedProduct.definition.id);

            Debug.Log( args.purchasedProduct.definition.id + " Buy Success" );


        }

        isBuy = false;
    }

}
