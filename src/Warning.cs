/*
 * Slides a warning sprite horizontally across the play area and hands it back to the parent
 * PrefabSpawner once it has gone far enough. Init must run before each use: it sets the travel
 * direction from GameManager.birdDirection, mirrors the sprites and places the object on the side
 * opposite the direction of travel. Update moves it only during the Play screen in the Play or
 * Loading phase. OnDisable clears isLive, so a reused instance stays still until Init runs again.
 */
using UnityEngine;

public class Warning : MonoBehaviour
{

    #region member variables

    private Vector3 distance;
    private Vector3 tempPos;

    /// <summary>
    /// Local-unit values; Start scales the speed and recomputes the destroy distance from the
    /// unscaled start x.
    /// </summary>
    private float SET_SPEED = 700f;
    private float SET_START_X = 750f;
    private float SET_DESTROY_DISTANCE = 750f;

    private int direct;
    private float tempDistance;
    private float destoryDistance;
    private Vector3 createPos;
    private bool isLive;

    private UISprite birdSprite;
    private UISprite effectSprite;
    private Vector3 effectPos;

    private PrefabSpawner prefabSpawner;

    #endregion

    #region activate method

    private void Awake()
    {
        distance = Vector3.zero;
        isLive = false;
        birdSprite = transform.FindChild("Sprite (bird)").GetComponent<UISprite>();
        effectSprite = transform.FindChild("Sprite (effect)").GetComponent<UISprite>();
        effectPos = effectSprite.transform.localPosition;
    }
    #endregion

    #region start method	
    void Start()
    {
        SET_SPEED *= GameManager.gameScale;
		// Overrides the initializer: 750 × 4 × gameScale, which is 3000 at scale 1.
		SET_DESTROY_DISTANCE = SET_START_X * 4f * GameManager.gameScale;
        prefabSpawner = transform.parent.GetComponent<PrefabSpawner>();
    }

    #endregion

    #region update method
    void Update()
    {
        if (GameManager.gameState == GameState.Play)
        {
            switch (GameManager.gamePlayState)
            {
                case GamePlayState.Play:
                case GamePlayState.Loading:
                    if (!isLive) return;

                    tempDistance = SET_SPEED * Time.deltaTime;
                    distance.x = tempDistance * direct;
                    transform.localPosition += distance;

                    // At scale 1, going left starts at x = 750, moves 700 units per second and is
                    // returned once x reaches -3000, a 3750-unit trip of about 5.4 s.
                    if (Mathf.Abs(transform.localPosition.x) >= destoryDistance)
                    {
                        prefabSpawner.DestroyObject(this.gameObject);
                    }
                    break;
            }
        }
    }

    #endregion
 
    #region OnDisable

    void OnDisable()
    {
        // Clearing the flag on disable stops movement for a pooled object until Init runs.
        isLive = false;
    }

    #endregion
    #region other method

    public void Init()
    {		
		// Copies the value SET_DESTROY_DISTANCE holds at this moment.
		destoryDistance = SET_DESTROY_DISTANCE;
        direct = GameManager.birdDirection == BirdDirection.Left ? -1 : 1;
        isLive = true;

        // 부딪혀 다가오는 새의 방향이 왼쪽일때
        if (GameManager.birdDirection == BirdDirection.Left)
        {
            birdSprite.flip = UIBasicSprite.Flip.Nothing;
            effectSprite.flip = UIBasicSprite.Flip.Nothing;
            effectSprite.transform.localPosition = effectPos;
        }
        else
        {
            birdSprite.flip = UIBasicSprite.Flip.Horizontally;
            effectSprite.flip = UIBasicSprite.Flip.Horizontally;
            // Mirrors the effect's offset across the sprite's centre by negating x.
            effectSprite.transform.localPosition = new Vector3(effectPos.x * -1f, effectPos.y, effectPos.z);
        }

        // Starts on the opposite side from travel: at +750 when going left (direct -1) and at -750
        // when going right.
        transform.localPosition = new Vector3(SET_START_X * (GameManager.birdDirection == BirdDirection.Left ? 1 : -1), 0, 0);
    }

    #endregion
}
