/*
 * Scrolls and swaps the game's background art across three child maps: the first two take turns as
 * the visible country map, and the third serves the bonus stage. Each frame the visible map's two
 * textures have their UV offset advanced and wrapped into the 0–1 range, which gives an endless
 * horizontal scroll. ChangeBackground slides the hidden country map in beside the visible one and
 * loads a new country into it. Update hides the old map once the new one reaches x = 0. Init
 * resets the maps, the seen-country flags and the scroll direction that MovingMap uses.
 */
using UnityEngine;

public class Background : MonoBehaviour
{
    /// <summary>
    /// Holds one background map: its root object, two textures that share one UV rectangle, and
    /// that rectangle, whose x is the scroll offset.
    /// </summary>
    public struct MapBackground
    {
        public UITexture uiTexture1;
        public UITexture uiTexture2;
        public Rect rect;
        public GameObject mapObj;
    }

    private float x;
    /// <summary>
    /// Sign and scale of the UV scroll. Init sets it to -1 for a right-moving bird and 1 otherwise,
    /// replacing the value set in Awake.
    /// </summary>
    private float xSpeed;
    private int drawIndex = 0;

    private Vector3 birdDirection;
    private GameCountry nowCountry;
    private bool isChanging;

    private MapBackground[] mapBG = new MapBackground[3];
    /// <summary>
    /// One flag per country value 0–4, set once that country has been shown. ChangeCountry clears
    /// all of them after all five are set.
    /// </summary>
    private bool[] isAppearMap = new bool[5];

    private void Awake()
    {
        drawIndex = 0;
        // get MapBackground info
        for (int i = 0; i < 3; i++)
        {
            mapBG[i] = new MapBackground();
            // Children must be named Map1, Map2 and Map3, and each must have Bg1/Texture and
            // Bg2/Texture below it.
            mapBG[i].mapObj = transform.FindChild("Map" + (i + 1)).gameObject;
            mapBG[i].uiTexture1 = mapBG[i].mapObj.transform.FindChild("Bg1/Texture").GetComponent<UITexture>();
            mapBG[i].uiTexture2 = mapBG[i].mapObj.transform.FindChild("Bg2/Texture").GetComponent<UITexture>();
            mapBG[i].rect = new Rect(0f, 0f, 1f, 1f);
        }

        xSpeed = 1f * GameManager.LAYER_SPEED;
    }	

	// Use this for initialization
	void Start ()
    {
        this.transform.localScale = new Vector3(GameManager.gameDyScale, GameManager.gameDyScale, 1f);

        SetBackground(GameCountry.Usa, drawIndex);
    }
	
	// Update is called once per frame
	void Update ()
    {
        switch(GameManager.gamePlayState)
        {
            case GamePlayState.Loading:
            case GamePlayState.Opening1:
            case GamePlayState.Opening2:
            case GamePlayState.Play:
                // While a swap is running, both country maps slide together and the UV scroll is
                // paused until the swap ends.
                if (isChanging)
                {
                    mapBG[0].mapObj.transform.localPosition += birdDirection * GameManager.LAYER_SPEED * Time.smoothDeltaTime;
                    mapBG[1].mapObj.transform.localPosition += birdDirection * GameManager.LAYER_SPEED * Time.smoothDeltaTime;

                    if (GameManager.birdDirection == BirdDirection.Right)
                    {
                        // The swap ends when the incoming map, the one not at drawIndex, reaches x
                        // = 0 from its side: at or above 0 here, and at or below 0 for leftward
                        // flight. The outgoing map is then hidden and drawIndex flips.
                        if (drawIndex == 0)
                        {
                            if (mapBG[1].mapObj.transform.localPosition.x >= 0f)
                            {
                                mapBG[0].mapObj.SetActive(false);
                                isChanging = false;
                                drawIndex = 1;
                            }
                        }
                        else
                        {
                            if (mapBG[0].mapObj.transform.localPosition.x >= 0f)
                            {
                                mapBG[1].mapObj.SetActive(false);
                                isChanging = false;
                                drawIndex = 0;
                            }
                        }
                    }
                    else
                    {
                        if (drawIndex == 0)
                        {
                            if (mapBG[1].mapObj.transform.localPosition.x <= 0f)
                            {
                                mapBG[0].mapObj.SetActive(false);
                                isChanging = false;
                                drawIndex = 1;
                            }
                        }
                        else
                        {
                            if (mapBG[0].mapObj.transform.localPosition.x <= 0f)
                            {
                                mapBG[1].mapObj.SetActive(false);
                                isChanging = false;
                                drawIndex = 0;
                            }
                        }
                    }
                }
                else
                {
                    MovingMap(drawIndex);
                }
                break;
            // In the bonus stage only the bonus map, index 2, is scrolled, and only in the Start,
            // Play and End bonus phases.
            case GamePlayState.BonusStage:
                if (GameManager.bonusPlayState == BonusPlayState.Start || GameManager.bonusPlayState == BonusPlayState.Play || GameManager.bonusPlayState == BonusPlayState.End)
                {
                    MovingMap(2);
                }
                break;
        }
	}

