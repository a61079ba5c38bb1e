/*
 * Shows a floating +N coin reward that drifts away while spinning about y, then hands itself back
 * to the parent's PrefabSpawner after one second. Init sets the drift direction from the bird's
 * facing and resets the label, timer and angle.
 */
using UnityEngine;

public class CoinReward : MonoBehaviour
{
  private Vector3 birdDirection;

  private int offset;

  private bool isLive;
  private float liveTime;

  private PrefabSpawner prefabSpawner;
  private UISprite coinSprite;
  private UILabel numLabel;

  private float angle;

  void Awake()
  {
    coinSprite = transform.FindChild("Sprite").GetComponent<UISprite>();
    numLabel = transform.FindChild("Label").GetComponent<UILabel>();
  }

  void Start()
  {
    prefabSpawner = transform.parent.GetComponent<PrefabSpawner>();
  }

  void Update()
  {
    // The reward freezes only when the game is in the Play state and play is paused.
    if (GameManager.gameState == GameState.Play && GameManager.gamePlayState == GamePlayState.Pause)
      return;

    // The drift is mostly sideways, away from the bird's facing, and rises at 0.2 of the
    // horizontal rate, scaled by SET_WIDTH and LAYER_SPEED.
    transform.localPosition += birdDirection * GameManager.LAYER_SPEED * Time.smoothDeltaTime;

    angle += 5f;
    coinSprite.transform.localRotation = Quaternion.Euler(0, angle, 0);

    // Paused frames return early, so the one-second lifetime counts only time that is not paused.
    liveTime += Time.deltaTime;

    if (liveTime >= 1.0f)
    {
      prefabSpawner.DestroyObject(gameObject);
    }
  }

  void OnEnable()
  {
  }

  public void Init(int num)
  {
    if (GameManager.birdDirection == BirdDirection.Left)
    {
      birdDirection = new Vector3(1, 0.2f, 0) * GameManager.SET_WIDTH;
      offset = -1;
    }
    else
    {
      birdDirection = new Vector3(-1, 0.2f, 0) * GameManager.SET_WIDTH;
      offset = 1;
    }
    
    numLabel.text = "+" + num.ToString();
    isLive = true;
    liveTime = 0.0f;
    angle = 0;
  }
}
