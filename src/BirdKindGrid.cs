/*
 * Runs a bird catalogue screen built on NGUI. A grid of up to nine rows of three cells lists
 * either the cure birds or the infect birds, filtered by one of seven tabs. Init is the main
 * refresh: it sets the group buttons, notice badges, start blocker and balances, then
 * SetTapBirdKind restyles the tabs and SetBirdKindInfo fills and shows the matching cells through
 * SetDetailInfo. SetBirdKindInfo records in reBirdIndex which bird each visible slot shows.
 * SelectBirdButton uses that map to turn a pressed slot into a bird index in ssIndex, which
 * BuyBird and BuyBirdResult later read. Selections and notice flags are written into
 * GameData.Instance.save.
 */
using UnityEngine;


public class BirdKindGrid : MonoBehaviour
{
    /// <summary>
    /// Visible slot number of the highlighted cell, counted row by row (row * 3 + cell), not a bird
    /// index; SetDetailInfo and SetScrollViewBird draw the highlight line where it matches.
    /// </summary>
    private int sIndex;
    /// <summary>
    /// Bird index (not slot) of the cell pressed last in SelectBirdButton; BuyBird and
    /// BuyBirdResult act on whatever it holds, so they depend on a prior press.
    /// </summary>
    private int ssIndex;
    private int total;
    private int cureSelectIndex;
    private int infectSelectIndex;
    /// <summary>
    /// Static, so the current group is shared by every instance and survives disabling; every fill
    /// method branches on it.
    /// </summary>
    public static BirdGroup selectBirdGroup;
    private UISprite birdGroupMarkSprite;
    private UISprite cureButtonPushSprite;
    private UISprite infectButtonPushSprite;
    private UISprite cureButtonSelectSprite;
    private UISprite infectButtonSelectSprite;
    private UISprite startButtonBlockSprite;
    private UISprite noticeCureSprite;
    private UISprite noticeInfectSprite;
    /// <summary>
    /// One object per grid row, found as children "Item 0" to "Item 8"; each row holds cells "Item
    /// 0" to "Item 2", giving 27 slots in all.
    /// </summary>
    private GameObject[] birdListObj = new GameObject[9];
    private UIScrollView scrollView;
    private GameProcessor gameProcessor;
    /// <summary>
    /// Set by Init whenever it shows the cure group; OnDisable uses it to decide whether to clear
    /// the cure notice flags.
    /// </summary>
    private bool showCureBird;
    private bool showInfectBird;
    private UILabel nameLabel;
    private TapBirdKind tapBirdKind;
    /// <summary>
    /// Tab sprites in the order All, Basic, Booster, Smog, Item, Life, My; SetTapBirdKind relies on
    /// this order through its selectNum values 0 to 6.
    /// </summary>
    private UISprite[] tapSprite = new UISprite[7];
    private UISprite tapSmogSprite;
    private UIGrid grid;
    private GameObject scrollBarObj;
    private UILabel coinLabel;
    private UILabel jewelLabel;
    /// <summary>
    /// Maps each visible slot (0 to 26) to the bird index it shows under the current filter;
    /// rebuilt by SetBirdKindInfo, read by SelectBirdButton.
    /// </summary>
    private int[] reBirdIndex = new int[27];

	/// <summary>
	/// Caches UI references by path. Most of them live under the object three levels up, the scroll
	/// view sits on the direct parent, and the rows are children of this grid.
	/// </summary>
	void Awake ()
    {
        GameObject detailObj = transform.parent.parent.parent.FindChild("Other/Detail").gameObject;

        birdGroupMarkSprite   = transform.parent.parent.parent.FindChild("Other/Sprite (bg1)/Sprite (mark)").GetComponent<UISprite>();
        startButtonBlockSprite = transform.parent.parent.parent.FindChild("Other/Button (menu)/Sprite (start)/Sprite (block)").GetComponent<UISprite>();
        cureButtonPushSprite   = transform.parent.parent.parent.FindChild("Other/Button (bird)/Sprite (cure)/Sprite (push)").GetComponent<UISprite>();
        infectButtonPushSprite = transform.parent.parent.parent.FindChild("Other/Button (bird)/Sprite (infect)/Sprite (push)").GetComponent<UISprite>();
        cureButtonSelectSprite   = transform.parent.parent.parent.FindChild("Other/Button (bird)/Sprite (cure)/Sprite (select)").GetComponent<UISprite>();
        infectButtonSelectSprite = transform.parent.parent.parent.FindChild("Other/Button (bird)/Sprite (infect)/Sprite (select)").GetComponent<UISprite>();
        noticeCureSprite   = transform.parent.parent.parent.FindChild("Other/Button (bird)/Sprite (cure)/Sprite (notice)").GetComponent<UISprite>();
        noticeInfectSprite = transform.parent.parent.parent.FindChild("Other/Button (bird)/Sprite (infect)/Sprite (notice)").GetComponent<UISprite>();
		nameLabel = transform.parent.parent.parent.FindChild("Other/name/Sprite (box)/Label").GetComponent<UILabel>();

        scrollView      = transform.parent.GetComponent<UIScrollView>();
        gameProcessor   = GameObject.Find("UI Root/Root").GetComponent<GameProcessor>();

		// Exactly nine rows are looked up, matching the array size; a missing "Item N" child makes
		// the FindChild result null and the .gameObject access throws.
		for(int i = 0; i < 9; ++i)
        {
            birdListObj[i] = transform.FindChild("Item " + i).gameObject;
        }

		tapSprite[0] = transform.parent.parent.parent.FindChild("Other/Tap/Sprite (all)").GetComponent<UISprite>();
		tapSprite[1] = transform.parent.parent.parent.FindChild("Other/Tap/Sprite (basic)").GetComponent<UISprite>();
		tapSprite[2] = transform.parent.parent.parent.FindChild("Other/Tap/Sprite (booster)").GetComponent<UISprite>();
		tapSprite[3] = transform.parent.parent.parent.FindChild("Other/Tap/Sprite (smog)").GetComponent<UISprite>();
		tapSprite[4] = transform.parent.parent.parent.FindChild("Other/Tap/Sprite (item)").GetComponent<UISprite>();
		tapSprite[5] = transform.parent.parent.parent.FindChild("Other/Tap/Sprite (life)").GetComponent<UISprite>();
        tapSprite[6] = transform.parent.parent.parent.FindChild("Other/Tap/Sprite (my)").GetComponent<UISprite>();
		tapSmogSprite = transform.parent.parent.parent.FindChild("Other/Tap/Sprite (smog)/Sprite").GetComponent<UISprite>();

        grid        = transform.GetComponent<UIGrid>();
        scrollBarObj = transform.parent.parent.FindChild("Scroll Bar").gameObject;

		coinLabel  = transform.parent.parent.parent.FindChild("Other/Info (jewel_coin)/Coin/Label").GetComponent<UILabel>();
		jewelLabel = transform.parent.parent.parent.FindChild("Other/Info (jewel_coin)/Jewel/Label").GetComponent<UILabel>();
    }

