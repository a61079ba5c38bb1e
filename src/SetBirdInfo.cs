/*
 * Builds two catalogs of BirdInfo records, one for the cure group and one for the infect group, by
 * reading seven static tables per group at the same index. Each table is a public static array
 * sized by Const.CureBirdNum or Const.InfectBirdNum. Static field initializers run before any
 * constructor, so the tables are already filled when the constructor reads them. A separate static
 * method maps a BirdKind to a smog animator path, and for two kinds it also reads the saved bird
 * group. The constructor and that method share no state beyond the game's save data, which only
 * the method reads.
 */
using UnityEngine;

/// <summary>
/// Instances hold only the two arrays, while the tables are static. Each new SetBirdInfo therefore
/// builds fresh BirdInfo objects from whatever the tables hold at that moment.
/// </summary>
public class SetBirdInfo
{
	/// <summary>
	/// Filled by the constructor with Const.CureBirdNum entries whose index matches the cure tables.
	/// </summary>
	public BirdInfo[] cureBirdInfo;
	/// <summary>
	/// Filled by the constructor with Const.InfectBirdNum entries whose index matches the infect tables.
	/// </summary>
	public BirdInfo[] infectBirdInfo;


	//コンストラクタ
	public SetBirdInfo(){
		
		// Const.CureBirdNum must equal the length of every cure table, or the loop below throws
		// IndexOutOfRangeException.
		cureBirdInfo = new BirdInfo[Const.CureBirdNum];

		// Sized from its own constant, separate from the cure count. Both groups' tables shown
		// here hold 27 entries.
		infectBirdInfo = new BirdInfo[Const.InfectBirdNum];


		// Each table is created with an explicit size and an initializer, so it must list exactly
		// the constant's count of entries for the file to compile. Adding a bird means appending
		// to all seven tables of the group and raising the matching constant together.
		for (int i = 0; i < Const.CureBirdNum; i++) {
		
			// A new BirdInfo is made per index, so records are not shared between SetBirdInfo
			// instances.
			cureBirdInfo [i] = new BirdInfo ();

			// Index i ties one row together across the seven tables. For i = 0 the cure bird gets
			// sprite "1_cure_bird_001_01", BirdKind.Basic with kind value 0, and
			// BirdTakeCondition.Basic with take value 0.
			cureBirdInfo [i].spriteName = cureSpriteName [i];
			// birdKindValue is read together with birdKind. Index 1 is Booster with 200, index 4
			// is Smog with 1.5, index 16 is CoinCreater with 300, and every Basic row carries 0.
			cureBirdInfo [i].birdKind = cureBirdKind [i];
			cureBirdInfo [i].birdKindValue = cureBirdKindValue [i];
			// birdTakeValue pairs with birdTakeCondition in the same way. Index 1 is CoinBuy with
			// 50000, index 2 is CashBuy with 30, and index 7 is playNum with 50.
			cureBirdInfo [i].birdTakeCondition = cureBirdTakeCondition [i];
			cureBirdInfo [i].birdTakeValue = cureBirdTakeValue [i];
			// Many infect collider vectors negate the cure x component at the same index, for
			// example index 5 is (3, -1, 30) here and (-3, -1, 30) for infect. Others differ
			// further, such as index 0 with (2, -3, 32) against (-4, 0, 26).
			cureBirdInfo [i].circleCollider = cureCircleCollider [i];
			// Cure booster positions all use negative x, from -15 to -30, while the infect table
			// uses positive x. For example, index 0 is (-20, 20) here and (30, 22) for infect.
			cureBirdInfo [i].boosterPos = cureBoosterPos [i];
		}

		// Same count rule as the cure loop; the infect tables must also hold exactly Const.InfectBirdNum entries.
		for (int i = 0; i < Const.InfectBirdNum; i++) {

			infectBirdInfo [i] = new BirdInfo ();

			// Infect sprite names carry the same numeric prefix as the cure names at each index,
			// so index i in both groups names the same numbered bird.
			infectBirdInfo [i].spriteName = infectSpriteName [i];
			// The infect kind, kind value, take condition and take value tables match the cure
			// tables entry for entry. Only sprite, collider and booster position differ between
			// the groups.
			infectBirdInfo [i].birdKind = infectBirdKind [i];
			infectBirdInfo [i].birdKindValue = infectBirdKindValue [i];
			infectBirdInfo [i].birdTakeCondition = infectBirdTakeCondition [i];
			infectBirdInfo [i].birdTakeValue = infectBirdTakeValue [i];
			infectBirdInfo [i].circleCollider = infectCircleCollider [i];
			infectBirdInfo [i].boosterPos = infectBoosterPos [i];
		}


	}


