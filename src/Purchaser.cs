using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using UnityEngine.Events;

public class Purchaser : MonoBehaviour, IStoreListener
{
	private static IStoreController			storeController;
	private static IExtensionProvider		extensionProvider;	

	public class PurchaseEvent : UnityEvent<string>{};
	public PurchaseEvent purchaseEvent = new PurchaseEvent ();

	private static readonly string GooglePlayPublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

	// Product ID
	private static readonly string[]	HeroProductID = new string[] {"hero00","hero01","hero02","hero03"};
	private static readonly string[]	CoinProductID = new string[] {"coin00","coin01","coin02","coin03"};

	// Store Product ID
	private static readonly IDs[]		HeroProductIDs = new IDs[] {
		new IDs(){
			{"jp.co.gardador.gardador0003.hero00", new string[]{ AppleAppStore.Name}},
			{"jp.co.gardador.gardador0003.hero00", new string[]{ GooglePlay.Name}}
		},
		new IDs(){
			{"jp.co.gardador.gardador0003.hero01", new string[]{ AppleAppStore.Name}},
			{"jp.co.gardador.gardador0003.hero01", new string[]{ GooglePlay.Name}}
		},
		new IDs(){
			{"jp.co.gardador.gardador0003.hero02", new string[]{ AppleAppStore.Name}},
			{"jp.co.gardador.gardador0003.hero02", new string[]{ GooglePlay.Name}}
		},
		new IDs(){
			{"jp.co.gardador.gardador0003.hero03", new string[]{ AppleAppStore.Name}},
			{"jp.co.gardador.gardador0003.hero03", new string[]{ GooglePlay.Name}}
		}
	};
	private static readonly IDs[]		CoinProductIDs = new IDs[] {
		new IDs(){
			{"jp.co.gardador.gardador0003.coin00", new string[]{ AppleAppStore.Name}},
			{"jp.co.gardador.gardador0003.coin00", new string[]{ GooglePlay.Name}}
		},
		new IDs(){
			{"jp.co.gardador.gardador0003.coin01", new string[]{ AppleAppStore.Name}},
			{"jp.co.gardador.gardador0003.coin01", new string[]{ GooglePlay.Name}}
		},
		new IDs(){
			{"jp.co.gardador.gardador0003.coin02", new string[]{ AppleAppStore.Name}},
			{"jp.co.gardador.gardador0003.coin02", new string[]{ GooglePlay.Name}}
		},
		new IDs(){
			{"jp.co.gardador.gardador0003.coin03", new string[]{ AppleAppStore.Name}},
			{"jp.co.gardador.gardador0003.coin03", new string[]{ GooglePlay.Name}}
		}
	};

	public static Purchaser Instance { private set; get; }
	
	private int GetHeroIndex(string product){
		string strIndex = product.Remove (0, 4);
		return int.Parse(strIndex) + 1;
	}

	private int GetCoinNum(string productID){
		switch (productID) {
		case "coin00":
			return 25;
		case "coin01":
			return 110;
		case "coin02":
			return 180;
		case "coin03":
			return 320;
		}
		return 0;
	}

