/*
 * Draws another player's bird from received network positions and smooths it toward them each
 * frame. ReceviePos turns the other player's meter count into a screen x relative to this client's
 * own bird, stores the target position and rotation, and shows an edge marker when that target
 * lies off screen. Update then eases or snaps the parent bird object toward the target and places
 * the marker. InitBirdInfo picks the sprite from the shared bird tables and resets effects, and
 * relies on the references Awake has found.
 */
using UnityEngine;

public enum BirdClass
{
  Player,
  Multi,
  Nothing
}

public class BirdMultiPlayer : SpriteAnimation
{
  [HideInInspector]
  public int itemLife;
  [HideInInspector]
  public int itemLifeLimit;

  private GameObject revivalObj;

  [HideInInspector]
  public bool isUnbeatable;
  private float unbeatableTime;

  private Vector3 tempVector3 = Vector3.zero;
  private Vector2 tempVector2 = Vector2.zero;

  private GameObject birdObj;
  private UISprite birdSprite;
  private UISprite shadowSprite;

  private GameObject noticeObj;
  private UISprite noticeSprite;

  private float alphaValue;
  private bool alphaFlag;

  private BirdSmog birdSmog;

  private BirdInfo birdInfo;

  [HideInInspector]
  public GameObject dieAniObj;
  private GameObject crashdObj;

  private Vector3 correctPlayerPos = Vector3.zero;
  private Quaternion correctPlayerRot = Quaternion.identity;

  private float beforeY;
  private float smogTime;

  private float checkScreenWidth;


  void Awake()
  {
    Init();

    birdObj     = transform.parent.gameObject;
    birdSmog    = transform.parent.parent.FindChild("BirdSmoke").GetComponent<BirdSmog>();
    birdSprite  = GetComponent<UISprite>();
    shadowSprite = transform.parent.FindChild("Sprite (shadow)").GetComponent<UISprite>();
    revivalObj = transform.parent.FindChild("EF_Revive").gameObject;
    dieAniObj = transform.FindChild("Bird_Die").gameObject;
    noticeObj = transform.parent.parent.FindChild("Notice").gameObject;
    noticeSprite = noticeObj.transform.FindChild("Sprite").GetComponent<UISprite>();
  }

  void Start()
  {
    // Scaling the parent makes the bird, shadow and effects grow together. checkScreenWidth is the
    // half screen width in the same scaled units, and both ReceviePos and Update use it as the
    // off-screen limit.
    transform.parent.localScale = new Vector3(GameManager.gameDyScale, GameManager.gameDyScale, 1.0f);
    noticeObj.transform.localScale = new Vector3(GameManager.gameDyScale, GameManager.gameDyScale, 1.0f);
    checkScreenWidth = GameManager.SET_WIDTH_HALF * GameManager.gameDyScale;
  }

  void Update()
  {
    AnimationHandler();

    // The threshold is 75 units. Within it the bird moves a tenth of the remaining gap each frame,
    // not scaled by deltaTime, so small corrections ease in. A larger jump, such as 200 units,
    // snaps straight to the target.
    if (Vector3.Distance(correctPlayerPos, birdObj.transform.localPosition) < 0.15f * 500)
    {
      birdObj.transform.localPosition = Vector3.Lerp(birdObj.transform.localPosition, correctPlayerPos, 10 * 0.01f);
      transform.localRotation = Quaternion.Lerp(transform.localRotation, correctPlayerRot, 10 * 0.01f);
    }
    else
    {
      birdObj.transform.localPosition = correctPlayerPos;
      transform.localRotation = correctPlayerRot;
    }

    if (noticeSprite.enabled)
    {
      // The marker sits 76 scaled units inside whichever screen edge the received position is
      // beyond, keeping the bird's current height.
      if (correctPlayerPos.x >= checkScreenWidth)
      {
        noticeObj.transform.localPosition = GetTempVector3(checkScreenWidth - 76 * GameManager.gameDyScale, birdObj.transform.localPosition.y, 0);
      }
      else
      {
        noticeObj.transform.localPosition = GetTempVector3(-checkScreenWidth + 76 * GameManager.gameDyScale, birdObj.transform.localPosition.y, 0);
      }      
    }

    // Subtracting 0.75 rather than zeroing keeps the period even when a frame overshoots, so
    // beforeY holds the parent height from at most about 0.75 seconds earlier.
    smogTime += Time.deltaTime;
    if (smogTime >= 0.75f)
    {
      smogTime -= 0.75f;
      beforeY = transform.parent.localPosition.y;
    }
  }