    /// <summary>
    /// Advances one map's UV offset by LAYER_SPEED × frame time × xSpeed and wraps it. For a
    /// right-moving bird with xSpeed -1, an offset of 0.02 minus a step of 0.03 gives -0.01, which
    /// is at or below 0, so 1 is added and the result is 0.99. The wrap test follows the bird's
    /// direction, not the sign of xSpeed. Both textures get the same rectangle so they stay
    /// aligned.
    /// </summary>
    private void MovingMap(int index)
    {
        x = mapBG[index].rect.x + GameManager.LAYER_SPEED * Time.smoothDeltaTime * xSpeed;
        if (GameManager.birdDirection == BirdDirection.Right)
        {
            if (x <= 0f)
            {
                x += 1f;
            }
        }
        else
        {
            if (x >= 1f)
            {
                x -= 1f;
            }
        }

        mapBG[index].rect.x = x;
        mapBG[index].uiTexture1.uvRect = mapBG[index].rect;
        mapBG[index].uiTexture2.uvRect = mapBG[index].rect;
    }

    /// <summary>
    /// Loads the texture named background_ plus the lowercased country name from the Background
    /// resource folder into both textures of the given map. It also records that country as the
    /// current one, which is what ChangeCountry avoids repeating.
    /// </summary>
    public void SetBackground(GameCountry gCountry, int index)
    {
        string fileName = "background_" + gCountry.ToString().ToLower();
        string tileName = "tile_" + gCountry.ToString().ToLower();
        int monDepth;
        UIBasicSprite.Flip tileFlip = UIBasicSprite.Flip.Nothing;

        switch (gCountry)
        {
            case GameCountry.Usa:
                monDepth = 4;
                break;
            case GameCountry.Korea:
                monDepth = 1;
                break;
            case GameCountry.Japan:
                monDepth = 1;
                break;
            case GameCountry.China:
                monDepth = 1;
                tileFlip = UIBasicSprite.Flip.Vertically;
                break;
            case GameCountry.Egypt:
                monDepth = 1;
                break;
            default:
                monDepth = 1;
                break;
        }

        nowCountry = gCountry;

        mapBG[index].uiTexture1.mainTexture = Resources.Load("Background/" + fileName, typeof(Texture2D)) as Texture2D;
        mapBG[index].uiTexture2.mainTexture = Resources.Load("Background/" + fileName, typeof(Texture2D)) as Texture2D;
    }

    /// <summary>
    /// Entering puts the bonus map at the origin and shows it, then pushes both country maps 1000
    /// units down; leaving reverses each step. The country-map shifts are relative, so calls must
    /// alternate true and false to bring the maps back to where they were.
    /// </summary>
    public void ChangeBonusStage(bool isBonusStage)
    {
        if (isBonusStage)
        {
            mapBG[2].mapObj.transform.localPosition = new Vector3(0f, 0f, 0f);
            mapBG[2].mapObj.SetActive(true);
            mapBG[0].mapObj.transform.localPosition = new Vector3(mapBG[0].mapObj.transform.localPosition.x, mapBG[0].mapObj.transform.localPosition.y - 1000f, mapBG[0].mapObj.transform.localPosition.z);
            mapBG[1].mapObj.transform.localPosition = new Vector3(mapBG[1].mapObj.transform.localPosition.x, mapBG[1].mapObj.transform.localPosition.y - 1000f, mapBG[1].mapObj.transform.localPosition.z);
        }
        else
        {
            mapBG[2].mapObj.transform.localPosition = new Vector3(0f, -1000f, 0f);
            mapBG[2].mapObj.SetActive(false);
            mapBG[0].mapObj.transform.localPosition = new Vector3(mapBG[0].mapObj.transform.localPosition.x, mapBG[0].mapObj.transform.localPosition.y + 1000f, mapBG[0].mapObj.transform.localPosition.z);
            mapBG[1].mapObj.transform.localPosition = new Vector3(mapBG[1].mapObj.transform.localPosition.x, mapBG[1].mapObj.transform.localPosition.y + 1000f, mapBG[1].mapObj.transform.localPosition.z);
        }
    }

