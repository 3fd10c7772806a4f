using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

// Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
public class Purchaser : MonoBehaviour, IStoreListener
{
	//Testing Panel
	public GameObject GreyPanel;
	public GameObject pleaseWait;
	public GameObject window;
	public GameObject child;
	private Text windowText;

	//upgrade buttons
	public GameObject upgrade1Button;
	public GameObject upgrade2Button;

    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    private static System.Action<bool> ac;

    // Product identifiers for all products capable of being purchased: 
    // "convenience" general identifiers for use with Purchasing, and their store-specific identifier 
    // counterparts for use with and outside of Unity Purchasing. Define store-specific identifiers 
    // also on each platform's publisher dashboard (iTunes Connect, Google Play Developer Console, etc.)

    // General product identifiers for the consumable and non-consumable products.
    // Use these handles in the code to reference which product to purchase. Also use these values 
    // when defining the Product Identifiers on the store.

    private static string MixTier1 = "MixTier1";
    private static string ChestTier1 = "ChestTier1";
    private static string GoldTier1 = "GoldTier1";
    private static string GemTier1 = "GemTier1";
    private static string GemTier2 = "GemTier2";
    private static string TokenTier1 = "TokenTier1";
    private static string Upgrade1 = "Upgrade1";
    private static string Upgrade2 = "Upgrade2";
    

    // Apple App Store-specific product identifiers.
    private static string AppleMixTier1 = "com.samplegames.rlss.MixTier1";
    private static string AppleChestTier1 = "com.samplegames.rlss.ChestTier1";
    private static string AppleGoldTier1 = "com.samplegames.rlss.GoldTier1";
    private static string AppleGemTier1 = "com.samplegames.rlss.GemTier1";
    private static string AppleGemTier2 = "com.samplegames.rlss.GemTier2";
    private static string AppleTokenTier1 = "com.samplegames.rlss.TokenTier1";
    private static string AppleUpgrade1 = "com.samplegames.rlss.Upgrade1";
    private static string AppleUpgrade2 = "com.samplegames.rlss.Upgrade2";
    

    // Google Play Store-specific product identifiers.
    private static string GoogleMixTier1 = "com.samplegames.rlss.store_product.mixtier1";
    private static string GoogleChestTier1 = "com.samplegames.rlss.store_product.chesttier1";
    private static string GoogleGoldTier1 = "com.samplegames.rlss.store_product.goldtier1";
    private static string GoogleGemTier1 = "com.samplegames.rlss.store_product.gemtier1";
    private static string GoogleGemTier2 = "com.samplegames.rlss.store_product.gemtier2";
    private static string GoogleTokenTier1 = "com.samplegames.rlss.store_product.tokentier1";
    private static string GoogleUpgrade1 = "com.samplegames.rlss.store_product.upgrade1";
    private static string GoogleUpgrade2 = "com.samplegames.rlss.store_product.upgrade2";

    void Awake()
    {
        Purchaser[] gs = FindObjectsOfType(typeof(Purchaser)) as Purchaser[];
        if (gs.Length > 1)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(this.gameObject);
    }

    void Start()
    {
        windowText = window.transform.GetChild(0).GetComponent<Text>();
        GreyPanel.SetActive (false);

        //hiding upgrade buttons if item is purchased
        if(PlayerPrefs.HasKey("Upgrade1"))
        {
            upgrade1Button.SetActive(false);
        }
        
        if(PlayerPrefs.HasKey("Upgrade2"))
        {
            upgrade2Button.SetActive(false);
        }

        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }

    void OnLevelWasLoaded(int level)
    {
        if (level == 6) {
            child.SetActive (true);
        } else {
            child.SetActive (false);
        }
    }


    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.
        builder.AddProduct(MixTier1, ProductType.Consumable, new IDs(){
            { AppleMixTier1, AppleAppStore.Name },
            { GoogleMixTier1, GooglePlay.Name },
        });

        builder.AddProduct(ChestTier1, ProductType.Consumable, new IDs(){
            { AppleChestTier1, AppleAppStore.Name },
            { GoogleChestTier1, GooglePlay.Name },
        });

        builder.AddProduct(GoldTier1, ProductType.Consumable, new IDs(){
            { AppleGoldTier1, AppleAppStore.Name },
            { GoogleGoldTier1, GooglePlay.Name },
        });

        builder.AddProduct(GemTier1, ProductType.Consumable, new IDs(){
            { AppleGemTier1, AppleAppStore.Name },
            { GoogleGemTier1, GooglePlay.Name },
        });

        builder.AddProduct(GemTier2, ProductType.Consumable, new IDs(){
            { AppleGemTier2, AppleAppStore.Name },
            { GoogleGemTier2, GooglePlay.Name },
        });

        builder.AddProduct(TokenTier1, ProductType.Consumable, new IDs(){
            { AppleTokenTier1, AppleAppStore.Name },
            { GoogleTokenTier1, GooglePlay.Name },
        });

        builder.AddProduct(Upgrade1, ProductType.NonConsumable, new IDs(){
            { AppleUpgrade1, AppleAppStore.Name },
            { GoogleUpgrade1, GooglePlay.Name },
        });