  public void ReceviePos(float x, float y, float z, int moveMeter)
  {
    // The received x is ignored, and horizontal position comes from the meter gap to this client's
    // bird. With gameDyScale 1, a lead of 2 meters gives birdX + 2 * 0.2 * 284, which is birdX +
    // 113.6. The y value is scaled into screen units, and z becomes the z rotation in degrees.
    correctPlayerPos.x = GameManager.birdX + (moveMeter - GameManager.moveMeter) * GameManager.gameDyScale * 0.2f * 284;
    correctPlayerPos.y = y * GameManager.gameDyScale;
    correctPlayerPos.z = 0;
    correctPlayerRot = Quaternion.Euler(0, 0, z);

    if( correctPlayerPos.x >= checkScreenWidth || correctPlayerPos.x <= -checkScreenWidth )
    {
      // The marker is only switched on in the listed states. In any other state an off-screen
      // target leaves it as it was, because the hiding branch below runs only for on-screen
      // targets.
      switch( GameManager.gamePlayState )
      {
      case GamePlayState.Play:
      case GamePlayState.Revival:
      case GamePlayState.Pause:
      case GamePlayState.GameOver:
      case GamePlayState.End:
      case GamePlayState.Result:
        noticeSprite.enabled = true;
        break;
      default:
        break;
      }

      Debug.LogError("x = " + correctPlayerPos.x);
    }
    else
    {
      noticeSprite.enabled = false;
    }
  }

  /// <summary>
  /// Turning the flag on resets the blink alpha, blink direction and timer. Turning it off changes
  /// only the flag.
  /// </summary>
  void SetUnbeatable(bool isFlag)
  {
    isUnbeatable = isFlag;

    if (isUnbeatable)
    {
      alphaValue = 1.0f;
      alphaFlag = false;
      unbeatableTime = 0.0f;
    }
  }

  public void DisableSmog()
  {
    birdSmog.DisableAllSmog();
  }

  /// <summary>
  /// Serves both a fresh start and a revival. A fresh start also clears the smoke timers, hides the
  /// revive effect and sets full alpha, while a revival makes the bird unbeatable. birdIndex must
  /// be a valid index into the table for the chosen group.
  /// </summary>
  public void InitBirdInfo(bool isRevival, BirdGroup bGroup, int birdIndex)
  {
    DisableSmog();

    if (isRevival)
    {
      shadowSprite.enabled = true;
    }
    else
    {
      beforeY = 0;
      smogTime = 0;
      revivalObj.SetActive(false);
      birdSprite.alpha = 1;
    }

    // BirdInfo is a class, so this writes Basic into the shared table entry itself, not into a
    // copy.
    birdInfo = (bGroup == BirdGroup.Cure) ? GameManager.setBirdInfo.cureBirdInfo[birdIndex] : GameManager.setBirdInfo.infectBirdInfo[birdIndex];
    birdInfo.birdKind = BirdKind.Basic;

    birdSprite.spriteName         = birdInfo.spriteName;
    Init();

    // MakePixelPerfect sizes the sprite to the sprite name just assigned.
    birdSprite.MakePixelPerfect();

    // This half alpha overrides the full alpha set above, so the bird ends at 0.5 alpha on both
    // paths.
    birdSprite.alpha              = 0.5f;
    birdSprite.flip = UIBasicSprite.Flip.Horizontally;

    revivalObj.transform.localRotation = Quaternion.Euler(0, 180, 0);
    
    if (!isRevival)
      shadowSprite.enabled = true;

    SetUnbeatable(isRevival);

    dieAniObj.SetActive(false);
    noticeSprite.enabled = false;
  }

  /// <summary>
  /// One field is reused to avoid new allocations. Vector3 is a struct, so each caller receives its
  /// own copy of the returned value.
  /// </summary>
  Vector3 GetTempVector3(float x, float y, float z)
  {
    tempVector3.x = x;
    tempVector3.y = y;
    tempVector3.z = z;

    return tempVector3;
  }

  /// <summary>
  /// The Vector2 is converted to the Vector3 return type, so z comes back as 0.
  /// </summary>
  Vector3 GetTempVector2(float x, float y)
  {
    tempVector2.x = x;
    tempVector2.y = y;

    return tempVector2;
  }
}