    /// <summary>
    /// Resets for a new run: seen flags are cleared, the first map is shown at the origin, the
    /// second is hidden, and the bonus map is parked 1000 units down and hidden. The starting UV
    /// offset is 1 for a right-moving bird, counting down, and 0 otherwise, with xSpeed set to
    /// match. A random first country is then loaded into map 0.
    /// </summary>
    public void Init()
    {
        isChanging = false;
        drawIndex = 0;
        for (int i = 0; i < isAppearMap.Length; i++)
        {
            isAppearMap[i] = false;
        }

        mapBG[0].mapObj.transform.localPosition = Vector3.zero; ;
        mapBG[0].mapObj.SetActive(true);

        mapBG[1].mapObj.SetActive(false);
        mapBG[2].mapObj.transform.localPosition = new Vector3(0f, -1000f, 0f);
        mapBG[2].mapObj.SetActive(false);

        SetActiveUpDown(true);
        if (GameManager.birdDirection == BirdDirection.Right)
        {
            x = 1f;
            xSpeed = -1f;
        }
        else
        {
            x = 0f;
            xSpeed = 1f;
        }
        mapBG[drawIndex].rect.x = x;
        mapBG[drawIndex].uiTexture1.uvRect = mapBG[drawIndex].rect;
        mapBG[drawIndex].uiTexture2.uvRect = mapBG[drawIndex].rect;

        ChangeCountry(true);
    }

    public void SetActiveUpDown(bool flag)
    {
        if (nowCountry != GameCountry.Usa && !flag)
        {
            return;
        }
    }

    /// <summary>
    /// At init this fills the visible map with any of the five countries; otherwise it fills the
    /// other map. It starts from a random value and steps forward cyclically past the current
    /// country and any already seen. For example, with current 2, seen {0,2} and random 2, the next
    /// value 3 is chosen. Once all five are seen, the flags are cleared first.
    /// </summary>
    private void ChangeCountry(bool isInit)
    {
        int index = 0;
        if (isInit)
        {
            index = drawIndex;
        }
        else
        {
            if (drawIndex == 0)
            {
                index = 1;
            }
            else
            {
                index = 0;
            }
        }

        int r = Random.Range(0, 5);
        if (!isInit)
        {
            int c = 0;
            for (int i = 0; i < isAppearMap.Length; i++)
            {
                if (isAppearMap[i])
                {
                    c++;
                }
            }

            if (c >= 5)
            {
                for (int i = 0; i < isAppearMap.Length; i++)
                {
                    isAppearMap[i] = false;
                }
            }

            while (nowCountry == (GameCountry)r || isAppearMap[r])
            {
                r++;
                
                if (r >= 5)
                {
                    r = 0;
                }
            }
        }

        isAppearMap[r] = true;

        SetBackground((GameCountry)r, index);
        GameManager.gameCountry = (GameCountry)r;
        GameManager.gameProcessor.uiManager.SetCity(((GameCountry)r).ToString());
    }

    /// <summary>
    /// Starts a country swap. The hidden country map is placed 2272 units from the visible one on
    /// the side the bird comes from, at negative x for rightward flight. It is then shown and
    /// loaded with the next country, and Update slides both maps until the new one reaches x = 0.
    /// </summary>
    public void ChangeBackground()
    {
        isChanging = true;
        if (GameManager.birdDirection == BirdDirection.Right)
        {
            birdDirection = Vector3.right * GameManager.SET_WIDTH;
        }
        else
        {
            birdDirection = Vector3.left * GameManager.SET_WIDTH;
        }

        float x = 2272f;
        if (GameManager.birdDirection == BirdDirection.Right)
        {
            x *= -1f;
        }
        else
        {
            x *= 1f;
        }

        if (drawIndex == 0)
        {
            mapBG[1].mapObj.transform.localPosition = new Vector3(mapBG[0].mapObj.transform.localPosition.x + x, 0f, 0f);
            mapBG[1].mapObj.SetActive(true);
        }
        else
        {
            mapBG[0].mapObj.transform.localPosition = new Vector3(mapBG[1].mapObj.transform.localPosition.x + x, 0f, 0f);
            mapBG[0].mapObj.SetActive(true);
        }

        ChangeCountry(false);
    }
}