        builder.AddProduct(Upgrade2, ProductType.NonConsumable, new IDs(){
            { AppleUpgrade2, AppleAppStore.Name },
            { GoogleUpgrade2, GooglePlay.Name },
        });

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }


    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    public void BuyMix1()
    {
        // Buy the consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(MixTier1);
    }

    public void BuyGold1()
    {
        // Buy the consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(GoldTier1);
    }

    public void BuyChest1()
    {
        // Buy the consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(ChestTier1);
    }

    public void BuyGem1()
    {
        // Buy the consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(GemTier1);
    }
    
    public void BuyGem2()
    {
        // Buy the consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(GemTier2);
    }

    public void BuyToken1()
    {
        // Buy the consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(TokenTier1);
    }



    public void BuyUpgrade1()
    {
        // Buy the non-consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(Upgrade1);
    }

    public void BuyUpgrade2()
    {
        // Buy the non-consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(Upgrade2);
    }


    void BuyProductID(string productId)
    {
		GreyPanel.SetActive (true);
		pleaseWait.SetActive (true);
		window.SetActive (false);
        try
        {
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

                    // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                    // asynchronously.
                    m_StoreController.InitiatePurchase(product);
                }
                else
                {
					pleaseWait.SetActive (false);
					window.SetActive (true);
					windowText.text = "PURCHASE FAILED. Item not found or not available.";
                }
            }
            // Otherwise ...
            else
            {
				pleaseWait.SetActive (false);
				window.SetActive (true);
				windowText.text = "PURCHASE FAILED. Store not yet initialized. Please try again.";
            }
        }
        catch (Exception e)
        {
			pleaseWait.SetActive (false);
			window.SetActive (true);
			windowText.text = "PURCHASE FAILED. Exception during purchase.\n" + e;
        }
    }


    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
		GreyPanel.SetActive (true);
		pleaseWait.SetActive (true);
		window.SetActive (false);
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.

				pleaseWait.SetActive (false);
				window.SetActive (true);
				windowText.text = "RestorePurchases FAIL. Store not yet initialized. Please try again.";

            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer || 
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". " +
                          "If no further messages, no purchases available to restore.");
            });

				pleaseWait.SetActive (false);
				window.SetActive (true);
				windowText.text = "Purchases restored.";
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.

				pleaseWait.SetActive (false);
				window.SetActive (true);
				windowText.text = "RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform;
        }
    }


    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (String.Equals(args.purchasedProduct.definition.id, MixTier1, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

			pleaseWait.SetActive (false);
			window.SetActive (true);
            windowText.text = "Item Bought.";

            //Adding products to Player display
            PlayerPrefs.SetInt("playerGold", PlayerPrefs.GetInt("playerGold") + 5000);
            PlayerPrefs.SetInt("playerLoot", PlayerPrefs.GetInt("playerLoot") + 5);
            PlayerPrefs.SetInt("RemoveAds", 1);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, GoldTier1, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

			pleaseWait.SetActive (false);
			window.SetActive (true);
            windowText.text = "Item Bought.";

             //Adding products to Player display
            PlayerPrefs.SetInt("playerGold", PlayerPrefs.GetInt("playerGold") + 5000);
            PlayerPrefs.SetInt("RemoveAds", 1);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, ChestTier1, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

			pleaseWait.SetActive (false);
			window.SetActive (true);
            windowText.text = "Item Bought.";

            //Adding products to Player display
            PlayerPrefs.SetInt("playerLoot", PlayerPrefs.GetInt("playerLoot") + 5);
            PlayerPrefs.SetInt("RemoveAds", 1);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, GemTier1, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

			pleaseWait.SetActive (false);
			window.SetActive (true);
            windowText.text = "Item Bought.";

            //Adding products to Player display
            PlayerPrefs.SetInt("playerGem", PlayerPrefs.GetInt("playerGem") + 150);
            PlayerPrefs.SetInt("RemoveAds", 1);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, GemTier2, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

			pleaseWait.SetActive (false);
			window.SetActive (true);
            windowText.text = "Item Bought.";
            //Adding products to Player display
            PlayerPrefs.SetInt("playerGem", PlayerPrefs.GetInt("playerGem") + 500);
            PlayerPrefs.SetInt("RemoveAds", 1);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, TokenTier1, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

			pleaseWait.SetActive (false);
			window.SetActive (true);
            windowText.text = "Item Bought.";

            //Adding products to Player display
            PlayerPrefs.SetInt("playerToken", PlayerPrefs.GetInt("playerToken") + 50);
            PlayerPrefs.SetInt("RemoveAds", 1);
        }


        //Upgrade 
        else if (String.Equals(args.purchasedProduct.definition.id, Upgrade1, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

			pleaseWait.SetActive (false);
			window.SetActive (true);
            windowText.text = "Item Bought.";
            PlayerPrefs.SetInt("Upgrade1", 1);
            upgrade1Button.SetActive(false);
            PlayerPrefs.SetInt("RemoveAds", 1);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, Upgrade2, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

			pleaseWait.SetActive (false);
			window.SetActive (true);
            windowText.text = "Item Bought.";
            PlayerPrefs.SetInt("Upgrade2", 1);
            upgrade2Button.SetActive(false);
            PlayerPrefs.SetInt("RemoveAds", 1);
        }
        else 
        {
			pleaseWait.SetActive (false);
			window.SetActive (true);
			windowText.text = string.Format("ProcessPurchase: FAIL. Unrecognized product:\n'{0}'", args.purchasedProduct.definition.id);
        }
        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user.
		pleaseWait.SetActive (false);
		window.SetActive (true);
		windowText.text = string.Format("Purchase failed, PurchaseFailureReason:\n{0}", failureReason);
    }
}
