/*
 * Holds the quest table: the constructor allocates TOTAL_QUEST empty QuestInfo records, and Set
 * fills each from parallel static tables and from GameData.Instance.save stats. Set must run
 * before the records are read; it also flags quests that became clear for the first time and
 * persists that fact, which GetClearQuestNum and GetClearQuestIndex then report.
 */
using UnityEngine;

public class SetQuestInfo 
{
	public QuestInfo[] questInfo;

	/// <summary>
	/// Five parallel tables are read at the same index q; each has 33 entries, so TOTAL_QUEST must
	/// not exceed 33.
	/// </summary>
	string[] questSpriteName = 
	{
		"quset_list_001_01"
		,"quset_list_002_01"
		,"quset_list_003_01"
		,"quset_list_004_01"
		,"quset_list_005_01"
		,"quset_list_006_01"
		,"quset_list_007_01"
		,"quset_list_008_01"
		,"quset_list_009_01"
		,"quset_list_010_01"
		,"quset_list_011_01"
		,"quset_list_001_02"
		,"quset_list_002_02"
		,"quset_list_003_02"
		,"quset_list_004_02"
		,"quset_list_005_02"
		,"quset_list_006_02"
		,"quset_list_007_02"
		,"quset_list_008_02"
		,"quset_list_009_02"
		,"quset_list_010_02"
		,"quset_list_011_02"
		,"quset_list_001_03"
		,"quset_list_002_03"
		,"quset_list_003_03"
		,"quset_list_004_03"
		,"quset_list_005_03"
		,"quset_list_006_03"
		,"quset_list_007_03"
		,"quset_list_008_03"
		,"quset_list_009_03"
		,"quset_list_010_03"
		,"quset_list_011_03"
	};

	/// <summary>
	/// Eleven kinds repeat in the same order three times, so indices q and q + 11 share a kind at a
	/// higher target.
	/// </summary>
	QuestKind[] questKind =
	{
		QuestKind.moveDistance
		,QuestKind.Crash
		,QuestKind.NoCrashDistance
		,QuestKind.PlayTime
		,QuestKind.RevivalInfectBird
		,QuestKind.RevivalCureBird
		,QuestKind.GetCoin
		,QuestKind.InfectNum
		,QuestKind.CureNum
		,QuestKind.GetInfectBirdNum
		,QuestKind.GetCureBirdNum
		,QuestKind.moveDistance
		,QuestKind.Crash
		,QuestKind.NoCrashDistance
		,QuestKind.PlayTime
		,QuestKind.RevivalInfectBird
		,QuestKind.RevivalCureBird
		,QuestKind.GetCoin
		,QuestKind.InfectNum
		,QuestKind.CureNum
		,QuestKind.GetInfectBirdNum
		,QuestKind.GetCureBirdNum
		,QuestKind.moveDistance
		,QuestKind.Crash
		,QuestKind.NoCrashDistance
		,QuestKind.PlayTime
		,QuestKind.RevivalInfectBird
		,QuestKind.RevivalCureBird
		,QuestKind.GetCoin
		,QuestKind.InfectNum
		,QuestKind.CureNum
		,QuestKind.GetInfectBirdNum
		,QuestKind.GetCureBirdNum
	};

	/// <summary>
	/// Targets per index, e.g. moveDistance at 10000, 50000 and 200000 for indices 0, 11 and 22.
	/// </summary>
	int[] questKindValue =
	{
		10000		//isMoveDistance;
		,500			//isCrash;
		,300			//isNoCrashDistance;
		,60				//isPlayTime;
		,50			//isRevivalInfectBird;
		,50			//isRevivalCureBird;
		,3000			//totalGetCoin;
		,1000			//totalInfectNum;
		,1000			//totalCureNum;
		,10				//totalGetBirdNum;
		,10				//totalGetCureBirdNum;

		,50000
		,1000
		,600
		,300
		,100
		,100
		,10000
		,3000
		,3000
		,30
		,30

		,200000
		,3000
		,1000
		,1500
		,250
		,250
		,50000
		,15000
		,15000
		,50
		,50
	};

	RewardKind[] rewardKind =
	{
		RewardKind.Coin
		, RewardKind.Coin
		, RewardKind.Coin
		, RewardKind.Coin
		, RewardKind.Coin
		, RewardKind.Coin
		, RewardKind.Coin
		, RewardKind.Coin
		, RewardKind.Coin
		, RewardKind.Coin
		, RewardKind.Coin
		, RewardKind.Coin
		, RewardKind.Coin
		, RewardKind.Coin
		, RewardKind.Coin
		, RewardKind.Coin
		, RewardKind.Coin
		, RewardKind.Coin
		, RewardKind.Coin
		, RewardKind.Coin
		, RewardKind.Coin
		, RewardKind.Coin
		, RewardKind.Coin
		, RewardKind.Coin
		, RewardKind.Coin
		, RewardKind.Coin
		, RewardKind.Coin
		, RewardKind.Coin
		, RewardKind.Coin
		, RewardKind.Coin
		, RewardKind.Coin
		, RewardKind.Coin
		, RewardKind.Coin
	};

