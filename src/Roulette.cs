/*
 * Runs a five-slot vertical prize roulette. Init picks the winning slot by a weighted random draw
 * before any spin. A vertical flick in the touch area, or RouletteSpin, then starts the spin.
 * PlayRoulette runs from Update each frame: it speeds the items up, holds them, slows them down
 * and wraps them around, then snaps the preselected winner to the centre. Update also blinks the
 * two lights and the arrow hints from isPlay and isStart. getItem holds the prize, and Init has to
 * run again before another spin.
 */
using UnityEngine;
using System.Collections;

public class Roulette : MonoBehaviour
{
    //アイテム
    public enum Item
    {
        Nothing,
        Life,
        Jewel,
        Booster,
        Coin,
        Shield,
    };

    //宝石数
    public const int JEWEL_NUM_ROULETTE = 5;

    //コイン数
    public const int COIN_NUM_ROULETTE = 100;

    /// <summary>
    /// Slot i is child "Sprite (i)"; slot 1 shows the jewel count and slot 3 the coin count,
    /// matching Jewel and Coin in the enum.
    /// </summary>
    private UISprite[] item = new UISprite[5];

    //獲得率
    private int[] probability = new int[] { 35, 40, 55, 80, 100 };

    /// <summary>
    /// Vertical movement per frame in local units; Init resets it to 0, so every spin starts from
    /// rest.
    /// </summary>
    private float speed = 15.0f;
    private Vector3 tempVector3 = Vector3.zero;
    private Vector2 tempVector2 = Vector2.zero;

    /// <summary>
    /// Together these give three states: idle (false, false), spinning (true, true) and stopped
    /// with the result shown (true, false).
    /// </summary>
    private bool isPlay;    //ルーレットプレイ判定
    private bool isStart;   //ルーレットスタート判定
    private bool isUp;      //ルーレット方向判定
    private Ray touchRay;   //タッチレイ
    private RaycastHit touchRaycastHit; //タッチRayのVC対応用RaycastHit格納変数
    private Rect touchRect; //判定範囲

    /// <summary>
    /// iTween arguments built once in Awake and reused to bounce the winning item's sprite.
    /// </summary>
    private Hashtable bounceHash = new Hashtable();

    private int dir;
    private int nextIndex;
    /// <summary>
    /// Frame counter for the current spin that drives the speed schedule in PlayRoulette.
    /// </summary>
    private int process;

    //[MOD] 当選アイテム格納変数
    [HideInInspector]
    public Item getItem;
    //当選アイテムインデックス
    private int selectIndex;

    private UILabel buttonLabel;

    private UILabel jewelNumLabel;
    private UISprite light1Sprite;
    private UISprite light2Sprite;
    private UISprite arrowUpSprite;
    private UISprite arrowDownSprite;


    /// <summary>
    /// 0 lights only light1, 1 lights only light2, and any other value lights both.
    /// </summary>
    private int lightCnt;
    private float tempTime;
    private float tempTime2;
    /// <summary>
    /// 初期化
    /// </summary>
    private void Awake()
    {
        for (int i = 0; i < 5; i++)
        {
            // These paths must match the prefab hierarchy, or GetComponent is called on a missing
            // child and Awake throws.
            item[i] = transform.FindChild("Other/Sprite (body)/Item/Sprite (" + i + ")").GetComponent<UISprite>();
        }

        transform.FindChild("Other/Sprite (body)/Item/Sprite (1)/Sprite/Label").GetComponent<UILabel>().text = "x " + JEWEL_NUM_ROULETTE.ToString();
        transform.FindChild("Other/Sprite (body)/Item/Sprite (3)/Sprite/Label").GetComponent<UILabel>().text = "x " + COIN_NUM_ROULETTE.ToString();
        buttonLabel = transform.FindChild("Other/Sprite (body)/Sprite (Spin)/Label").GetComponent<UILabel>();
        jewelNumLabel = transform.FindChild("Other/Sprite (body)/Jewel/Label").GetComponent<UILabel>();
        light1Sprite = transform.FindChild("Other/Sprite (light_1)").GetComponent<UISprite>();
        light2Sprite = transform.FindChild("Other/Sprite (light_2)").GetComponent<UISprite>();
        arrowUpSprite = transform.FindChild("Other/Sprite (body)/Sprite (arrow_up)").GetComponent<UISprite>();
        arrowDownSprite = transform.FindChild("Other/Sprite (body)/Sprite (arrow_down)").GetComponent<UISprite>();

        // Assigned here so that Init, called from Start, can hide it.
        turnLightObj = transform.FindChild("Other/Sprite (light)").gameObject;

        bounceHash.Add("islocal", true);
        bounceHash.Add("easeType", iTween.EaseType.easeOutElastic);
        // GetTempVector3 returns a struct copy, so later calls do not change the scale stored in
        // the table.
        bounceHash.Add("scale", GetTempVector3(1.2f, 1.2f, 1));
    }

