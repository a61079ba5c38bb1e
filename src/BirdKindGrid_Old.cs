/*
 * Drives a bird-selection screen with a three-column grid of bird cells and a detail panel,
 * switching between the cure and infect groups. Awake caches the widgets once; OnEnable and every
 * later action go through Init, which redraws the group tabs, every grid cell and the detail panel
 * from the GameData save and the static bird tables. Clicking a cell moves the cursor sIndex, and
 * the select button then equips an owned bird or opens a purchase or quest popup for one not yet
 * owned. BuyBird and BuyBirdResult handle the purchase request and its outcome. OnDisable clears
 * the new-bird notices for groups shown during the visit and saves them.
 */
using UnityEngine;

public class BirdKindGrid_Old : MonoBehaviour
{

	/// <summary>
	/// Cursor cell whose details are shown. It is separate from the saved selection, so browsing
	/// never changes the equipped bird until the select button is used.
	/// </summary>
	int sIndex;
	int total;
	int cureSelectIndex;
	int infectSelectIndex;
	
	UISprite		detailBirdSprite;
	UISprite		detailBirdEffectSprite;
	UISprite		detailBirdUnsetSprite;
	UILabel			detailBirdNameLabel;
	UILabel			detailBirdKindLabel;
	UILabel			detailBirdFeatureLabel;
	UILabel			detailBirdTakeLabel;
	/// <summary>
	/// Localized name of the bird in the detail panel, kept so SelectBirdButton can put it into the
	/// purchase message.
	/// </summary>
	string			detailBirdNameStr;
	UILabel			detailBirdButtonLabel;
	/// <summary>
	/// Static, so every instance and any other code reading it shares the group that was drawn
	/// last.
	/// </summary>
	public static BirdGroup selectBirdGroup;
	BirdKind detailBird;
	
	UISprite		birdGroupMarkSprite;
	UISprite		cureButtonPushSprite;
	UISprite		infectButtonPushSprite;
	UISprite		cureButtonSelectSprite;
	UISprite		infectButtonSelectSprite;
	UISprite		startButtonBlockSprite;
	UISprite		noticeCureSprite;
	UISprite		noticeInfectSprite;
	
	UILabel			coinLabel;
	UIScrollView	scrollView;
	GameProcessor	gameProcessor;
	/// <summary>
	/// Set by Init when a group is drawn; OnDisable uses these to clear only the notices of groups
	/// that were shown.
	/// </summary>
	bool showCureBird;
	bool showInfectBird;
	UILabel			nameLabel;
	