    private void Start ()
    {
    }


    private void Update()
    {
    }

    /// <summary>
    /// Refreshes only when GameManager.isLoadStart is set. Init resets to the All tab, slot 0 and
    /// the top scroll position, and it marks the shown group as seen.
    /// </summary>
    void OnEnable()
    {
		if(GameManager.isLoadStart)
        {
			Init(GameData.Instance.save.birdGroup, true);
			// Both flags are cleared after Init set one of them, so merely opening the screen does
			// not count as viewing a group; a later Init (switching group or tapping a cell) sets
			// the flag again.
			showCureBird   = false;
			showInfectBird = false;
        }
    }

    /// <summary>
    /// Clears the per-bird "new bird" notice flags of each group that was viewed while enabled,
    /// then always persists the notice state, even if neither flag was set.
    /// </summary>
    void OnDisable()
    {
        if(showCureBird)
        {
            for(int i = 0; i < Const.CureBirdNum; ++i)
            {
                GameData.Instance.save.noticeGetCureBird[i] = false;
            }
        }
        if(showInfectBird)
        {
            for(int i = 0; i < Const.InfectBirdNum; ++i)
            {
                GameData.Instance.save.noticeGetInfectBird[i] = false;
            }
        }

        GameData.Instance.save.SaveNoticeGetBird();
    }

    /// <summary>
    /// Central refresh. When isRange is true it also resets the tab to All, the highlight to slot 0
    /// and the scroll position; when false the current tab, highlight and scroll offset are kept.
    /// </summary>
    public void Init(BirdGroup birdGroup, bool isRange)
	{
        selectBirdGroup = birdGroup;

        if(isRange)
        {
            tapBirdKind = TapBirdKind.All;
            sIndex      = 0;

            scrollView.ResetPosition();
        }

        // Assigned in both branches but not read afterwards in this method.
        int num = 0;

        if(selectBirdGroup == BirdGroup.Cure)
        {
            num = Const.CureBirdNum;
            // The active group's push sprite is hidden and its select sprite shown; the other
            // group gets the reverse, so exactly one group button looks selected.
            cureButtonPushSprite.enabled   = false;
            infectButtonPushSprite.enabled = true;
            cureButtonSelectSprite.enabled = true;
            infectButtonSelectSprite.enabled = false;
            birdGroupMarkSprite.spriteName = "title_mark_cure_ver_001";

            showCureBird = true;

            tapSmogSprite.spriteName = "tab_04_cure_bird_001";
        }
        else
        {
            num = Const.InfectBirdNum;
            cureButtonPushSprite.enabled   = true;
            infectButtonPushSprite.enabled = false;
            cureButtonSelectSprite.enabled = false;
            infectButtonSelectSprite.enabled = true;
            birdGroupMarkSprite.spriteName = "title_mark_infect_ver_001";
            showInfectBird = true;

            tapSmogSprite.spriteName = "tab_04_infect_bird_001";
        }

		// Badges come from GameProcessor for both groups, independent of which group is shown.
		noticeCureSprite.enabled   = gameProcessor.IsNoticeCureBird();
		noticeInfectSprite.enabled = gameProcessor.IsNoticeInfectBird();

		// The start button is blocked only in network play with no remaining multiplayer games; in
		// any other mode the count is ignored.
		if(GameData.Instance.gamePlay.remainMultiGameCnt <= 0 && GameManager.playMode == PlayMode.Network)
		{
			startButtonBlockSprite.enabled = true;
		}
		else
		{
            startButtonBlockSprite.enabled = false;
		}

		nameLabel.text = GameUtil.GetTextValue("character_book_name");
		coinLabel.text = GameData.Instance.save.haveCoin.ToString();
		jewelLabel.text = GameData.Instance.save.haveJewel.ToString();

		// Passes false because any scroll reset Init needs was already done above when isRange is
		// true.
		SetTapBirdKind(tapBirdKind, false);
    }

