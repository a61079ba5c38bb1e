/*
 * Plain per-quest record of state flags, icon, goal, progress and reward, filled by
 * SetQuestInfo.Set.
 */
using UnityEngine;

public class QuestInfo 
{
	public bool isClear;		// 퀘스트 클리어
	public bool isGetReward;	// 보상 받음
	public bool isPopup2Clear;

	public string iconSpriteName;
	public QuestKind questKind;
	public int questKindValue;
	public int questAchievementValue;
	public RewardKind rewardKind;
	public float rewardValue;
}