	//治療の青判定
	public static Vector3[] cureCircleCollider = new Vector3[Const.CureBirdNum]
	{
		new Vector3 ( 2f, -3f, 32f),
		new Vector3 ( 0f, -2f, 32f),
		new Vector3 ( 0f, -2f, 25f),
		new Vector3 ( 0f, -2f, 30f),
		new Vector3 ( 0f, 0f, 30f),
		new Vector3 ( 3f, -1f, 30f),
		new Vector3 ( 0f, 0f, 32f),
		new Vector3 (-3f, -3f, 32f),
		new Vector3 ( 0f, 0f, 28f),

		new Vector3 ( 4f, 0f, 25f),
		new Vector3 ( 4f, 0f, 33f),
		new Vector3 ( 0f, 3f, 30f),
		new Vector3 ( 0f, 3f, 32f),
		new Vector3 ( 4f, -3f, 35f),
		new Vector3 (-5f, -2f, 32f),
		new Vector3 ( 5f, -3f, 34f),
		new Vector3 ( 3f, -4f, 34f),
		new Vector3 ( 0f, -3f, 34f),
		new Vector3 ( 3f, -2f, 32f),

		new Vector3 ( 2f, -2f, 34f),
		new Vector3 (-5f, 0f, 33f),
		new Vector3 (-2f, -4f, 33f),
		new Vector3 (-2f, -4f, 33f),
		new Vector3 ( 0f, -5f, 30f),
		new Vector3 ( 2f, 7f, 26f),
		new Vector3 ( 4f, -3f, 35f),
		new Vector3 (-2f, 1f, 35f)
	};


	//治療のbooster用アニメの位置 
	public static Vector2[] cureBoosterPos = new Vector2[Const.CureBirdNum]
	{
		new Vector2 (-20f, 20f),
		new Vector2 (-20f, 22f),
		new Vector2 (-30f, 20f),
		new Vector2 (-20f, 22f),
		new Vector2 (-20f, 22f),
		new Vector2 (-30f, 20f),
		new Vector2 (-20f, 22f),
		new Vector2 (-20f, 27f),
		new Vector2 (-30f, 22f),

		new Vector2 (-25f, 22f),
		new Vector2 (-20f, 22f),
		new Vector2 (-25f, 22f),
		new Vector2 (-25f, 22f),
		new Vector2 (-20f, 22f),
		new Vector2 (-20f, 27f),
		new Vector2 (-15f, 22f),
		new Vector2 (-20f, 22f),
		new Vector2 (-20f, 22f),
		new Vector2 (-20f, 22f),
		new Vector2 (-20f, 17f),

		new Vector2 (-20f, 25f),
		new Vector2 (-20f, 25f),
		new Vector2 (-20f, 22f),
		new Vector2 (-20f, 22f),
		new Vector2 (-20f, 27f),
		new Vector2 (-20f, 20f),
		new Vector2 (-20f, 22f)
	};


	//治療のスプライト
	public static string[] cureSpriteName = new string[Const.CureBirdNum]
	{
		"1_cure_bird_001_01",
		"2_cure_50m_bird_001_01",
		"3_cure_100m_bird_001_01",
		"4_cure_200m_bird_001_01",
		"5_cure_1.5x_bird_001_01",
		"6_cure_2.0x_bird_001_01",
		"7_cure_3.0x_bird_001_01",
		"8_cure_thanks_to_play_bird_001_01",

		"9_cure_yellow_bird_001_01",
		"10_cure_white_bird_00_01",
		"11_cure_song_bird_001_01",
		"12_cure_toucan_bird_001_01",
		"13_cure_red_bird_001_01",
		"14_cure_blue_bird_001_01",
		"15_cure_orange_bird_001_01",
		"16_cure_purple_bird_001_01",
		"17_cure_silver_bird_001_01",
		"18_cure_gold_bird_001_01",
		"19_cure_oil_bird_001_01",
		"20_cure_red_bull_bird_001_01",

		"21_cure_solar_system_bird_001_01",
		"22_cure_uranium_bird_001_01",
		"23_cure_snow_white_bird_001_01",
		"24_cure_recharge_bird_001_01",
		"25_cure_phoenix_bird_001_01",
		"26_cure_santa_bird_001_01",
		"27_cure_launching_bird_001_01"
	};


