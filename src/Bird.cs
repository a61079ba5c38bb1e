/*
 * Routes each 2D trigger the bird enters to the BirdManager on its parent, according to the other
 * object's tag. Each tag has its own allowed play states and protection checks. Hazards are
 * ignored while the bird is unbeatable, boosting or heading to the bonus stage, and a shield or
 * extra life is spent before a crash. Pickups apply at once in play, but in the Nothing state they
 * are handed to AddItemByMagnetic instead. Start must find the sibling CoinShiny spawner before
 * the first coin is collected.
 */
using UnityEngine;

public class Bird : SpriteAnimation
{
    private BirdManager birdManager;
    private PrefabSpawner coinShinyPrefabSpawner;
    public GameObject coinShinyPrefabObj;

    /// <summary>
    /// Runs the inherited Init, then takes the BirdManager from the parent object; every trigger
    /// branch relies on it.
    /// </summary>
    private void Awake()
    {
        Init();
        birdManager = transform.parent.GetComponent<BirdManager>();
    }

	// Use this for initialization
	void Start ()
    {
        // The shine spawner is a sibling named CoinShiny, and it is initialized before any coin
        // pickup can spawn from it.
        coinShinyPrefabSpawner = transform.parent.FindChild("CoinShiny").GetComponent<PrefabSpawner>();
        coinShinyPrefabSpawner.Initialize();
    }
	
	// Update is called once per frame
	void Update ()
    {
        AnimationHandler();
	}
        
