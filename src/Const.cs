/// <summary>
/// Counts shared by the bird screens; each group has one bird per entry of the SetBirdInfo tables.
/// </summary>
public class Const {
	public const int CureBirdNum = GameManager.TOTAL_CURE_BIRD;
	public const int InfectBirdNum = GameManager.TOTAL_INFECT_BIRD;
}