    /// <summary>
    /// Rereads the saved coin and jewel balances into the labels without rebuilding the grid.
    /// </summary>
    public void RefreshJewelCoinInfo()
    {
		coinLabel.text  = GameData.Instance.save.haveCoin.ToString();
		jewelLabel.text = GameData.Instance.save.haveJewel.ToString();
    }

	/// <summary>
	/// Paints one cell addressed by a bird index taken straight as a slot: row index / 3, cell
	/// index % 3, e.g. index 5 gives "Item 1/Item 2". Infect data is the default and is replaced
	/// when the cure group is active.
	/// </summary>
	void SetScrollViewBird(int index)
    {
        int num  = index / 3;
        int num2 = index % 3;

		Transform tr = transform.FindChild("Item "+ num +"/Item " + num2);

        UISprite bgSprite       = tr.FindChild("Sprite (box1)").GetComponent<UISprite>();
        UISprite birdSprite     = tr.FindChild("Sprite (bird)").GetComponent<UISprite>();
        UISprite selectSprite   = tr.FindChild("Sprite (select)").GetComponent<UISprite>();
        UISprite unsetSprite    = tr.FindChild("Sprite (unset)").GetComponent<UISprite>();
        UISprite effectSprite   = tr.FindChild("Sprite (effect)").GetComponent<UISprite>();
        UISprite lineSprite     = tr.FindChild("Sprite (line)").GetComponent<UISprite>();
		UISprite noticeSprite = tr.FindChild("Sprite (notice)").GetComponent<UISprite>();

        bool haveBird   = GameData.Instance.save.haveInfectBird[index];
        int selectIndex = GameData.Instance.save.selectInfectBird;
        BirdInfo birdInfo = GameManager.setBirdInfo.infectBirdInfo[index];

        birdSprite.flip = UIBasicSprite.Flip.Nothing;

        if(selectBirdGroup == BirdGroup.Cure)
        {
            haveBird      = GameData.Instance.save.haveCureBird[index];
            selectIndex   = GameData.Instance.save.selectCureBird;
            birdInfo      = GameManager.setBirdInfo.cureBirdInfo[index];
            // Cure birds are drawn mirrored horizontally; infect birds are reset to unflipped
            // above, so the flip never carries over between groups.
            birdSprite.flip = UIBasicSprite.Flip.Horizontally;
			noticeSprite.enabled = GameData.Instance.save.noticeGetCureBird[index];
        }
        else
		{
			noticeSprite.enabled = GameData.Instance.save.noticeGetInfectBird[index];
		}

        // Owned birds show their sprite on one background; unowned cells hide the bird and show
        // the unset sprite on another background.
        if(haveBird)
        {
            bgSprite.spriteName = "popup_ui_default_001_03";
            birdSprite.spriteName = birdInfo.spriteName;
            birdSprite.enabled = true;
            birdSprite.MakePixelPerfect();
            unsetSprite.enabled = false;
        }
        else
        {
            bgSprite.spriteName = "popup_ui_default_001_01";
            birdSprite.enabled  = false;
            unsetSprite.enabled = true;
        }

        if(selectIndex == index)
        {
            selectSprite.enabled = true;
        }
        else
        {
            selectSprite.enabled = false;
        }

        effectSprite.enabled = false;

        // The highlight line compares the slot field sIndex with the bird index, so it lines up
        // only while slots and bird indices coincide, as under the All tab.
        if(sIndex == index)
        {
            lineSprite.enabled = true;
        }
        else
        {
            lineSprite.enabled = false;
        }
    }


    /// <summary>
    /// Handler for the cure/infect buttons, keyed on the pressed object's name; an unrecognised
    /// name falls back to the cure group.
    /// </summary>
    public void SelectBirdMode(GameObject buttonObj)
	{
        string targetName = buttonObj.transform.name;

        BirdGroup birdGroup = BirdGroup.Cure;

        if(targetName == "Sprite (cure)")
        {
            birdGroup = BirdGroup.Cure;
        }
        else if(targetName == "Sprite (infect)")
        {
            birdGroup = BirdGroup.Infect;
        }

        // Pressing the already active group does nothing: no sound and no reset.
        if(selectBirdGroup == birdGroup)
        {
            return;
        }

		GameManager.gameProcessor.PlaySound(SoundKind.Button);

		// isRange true: switching group returns to the All tab, slot 0 and the top of the list.
		Init(birdGroup, true);

        if(birdGroup == BirdGroup.Cure)
        {
            birdGroupMarkSprite.spriteName = "title_mark_cure_ver_001";
        }
        else if(targetName == "Sprite (infect)")
        {
            birdGroupMarkSprite.spriteName = "title_mark_infect_ver_001";
        }

        // Resizes the mark sprite to the native size of the sprite just assigned.
        birdGroupMarkSprite.MakePixelPerfect();
    }


