/*
 * Runs the shop screen, which sells jewels for real money through the inherited in-app purchase
 * flow and sells coins for jewels inside the game. Awake caches the UI pieces. OnEnable sets up
 * the screen through Init once GameManager reports loading has started. InitShop fills whichever
 * tab GameManager or a tab tap selected. A buy button opens a confirm popup that records buyIndex,
 * and BuyButton then either starts a store purchase, which is settled in the SuccessInApp,
 * FailInApp or CancelInApp overrides, or does the coin trade at once against the saved jewel
 * balance.
 */
using UnityEngine;

public class Shop : InAppPurchase
{
	private UISprite			startButtonBlockSprite;
	private TapShopKind 		tapShopKind;
	private GameObject			jewelObj;
	private GameObject			coinObj;
	private UISprite			jewelTapSprite;
	private UISprite			coinTapSprite;
	private bool				isBuyPopup;
	[HideInInspector]
	public GameObject			popupObj;
	private int					buyIndex;
	private UILabel				coinLabel;
	private UILabel				jewelLabel;
	private GameObject			backButtonObj;
	private GameObject			menuButtonObj;
	private GameObject			nameObj;
	private UISprite			fadeSprite;
	
	//====================================================
	private int[]				coinCount		 = {    200,  1050,  5500, 30000,  60000 			};
	private int[]				coinPrice		 = {     10,    50,   250,  1000,   2500 			};
	//====================================================
	private int[]				jewelCount		 = {    100,   550,  1200,  3000,  9000			};
	/// <summary>
	/// jewelPrice is shown as text only. The amount actually charged is set by the store product
	/// whose ID sits at the same index in billingProductID.
	/// </summary>
	private float[]				jewelPrice		 = { 0.99f, 4.99f, 9.99f, 19.99f, 49.99f 			};
	private string[]			billingProductID = { "100_medicine", "550_medicine", "1200_medicine", "3000_medicine", "9000_medicine" };
	//====================================================
	
	//************************************************************************************************************************
	void Awake() {
		// Every reference is found by its hierarchy path, so renaming or moving any of these
		// objects in the prefab makes the lookup fail before anything else runs.
		startButtonBlockSprite  = transform.FindChild("Other/Button (menu)/Sprite (start)/Sprite (block)").GetComponent<UISprite>();
		jewelObj 				= transform.FindChild("Other/List (jewel)").gameObject;
		coinObj	 				= transform.FindChild("Other/List (coin)").gameObject;
		jewelTapSprite 			= transform.FindChild("Other/Tap/Sprite (jewel)/Sprite").GetComponent<UISprite>();
		coinTapSprite 			= transform.FindChild("Other/Tap/Sprite (coin)/Sprite").GetComponent<UISprite>();
		popupObj				= transform.FindChild("Other/Popup").gameObject;
		coinLabel				= transform.FindChild("Other/Info (jewel_coin)/Coin/Label").GetComponent<UILabel>();
		jewelLabel				= transform.FindChild("Other/Info (jewel_coin)/Jewel/Label").GetComponent<UILabel>();
		backButtonObj			= transform.FindChild("Other/Button (back)").gameObject;
		menuButtonObj			= transform.FindChild("Other/Button (menu)").gameObject;
		nameObj					= transform.FindChild("Other/name").gameObject;
		fadeSprite				= transform.FindChild("Other/Sprite (fade)").GetComponent<UISprite>();
	}
	
	//************************************************************************************************************************
	void Start () {
		// The inherited purchase setup runs once here, after Awake has cached the references, and
		// before any purchase can start.
		InitInApp();
		startButtonBlockSprite.enabled = false;
	}
	
	//************************************************************************************************************************
	void Update () {
	
	}

	//************************************************************************************************************************
	void OnEnable() {
		// While the game is still loading, enabling the shop skips Init, so its labels and tabs
		// stay as they were last set.
		if(GameManager.isLoadStart) {
			Init();
		}
	}
	//************************************************************************************************************************
	void OnDisable() {
		// Removing the billing handler on disable undoes the AddBillingHandler call that BuyButton
		// makes for jewel purchases.
		RemoveBillingHandler();
	}

	//************************************************************************************************************************
	void Init() {
		// The tab shown at first comes from GameManager each time the shop is enabled, so a tab
		// picked earlier is not kept.
		tapShopKind 	= GameManager.selectTapShopKind;
		//***********************************************************************
		popupObj.SetActive(false);
		// When opened as a popup over another screen, the shop shows a back button and a fade
		// instead of the menu bar and its name.
		if(GameManager.isPopupShop) {
			backButtonObj.SetActive(true);
			menuButtonObj.SetActive(false);
			nameObj.SetActive(false);
			fadeSprite.enabled = true;
		}
		else {
			backButtonObj.SetActive(false);
			menuButtonObj.SetActive(true);
			nameObj.SetActive(true);
			fadeSprite.enabled = false;
		}
		
		transform.FindChild("Other/name/Sprite (box)/Label").GetComponent<UILabel>().text = GameUtil.GetTextValue("shop_name");
		coinLabel.text = GameData.Instance.save.haveCoin.ToString();
		jewelLabel.text = GameData.Instance.save.haveJewel.ToString();
		// Clearing the billing wait flag lets a purchase start again after the shop is reopened.
		isBillingWait = false;
		Debug.LogError("init");
		InitShop();
	}
	