    private void OnTriggerEnter2D(Collider2D col)
    {
        // Any tag not matched below is ignored.
        switch (col.gameObject.tag)
        {
            case "Obstacle":
            case "Bullet":
                // Hazards hit only in Play and only when the map-editor no-clash flag is off. The
                // crash tag is recorded first, then a shield absorbs the hit. Without a shield,
                // UseItemLife is tried, and only a false result leads to CrashObject.
                if (GameManager.gamePlayState == GamePlayState.Play && !GameManager.isMapEditorNotClash)
                {
                    if (!birdManager.isUnbeatable && !birdManager.isItemBooster && !birdManager.isGoBonusStage)
                    {
                        birdManager.SetCrashObject(col.gameObject.tag);
                      
                        if (birdManager.isShield)
                        {
                            birdManager.UseItemShield();
                        }
                        else if (!birdManager.UseItemLife())
                        {
                            birdManager.CrashObject(col.gameObject, col.gameObject.tag);
                        }
                    }
                    // Logged for every hazard contact in Play, including ones the protections
                    // ignore.
                    Debug.LogWarning("OnTriggerEnter2D - obstacle tag = " + col.gameObject.tag);
                }
                break;
            case "Hunter":
                if (GameManager.gamePlayState == GamePlayState.Play)
                {
                    // With a shield, the bird infects the hunter instead of being hurt, unless it
                    // is boosting; this branch does not check the no-clash flag. Without a shield,
                    // the hunter acts like an obstacle, but there is no shield to spend.
                    if (birdManager.isShield)
                    {
                        if (!birdManager.isItemBooster)
                        {
                            birdManager.HumanInfection(col.gameObject, col.gameObject.tag);
                        }
                    }
                    else if (!GameManager.isMapEditorNotClash && !birdManager.isUnbeatable && !birdManager.isItemBooster && !birdManager.isGoBonusStage)
                    {
                        birdManager.SetCrashObject(col.gameObject.tag);
                        if (!birdManager.UseItemLife())
                        {
                            birdManager.CrashObject(col.gameObject, col.gameObject.tag);
                        }
                    }
                }
                break;

            case "Human":
                if (GameManager.gamePlayState == GamePlayState.Play || GameManager.gamePlayState == GamePlayState.BonusStage)
                {
                    // Humans are infected in play or in the bonus stage unless the booster or smog
                    // item is active.
                    if (!birdManager.isItemBooster && !birdManager.isItemSmog)
                    {
                        birdManager.HumanInfection(col.gameObject, col.gameObject.tag);
                    }
                }
                break;
            case "Coin":
            case "Coin50":
            case "Coin100":
                if (GameManager.gamePlayState == GamePlayState.Play || GameManager.gamePlayState == GamePlayState.BonusStage)
                {
                    // The sound, reward and shine all depend on Touch returning true. A shine is
                    // spawned only while fewer than two are counted live.
                    if (col.gameObject.GetComponent<Coin>().Touch())
                    {
                        GameManager.gameProcessor.PlaySound(SoundKind.GetItem);
                        birdManager.CoinReward(col.gameObject, col.gameObject.tag, false);

                        if (Shiny.liveCnt < 2)
                        {
                            coinShinyPrefabSpawner.Spawn(coinShinyPrefabObj, Vector3.zero, new Quaternion(0f, 0f, 0f,0f));
                        }
                    }
                }
                break;
            case "Jewel":
                if (GameManager.gamePlayState == GamePlayState.Play || GameManager.gamePlayState == GamePlayState.BonusStage)
                {
                    if (col.gameObject.GetComponent<Jewel>().Touch())
                    {
                        GameManager.gameProcessor.PlaySound(SoundKind.GetItem);
                        birdManager.GetJewel();
                    }
                }
                break;
            case "Bonus_Stage":
                if (GameManager.gamePlayState == GamePlayState.Play || GameManager.gamePlayState == GamePlayState.Nothing)
                {
                    if (col.gameObject.GetComponent<FieldItem>().Touch())
                    {
                        // The sprite name is stored before either call below, so it is already set
                        // when they run.
                        birdManager.tempBonusAlphabet = col.gameObject.GetComponent<UISprite>().spriteName;
                        if (GameManager.gamePlayState == GamePlayState.Play)
                        {
                            birdManager.GetBonusAlphabet();
                        }
                        else
                        {
                            birdManager.AddItemByMagnetic(BirdManager.RevivalGetItem.BonusStage);
                        }
                    }
                }
                break;
            case "Booster":
                if (GameManager.gamePlayState == GamePlayState.Play || GameManager.gamePlayState == GamePlayState.Nothing)
                {
                    // Booster pickups are refused while the bird is going to the bonus stage. The
                    // booster counter rises whether the booster is applied at once or handed to
                    // AddItemByMagnetic.
                    if (!birdManager.isGoBonusStage)
                    {
                        if (col.gameObject.GetComponent<FieldItem>().Touch())
                        {
                            GameData.Instance.gamePlay.getBoosterNum++;
                            if (GameManager.gamePlayState == GamePlayState.Play)
                            {
                                birdManager.GetItemBooster(100, false, true);
                            }
                            else
                            {
                                birdManager.AddItemByMagnetic(BirdManager.RevivalGetItem.Booster);
                            }

                        }
                    }
                }
                break;
            case "Shield":
                if (GameManager.gamePlayState == GamePlayState.Play || GameManager.gamePlayState == GamePlayState.Nothing || GameManager.gamePlayState == GamePlayState.BonusStage)
                {
                    if (col.gameObject.GetComponent<FieldItem>().Touch())
                    {
                        if (GameManager.gamePlayState == GamePlayState.Play || GameManager.gamePlayState == GamePlayState.BonusStage)
                        {
                            // A second shield turns into an extra life instead.
                            if (birdManager.isShield)
                            {
                                birdManager.GetItemLife(true);
                            }
                            else
                            {
                                birdManager.GetItemShield();
                            }
                        }
                        else
                        {
                            birdManager.AddItemByMagnetic(BirdManager.RevivalGetItem.Shield);
                        }
                    }
                }
                break;
            // The entry gate gives a booster in single play in any play state, using different
            // arguments from a field booster.
            case "Gate_Entry":
                if (!GameManager.isMultiPlay)
                {
                    birdManager.GetItemBooster(40, true, false);
                }
                break;
            case "Gate":
                // In multiplayer, reaching the gate sends the result message and leaves Play for
                // PreResult_Multi, which stops every Play-only branch above from firing again. In
                // single play it grants a life with false passed.
                if (GameManager.gamePlayState == GamePlayState.Play)
                {
                    if (GameManager.isMultiPlay)
                    {
                        GameCenterSingleton.Instance.SendMessage(NetworkProtocol.GameResult);

                        GameManager.gamePlayState = GamePlayState.PreResult_Multi;
                    }
                    else
                    {
                        birdManager.GetItemLife(false);
                    }
                }
                break;

            case "Gate_Left_Particle":
                if (GameManager.gamePlayState == GamePlayState.Play)
                {
                    GameManager.gameProcessor.PlaySound(SoundKind.BuildingExplosion);
                    // The gate is told which side was hit, true for left, and the height of the
                    // bird's parent.
                    col.transform.parent.gameObject.GetComponent<Gate>().Touch(true, transform.parent.localPosition.y);
                }
                break;

            case "Gate_Right_Particle":
                if (GameManager.gamePlayState == GamePlayState.Play)
                {
                    GameManager.gameProcessor.PlaySound(SoundKind.BuildingExplosion);
                    col.transform.parent.gameObject.GetComponent<Gate>().Touch(false, transform.parent.localPosition.y);
                }
                break;

            case "Warning":
                if (GameManager.gamePlayState == GamePlayState.Play)
                {
                    // Shows the alert at most once per block: the current block index is
                    // remembered, and a second warning in the same block is skipped. The alert is
                    // also suppressed while the bird is going to the bonus stage.
                    if (!birdManager.isGoBonusStage && birdManager.warningBlockIndex != GameManager.gameProcessor.objectManager.blockIndex)
                    {
                        birdManager.warningBlockIndex = GameManager.gameProcessor.objectManager.blockIndex;
                        Debug.LogError("warning - col.gameObject.parent.name = " + col.gameObject.transform.parent.name);
                        birdManager.ShowAlert();
                    }
                }
                break;

            case "Start_Line":
                // Sets the start flag in any play state.
                GameManager.isGameStart = true;
                break;
        }
    }

    private GameObject CreateCoinShinyObect()
    {
        return coinShinyPrefabSpawner.Spawn(coinShinyPrefabObj, Vector3.zero, new Quaternion(0f, 0f, 0f,0f));
    }
}

/// <summary>
/// Plain data holder for one bird type's settings, with public fields and an empty constructor.
/// </summary>
public class BirdInfo
{
    public string spriteName;
    public BirdKind birdKind;
    public float birdKindValue;
    public BirdTakeCondition birdTakeCondition;
    public float birdTakeValue;
    public Vector3 circleCollider;
    public Vector2 boosterPos;

    public BirdInfo()
    {
    }
}