	/// <summary>
	/// Handler for a cell's button. The button's parent is the cell "Item N" and its grandparent is
	/// the row "Item M"; the digits after the five-character "Item " prefix give the slot.
	/// </summary>
	void SelectBirdButton(GameObject buttonObj)
	{
        // Runs first so the pressed slot is highlighted and the grid redrawn before the bird is
        // resolved.
        SelectDetail(buttonObj.transform.parent.gameObject);

        string p = buttonObj.transform.parent.parent.name;
        string s = buttonObj.transform.parent.name;

        int pIndex = int.Parse(p.Substring(5, p.Length - 5));
        // This local shadows the field sIndex; the field was already updated by SelectDetail.
        int sIndex = int.Parse(s.Substring(5, p.Length - 5));

        // Translates the visible slot into the real bird index, e.g. row 1, cell 2 gives slot 5,
        // and reBirdIndex[5] is the sixth bird that passed the current filter.
        ssIndex = reBirdIndex[pIndex * 3 + sIndex];

        Debug.LogError("ssIndex = " + ssIndex);

        GameManager.gameProcessor.PlaySound(SoundKind.Button);

        bool haveBird = selectBirdGroup == BirdGroup.Cure ? GameData.Instance.save.haveCureBird[ssIndex] : GameData.Instance.save.haveInfectBird[ssIndex];

		// Owned bird: store it as the group's selection, persist, and redraw without resetting tab
		// or scroll.
		if(haveBird)
		{
            if(selectBirdGroup == BirdGroup.Cure)
			{
                GameData.Instance.save.selectCureBird = ssIndex;
			}
			else
			{
				GameData.Instance.save.selectInfectBird = ssIndex;
			}

            GameData.Instance.save.SaveBirdKind();
            
			Init(selectBirdGroup, false);
		}
		else
		{
            BirdInfo birdInfo = selectBirdGroup == BirdGroup.Cure ? GameManager.setBirdInfo.cureBirdInfo[ssIndex] : GameManager.setBirdInfo.infectBirdInfo[ssIndex];

			// Unowned and purchasable with jewels or coins: build a buy popup; any other take
			// condition only gets a general notice popup.
			if(birdInfo.birdTakeCondition == BirdTakeCondition.CashBuy || birdInfo.birdTakeCondition == BirdTakeCondition.CoinBuy)
			{
                Debug.LogError("buybuybuy");

                string kind = "infect";

                if(selectBirdGroup == BirdGroup.Cure)
                {
                    kind = "cure";
                }

				float kindValue = selectBirdGroup == BirdGroup.Cure ? SetBirdInfo.cureBirdKindValue[ssIndex] : SetBirdInfo.infectBirdKindValue[ssIndex];
                BirdKind birdKind = selectBirdGroup == BirdGroup.Cure ? SetBirdInfo.cureBirdKind[ssIndex] : SetBirdInfo.infectBirdKind[ssIndex];

                string birdName = string.Empty;

				// Booster and Smog names are format strings filled with the bird's kind value; the
				// other names are plain texts. Keys are 1-based, e.g. bird index 2 in the cure
				// group uses "kind_cure_name_3".
				if(birdKind == BirdKind.Booster || birdKind == BirdKind.Smog)
				{
                    birdName = GameUtil.GetTextFormatValue("kind_"+ kind + "_name_" + (ssIndex+1).ToString(), kindValue);
				}
				else
				{
                    birdName = GameUtil.GetTextValue("kind_" + kind + "_name_" + (ssIndex + 1).ToString());
				}

				    string text = string.Empty;

				
				    // Both variants use "bird_buy_message" but with different argument order:
				    // jewel purchases pass the currency word before the price, coin purchases pass
				    // the price before the currency word.
				    if(birdInfo.birdTakeCondition == BirdTakeCondition.CashBuy)
				    {
                        text = GameUtil.GetTextFormatValue("bird_buy_message", GameUtil.EmpashisStr(birdName, Color.magenta), GameUtil.EmpashisStr(GameUtil.GetTextValue("jewel_buy"), Color.red), GameUtil.EmpashisStr(birdInfo.birdTakeValue.ToString(), Color.red));
				    }
				    else
				    {
                        text = GameUtil.GetTextFormatValue("bird_buy_message", GameUtil.EmpashisStr(birdName, Color.magenta), GameUtil.EmpashisStr(birdInfo.birdTakeValue.ToString(), Color.red), GameUtil.EmpashisStr(GameUtil.GetTextValue("coin_buy"), Color.red));
				    }

				    // The popup carries the condition and price so GameProcessor can carry out the
				    // purchase; BuyBird is expected to run afterwards.
				    gameProcessor.SetSelectPopup(text, PopupKind.BirdBuy, birdInfo.birdTakeCondition, birdInfo.birdTakeValue);
				
			}
			else
			{
                gameProcessor.SetConfirmPopup(GameUtil.GetTextValue("bird_quest_message"), PopupKind.General);
            }
		}
	}