	#region== Awake, Update ==================================================	
	void Awake ()
	{
		// Set form object
		GameObject detailObj = transform.parent.parent.parent.FindChild ("Other/Detail").gameObject;
		detailBirdSprite			= detailObj.transform.FindChild ("Sprite (box_bird)/Sprite (bird)").GetComponent<UISprite>();
		detailBirdEffectSprite		= detailObj.transform.FindChild ("Sprite (box_bird)/Sprite (effect)").GetComponent<UISprite>();
		detailBirdUnsetSprite		= detailObj.transform.FindChild ("Sprite (box_bird)/Sprite (unset)").GetComponent<UISprite>();
		detailBirdNameLabel			= detailObj.transform.FindChild ("Sprite (box_explain)/Label (name)").GetComponent<UILabel>();
		detailBirdKindLabel			= detailObj.transform.FindChild ("Sprite (box_explain)/Label (kind)").GetComponent<UILabel>();
		detailBirdFeatureLabel		= detailObj.transform.FindChild ("Sprite (box_explain)/Label (feature)").GetComponent<UILabel>();
		detailBirdTakeLabel			= detailObj.transform.FindChild ("Sprite (box_explain)/Label (take)").GetComponent<UILabel>();
		detailBirdButtonLabel			= detailObj.transform.FindChild ("Sprite/Label").GetComponent<UILabel>();
		birdGroupMarkSprite			= transform.parent.parent.parent.FindChild ("Other/Sprite (mark)").GetComponent<UISprite>();
		startButtonBlockSprite		= transform.parent.parent.parent.FindChild ("Other/Button (menu)/Sprite (start)/Sprite (block)").GetComponent<UISprite>();
		coinLabel					= transform.parent.parent.parent.FindChild ("Other/Coin/Sprite (box2)/Label").GetComponent<UILabel>();
		cureButtonPushSprite		= transform.parent.parent.parent.FindChild ("Other/Button (bird)/Sprite (cure)/Sprite (push)").GetComponent<UISprite>();
		infectButtonPushSprite		= transform.parent.parent.parent.FindChild ("Other/Button (bird)/Sprite (infect)/Sprite (push)").GetComponent<UISprite>();
		cureButtonSelectSprite		= transform.parent.parent.parent.FindChild ("Other/Button (bird)/Sprite (cure)/Sprite (select)").GetComponent<UISprite>();
		infectButtonSelectSprite	= transform.parent.parent.parent.FindChild ("Other/Button (bird)/Sprite (infect)/Sprite (select)").GetComponent<UISprite>();
		noticeCureSprite	= transform.parent.parent.parent.FindChild ("Other/Button (bird)/Sprite (cure)/Sprite (notice)").GetComponent<UISprite>();
		noticeInfectSprite	= transform.parent.parent.parent.FindChild ("Other/Button (bird)/Sprite (infect)/Sprite (notice)").GetComponent<UISprite>();

		nameLabel	= transform.parent.parent.parent.FindChild ("Other/name/Sprite (box)/Label").GetComponent<UILabel> ();
		// The grid's own parent holds the scroll view, so Init can reset its scroll position.
		scrollView 					= transform.parent.GetComponent<UIScrollView>();

		// Set scripts
		gameProcessor			= GameObject.Find ("UI Root/Root").GetComponent<GameProcessor>();
	}

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	#endregion


	#region== OnEnable, OnDisable ==================================================	
	void OnEnable ()
	{
		// The screen is set up only once loading has started; otherwise it keeps whatever it
		// showed before.
		if (GameManager.isLoadStart) {
			Init (GameData.Instance.save.birdGroup, true);
			
			// Set coin
			coinLabel.text = GameData.Instance.save.haveCoin.ToString ();
			
			// Init valid
			showCureBird = false;
			// These are reset after Init has run, so the group drawn on enable is not flagged yet;
			// only later Init calls, from a tab switch, a cell click or a selection, mark a group
			// as shown.
			showInfectBird = false;
		}
	}
	
	void OnDisable ()
	{
		// Process notice
		if (showCureBird == true) {
			// Every notice flag of the shown group is cleared, not just those of visible cells,
			// and then saved in one call below.
			for (int i = 0; i < Const.CureBirdNum; ++i) {
				GameData.Instance.save.noticeGetCureBird[i] = false;
			}
		}
		if (showInfectBird == true) {
			for (int i = 0; i < Const.InfectBirdNum; ++i) {
				GameData.Instance.save.noticeGetInfectBird[i] = false;
			}
		}
		GameData.Instance.save.SaveNoticeGetBird();
	}