	//治療の鳥の種類
	public static BirdKind[] cureBirdKind = new BirdKind[Const.CureBirdNum]
	{
		BirdKind.Basic,
		BirdKind.Booster,
		BirdKind.Booster,
		BirdKind.Booster,
		BirdKind.Smog,
		BirdKind.Smog,
		BirdKind.Smog,
		BirdKind.Basic,

		BirdKind.Basic,
		BirdKind.Basic,
		BirdKind.Basic,
		BirdKind.Basic,
		BirdKind.Basic,
		BirdKind.Basic,
		BirdKind.Basic,
		BirdKind.Basic,
		BirdKind.CoinCreater,
		BirdKind.CoinCreater,
		BirdKind.CoinCreater,
		BirdKind.BoosterCreater,

		BirdKind.BoosterCreater,
		BirdKind.BoosterCreater,
		BirdKind.Life,
		BirdKind.Life,
		BirdKind.Life,
		BirdKind.Basic,
		BirdKind.Booster
	};


	//治療の鳥の種類の値
	public static float[] cureBirdKindValue = new float[Const.CureBirdNum]
	{
		0.0f,
		200.0f,
		300.0f,
		500.0f,
		1.5f,
		2.0f,
		2.5f,
		0.0f,

		0.0f,
		0.0f,
		0.0f,
		0.0f,
		0.0f,
		0.0f,
		0.0f,
		0.0f,
		300.0f,
		200.0f,
		100.0f,
		700.0f,

		500.0f,
		300.0f,
		1.0f,
		2.0f,
		3.0f,
		0.0f,
		100.0f
	};


	//治療の鳥の開放条件
	public static BirdTakeCondition[] cureBirdTakeCondition = new BirdTakeCondition[Const.CureBirdNum]
	{
		BirdTakeCondition.Basic,
		BirdTakeCondition.CoinBuy,
		BirdTakeCondition.CashBuy,
		BirdTakeCondition.CashBuy,
		BirdTakeCondition.CoinBuy,
		BirdTakeCondition.CoinBuy,
		BirdTakeCondition.CashBuy,
		BirdTakeCondition.playNum,

		BirdTakeCondition.playNum,
		BirdTakeCondition.CureNum,
		BirdTakeCondition.CureNum,
		BirdTakeCondition.moveDistance,
		BirdTakeCondition.GetBoosterNum,
		BirdTakeCondition.DeadNum,
		BirdTakeCondition.GetCoin,
		BirdTakeCondition.Crash,
		BirdTakeCondition.CoinBuy,
		BirdTakeCondition.CashBuy,
		BirdTakeCondition.CashBuy,
		BirdTakeCondition.CoinBuy,

		BirdTakeCondition.CashBuy,
		BirdTakeCondition.CashBuy,
		BirdTakeCondition.CoinBuy,
		BirdTakeCondition.CashBuy,
		BirdTakeCondition.CashBuy,
		BirdTakeCondition.EventPlayNum,
		BirdTakeCondition.playNum
	};


	//治療の鳥の開放条件の値
	public static float[] cureBirdTakeValue = new float[Const.CureBirdNum]
	{
		0.0f,
		50000.0f,
		30.0f,
		50.0f,
		50000.0f,
		100000.0f,
		30.0f,
		50.0f,

		100.0f,
		2000.0f,
		10000.0f,
		25000.0f,
		50.0f,
		100.0f,
		20000.0f,
		100.0f,
		70000.0f,
		30.0f,
		50.0f,
		70000.0f,

		30.0f,
		50.0f,
		70000.0f,
		30.0f,
		50.0f,
		30.0f,
		1.0f
	};



