/*
 * Builds and drives a quest list in a scrolling grid with an uncleared tab and a cleared tab. When
 * GameManager.isLoadStart is set, each enable recomputes GameManager.setQuestInfo and opens the
 * uncleared tab through Init. Init sets the tab and start-button sprites, then CreateQuestList
 * creates one row per quest on its first call and reuses those rows afterwards, naming each by
 * state, filling it through SetListInfo and showing only the current tab's rows. GetReward pays a
 * cleared quest's coins and saves.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestGrid : MonoBehaviour
{
	public enum QuestAct
	{
		Unclear,Clear
	}
	/// <summary>
	/// Tab currently shown; SelectQuest compares against it to skip reopening the same tab.
	/// </summary>
	QuestAct questAct;

	List<GameObject> questListObj = new List<GameObject>();

	UISprite clearButtonPushSprite;
	UISprite unclearButtonPushSprite;
	UISprite clearButtonSelectSprite;
	UISprite unclearButtonSelectSprite;
	UISprite startButtonBlockSprite;
	UISprite noticeSprite;

	UIScrollView scrollView;


	public GameObject questItemPrefab;
	UIGrid grid;

	GameProcessor gameProcessor;

	/// <summary>
	/// False until the rows exist; after the first CreateQuestList, rows are only renamed, refilled
	/// and toggled.
	/// </summary>
	bool first;

	UILabel nameLabel;

	GameObject scrollBarObj;
	UISprite questInfoSprite;
	UILabel questInfoLabel;

	/// <summary>
	/// Paths assume the grid sits under the scroll view, under the scroll container, whose parent
	/// holds Other; a missing child makes GetComponent run on null and throw.
	/// </summary>
	void Awake()
	{
		clearButtonPushSprite = transform.parent.parent.parent.FindChild ("Other/Button (quest)/Sprite (clear)/Sprite (push)").GetComponent<UISprite>();
		unclearButtonPushSprite = transform.parent.parent.parent.FindChild ("Other/Button (quest)/Sprite (unclear)/Sprite (push)").GetComponent<UISprite>();
		clearButtonSelectSprite = transform.parent.parent.parent.FindChild ("Other/Button (quest)/Sprite (clear)/Sprite (select)").GetComponent<UISprite>();
		unclearButtonSelectSprite = transform.parent.parent.parent.FindChild ("Other/Button (quest)/Sprite (unclear)/Sprite (select)").GetComponent<UISprite>();
		startButtonBlockSprite = transform.parent.parent.parent.FindChild ("Other/Button (menu)/Sprite (start)/Sprite (block)").GetComponent<UISprite>();
		noticeSprite = transform.parent.parent.parent.FindChild ("Other/Button (quest)/Sprite (clear)/Sprite (notice)").GetComponent<UISprite>();
		nameLabel = transform.parent.parent.parent.FindChild ("Other/name/Sprite (box)/Label").GetComponent<UILabel>();

		scrollView = transform.parent.GetComponent<UIScrollView> ();
		grid = transform.GetComponent<UIGrid> ();

		scrollBarObj = transform.parent.parent.FindChild ("Scroll Bar").gameObject;
		questInfoSprite = transform.parent.parent.parent.FindChild ("Other/Info/Sprite").GetComponent<UISprite>();
		questInfoLabel = transform.parent.parent.parent.FindChild ("Other/Info/Label").GetComponent<UILabel>();

		gameProcessor = GameObject.Find ("UI Root/Root").GetComponent<GameProcessor>();
	}

	void Start ()
	{
	}
	
	void Update ()
	{
	}

	/// <summary>
	/// Recomputing quest data before building makes the rows reflect saved progress made since the
	/// last visit.
	/// </summary>
	void OnEnable ()
	{
		if (GameManager.isLoadStart) {
			GameManager.setQuestInfo.Set ();
			Init( QuestAct.Unclear, true );
		}
	}

	void OnDisable ()
	{
		GameData.Instance.save.SaveNoticeGetBird ();
	}

	/// <summary>
	/// isRange true scrolls the view back to its start; the chosen tab hides its push sprite and
	/// shows its select sprite, the other tab the reverse.
	/// </summary>
	public void Init (QuestAct qAct, bool isRange)
	{
		if (isRange) {
			scrollView.ResetPosition ();
		}

		questAct = qAct;
		if (qAct == QuestAct.Unclear) {
			unclearButtonPushSprite.enabled = false;
			clearButtonPushSprite.enabled = true;
			
			unclearButtonSelectSprite.enabled = true;
			clearButtonSelectSprite.enabled = false;
		} 
		else {
			unclearButtonPushSprite.enabled = true;
			clearButtonPushSprite.enabled = false;
			
			unclearButtonSelectSprite.enabled = false;
			clearButtonSelectSprite.enabled = true;
		}

		// Start button gets a block overlay only in network mode with no remaining multi-game
		// count.
		if (GameData.Instance.gamePlay.remainMultiGameCnt <= 0 && GameManager.playMode == PlayMode.Network) {
			startButtonBlockSprite.enabled = true;
		} else {
			startButtonBlockSprite.enabled = false;
		}
	
		CreateQuestList (qAct);

		noticeSprite.enabled = gameProcessor.IsNoticeQuest ();

		nameLabel.text = GameUtil.GetTextValue( "quest_book_name" );
	}

	/// <summary>
	/// Tab button handler: any object name other than Sprite (clear) selects the uncleared tab.
	/// </summary>
	void SelectQuest (GameObject buttonObj)
	{
		QuestAct qAct;

		if (buttonObj.name == "Sprite (clear)") {
			qAct = QuestAct.Clear;
		}
		else {
			qAct = QuestAct.Unclear;
		}

		// Clicking the open tab does nothing: no sound, no scroll reset, no rebuild.
		if (questAct == qAct) return;

		GameManager.gameProcessor.PlaySound (SoundKind.Button);


		Init( qAct, true );
	}

	void GetReward(GameObject buttonObj)
	{
		string parentName = buttonObj.transform.parent.name;
		// Row names are a six-character prefix plus a padded index, e.g. 'item b07' gives
		// Substring(6) = '07' and i = 7; a name without a numeric tail makes int.Parse throw.
		int i = int.Parse (parentName.Substring (6, parentName.Length - 6));
		if ( i >= GameManager.TOTAL_QUEST ) return;

		// Pays only once, only for cleared quests, and only for coin rewards.
		if (GameManager.setQuestInfo.questInfo [i].isGetReward == false && GameManager.setQuestInfo.questInfo [i].isClear == true && GameManager.setQuestInfo.questInfo [i].rewardKind == RewardKind.Coin) {
			
			// rewardValue is a float and is truncated to int for both the spendable and lifetime
			// coin totals.
			GameData.Instance.save.haveCoin += (int)GameManager.setQuestInfo.questInfo [i].rewardValue;
			GameData.Instance.save.totalGetCoin += (int)GameManager.setQuestInfo.questInfo [i].rewardValue;
			GameData.Instance.save.getRewardQuest[i] = true;
			
			GameManager.setQuestInfo.questInfo [i].isGetReward = true;
			
			SetListInfo (buttonObj.transform.parent.gameObject, i);
			noticeSprite.enabled = gameProcessor.IsNoticeQuest ();

			GameData.Instance.save.SaveQuest(i);
			GameData.Instance.save.SaveCoin ();

			GameManager.gameProcessor.GoogleAnalyticsLog ("PlayGame","Main","Quest" , 1 , true );
			GameManager.gameProcessor.GoogleAnalyticsLog ("PlayGame","Quest","Q" + GameManager.gameProcessor.GetNumberStr(i) , 1 , true );
		}
	}

	/// <summary>
	/// Counts the shown rows in packageCnt; the count decides between the scroll bar and the
	/// empty-tab message.
	/// </summary>
	void CreateQuestList (QuestAct qAct)
	{
		bool isClear = false;

		if (qAct == QuestAct.Unclear) {
			isClear = false;	
		} 
		else if (qAct == QuestAct.Clear) {
			isClear = true;
		}

		int packageCnt = 0;

		if (first) {	
			for ( int q = 0 ; q < GameManager.TOTAL_QUEST ; q++ ) {
				GameObject questObj = questListObj[q];

				// Prefix encodes state: a uncleared, b cleared but unclaimed, c claimed.
				if (GameManager.setQuestInfo.questInfo[q].isClear == true) {			
					if (GameManager.setQuestInfo.questInfo[q].isGetReward == true) {					
						questObj.name = GetNameNumberic("item c", q);	
					} else {					
						questObj.name = GetNameNumberic("item b", q);	
					}
				} else {				
					questObj.name = GetNameNumberic("item a", q);
				}
				
				SetListInfo(questObj, q);
				
				// A row is active only when its isClear matches the tab.
				if ( GameManager.setQuestInfo.questInfo[q].isClear == isClear ) {
					questObj.SetActive(true);
					packageCnt++;
				} else {
					questObj.SetActive(false);	
				}
			}
		} 
		else {
			first = true;

			for (int q = 0; q < GameManager.TOTAL_QUEST; q++) {
				GameObject questObj = NGUITools.AddChild (gameObject, questItemPrefab);
				questListObj.Add(questObj);

				if (GameManager.setQuestInfo.questInfo [q].isClear == true) {	
					if (GameManager.setQuestInfo.questInfo [q].isGetReward == true) {				
						questObj.name = GetNameNumberic ("item c", q);	
					} else {					
						questObj.name = GetNameNumberic ("item b", q);	
					}
				} else {				
					questObj.name = GetNameNumberic ("item a", q);
				}
				
				SetListInfo (questObj, q);
				
				if (GameManager.setQuestInfo.questInfo [q].isClear == isClear) {
					questObj.SetActive (true);
					packageCnt++;
				} else {
					questObj.SetActive (false);	
				}
			}
		}

		// Empty tab: hides the scroll bar and shows an all-clear message on the uncleared tab or a
		// none-clear message on the cleared tab.
		if (packageCnt == 0) {
			scrollBarObj.SetActive(false);

			if (qAct == QuestAct.Unclear) {
				questInfoSprite.spriteName = "quest_all_clear_001";
				questInfoLabel.text = GameUtil.GetTextValue("quest_all_clear");
			}
			else if (qAct == QuestAct.Clear) {
				questInfoSprite.spriteName = "none_image_001";
				questInfoLabel.text = GameUtil.GetTextValue("quest_none_clear");
			}

			questInfoSprite.enabled = true;
			questInfoLabel.enabled = true;
		} else {
			if ( !scrollBarObj.activeSelf ) scrollBarObj.SetActive(true);
			questInfoSprite.enabled = false;
			questInfoLabel.enabled = false;
		}

		// The sort delegate is assigned before Reposition, so the new row names take effect in
		// this layout.
		gameObject.GetComponent<UIGrid> ().onCustomSort = GameUtil.SortByNameAsc;
		grid.Reposition ();
	}

	/// <summary>
	/// Pads indices below 10 with one zero: ('item a', 5) gives 'item a05', 12 gives 'item a12', so
	/// string order follows index order for indices 0 to 99.
	/// </summary>
	string GetNameNumberic (string name, int i)
	{
		if (i < 10) {
			return name + "0" + i;
		} else {
			return name + i;
		}
	}

	void SetListInfo (GameObject obj, int i)
	{
		obj.transform.FindChild ("Icon/Sprite").GetComponent<UISprite> ().spriteName = GameManager.setQuestInfo.questInfo [i].iconSpriteName;
		
		// Text keys are one-based: quest 0 reads quest_title_1 and quest_content_1, the latter
		// formatted with the target value.
		obj.transform.FindChild ("Explain/Label (quest)").GetComponent<UILabel> ().text = GameUtil.GetTextValue ("quest_title_prefix") + GameUtil.GetTextValue ("quest_title_" + (i + 1));
		obj.transform.FindChild ("Explain/Label (text)").GetComponent<UILabel> ().text = GameUtil.GetTextValue ("quest_content_prefix") + GameUtil.GetTextFormatValue ("quest_content_" + (i + 1), new object[]{GameManager.setQuestInfo.questInfo [i].questKindValue });
		
		UISprite barSprite = obj.transform.FindChild ("Explain/Sprite (bar)/Sprite").GetComponent<UISprite> ();
		int originalWidth = 496;
		// All operands are int, so the division truncates before the float conversion: 2500 of
		// 10000 gives 496 * 2500 / 10000 = 124 pixels, and the width is capped at 496.
		float width = (originalWidth * GameManager.setQuestInfo.questInfo [i].questAchievementValue / GameManager.setQuestInfo.questInfo [i].questKindValue);
		if (width > originalWidth)
			width = originalWidth;
		barSprite.width = (int)width;
		
		if (GameManager.setQuestInfo.questInfo [i].questAchievementValue == 0)
			barSprite.enabled = false;
		else
			barSprite.enabled = true;
		
		obj.transform.FindChild ("Explain/Sprite (bar)/Label").GetComponent<UILabel> ().text = "" + GameManager.setQuestInfo.questInfo [i].questAchievementValue + " / " + GameManager.setQuestInfo.questInfo [i].questKindValue;
		
		// Sends this button's UIButtonMessage to the grid object, where the handlers live.
		obj.transform.FindChild ("Sprite (reward)").GetComponent<UIButtonMessage> ().target = transform.gameObject;
		UISprite sprite = obj.transform.FindChild ("Sprite (reward)").GetComponent<UISprite> ();
		UILabel clearLabel = obj.transform.FindChild ("Sprite (reward)/Label (clear)").GetComponent<UILabel> ();
		UISprite coinSprite = obj.transform.FindChild ("Sprite (reward)/Sprite (coin)").GetComponent<UISprite> ();
		UILabel coinLabel = obj.transform.FindChild ("Sprite (reward)/Sprite (coin)/Label").GetComponent<UILabel> ();
		UISprite blockSprite = obj.transform.FindChild ("Sprite (reward)/Sprite (block)").GetComponent<UISprite> ();
		UISprite noticeSprite = obj.transform.FindChild ("Icon/Sprite (notice)").GetComponent<UISprite>();
		
		// Claimed rows get an orange button with the clear label; unclaimed rows get a green
		// button with the coin amount, a block overlay until the quest is cleared and a notice
		// icon once it is.
		if (GameManager.setQuestInfo.questInfo [i].isGetReward == true) {
			sprite.spriteName = "btn_orange_001";
			clearLabel.enabled = true;
			coinSprite.enabled = false;
			coinLabel.enabled = false;
			blockSprite.enabled = false;
			noticeSprite.enabled = false;
		} else {
			sprite.spriteName = "btn_green_001";
			clearLabel.enabled = false;
			coinSprite.enabled = true;
			coinLabel.enabled = true;
			coinLabel.text = "" + GameManager.setQuestInfo.questInfo [i].rewardValue;
			
			if (GameManager.setQuestInfo.questInfo [i].isClear == true) {
				blockSprite.enabled = false;
				noticeSprite.enabled = true;
			}
			else {
				blockSprite.enabled = true;
				noticeSprite.enabled = false;
			}
		}
	}

	void DeleteQuestList ()
	{
		for (int i = 0; i < questListObj.Count; i++) {
			NGUITools.DestroyImmediate (questListObj [i]);
		}

		questListObj.Clear ();
	}
}