	#endregion
	
	
	#region== SetGrid ========================================================= 
	/// <summary>
	/// isRange true reloads the cursor from the saved selection and scrolls back to the top, as on
	/// enable or a tab switch; false keeps the current cursor and scroll, for redraws after a click
	/// or a purchase.
	/// </summary>
	public void Init (BirdGroup birdGroup, bool isRange)
	{
		selectBirdGroup = birdGroup;

		// Get index
		if (isRange == true) {
			sIndex = ((selectBirdGroup == BirdGroup.Cure) ? GameData.Instance.save.selectCureBird : GameData.Instance.save.selectInfectBird);
			scrollView.ResetPosition ();
		}
		
		int length;
		// Get birdGroup amount
		if (selectBirdGroup == BirdGroup.Cure) {
			// Cure tab: the cure push sprite is hidden and its select sprite shown, with the
			// opposite for infect, so only the inactive tab looks pressable.
			length = Const.CureBirdNum;
			cureButtonPushSprite.enabled = false;
			infectButtonPushSprite.enabled = true;
			cureButtonSelectSprite.enabled = true;
			infectButtonSelectSprite.enabled = false;
			birdGroupMarkSprite.spriteName = "title_mark_cure_ver_001";

			showCureBird = true;
		} else {
			length = Const.InfectBirdNum;
			cureButtonPushSprite.enabled = true;
			infectButtonPushSprite.enabled = false;
			cureButtonSelectSprite.enabled = false;
			infectButtonSelectSprite.enabled = true;
			birdGroupMarkSprite.spriteName = "title_mark_infect_ver_001";

			showInfectBird = true;
		}

		// Tab notice badges come from GameProcessor and are refreshed on every redraw.
		noticeCureSprite.enabled = gameProcessor.IsNoticeCureBird ();
		noticeInfectSprite.enabled = gameProcessor.IsNoticeInfectBird ();

		// The start button is blocked only in network play when no multiplayer games remain; a
		// count of zero or below counts as none.
		if (GameData.Instance.gamePlay.remainMultiGameCnt <= 0 && GameManager.playMode == PlayMode.Network) {
			startButtonBlockSprite.enabled = true;
		} else {
			startButtonBlockSprite.enabled = false;
		}
		
		// Loop the grid items
		for (int i = 0; i < length; ++i) {
			SetScrollViewBird (i);
		}

		nameLabel.text = GameUtil.GetTextValue ("character_book_name");

		// Set detail
		SetDetail (sIndex);
	}
	
	void SetScrollViewBird (int index)
	{
		// Get current items
		int lineIndex = index / 3;
		int rowIndex = index % 3;
		Transform item = transform.FindChild ("Item " + lineIndex + "/Item " + rowIndex);
		UISprite boxSprite = item.FindChild ("Sprite (box1)").GetComponent<UISprite>();
		UISprite birdSprite = item.FindChild ("Sprite (bird)").GetComponent<UISprite>();
		UISprite selectSprite = item.FindChild ("Sprite (select)").GetComponent<UISprite>();
		UISprite unsetSprite = item.FindChild ("Sprite (unset)").GetComponent<UISprite>();
		UISprite effectSprite = item.FindChild ("Sprite (effect)").GetComponent<UISprite>();
		UISprite indicateSprite = item.FindChild ("Sprite (line)").GetComponent<UISprite>();
		UISprite noticeSprite = item.FindChild ("Sprite (notice)").GetComponent<UISprite>();
		
		// Init values
		bool isHave = GameData.Instance.save.haveInfectBird[index];
		int selectIndex = GameData.Instance.save.selectInfectBird;
		BirdInfo birdInfo = GameManager.setBirdInfo.infectBirdInfo[index];
		birdSprite.flip = UIBasicSprite.Flip.Nothing;
		
		// Cure case
		if (selectBirdGroup == BirdGroup.Cure) {
			isHave = GameData.Instance.save.haveCureBird[index];
			selectIndex = GameData.Instance.save.selectCureBird;
			birdInfo = GameManager.setBirdInfo.cureBirdInfo[index];
			// Cure birds are mirrored horizontally, and the infect branch resets the flip, because
			// cell sprites are reused when switching groups.
			birdSprite.flip = UIBasicSprite.Flip.Horizontally;
			noticeSprite.enabled = GameData.Instance.save.noticeGetCureBird[index];
		} else {
			noticeSprite.enabled = GameData.Instance.save.noticeGetInfectBird[index];
		}
		
		// Set have bird
		if (isHave == true) {
			// An owned bird shows its sprite at native size; an unowned one shows the unset
			// placeholder on a different box sprite.
			boxSprite.spriteName = "popup_ui_default_001_03";
		  	birdSprite.spriteName = birdInfo.spriteName;
			birdSprite.enabled = true;
			birdSprite.MakePixelPerfect ();
			unsetSprite.enabled = false;
		} else {
			boxSprite.spriteName = "popup_ui_default_001_01";
			birdSprite.enabled = false;
			unsetSprite.enabled = true;
		}
		
		// Set select bird
		if (selectIndex == index) {
			selectSprite.enabled = true;
		} else {
			selectSprite.enabled = false;
		}
		effectSprite.enabled = false;
		
		// Set indicator
		if (sIndex == index) {
			indicateSprite.enabled = true;
		} else {
			indicateSprite.enabled = false;
		}
	}
	#endregion
	
	
	#region== SelectMode ====================================================
	public void SelectBirdMode (GameObject buttonObj)
	{
		// The group is chosen by the clicked button's GameObject name; any other name falls back
		// to Cure.
		string buttonName = buttonObj.transform.name;
		
		// Change select mode
		BirdGroup preBirdGroup = BirdGroup.Cure;
		if (buttonName == "Sprite (cure)") {
			preBirdGroup = BirdGroup.Cure;
		} else if (buttonName == "Sprite (infect)") {
			preBirdGroup = BirdGroup.Infect;
		}
		
		// Exit when the case is same
		if (selectBirdGroup == preBirdGroup) {
			// Clicking the tab that is already active does nothing, so no sound plays and the
			// cursor is not reset.
			return;
		}
		GameManager.gameProcessor.PlaySound (SoundKind.Button);
		
		// Change select bird mode
		Init (preBirdGroup, true);
		
		// Change mark
		if (preBirdGroup == BirdGroup.Cure) {
			birdGroupMarkSprite.spriteName = "title_mark_cure_ver_001";
		} else if (buttonName == "Sprite (infect)") {
			birdGroupMarkSprite.spriteName = "title_mark_infect_ver_001";
		}
		// MakePixelPerfect resizes the mark to the new sprite's native size.
		birdGroupMarkSprite.MakePixelPerfect ();
	}

