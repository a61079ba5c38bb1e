/*
 * Moves a pooled bullet left or right, either straight or on a slant, and hands it back to the
 * parent's PrefabSpawner once it is far enough from the origin. Init sets the kind, direction and
 * sprite, and must run before Update moves anything. OnDisable clears the live flag, so a pooled
 * bullet stays still until its next Init.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
  private const float SET_BULLET_SPEED = 100f;

  private const float SET_THREE_SHOOT_X = 0.85f;
  private const float SET_THREE_SHOOT_Y = 0.35f;

  private const float SET_DESTROY_DISTANCE = 200f;

  private BulletKind bulletKind;

  private Vector3 distance;
  private Vector3 tempPos;

  private int direct;

  private float tempDistance;
  private float destoryDistance;
  private Vector3 createPos;
  private bool isLive;

  private UISprite bulletSprite;
  private PrefabSpawner prefabSpawner;

  public enum BulletKind
  {
    Straight,

    Up,
    Down
  }

  void Awake()
  {
    bulletSprite = transform.FindChild("Sprite").GetComponent<UISprite>();
    
    distance = Vector3.zero;

    isLive = false;
  }

  void Start()
  {
    prefabSpawner = transform.parent.GetComponent<PrefabSpawner>();
  }

  void Update()
  {
    if (GameManager.gamePlayState == GamePlayState.Pause)
      return;

    if (!isLive)
      return;

    // The speed is 100 units per second. Slanted bullets move 0.85 of that horizontally and 0.35
    // vertically, with Up taking a negative y step and Down a positive one.
    tempDistance = SET_BULLET_SPEED * Time.smoothDeltaTime;

    if (bulletKind == BulletKind.Straight)
    {
      distance.x = tempDistance * direct;
    }
    else
    {
      distance.x = tempDistance * direct * SET_THREE_SHOOT_X;

      if (bulletKind == BulletKind.Up)
      {
        distance.y = -tempDistance * SET_THREE_SHOOT_Y;
      }
      else if (bulletKind == BulletKind.Down)
      {
        distance.y = tempDistance * SET_THREE_SHOOT_Y;
      }
    }
    
    transform.localPosition += distance;

    // The check uses the absolute local x, so it measures distance from the parent's origin on
    // either side.
    if (Mathf.Abs(transform.localPosition.x) >= destoryDistance)
    {
      prefabSpawner.DestroyObject(gameObject);
    }
  }

  void OnEnable()
  {
  }

  void OnDisable()
  {
    distance = Vector3.zero;
    isLive = false;
  }

  public void Init(BulletKind kind)
  {
    bulletKind = kind;

    distance = Vector3.zero;
		// Slanted bullets get a limit of 170 against their 85 units per second sideways, and
		// straight ones get 200 against 100. Both therefore reach their limit after about 2
		// seconds.
		destoryDistance = SET_DESTROY_DISTANCE * (bulletKind == BulletKind.Straight ? 1.0f : SET_THREE_SHOOT_X);

    direct = GameManager.birdDirection == BirdDirection.Left ? 1 : -1;
    
    isLive = true;

    if (GameData.Instance.save.birdGroup == BirdGroup.Cure)
    {
      bulletSprite.spriteName = "bullet_cure";
    }
    else
    {
      bulletSprite.spriteName = "bullet_infect";
    }
  }

}