	//************************************************************************************************************************
	public void InitShop() {
		Debug.LogError("initShop");
		if(tapShopKind == TapShopKind.Jewel) {
			jewelObj.SetActive(true);
			coinObj.SetActive(false);
			//****************************************************
			for(int i = 0; i < 5; i++) {
				GameObject jewelButtonObj = jewelObj.transform.FindChild("Sprite (box0)_" + i).gameObject;
				jewelButtonObj.transform.FindChild("Label (coin)").GetComponent<UILabel>().text = GameUtil.GetTextValue("jewel_buy");
				jewelButtonObj.transform.FindChild("Label (value)").GetComponent<UILabel>().text = jewelCount[i].ToString() + GameUtil.GetTextValue("count");
				jewelButtonObj.transform.FindChild("Label (price)").GetComponent<UILabel>().text = GameUtil.GetTextValue("cash_buy") + jewelPrice[i].ToString();
				jewelButtonObj.transform.FindChild("Sprite (button)/Label").GetComponent<UILabel>().text = GameUtil.GetTextValue("button_message_buy");
			}
		}
		else {
			jewelObj.SetActive(false);
			coinObj.SetActive(true);
			//****************************************************
			for(int i = 0; i < 5; i++) {
				GameObject coinButtonObj = coinObj.transform.FindChild("Sprite (box0)_" + i).gameObject;
				coinButtonObj.transform.FindChild("Label (coin)").GetComponent<UILabel>().text = GameUtil.GetTextValue("coin_buy");
				coinButtonObj.transform.FindChild("Label (value)").GetComponent<UILabel>().text = coinCount[i].ToString() + GameUtil.GetTextValue("count");
				// On the coin tab, the button label shows the jewel cost instead of a buy caption.
				coinButtonObj.transform.FindChild("Sprite (button)/Label").GetComponent<UILabel>().text = coinPrice[i].ToString() + GameUtil.GetTextValue("count");
			}
		}
		SetTapAlpha(tapShopKind);
		// Rebuilding a tab clears isBuyPopup. This class never reads that flag.
		isBuyPopup = false;
	}