	//感染の青判定 
	public static Vector3[] infectCircleCollider = new Vector3[Const.InfectBirdNum]
	{
		new Vector3 (-4f, 0f, 26f),
		new Vector3 ( 0f, -2f, 32f),
		new Vector3 ( 0f, -2f, 25f),
		new Vector3 ( 0f, -2f, 30f),
		new Vector3 ( 0f, 0f, 30f),
		new Vector3 (-3f, -1f, 30f),
		new Vector3 ( 0f, 0f, 32f),
		new Vector3 ( 3f, -3f, 32f),
		new Vector3 ( 0f, 0f, 28f),

		new Vector3 (-3f, 0f, 27f),
		new Vector3 (-4f, 0f, 33f),
		new Vector3 ( 0f, 3f, 30f),
		new Vector3 ( 0f, 3f, 32f),
		new Vector3 (-4f, -3f, 35f),
		new Vector3 ( 5f, -2f, 32f),
		new Vector3 (-5f, -3f, 34f),
		new Vector3 (-3f, -4f, 34f),
		new Vector3 ( 0f, -3f, 34f),
		new Vector3 (-3f, -2f, 32f),

		new Vector3 (-2f, -2f, 34f),
		new Vector3 ( 5f, 0f, 33f),
		new Vector3 ( 2f, -4f, 33f),
		new Vector3 ( 2f, -4f, 33f),
		new Vector3 ( 0f, -5f, 30f),
		new Vector3 (-2f, 7f, 26f),
		new Vector3 (-4f, -3f, 35f),
		new Vector3 ( 2f, 1f, 35f)
	};





	//感染のbooster用アニメの位置
	public static Vector2[] infectBoosterPos = new Vector2[Const.InfectBirdNum]
	{
		new Vector2 ( 30f, 22f),
		new Vector2 ( 20f, 22f),
		new Vector2 ( 20f, 20f),
		new Vector2 ( 20f, 22f),
		new Vector2 ( 20f, 22f),
		new Vector2 ( 30f, 20f),
		new Vector2 ( 20f, 22f),
		new Vector2 ( 20f, 27f),
		new Vector2 ( 30f, 22f),

		new Vector2 ( 25f, 22f),
		new Vector2 ( 20f, 22f),
		new Vector2 ( 25f, 22f),
		new Vector2 ( 25f, 22f),
		new Vector2 ( 20f, 22f),
		new Vector2 ( 20f, 27f),
		new Vector2 ( 15f, 22f),
		new Vector2 ( 20f, 22f),
		new Vector2 ( 20f, 22f),
		new Vector2 ( 20f, 22f),
		new Vector2 ( 20f, 17f),

		new Vector2 ( 20f, 25f),
		new Vector2 ( 20f, 25f),
		new Vector2 ( 20f, 22f),
		new Vector2 ( 20f, 22f),
		new Vector2 ( 20f, 27f),
		new Vector2 ( 20f, 20f),
		new Vector2 ( 20f, 22f)
	};





	//感染のスプライト
	public static string[] infectSpriteName = new string[Const.InfectBirdNum]
	{
		"1_infect_default_bird_001_01",
		"2_infect_50m_bird_001_01",
		"3_infect_100m_bird_001_01",
		"4_infect_200m_bird_001_01",
		"5_infect_1.5x_bird_001_01",
		"6_infect_2.0x_bird_001_01",
		"7_infect_3.0x_bird_001_01",
		"8_infect_thanks_to_play_bird_001_01",

		"9_infect_yellow_bird_001_01",
		"10_infect_green_bird_001_01",
		"11_infect_song_bird_001_01",
		"12_infect_toucan_bird_001_01",
		"13_infect_red_bird_001_01",
		"14_infect_blue_bird_001_01",
		"15_infect_orange_bird_001_01",
		"16_infect_purple_bird_001_01",
		"17_infect_silver_bird_001_01",
		"18_infect_gold_bird_001_01",
		"19_infect_oil_bird_001_01",
		"20_infect_red_bull_bird_001_01",

		"21_infect_solar_system_bird_001_01",
		"22_infect_uranium_bird_001_01",
		"23_infect_snow_white_bird_001_01",
		"24_infect_recharge_bird_001_01",
		"25_infect_phoenix_bird_001_01",
		"26_infect_santa_bird_001_01",
		"27_infect_launching_bird_001_01"
	};





	//感染の鳥の種類
	public static BirdKind[] infectBirdKind = new BirdKind[Const.InfectBirdNum]
	{
		BirdKind.Basic,
		BirdKind.Booster,
		BirdKind.Booster,
		BirdKind.Booster,
		BirdKind.Smog,
		BirdKind.Smog,
		BirdKind.Smog,
		BirdKind.Basic,

		BirdKind.Basic,
		BirdKind.Basic,
		BirdKind.Basic,
		BirdKind.Basic,
		BirdKind.Basic,
		BirdKind.Basic,
		BirdKind.Basic,
		BirdKind.Basic,
		BirdKind.CoinCreater,
		BirdKind.CoinCreater,
		BirdKind.CoinCreater,
		BirdKind.BoosterCreater,

		BirdKind.BoosterCreater,
		BirdKind.BoosterCreater,
		BirdKind.Life,
		BirdKind.Life,
		BirdKind.Life,
		BirdKind.Basic,
		BirdKind.Booster
	};