	#endregion


	#region== SelectBird ====================================================
	void SelectBirdButton ()
	{
		GameManager.gameProcessor.PlaySound (SoundKind.Button);

		// Uses the cursor sIndex, so the button acts on the bird shown in the detail panel.
		bool haveBird = (selectBirdGroup == BirdGroup.Cure ?
						GameData.Instance.save.haveCureBird[sIndex] : GameData.Instance.save.haveInfectBird[sIndex]);
		if (haveBird == true) {
			// Set selected bird
			if (selectBirdGroup == BirdGroup.Cure) {
				GameData.Instance.save.selectCureBird = sIndex;
			} else {
				GameData.Instance.save.selectInfectBird = sIndex;
			}
			GameData.Instance.save.SaveBirdKind ();
			// The selection is saved before the redraw, so the grid marker and the detail button
			// both show the new equipped bird.
			Init (selectBirdGroup, false);
		} else {

			// Set popup filter
			BirdInfo birdInfo = (selectBirdGroup == BirdGroup.Cure ?
								GameManager.setBirdInfo.cureBirdInfo[sIndex] : GameManager.setBirdInfo.infectBirdInfo[sIndex]);
			// Purchasable birds open a buy popup only when the network check passes; with no
			// connection nothing is shown. Birds earned by play get a general quest message
			// instead.
			if (birdInfo.birdTakeCondition == BirdTakeCondition.CashBuy || birdInfo.birdTakeCondition == BirdTakeCondition.CoinBuy) {
				if (gameProcessor.CheckNetworkConnect () == true) {
					string buttonText;
					if (birdInfo.birdTakeCondition == BirdTakeCondition.CashBuy) {
						// The cash and coin messages pass the price label and the value in
						// opposite order to the same format key.
						buttonText = GameUtil.GetTextFormatValue ("bird_buy_message",
									GameUtil.EmpashisStr (detailBirdNameStr, Color.magenta),
									GameUtil.EmpashisStr (GameUtil.GetTextValue("cash_buy"), Color.red),
									GameUtil.EmpashisStr (birdInfo.birdTakeValue.ToString(), Color.red));
					} else {
						buttonText = GameUtil.GetTextFormatValue ("bird_buy_message",
						                                          GameUtil.EmpashisStr (detailBirdNameStr, Color.magenta),
						                                          GameUtil.EmpashisStr (birdInfo.birdTakeValue.ToString(), Color.red),
						                                          GameUtil.EmpashisStr (GameUtil.GetTextValue ("coin_buy"), Color.red));
					}
					// The popup gets the condition and price so the purchase can be handled once
					// the player confirms.
					gameProcessor.SetSelectPopup (buttonText, PopupKind.BirdBuy, birdInfo.birdTakeCondition, birdInfo.birdTakeValue);
				}
			} else {
				gameProcessor.SetConfirmPopup (GameUtil.GetTextValue ("bird_quest_message"), PopupKind.General);
			}
		}
	}
	