	/// <summary>
	/// Only logs; touches no state.
	/// </summary>
	public void RespSelectBirdSuccess(string json)
	{
        Debug.Log("RespSelectBirdSuccess_BirdKindGrid ()");
	}



    /// <summary>
    /// Hands the group and the bird index from the last cell press to
    /// GameProcessor.CheckGetBirdInfo.
    /// </summary>
    public void BuyBird()
    {
        Debug.LogWarning("BuyBird");
		if(selectBirdGroup == BirdGroup.Cure)
        {
            gameProcessor.CheckGetBirdInfo(BirdGroup.Cure, ssIndex);
        }
        else
        {
            gameProcessor.CheckGetBirdInfo(BirdGroup.Infect, ssIndex);
        }
    }

    /// <summary>
    /// Makes the bird from the last press the group's selection in memory and redraws keeping tab
    /// and scroll. Unlike the owned path in SelectBirdButton, it does not call SaveBirdKind here.
    /// </summary>
    public void BuyBirdResult()
    {
        if(selectBirdGroup == BirdGroup.Cure)
        {
            GameData.Instance.save.selectCureBird = ssIndex;
        }
        else
        {
            GameData.Instance.save.selectInfectBird = ssIndex;
        }

        Init(selectBirdGroup, false);
    }

    /// <summary>
    /// Takes the cell object, whose parent is the row; stores row * 3 + cell as the highlighted
    /// slot and redraws, e.g. "Item 2" / "Item 1" gives slot 7.
    /// </summary>
    void SelectDetail(GameObject buttonObj)
    {
        string p = buttonObj.transform.parent.name;
        string s = buttonObj.transform.name;

        int pIndex = int.Parse(p.Substring(5, p.Length - 5));
        int sIndex = int.Parse(s.Substring(5, p.Length - 5));



        this.sIndex = pIndex * 3 + sIndex;
        Init(selectBirdGroup, false);
    }

	/// <summary>
	/// Tab handler; an unrecognised name keeps the current tab but still resets the highlight and
	/// scroll.
	/// </summary>
	void TapBirdKindButton(GameObject obj)
	{
        string targetName = obj.transform.name;

        if(targetName == "Sprite (all)")
        {
            tapBirdKind = TapBirdKind.All;
        }
        else if(targetName == "Sprite (basic)")
        {
            tapBirdKind = TapBirdKind.Basic;
        }
        else if(targetName == "Sprite (booster)")
        {
            tapBirdKind = TapBirdKind.Booster;
        }
        else if(targetName == "Sprite (smog)")
        {
            tapBirdKind = TapBirdKind.Smog;
        }
        else if(targetName == "Sprite (item)")
        {
            tapBirdKind = TapBirdKind.Item;
        }
        else if(targetName == "Sprite (life)")
        {
            tapBirdKind = TapBirdKind.Life;
        }
        else if(targetName == "Sprite (my)")
        {
            tapBirdKind = TapBirdKind.My;
        }

        // A new filter changes which bird sits in each slot, so the highlight returns to slot 0.
        sIndex   = 0;

        SetTapBirdKind(tapBirdKind, true);
	}

	/// <summary>
	/// Puts the chosen tab on top (depth 4, its own sprite), lowers the rest to depth 2 with a
	/// shared sprite, then rebuilds the grid.
	/// </summary>
	void SetTapBirdKind(TapBirdKind tbk, bool isResetScrollView)
	{
        int selectNum = 0;
        string spName = "tab_01_all_001";

		switch(tbk)
		{
			case TapBirdKind.All:
                selectNum = 0;
                spName = "tab_01_all_001_01";
				break;
			case TapBirdKind.Basic:
                selectNum = 1;
                spName = "tab_02_default_bird_001_01";
                break;
			case TapBirdKind.Booster:
                selectNum = 2;
                spName = "tab_03_booster_bird_001_01";
                break;
            case TapBirdKind.Smog:
                selectNum = 3;

                // Only the Smog tab's artwork depends on the group.
                if(selectBirdGroup == BirdGroup.Cure)
                {
                    spName = "tab_04_cure_bird_001_01";
                }
                else
                {
                    spName = "tab_04_infect_bird_001_01";
                }
                       
                break;
            case TapBirdKind.Item:
                selectNum = 4;
                spName = "tab_05_item_coin_bird_001_01";
                break;
			case TapBirdKind.Life:
                selectNum = 5;
                spName = "tab_06_extra_life_bird_001_01";
                break;
            case TapBirdKind.My:
                selectNum = 6;
                spName = "tab_06_my_bird_001_01";
                break;
		}

        for(int i = 0; i < tapSprite.Length; ++i)
        {
            if(i == selectNum)
            {
                tapSprite[i].depth = 4;
                tapSprite[i].spriteName = spName;
            }
            else
            {
                tapSprite[i].depth = 2;
                tapSprite[i].spriteName = "tab_resource_001";
            }
        }

        SetBirdKindInfo(tbk, isResetScrollView);
	}