	//感染の鳥の種類の値
	public static float[] infectBirdKindValue = new float[Const.InfectBirdNum]
	{
		0.0f,
		200.0f,
		300.0f,
		500.0f,
		1.5f,
		2.0f,
		2.5f,
		0.0f,

		0.0f,
		0.0f,
		0.0f,
		0.0f,
		0.0f,
		0.0f,
		0.0f,
		0.0f,
		300.0f,
		200.0f,
		100.0f,
		700.0f,

		500.0f,
		300.0f,
		1.0f,
		2.0f,
		3.0f,
		0.0f,
		100.0f
	};





	//感染の鳥の開放条件
	public static BirdTakeCondition[] infectBirdTakeCondition = new BirdTakeCondition[Const.InfectBirdNum]
	{
		BirdTakeCondition.Basic,
		BirdTakeCondition.CoinBuy,
		BirdTakeCondition.CashBuy,
		BirdTakeCondition.CashBuy,
		BirdTakeCondition.CoinBuy,
		BirdTakeCondition.CoinBuy,
		BirdTakeCondition.CashBuy,
		BirdTakeCondition.playNum,

		BirdTakeCondition.playNum,
		BirdTakeCondition.CureNum,
		BirdTakeCondition.CureNum,
		BirdTakeCondition.moveDistance,
		BirdTakeCondition.GetBoosterNum,
		BirdTakeCondition.DeadNum,
		BirdTakeCondition.GetCoin,
		BirdTakeCondition.Crash,
		BirdTakeCondition.CoinBuy,
		BirdTakeCondition.CashBuy,
		BirdTakeCondition.CashBuy,
		BirdTakeCondition.CoinBuy,

		BirdTakeCondition.CashBuy,
		BirdTakeCondition.CashBuy,
		BirdTakeCondition.CoinBuy,
		BirdTakeCondition.CashBuy,
		BirdTakeCondition.CashBuy,
		BirdTakeCondition.EventPlayNum,
		BirdTakeCondition.playNum
	};





	//感染の鳥の開放条件の値
	public static float[] infectBirdTakeValue = new float[Const.InfectBirdNum]
	{
		0.0f,
		50000.0f,
		30.0f,
		50.0f,
		50000.0f,
		100000.0f,
		30.0f,
		50.0f,

		100.0f,
		2000.0f,
		10000.0f,
		25000.0f,
		50.0f,
		100.0f,
		20000.0f,
		100.0f,
		70000.0f,
		30.0f,
		50.0f,
		70000.0f,

		30.0f,
		50.0f,
		70000.0f,
		30.0f,
		50.0f,
		30.0f,
		1.0f
	};



	
	//属性によって、鳥の煙のアニメーターを変更（スマホの描画負荷をへらす為）
	public static string GetSmogName(BirdKind birdKind){
		
		// Fallback for any BirdKind the cases below do not list, since the switch has no default
		// branch.
		string smogName = "white";
		
		// Only Basic and Smog depend on the saved group. GameData.Instance and its save must be
		// reachable when either kind is passed, while the other kinds never read them.
		switch(birdKind){
			
			case BirdKind.Basic:
				
				if(GameData.Instance.save.birdGroup == BirdGroup.Cure){
					
					smogName = "white";
					
				}else{
					
					// Taken for every saved group other than BirdGroup.Cure.
					smogName = "green";
				}
				
			break;
			
			case BirdKind.Booster:
				
				smogName = "booster";
				
			break;
			
			case BirdKind.Life:
				
				smogName = "life";
				
			break;
			
			// Smog birds switch between the cure and infect animators by saved group, unlike
			// Booster and Life, which use one animator for both groups.
			case BirdKind.Smog:
				
				if(GameData.Instance.save.birdGroup == BirdGroup.Cure){
					
					smogName = "cure";
					
				}else{
					
					smogName = "infect";
				}
				
			break;
			
			// CoinCreater and BoosterCreater fall through to share the single item animator.
			case BirdKind.CoinCreater:
			case BirdKind.BoosterCreater:
				
				smogName = "item";
				
			break;
		}
		
		// BirdKind.Smog with a non-Cure saved group gives "Smog/BirdSmog_infect". BirdKind.Life
		// gives "Smog/BirdSmog_life" whatever the group.
		return "Smog/BirdSmog_" + smogName;
	}
}