    /// <summary>
    /// 開始処理
    /// </summary>
    private void Start()
    {
        // The fields serve as bounds rather than as a real Rect: x is the minimum X, width the
        // maximum X, y the maximum Y and height the minimum Y, in pixels from the screen centre.
        // At scale 1 the start point must lie within -112..112 on X and -176..146 on Y.
        touchRect = new Rect(-112 * GameManager.gameDyScale, 146 * GameManager.gameDyScale, 112 * GameManager.gameDyScale, -176 * GameManager.gameDyScale);
        Init();
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init()
    {
        //初期データ設定
        isPlay = false;
        isStart = false;
        process = 0;
        speed = 0;
        // probability holds cumulative thresholds out of 100, and the first one greater than rand
        // picks the slot, giving 35, 5, 15, 25 and 20 percent. For example, rand 37 fails 35 but
        // passes 40, so slot 1 (Jewel) wins.
        int rand = Random.Range(0, COIN_NUM_ROULETTE);
        for (int i = 0; i < probability.Length; i++)
        {
            if (rand < probability[i])
            {
                selectIndex = i;
                break;
            }
        }

        //ルーレットアイテム初期設定
        for (int i = 0; i < 5; i++)
        {
            // Clears the yellow tint and the scaled sprite left on the previous winner.
            item[i].color = new Color(1, 1, 1, 1);
            GameObject obj = item[i].transform.FindChild("Sprite").gameObject;
            obj.transform.localScale = GetTempVector3(1, 1, 1);
        }

        //ルーレットボタン初期設定
        getItem = (Item)(selectIndex + 1);
        buttonLabel.text = GameUtil.GetTextValue("roulette_spin");
        jewelNumLabel.text = GameData.Instance.save.haveJewel.ToString();

        lightCnt = 0;
        tempTime = 0;
        tempTime2 = 0;
        // The button stays hidden until EndTurnLight shows it after the stop effect.
        buttonLabel.transform.parent.gameObject.SetActive(false);
        turnLightObj.SetActive(false);
    }

    /// <summary>
    /// ルーレット回転処理
    /// </summary>
    public bool RouletteSpin()
    {
        // Returns true only once a spin has stopped; starting or running a spin returns false.
        // This start path spins downward and plays no BGM, unlike the flick start in GameTouch.
        if (isPlay)
        {
            if (!isStart)
            {
                return true;
            }
        }
        else
        {
            isPlay = true;
            isStart = true;
            isUp = false;
            arrowUpSprite.enabled = false;
            arrowDownSprite.enabled = false;
            buttonLabel.text = "...";
        }
        return false;
    }

    private void EndBonuce()
    {
        buttonLabel.transform.parent.gameObject.SetActive(true);
    }
    private GameObject turnLightObj;
    /// <summary>
    /// Called by name through Invoke 1.75 s after the stop, so renaming it breaks that call.
    /// </summary>
    private void EndTurnLight()
    {
        buttonLabel.transform.parent.gameObject.SetActive(true);
        turnLightObj.SetActive(false);
        GameManager.gameProcessor.PlaySound(SoundKind.GetItemAll);
    }



    /// <summary>
    /// 更新処理
    /// </summary>
    private void Update()
    {
        // Runs first so that a stop this frame is already reflected in isStart for the light logic
        // below.
        PlayRoulette();

        if (isPlay)
        {
            if (isStart)
            {
                // While spinning, the lights swap every 0.2 s.
                tempTime = tempTime + Time.deltaTime;
                if (tempTime < 0.2f)
                {
                    lightCnt = 0;
                }
                else
                {
                    lightCnt = 1;
                    if (tempTime >= 0.4f)
                    {
                        tempTime =  0.0f;
                    }
                }
            }
            else
            {
                // Both lights stay on once the result is shown.
                lightCnt = 2;
            }
        }
        else
        {
            // While idle, the lights swap every 0.5 s.
            tempTime = tempTime + Time.deltaTime;
            if (tempTime < 0.5f)
            {
                lightCnt = 0;
            }
            else
            {
                lightCnt = 1;
                if (tempTime >= 1.0f)
                {
                    tempTime = 0.0f;
                } 
            }

            // The arrows are on for 0.45 s and then off for 0.45 s while idle.
            tempTime2 = tempTime2 + Time.deltaTime;
            if (tempTime2 < 0.45f)
            {
                arrowUpSprite.enabled = true;
                arrowDownSprite.enabled = true;
            }
            else
            {
                arrowUpSprite.enabled = false;
                arrowDownSprite.enabled = false;
                if (tempTime2 >= 0.9f)
                {
                    tempTime2 = 0.0f;
                }
            }
        }

        if (lightCnt == 0)
        {
            light1Sprite.enabled = true;
            light2Sprite.enabled = false;
        }
        else if (lightCnt == 1)
        {
            light1Sprite.enabled = false;
            light2Sprite.enabled = true;
        }
        else
        {
            light1Sprite.enabled = true;
            light2Sprite.enabled = true;
        }
    }

    /// <summary>
    /// ルーレットプレイ
    /// </summary>
    private void PlayRoulette()
    {
        if (isStart)
        {
            // Counts frames, not time, so how long a spin lasts depends on the frame rate.
            process++;
            if (process % 3 == 0)
            {
                // Speed rises on frames 3 to 147 to reach 49 and holds from 150 to 199. From frame
                // 201 it drops by 1 every third frame, reaching 15 and stopping at frame 300.
                if (process < 150)
                {
                    speed += 1.0f;
                }
                else if (process >= 200)
                {
                    if (speed > 15.0f) speed -= 1.0f;
                    if (speed <= 15.0f)
                    {
                        isStart = false;
                        // Positions are snapped whatever the wheel shows, so the preselected
                        // winner always lands at y = 0 with its ring neighbours at ±141 and ±282.
                        // For selectIndex 0, slot 4 goes to -141, slot 3 to -282, slot 1 to 141
                        // and slot 2 to 282.
                        item[selectIndex].color = new Color(1, 1, 0, 1);
                        item[selectIndex].transform.localPosition = Vector3.zero;
                        item[GetItemIndex(selectIndex, -1, 5)].transform.localPosition = new Vector3(0, -141, 0);
                        item[GetItemIndex(selectIndex, -2, 5)].transform.localPosition = new Vector3(0, -282, 0);
                        item[GetItemIndex(selectIndex, 1, 5)].transform.localPosition = new Vector3(0, 141, 0);
                        item[GetItemIndex(selectIndex, 2, 5)].transform.localPosition = new Vector3(0, 282, 0);


                        turnLightObj.SetActive(true);
                        // Hides the light effect, plays the sound and shows the button after the
                        // delay.
                        Invoke("EndTurnLight", 1.75f);

                        GameObject obj = item[selectIndex].transform.FindChild("Sprite").gameObject;
                        obj.transform.localScale = GetTempVector3(0.5f, 0.5f, 1);
                        iTween.ScaleTo(obj, bounceHash);
                        buttonLabel.text = GameUtil.GetTextValue("roulette_close");
                        GameManager.gameProcessor.StopBgm();
                        // Skips the movement step for this frame so the snapped layout stays in
                        // place.
                        return;
                    }
                }
            }

            if (isUp)
            {
                dir = 1;
                for (int i = 0; i < 5; i++)
                {
                    // Items sit 141 apart on a 705 cycle (5 × 141); any item passing 250 jumps
                    // down by 705, which keeps the spacing.
                    item[i].transform.localPosition = new Vector3(0, item[i].transform.localPosition.y + speed, 0);
                    if (item[i].transform.localPosition.y >= 250)
                    {
                        nextIndex = i + 1;
                        if (nextIndex > 4) nextIndex = 0;
                        item[i].transform.localPosition = new Vector3(0, item[i].transform.localPosition.y - 705, 0);
                    }
                }
            }
            else
            {
                dir = -1;
                for (int i = 0; i < 5; i++)
                {
                    item[i].transform.localPosition = new Vector3(0, item[i].transform.localPosition.y - speed, 0);
                    if (item[i].transform.localPosition.y <= -250)
                    {
                        nextIndex = i - 1;
                        if (nextIndex < 0) nextIndex = 4;
                        item[i].transform.localPosition = new Vector3(0, item[i].transform.localPosition.y + 705, 0);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Wraps only once, so it is valid for plus between -total and total; for example index 1 with
    /// plus -2 gives -1 and then 4.
    /// </summary>
    private int GetItemIndex(int index, int plus, int total)
    {
        int temp = index + plus;
        if (temp < 0)
        {
            temp = total + temp;
        }
        else if (temp >= total)
        {
            temp -= total;
        }

        return temp;
    }

    /// <summary>
    /// タッチ処理
    /// </summary>
    public void GameTouch(Camera cam, Vector3 touchPosition, int touchInfoIndex, ref TouchInfo touchInfo)
    {
        // Touches are ignored from the start of a spin until Init, so the direction cannot change
        // mid-spin.
        if (isPlay) return;

        touchRay = cam.ScreenPointToRay(touchPosition);

        switch (touchInfo.state)
        {
            case TouchState.Began:
                //タッチ開始時の処理
                break;
            case TouchState.Move:
                //タッチ中の処理
                break;
            // Only the release is evaluated; the flick test compares the began and last move
            // positions and also sets isUp for the spin direction.
            case TouchState.End:
                //タッチ終了時の処理
                if (IsJudgmentFlick(touchInfo.beganPosition, touchInfo.movePosition))
                {
                    //ルーレットの音楽をならす
                    GameManager.gameProcessor.PlayBgmSound(SoundKind.RouletteBgm);
                    isPlay = true;
                    isStart = true;
                    arrowUpSprite.enabled = false;
                    arrowDownSprite.enabled = false;
                    buttonLabel.text = "...";

                }
                break;
        }

        //最後の工程の時に初期化
        if (touchInfo.state == TouchState.End) touchInfo.Initialize();
    }

    //-- インナーメソッド
    /// <summary>
    /// フリック判定
    /// </summary>
    private bool IsJudgmentFlick(Vector2 startTouchPosition, Vector2 moveTouchPosition)
    {
        bool isOK = false;

        // Converts the start point to centre-origin pixels; only the start point has to lie within
        // touchRect.
        Vector2 pos = GetTempVector2(startTouchPosition.x - Screen.width/2, startTouchPosition.y - Screen.height/2);
        if (pos.x >= touchRect.x && pos.x <= touchRect.width && pos.y <= touchRect.y && pos.y >= touchRect.height)
        {
            isOK = true;
        }

        if (!isOK) return false;

        // Only vertical travel counts, at least 20 pixels either way; for example, a start y of
        // 100 and a move y of 125 spins up, and equal y values return false.
        if (moveTouchPosition.y > startTouchPosition.y)
        {
            if (moveTouchPosition.y - startTouchPosition.y >= 20)
            {
                isUp = true;
                return true;
            }
        }
        else if(moveTouchPosition.y < startTouchPosition.y)
        {
            if (startTouchPosition.y - moveTouchPosition.y >= 20)
            {
                isUp = false;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Vector3の一時変数作成(return用)
    /// </summary>
    private Vector3 GetTempVector3(float x,float y,float z)
    {
        // Fills a shared field and returns it; because Vector3 is a struct, the caller receives a
        // copy.
        tempVector3.x = x;
        tempVector3.y = y;
        tempVector3.z = z;
        return tempVector3;
    }

    /// <summary>
    /// Vector2の一時変数作成(return用)
    /// </summary>
    private Vector2 GetTempVector2(float x, float y)
    {
        // Same pattern as GetTempVector3; the caller receives a Vector2 copy.
        tempVector2.x = x;
        tempVector2.y = y;
        return tempVector2;
    }
}