    /// <summary>
    /// Maps a bird kind to its category icon. Both creator kinds share one icon, Smog depends on
    /// the group, and any other kind yields an empty name.
    /// </summary>
    string GetBirdKindSpriteName(BirdKind birdKind)
    {
        string spriteName = string.Empty;

        switch(birdKind)
        {
            case BirdKind.Basic:
                spriteName = "icon_01_default_bird_001";
                break;
            case BirdKind.Booster:
                spriteName = "icon_02_booster_bird_001";
                break;
            case BirdKind.CoinCreater:
            case BirdKind.BoosterCreater:
                spriteName = "icon_04_item_coin_bird_001";
                break;
            case BirdKind.Life:
                spriteName = "icon_05_extra_life_bird_001";
                break;
            case BirdKind.Smog:
                if(selectBirdGroup == BirdGroup.Cure)
                {
                    spriteName = "icon_03_cure_bird_001";
                }
                else
                {
                    spriteName = "icon_03_infect_bird_001";
                }
               
                break;
        }

        return spriteName;
    }

    /// <summary>
    /// Fills the grid with the birds of the current group that pass the filter, packing them into
    /// consecutive slots. The filter reads the field tapBirdKind, not the tbk parameter.
    /// </summary>
    void SetBirdKindInfo(TapBirdKind tbk, bool isResetScrollView)
	{
        int willTotal = selectBirdGroup == BirdGroup.Cure ? Const.CureBirdNum : Const.InfectBirdNum;

        BirdInfo birdInfo;

        int pIndex = 0;
        int tempPIndex = 0;
        int tempTotal = 0;
        GameObject item;
        GameObject itemT;

        // Scans every bird of the group in index order; tempTotal counts matches so far and
        // doubles as the next free slot.
        for(int i = 0; i < willTotal; ++i)
        {
            if(selectBirdGroup == BirdGroup.Cure)
            {
                birdInfo = GameManager.setBirdInfo.cureBirdInfo[i];
            }
            else
            {
                birdInfo = GameManager.setBirdInfo.infectBirdInfo[i];
            }

            if(GetBirdIntoToTapBirdKind(tapBirdKind, birdInfo.birdKind, i))
            {
                pIndex = tempTotal / 3;
                tempPIndex = tempTotal % 3;
                item = birdListObj[pIndex];

                itemT = item.transform.FindChild("Item " + tempPIndex).gameObject;

                // Records which bird this slot shows, for SelectBirdButton.
                reBirdIndex[tempTotal] = i;

                // Passes the bird index for data and the slot number for the highlight comparison.
                SetDetailInfo(itemT, i, pIndex * 3 + tempPIndex);

                tempTotal += 1;
            }
        }

        // pIndex still holds the row of the last match. With 7 matches, rows 0 to 2 stay active,
        // row 2 shows only cell 0 (slot 6 < 7), and rows 3 to 8 are hidden.
        for(int i = 0; i < birdListObj.Length; ++i)
        {
            // With no match pIndex stays 0, so row 0 remains active but all three of its cells are
            // hidden.
            if(i <= pIndex)
            {
                birdListObj[i].SetActive(true);

                for(int j = 0; j < 3; ++j)
                {
                    itemT = birdListObj[i].transform.FindChild("Item " + j).gameObject;

                    if(i * 3 + j < tempTotal)
                    {
                        itemT.SetActive(true);
                    }
                    else
                    {
                        itemT.SetActive(false);
                    }
                }
            }
            else
            {
                birdListObj[i].SetActive(false);
            }
        }

        // Reposition lays the rows out again after their active state changed; the scroll reset,
        // if asked for, follows so it measures the new layout.
        grid.Reposition();

        if(isResetScrollView) scrollView.ResetPosition();

        // The scroll bar is hidden when the filter matches nothing and shown again once something
        // matches.
        if(tempTotal == 0)
        {
            scrollBarObj.SetActive(false);
        }
        else if(!scrollBarObj.activeSelf)
        {
            scrollBarObj.SetActive(true);
        }
	}

    /// <summary>
    /// Decides whether a bird belongs under a tab. The Item tab takes both creator kinds; the My
    /// tab ignores kind and takes the birds the player owns in the current group, looked up by
    /// index.
    /// </summary>
    bool GetBirdIntoToTapBirdKind(TapBirdKind tbk, BirdKind birdKind, int index)
	{
		switch(tbk)
		{
			case TapBirdKind.All:
                return true;
			case TapBirdKind.Basic:
				if(birdKind == BirdKind.Basic)
				{
                    return true;
				}
                return false;

            case TapBirdKind.Booster:
                if(birdKind == BirdKind.Booster)
                {
                    return true;
                }
                return false;

            case TapBirdKind.Smog:
                if(birdKind == BirdKind.Smog)
                {
                    return true;
                }
                return false;

            case TapBirdKind.Item:
                if(birdKind == BirdKind.BoosterCreater || birdKind == BirdKind.CoinCreater)
                {
                    return true;
                }
                return false;
			case TapBirdKind.Life:
                if(birdKind == BirdKind.Life)
                {
                    return true;
                }
                return false;
            case TapBirdKind.My:
                return selectBirdGroup == BirdGroup.Cure ? GameData.Instance.save.haveCureBird[index] : GameData.Instance.save.haveInfectBird[index];
            default :
                return false;
		}
	}