	/// <summary>
	/// Coin amounts by tier: 500 for indices 0 to 10, 1000 for 11 to 21, 2500 for 22 to 32, stored
	/// into the float QuestInfo.rewardValue.
	/// </summary>
	int[] rewardValue =
	{
		500
		, 500
		, 500
		, 500
		, 500
		, 500
		, 500
		, 500
		, 500
		, 500
		, 500
		, 1000
		, 1000
		, 1000
		, 1000
		, 1000
		, 1000
		, 1000
		, 1000
		, 1000
		, 1000
		, 1000
		, 2500
		, 2500
		, 2500
		, 2500
		, 2500
		, 2500
		, 2500
		, 2500
		, 2500
		, 2500
		, 2500
	};

	/// <summary>
	/// Only allocates; every field keeps its default until Set runs.
	/// </summary>
	public SetQuestInfo () 
	{
		questInfo = new QuestInfo[GameManager.TOTAL_QUEST];
		
		for (int q = 0; q < (GameManager.TOTAL_QUEST); q++) {
			questInfo [q] = new QuestInfo ();
		}
	}

	public void Set ()
	{
		for (int q = 0; q < (GameManager.TOTAL_QUEST); q++) {
			questInfo[q].iconSpriteName = questSpriteName[q];
			questInfo[q].questKind = questKind[q];
			questInfo [q].questKindValue = questKindValue [q];
			questInfo [q].rewardKind = rewardKind [q];
			questInfo [q].rewardValue = rewardValue [q];
			// Reset on every call, so after Set only quests newly cleared in this call carry the
			// flag.
			questInfo [q].isPopup2Clear = false;
			
			// Claimed quests skip the live stats: progress is pinned to the target and both flags
			// are set.
			if (GameData.Instance.save.getRewardQuest [q] == true) {
				questInfo [q].questAchievementValue = questInfo [q].questKindValue;
				questInfo [q].isClear = true;
				questInfo [q].isGetReward = true;
			} else {
				switch (questInfo [q].questKind) {
				case QuestKind.moveDistance:
					questInfo [q].questAchievementValue = GameData.Instance.save.totalMoveDistance;
					break;
				case QuestKind.Crash:
					questInfo [q].questAchievementValue = GameData.Instance.save.totalCrashNum;
					break;
				case QuestKind.NoCrashDistance:
					questInfo [q].questAchievementValue = GameData.Instance.save.bestNoCrashDistance; 
					break;
				case QuestKind.PlayTime:
					// Integer division: a stored 150 becomes 2, dropping partial units.
					questInfo [q].questAchievementValue = GameData.Instance.save.totalPlayTime / 60;
					break;
				case QuestKind.RevivalInfectBird:
					questInfo [q].questAchievementValue = GameData.Instance.save.totalRevivalInfectBird; 
					break;
				case QuestKind.RevivalCureBird:
					questInfo [q].questAchievementValue = GameData.Instance.save.totalRevivalCureBird;
					break;
				case QuestKind.GetCoin:
					questInfo [q].questAchievementValue = GameData.Instance.save.totalGetCoin;
					break;
				case QuestKind.InfectNum:
					questInfo [q].questAchievementValue = GameData.Instance.save.totalInfectNum;
					break;
				case QuestKind.CureNum:
					questInfo [q].questAchievementValue = GameData.Instance.save.totalCureNum;
					break;
				case QuestKind.GetInfectBirdNum:
					questInfo [q].questAchievementValue = GameData.Instance.save.totalGetInfectBirdNum;
					break;
				case QuestKind.GetCureBirdNum:
					questInfo [q].questAchievementValue = GameData.Instance.save.totalGetCureBirdNum; 
					break;
				}
				
				questInfo [q].isGetReward = false;
				
				// Progress is capped at the target, e.g. 12000 of 10000 is stored as 10000, so the
				// list shows a full bar and '10000 / 10000'.
				if (questInfo [q].questAchievementValue >= questInfo [q].questKindValue) {
					questInfo [q].questAchievementValue = questInfo [q].questKindValue;
					questInfo [q].isClear = true;
					
					// The saved isClearQuest flag makes the first-clear mark happen once: it is
					// set and saved here, so later Set calls skip the popup flag.
					if (GameData.Instance.save.isClearQuest [q] == false) {
						questInfo [q].isPopup2Clear = true;
						GameData.Instance.save.isClearQuest [q] = true;
						GameData.Instance.save.SaveClearQuest (q);
					}
				} else {
					questInfo [q].isClear = false;
				}
			}
		}
	}

	/// <summary>
	/// Counts quests flagged as newly cleared by the latest Set.
	/// </summary>
	public int GetClearQuestNum ()
	{
		int num = 0;

		for (int q = 0; q < (GameManager.TOTAL_QUEST); q++) {
			if ( questInfo[q].isPopup2Clear == true ) {
				num++;
			}
		}

		return num;
	}

	/// <summary>
	/// Index of the first newly cleared quest; returns 0 both when none is flagged and for quest 0,
	/// so GetClearQuestNum tells the two apart.
	/// </summary>
	public int GetClearQuestIndex ()
	{
		for (int q = 0; q < (GameManager.TOTAL_QUEST); q++) {
			if ( questInfo[q].isPopup2Clear == true ) {
				return q;
			}
		}

		return 0;
	}
}