	#endregion


	#region== Resp ==================================================
	public void RespSelectBirdSuccess (string json)
	{
		Debug.Log ("RespSelectBirdSuccess_BirdKindGrid ()");
	}
	
	public void BuyBird ()
	{
		Debug.LogWarning ("BuyBird");
		
		// Request get bird
		if (selectBirdGroup == BirdGroup.Cure) {
			// The purchase request is always for the cursor bird in the current group.
			gameProcessor.CheckGetBirdInfo (BirdGroup.Cure, sIndex);
		} else {
			gameProcessor.CheckGetBirdInfo (BirdGroup.Infect, sIndex);
		}
	}
	
	/// <summary>
	/// Equips the cursor bird and redraws without moving the cursor or scrolling.
	/// </summary>
	public void BuyBirdResult ()
	{
		// Set bird info
		if (selectBirdGroup == BirdGroup.Cure) {
			GameData.Instance.save.selectCureBird = sIndex;
		} else {
			GameData.Instance.save.selectInfectBird = sIndex;
		}
		Init (selectBirdGroup, false);
	}

	#endregion


	#region== DetailStage ===================================================
	void SelectDetail (GameObject buttonObj)
	{
		string labelName = buttonObj.transform.parent.name;
		string itemName = buttonObj.transform.name;
		int lineNum = int.Parse (labelName.Substring (5, labelName.Length - 5));
		int rowNum = int.Parse (itemName.Substring (5, labelName.Length - 5));
		sIndex = lineNum * 3 + rowNum;

		// Renew grid
		Init (selectBirdGroup, false);
	}
	