    /// <summary>
    /// Fills one cell: index is the bird index for all data, selectIndex is the slot number for the
    /// highlight line. Returns unchanged when index reaches either group's bird count.
    /// </summary>
    void SetDetailInfo(GameObject obj, int index, int selectIndex)
    {
        if(index >= Const.CureBirdNum || index >= Const.InfectBirdNum)
        {
            return;
        }

        // Infect values are loaded first as defaults and replaced in the cure branch.
        bool selected = false;
        string kind = "infect";

        bool haveBird = GameData.Instance.save.haveInfectBird[index];
        BirdInfo birdInfo = GameManager.setBirdInfo.infectBirdInfo[index];
        BirdKind birdKind = SetBirdInfo.infectBirdKind[index];
        float birdKindValue = SetBirdInfo.infectBirdKindValue[index];
        float birdTakeValue = SetBirdInfo.infectBirdTakeValue[index];

        UISprite birdSprite = obj.transform.FindChild("Icon/Sprite (bird)").GetComponent<UISprite>();
        UISprite birdKindSprite = obj.transform.FindChild("Icon/Sprite (kind)").GetComponent<UISprite>();

        UILabel nameLabel = obj.transform.FindChild("Explain/Label (name)").GetComponent<UILabel>();
        UILabel featureLabel = obj.transform.FindChild("Explain/Label (feature)").GetComponent<UILabel>();
        UILabel takeLabel = obj.transform.FindChild("Explain/Label (take)").GetComponent<UILabel>();

        UILabel selectLabel = obj.transform.FindChild("Sprite (button)/Label").GetComponent<UILabel>();
        UILabel selectConditionLabel = obj.transform.FindChild("Sprite (button)/Label (condition)").GetComponent<UILabel>();
        UISprite selectButtonSprite = obj.transform.FindChild("Sprite (button)").GetComponent<UISprite>();
        string text;

        UISprite selectSprite = obj.transform.FindChild("Icon/Sprite (select)").GetComponent<UISprite>();
		UISprite noticeSprite = obj.transform.FindChild("Icon/Sprite (notice)").GetComponent<UISprite>();
        UISprite lineSprite   = obj.transform.FindChild("Sprite (line)").GetComponent<UISprite>();
        UISprite bgSprite     = obj.transform.FindChild("Icon/Sprite (box1)").GetComponent<UISprite>();

        int selectIdx = GameData.Instance.save.selectInfectBird;

        birdSprite.flip = UIBasicSprite.Flip.Nothing;

        if(selectBirdGroup == BirdGroup.Cure)
        {
            kind          = "cure";
            haveBird      = GameData.Instance.save.haveCureBird[index];
            birdInfo      = GameManager.setBirdInfo.cureBirdInfo[index];
            birdKind      = SetBirdInfo.cureBirdKind[index];
            birdKindValue = SetBirdInfo.cureBirdKindValue[index];
            birdTakeValue = SetBirdInfo.cureBirdTakeValue[index];
            birdSprite.flip = UIBasicSprite.Flip.Horizontally;
			noticeSprite.enabled = GameData.Instance.save.noticeGetCureBird[index];

            selectIdx   = GameData.Instance.save.selectCureBird;

            bgSprite.spriteName = "popup_ui_default_001_04";
        }
        else
        {
			noticeSprite.enabled = GameData.Instance.save.noticeGetInfectBird[index];

            selectIdx   = GameData.Instance.save.selectInfectBird;

            bgSprite.spriteName = "popup_ui_default_001_03";
        }

        // The highlight is shown through alpha rather than enabled, so the line object keeps its
        // state.
        if(sIndex == selectIndex)
        {
            lineSprite.alpha = 1.0f;
        }
        else
        {
            lineSprite.alpha = 0.0f;
        }

        if(selectIdx == index)
        {
            selectSprite.enabled = true;
        }
        else
        {
            selectSprite.enabled = false;
        }

        // The icon uses birdInfo.birdKind while the texts below use the SetBirdInfo kind table;
        // the two are read from separate sources.
        birdKindSprite.spriteName = GetBirdKindSpriteName(birdInfo.birdKind);
        birdSprite.spriteName = birdInfo.spriteName;
        birdSprite.enabled = true;
        birdSprite.MakePixelPerfect();

		// Each label starts from a localized prefix, and the bird's own text is appended below.
		nameLabel.text     = GameUtil.GetTextValue("detail_name");
		featureLabel.text  = GameUtil.GetTextValue("detail_feature");
		takeLabel.text     = GameUtil.GetTextValue("detail_take");
        string turn;

        if(birdKind == BirdKind.Booster || birdKind == BirdKind.Smog)
        {
            turn = GameUtil.GetTextFormatValue("kind_" + kind + "_name_" + (index+1), birdKindValue);
        }
        else
        {
            turn = GameUtil.GetTextValue("kind_" + kind + "_name_" + (index + 1));
        }

        nameLabel.text += turn;

        // A positive kind or take value selects the format-string variant of the key; zero or
        // negative uses the plain text.
        if(birdKindValue > 0)
        {
            featureLabel.text += GameUtil.GetTextFormatValue("kind_" + kind + "_feature_" + (index + 1), birdKindValue);
        }
        else
        {
            featureLabel.text += GameUtil.GetTextValue("kind_" + kind + "_feature_" + (index + 1));
        }
        if(birdTakeValue > 0)
        {
            takeLabel.text += GameUtil.GetTextFormatValue("kind_" + kind + "_take_" + (index + 1), birdTakeValue);
        }
        else
        {
            takeLabel.text += GameUtil.GetTextValue("kind_" + kind + "_take_" + (index + 1));
        }

		if(selectBirdGroup == BirdGroup.Cure)
		{
			if(index == GameData.Instance.save.selectCureBird)
			{
                selected = true;
			}
		}
		else
		{
            if(index == GameData.Instance.save.selectInfectBird)
            {
                selected = true;
            }
		}


		// Button state: the active selection gets orange, owned but unselected gets green, and
		// anything else gets red with the unlock condition under it.
		if(selected)
		{
			selectLabel.text = GameUtil.GetTextValue("bird_selected");
            selectLabel.transform.localPosition = Vector3.zero;
            selectConditionLabel.enabled = false;
            selectButtonSprite.spriteName = "btn_orange_001";
		}
        else if(haveBird)
		{
			selectLabel.text = GameUtil.GetTextValue("bird_select");
            selectLabel.transform.localPosition = Vector3.zero;
            selectConditionLabel.enabled = false;
            selectButtonSprite.spriteName = "btn_green_001";
		}
		else
		{
            string conditionValue = string.Empty;

			switch(birdInfo.birdTakeCondition)
			{
				case BirdTakeCondition.CashBuy:
					conditionValue = GameUtil.GetTextValue("jewel_buy") + " ";
					break;
				case BirdTakeCondition.CoinBuy:
                    conditionValue = GameUtil.GetTextValue("coin_buy") + " ";
					break;
				case BirdTakeCondition.playNum:
                    // Progress conditions show the current total plus " / ", and the required
                    // value is appended below; e.g. 12 plays toward 50 gives "12 / 50". Currency
                    // conditions show the currency word and a space instead.
                    conditionValue = (selectBirdGroup == BirdGroup.Cure ? GameData.Instance.save.totalPlayNum_cure.ToString() : GameData.Instance.save.totalPlayNum_infect.ToString())  + " / ";
					break;
                case BirdTakeCondition.CureNum:
                    conditionValue = GameData.Instance.save.totalCureNum.ToString() + " / ";
                    break;
                case BirdTakeCondition.InfectNum:
                    conditionValue = GameData.Instance.save.totalInfectNum.ToString() + " / ";
                    break;
				case BirdTakeCondition.moveDistance:
                    conditionValue = (selectBirdGroup == BirdGroup.Cure ? GameData.Instance.save.totalMoveDistance_cure.ToString() : GameData.Instance.save.totalMoveDistance_infect.ToString()) + " / ";
					break;
                case BirdTakeCondition.GetBoosterNum:
                    conditionValue = (selectBirdGroup == BirdGroup.Cure ? GameData.Instance.save.totalGetBoosterNum_cure.ToString() : GameData.Instance.save.totalGetBoosterNum_infect.ToString()) + " / ";
                    break;
                case BirdTakeCondition.DeadNum:
                    conditionValue = (selectBirdGroup == BirdGroup.Cure ? GameData.Instance.save.totalDeadNum_cure.ToString() : GameData.Instance.save.totalDeadNum_infect.ToString()) + " / ";
                    break;
                case BirdTakeCondition.GetCoin:
                    conditionValue = (selectBirdGroup == BirdGroup.Cure ? GameData.Instance.save.totalGetCoin_cure.ToString() : GameData.Instance.save.totalGetCoin_infect.ToString()) + " / ";
                    break;
                case BirdTakeCondition.Crash:
                    conditionValue = (selectBirdGroup == BirdGroup.Cure ? GameData.Instance.save.totalCrashNum_cure.ToString() : GameData.Instance.save.totalCrashNum_infect.ToString()) + " / ";
                    break;
                case BirdTakeCondition.EventPlayNum:
                    conditionValue = (selectBirdGroup == BirdGroup.Cure ? GameData.Instance.save.totalEventPlayNum_cure.ToString() : GameData.Instance.save.totalEventPlayNum_infect.ToString()) + " / ";
                    break;
			}


            // An Empty condition shows "?" with no value; a condition matched by no case above
            // shows only the required value.
            if(birdInfo.birdTakeCondition == BirdTakeCondition.Empty)
            {
                conditionValue = "?";
            }
            else
            {
                conditionValue += birdInfo.birdTakeValue;
            }

            Color col = Color.red;

            if(birdInfo.birdTakeCondition == BirdTakeCondition.CoinBuy && GameData.Instance.save.haveCoin >= (int)birdInfo.birdTakeValue )
            {
                col = Color.white;
            }

            // Label and condition are moved 15 units up and down so the two lines stack inside the
            // button.
            selectLabel.text = GameUtil.GetTextFormatValue("bird_block2", string.Empty);
            selectLabel.transform.localPosition = new Vector3(0, 15, 0);
            selectConditionLabel.enabled = true;
            selectConditionLabel.transform.localPosition = new Vector3(0, -15, 0);
            selectConditionLabel.text = conditionValue;

            selectButtonSprite.spriteName = "btn_red_001";

		}

		// The coin balance label is refreshed once per filled cell.
		coinLabel.text  = GameData.Instance.save.haveCoin.ToString();
    }

}