	public void Awake() {
		if (Instance != null) {
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(this.gameObject);
	}
	
	void Start ()
	{
		// If we haven't set up the Unity Purchasing reference
		if (storeController == null)
		{
			// Begin to configure our connection to Purchasing
			InitializePurchasing();
		}
	}
	
	private void InitializePurchasing ()
	{
		// If we have already connected to Purchasing ...
		if (IsInitialized ())
		{
			// ... we are done here.
			return;
		}
		
		// Create a builder, first passing in a suite of Unity provided stores.
		var module = StandardPurchasingModule.Instance();
		var builder = ConfigurationBuilder.Instance(module);

		builder.Configure<IGooglePlayConfiguration>().SetPublicKey(GooglePlayPublicKey);

		var count = HeroProductID.Length;
		//productIDを登録する
		for (int i = 0; i < count; i++) {
			builder.AddProduct (HeroProductID [i], ProductType.NonConsumable,HeroProductIDs[i]);
		}

		count = CoinProductID.Length;
		//productIDを登録する
		for (int i = 0; i < count; i++) {
			builder.AddProduct (CoinProductID [i], ProductType.Consumable,CoinProductIDs[i]);
		}
		
		UnityPurchasing.Initialize (this, builder);
	}
	
	
	private bool IsInitialized ()
	{
		// Only say we are initialized if both the Purchasing references are set.
		return storeController != null && extensionProvider != null;
	}

	public void BuySomething(){
	}

	public string GetPriceProductID(string productId){
		if (IsInitialized()) {
			Product product = storeController.products.WithID (productId);
			return product.metadata.localizedPriceString;
		}
		
		// Otherwise ...
		return string.Empty;
	}

	/// <summary>
	/// 製品の購入
	/// </summary>
	/// <param name="productId">製品ID</param>
	public void BuyProductID(string productId)
	{
        try {
			if (IsInitialized())
			{
				Product product = storeController.products.WithID(productId);	
				if (product != null && product.availableToPurchase) {
					Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
					storeController.InitiatePurchase(product);
				} else {
					Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
				}
			} else {
				Debug.Log("BuyProductID FAIL. Not initialized.");
			}
		} catch (System.Exception e) {
			Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
		}
	}
	
	// Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
	// Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
	public void RestorePurchases()
	{
		// If Purchasing has not yet been set up ...
		if (!IsInitialized())
		{
			// ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
			Debug.Log("RestorePurchases FAIL. Not initialized.");
			return;
		}

		// If we are running on an Apple device ... 
		if (Application.platform == RuntimePlatform.IPhonePlayer || 
		    Application.platform == RuntimePlatform.OSXPlayer)
		{
			// ... begin restoring purchases
			Debug.Log("RestorePurchases started ...");

			// Fetch the Apple store-specific subsystem.
			var apple = extensionProvider.GetExtension<IAppleExtensions>();
			// Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
			// the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
			apple.RestoreTransactions((result) => {
				// The first phase of restoration. If no more responses are received on ProcessPurchase then 
				// no purchases are available to be restored.
				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		}
		else
		{
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}

	//  
	// --- IStoreListener
	//
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions) 
	{
		Debug.Log("OnInitialized: PASS.");
		// Purchasing has succeeded initializing. Collect our Purchasing references.
		// Overall Purchasing system, configured with products for this application.
		storeController = controller;
		// Store specific subsystem, for accessing device-specific store features.
		extensionProvider = extensions;
	}
	
		
	public void OnInitializeFailed(InitializationFailureReason failureReason)
	{
		// Purchasing set-up has not succeeded.
        Debug.Log("OnInitializeFailed: FAIL. InitializationFailureReason: " + failureReason);
	}
	
	//================================================================================
	//  課金処理結果
	//================================================================================
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) 
	{
		string productID = args.purchasedProduct.definition.id;

		var count = HeroProductID.Length;
		for(int i=0;i<count;i++){

			if(productID == HeroProductID[i]){

				GameData.Instance.SetHeroUnLock(GetHeroIndex(productID),true);

                purchaseEvent.Invoke(productID);

                Debug.Log ("ProcessPurchase: Hero: " + productID);

				GameData.Instance.SaveDataSave ();
			}
		}

		count = CoinProductID.Length;
		for(int i=0;i<count;i++){
			if(productID == CoinProductID[i]){
				
				GameData.Instance.remainingLives +=  GetCoinNum(productID);
				GameData.Instance.removeADS = true;

                purchaseEvent.Invoke(productID);

                Debug.Log ("ProcessPurchase: Coin: " + productID);

				GameData.Instance.SaveDataSave ();
			}
		}
		return PurchaseProcessingResult.Complete;
	}
	
	//================================================================================
	//  課金処理失敗
	//================================================================================
	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
        Debug.Log (string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
	}
}