	/// <summary>
	/// Fills the detail panel for one index of the current group and sets the select button text.
	/// It reads Init's selectBirdGroup, so Init must run first.
	/// </summary>
	void SetDetail (int index)
	{
		bool isSelect = false;
		string infectCure = "infect";
		// As in SetScrollViewBird, infect values are the default and are overwritten for cure, so
		// index must be in range for the infect tables too.
		bool isHave = GameData.Instance.save.haveInfectBird[index];
		BirdInfo birdInfo = GameManager.setBirdInfo.infectBirdInfo[index];
		BirdKind birdKind = SetBirdInfo.infectBirdKind[index];
		float birdKindValue = SetBirdInfo.infectBirdKindValue[index];
		float birdTakeValue = SetBirdInfo.infectBirdTakeValue[index];
		detailBirdSprite.flip = UIBasicSprite.Flip.Nothing;

		// Cure case
		if (selectBirdGroup == BirdGroup.Cure) {
			infectCure = "cure";
			isHave = GameData.Instance.save.haveCureBird[index];
			birdInfo = GameManager.setBirdInfo.cureBirdInfo[index];
			birdKind = SetBirdInfo.cureBirdKind[index];
			birdKindValue = SetBirdInfo.cureBirdKindValue[index];
			birdTakeValue = SetBirdInfo.cureBirdTakeValue[index];
			detailBirdSprite.flip = UIBasicSprite.Flip.Horizontally;
		}

		// Set have bird
		if (isHave == true) {
			detailBirdSprite.spriteName = birdInfo.spriteName;
			detailBirdSprite.enabled = true;
			detailBirdSprite.MakePixelPerfect();
			// The detail sprite is shown at 1.5 times its native size.
			detailBirdSprite.transform.localScale = new Vector3 (1.5f, 1.5f, 1);
			detailBirdUnsetSprite.enabled = false;
		} else {
			detailBirdSprite.enabled = false;
			detailBirdUnsetSprite.enabled = true;
		}
		detailBirdEffectSprite.enabled = false;

		// Set details
		detailBirdNameLabel.text = GameUtil.GetTextValue("detail_name");
		detailBirdKindLabel.text = GameUtil.GetTextValue("detail_kind");
		detailBirdFeatureLabel.text = GameUtil.GetTextValue("detail_feature");
		detailBirdTakeLabel.text = GameUtil.GetTextValue("detail_take");

		// bird name
		if (birdKind == BirdKind.Booster || birdKind == BirdKind.Smog) {
			// Text keys are built from the group and the 1-based index, for example cure index 0
			// gives "kind_cure_name_1". Booster and Smog names also format in the kind value.
			detailBirdNameStr = GameUtil.GetTextFormatValue ("kind_" + infectCure + "_name_" + (index + 1), birdKindValue);
		} else {
			detailBirdNameStr = GameUtil.GetTextValue ("kind_" + infectCure + "_name_" + (index + 1));
		}
		detailBirdNameLabel.text += detailBirdNameStr;

		// bird kind
		if (birdKind == BirdKind.Basic) {
			detailBirdKindLabel.text += GameUtil.GetTextValue("kind_basic");
		} else if (birdKind == BirdKind.Smog) {
			if (selectBirdGroup == BirdGroup.Cure) {
				detailBirdKindLabel.text += GameUtil.GetTextValue("kind_smog_cure");
			} else {
				detailBirdKindLabel.text += GameUtil.GetTextValue("kind_smog_infect");
			}
		} else if (birdKind == BirdKind.Booster) {
			detailBirdKindLabel.text += GameUtil.GetTextValue("kind_booster");
		} else if (birdKind == BirdKind.Life) {
			detailBirdKindLabel.text += GameUtil.GetTextValue("kind_life");
		} else if (birdKind == BirdKind.BoosterCreater || birdKind == BirdKind.CoinCreater) {
			detailBirdKindLabel.text += GameUtil.GetTextValue("kind_item");
		}
		
		// bird feature
		if (birdKindValue > 0) {
			detailBirdFeatureLabel.text += GameUtil.GetTextFormatValue ("kind_" + infectCure + "_feature_" + (index + 1), birdKindValue);
		} else {
			detailBirdFeatureLabel.text += GameUtil.GetTextValue ("kind_" + infectCure + "_feature_" + (index + 1));
		}

		// bird take
		if (birdTakeValue > 0) {
			detailBirdTakeLabel.text += GameUtil.GetTextFormatValue ("kind_" + infectCure + "_take_" + (index + 1), birdTakeValue);
		} else {
			detailBirdTakeLabel.text += GameUtil.GetTextValue ("kind_" + infectCure + "_take_" + (index + 1));
		}

		// Get current value for block question
		if (selectBirdGroup == BirdGroup.Cure) {
			if (index == GameData.Instance.save.selectCureBird) {
				isSelect = true;
			}
		} else {
			if (index == GameData.Instance.save.selectInfectBird) {
				isSelect = true;
			}
		}

		// Set select button
		if (isSelect == true) {
			detailBirdButtonLabel.text = GameUtil.GetTextValue ("bird_selected");
		} else if (isHave == true) {
			detailBirdButtonLabel.text = GameUtil.GetTextValue ("bird_select");
		} else {
			if (birdInfo.birdTakeCondition == BirdTakeCondition.CashBuy) {
			} else if (birdInfo.birdTakeCondition == BirdTakeCondition.CoinBuy) {
			}

			// For counter conditions the progress reads "current / target", for example
			// totalCureNum 12 with take value 50 gives "12 / 50". Buy conditions give the price
			// label then the value, and Empty shows only "?".
			string bunsiText = string.Empty;
			switch (birdInfo.birdTakeCondition) {
			case BirdTakeCondition.CashBuy:
				bunsiText = GameUtil.GetTextValue("cash_buy") + " ";
				break;
			case BirdTakeCondition.CoinBuy:
				bunsiText = GameUtil.GetTextValue("coin_buy") + " ";
				break;
			case BirdTakeCondition.playNum:
				// Play, distance, booster, death, coin, crash and event counters are tracked per
				// group, while cure and infect totals are shared.
				bunsiText = (selectBirdGroup == BirdGroup.Cure ? GameData.Instance.save.totalPlayNum_cure.ToString () :
										GameData.Instance.save.totalPlayNum_infect.ToString ()) + " / ";
				break;
			case BirdTakeCondition.CureNum:
				bunsiText = GameData.Instance.save.totalCureNum.ToString () + " / ";
				break;
			case BirdTakeCondition.InfectNum:
				bunsiText = GameData.Instance.save.totalInfectNum.ToString () + " / ";
				break;
			case BirdTakeCondition.moveDistance:
				bunsiText = (selectBirdGroup == BirdGroup.Cure ? GameData.Instance.save.totalMoveDistance_cure.ToString () :
										GameData.Instance.save.totalMoveDistance_infect.ToString ()) + " / ";
				break;
			case BirdTakeCondition.GetBoosterNum:
				bunsiText = (selectBirdGroup == BirdGroup.Cure ? GameData.Instance.save.totalGetBoosterNum_cure.ToString () :
										GameData.Instance.save.totalGetBoosterNum_infect.ToString ()) + " / ";
				break;
			case BirdTakeCondition.DeadNum:
				bunsiText = (selectBirdGroup == BirdGroup.Cure ? GameData.Instance.save.totalDeadNum_cure.ToString () :
										GameData.Instance.save.totalDeadNum_infect.ToString ()) + " / ";
				break;
			case BirdTakeCondition.GetCoin:
				bunsiText = (selectBirdGroup == BirdGroup.Cure ? GameData.Instance.save.totalGetCoin_cure.ToString () :
										GameData.Instance.save.totalGetCoin_infect.ToString ()) + " / ";
				break;
			case BirdTakeCondition.Crash:
				bunsiText = (selectBirdGroup == BirdGroup.Cure ? GameData.Instance.save.totalCrashNum_cure.ToString () :
										GameData.Instance.save.totalCrashNum_infect.ToString ()) + " / ";
				break;
			case BirdTakeCondition.EventPlayNum:
				bunsiText = (selectBirdGroup == BirdGroup.Cure ? GameData.Instance.save.totalEventPlayNum_cure.ToString () :
										GameData.Instance.save.totalEventPlayNum_infect.ToString ()) + " / ";
				break;
			}
			if (birdInfo.birdTakeCondition == BirdTakeCondition.Empty) {
				bunsiText = "?";
			} else {
				bunsiText += birdInfo.birdTakeValue;
			}

			// Check buy coin
			Color color = Color.red;
			if (birdInfo.birdTakeCondition == BirdTakeCondition.CoinBuy) {
				if (GameData.Instance.save.haveCoin >= (int)birdInfo.birdTakeValue) {
					color = Color.white;
				}
			}
			detailBirdButtonLabel.text = GameUtil.GetTextFormatValue ("bird_block", GameUtil.EmpashisStr(bunsiText, color));
		}
		// The coin display is refreshed on every detail redraw, so it shows the balance after a
		// purchase.
		coinLabel.text = GameData.Instance.save.haveCoin.ToString ();
	}

	#endregion
}