	//************************************************************************************************************************
	private void SetTapAlpha(TapShopKind tsk) {
		if(tsk == TapShopKind.Jewel) {
			jewelTapSprite.spriteName = "medicine_icon_mini_001";
			coinTapSprite.spriteName = "tab_unable_coin_shop_001";
		}
		else {
			jewelTapSprite.spriteName = "tab_unable_medicine_shop_001";
			coinTapSprite.spriteName = "coin_001";
		}
	}
	//************************************************************************************************************************
	private void TapKindButton(GameObject buttonObj) {
		// Any object not named "Sprite (jewel)" is treated as the coin tab. Tapping the tab that
		// is already active returns early, so the list is not rebuilt.
		string objName = buttonObj.transform.name;
		//**************************************************************************
		if(objName == "Sprite (jewel)") {
			if(tapShopKind == TapShopKind.Jewel)
				return;
			tapShopKind = TapShopKind.Jewel;
		}
		else {
			if(tapShopKind == TapShopKind.Coin)
				return;
			tapShopKind = TapShopKind.Coin;
		}
		InitShop();
	}
	//************************************************************************************************************************
	private void BuyPopupButton(GameObject buttonObj) {
		// The slot index is read from the parent's name after its 14-character prefix "Sprite
		// (box0)_". For example, "Sprite (box0)_3" gives buyIndex 3. The number is parsed with
		// int.Parse, so the parent's name must end in digits.
		string objName = buttonObj.transform.parent.name;
		//****************************************************
		buyIndex = int.Parse(objName.Substring(14, objName.Length - 14));
		Debug.LogError("buyIndex = " + buyIndex);
		
		//**************************************************************************
		UISprite popupIconSprite = popupObj.transform.FindChild("Sprite (box)/Sprite (text)/Sprite/Sprite (icon)").GetComponent<UISprite>();
		UILabel popupCountLabel  = popupObj.transform.FindChild("Sprite (box)/Sprite (text)/Sprite/Label (count)").GetComponent<UILabel>();
		UILabel popupTextLabel   = popupObj.transform.FindChild("Sprite (box)/Sprite (text)/Label (text)").GetComponent<UILabel>();
		UILabel popupPriceLabel  = popupObj.transform.FindChild("Sprite (box)/Sprite (text)/Label (price)").GetComponent<UILabel>();
		
		//**************************************************************************
		if(tapShopKind == TapShopKind.Jewel) {
			// The icon name is built from the 1-based slot number. For example, buyIndex 2 gives
			// "medicine_icon_003".
			popupIconSprite.spriteName = "medicine_icon_00" + (buyIndex + 1);
			popupCountLabel.text = "x " + jewelCount[buyIndex].ToString();
			popupTextLabel.text = GameUtil.GetTextFormatValue("message_buy", GameUtil.GetTextValue("jewel_buy"), jewelCount[buyIndex]);
			popupPriceLabel.text = GameUtil.GetTextValue("cash_buy") + jewelPrice[buyIndex].ToString();
		}
		else {
			popupIconSprite.spriteName = "coin_shop_icon_001_0" + (buyIndex + 1);
			popupCountLabel.text = "x " + coinCount[buyIndex].ToString();
			popupTextLabel.text = GameUtil.GetTextFormatValue("message_buy", GameUtil.GetTextValue("coin_buy"), coinCount[buyIndex]);
			popupPriceLabel.text = GameUtil.GetTextValue("jewel_buy") + coinPrice[buyIndex].ToString() + GameUtil.GetTextValue("count");
		}
		popupObj.SetActive(true);
	}
	//************************************************************************************************************************
	private void BuyButton() {
		// isBillingWait blocks a second purchase while one is still pending. Each path that ends a
		// purchase clears it again.
		if(isBillingWait)
			return;
		isBillingWait = true;
		// isEventCheck is inherited and is reset before each purchase attempt.
		isEventCheck = false;
		//****************************************************
		if(tapShopKind == TapShopKind.Jewel) {
			// A jewel purchase leaves the popup open and the flag set until one of the InApp
			// overrides below handles the result.
			AddBillingHandler();
			PurchaseProduct(billingProductID[buyIndex]);
		}
		else {
			popupObj.SetActive(false);
			// The coin trade is done locally in one step. It checks the jewel balance, takes the
			// jewels, adds the coins, and saves each value. For example, with 300 jewels, slot 2
			// costs 250 jewels and leaves 50, and gives 5500 coins.
			if(GameData.Instance.save.haveJewel >= coinPrice[buyIndex]) {
				GameData.Instance.save.haveJewel -=	coinPrice[buyIndex];
				GameData.Instance.save.SaveJewel();
				GameData.Instance.save.haveCoin += coinCount[buyIndex];
				GameData.Instance.save.SaveCoin();
				GameManager.gameProcessor.GoogleAnalyticsLog("PlayGame", "Shop", "SBcoin00" + (buyIndex + 1).ToString(), 1, true);
				GameManager.gameProcessor.SetConfirmPopup(GameUtil.GetTextValue("buy_coin_ok"), PopupKind.General);
			}
			else {
				GameManager.gameProcessor.SetConfirmPopup(GameUtil.GetTextValue("jewel_empty_buy"), PopupKind.General);
			}
			isBillingWait = false;
		}
		// The labels are refreshed for both paths. On the jewel path they still show the totals
		// from before the purchase, until SuccessInApp updates the jewel label.
		coinLabel.text = GameData.Instance.save.haveCoin.ToString();
		jewelLabel.text = GameData.Instance.save.haveJewel.ToString();
	}
	//************************************************************************************************************************
	private void CancelButton() {
		// Closing the popup also clears the wait flag. If this happens during a store purchase,
		// another purchase can then begin before the first one reports back.
		isBillingWait = false;
		popupObj.SetActive(false);
	}
	//************************************************************************************************************************
	protected override void SuccessInApp() {
		// The jewel grant uses buyIndex as it is now, so buyIndex must not change between
		// BuyButton and this success callback.
		GameData.Instance.save.haveJewel += jewelCount[buyIndex];
		GameData.Instance.save.SaveJewel();
		jewelLabel.text = GameData.Instance.save.haveJewel.ToString();
		popupObj.SetActive(false);
		GameManager.gameProcessor.SetConfirmPopup(GameUtil.GetTextValue("buy_jewel_ok"), PopupKind.General);
		isBillingWait = false;
	}
	//************************************************************************************************************************
	protected override void FailInApp() {
		popupObj.SetActive(false);
		GameManager.gameProcessor.SetConfirmPopup(GameUtil.GetTextValue("buy_jewel_fail"), PopupKind.General);
		isBillingWait = false;
	}
	//************************************************************************************************************************
	protected override void CancelInApp() {
		popupObj.SetActive(false);
		// A cancelled store purchase shows the same failure message as a failed one.
		GameManager.gameProcessor.SetConfirmPopup(GameUtil.GetTextValue("buy_jewel_fail"), PopupKind.General);
		isBillingWait = false;
	}
}
