/*
 * Handles a collectible jewel whose parent object moves as one unit. Touch hides the sprite and
 * reports only the first pickup. GetItem reparents the parent beside the bird and tweens it to the
 * bird's position. Each enable puts the parent back under its first grandparent and at its spawn
 * position.
 */
using UnityEngine;
using System.Collections;

public class Jewel : MonoBehaviour
{
    private UISprite sprite;
    private Vector3 spawnPos;
    private bool isCheckStart;
    private Transform grandfather;
    private bool isMoveParent;

    private float angle;

    void Awake()
    {
        this.sprite = transform.GetComponent<UISprite>();
    }

    void Start()
    {
        // Before Start runs, isCheckStart is false, so the first OnEnable skips resetting a spawn
        // position that has not been recorded yet.
        this.isCheckStart = true;

        this.spawnPos = this.transform.parent.localPosition;
        this.grandfather = transform.parent.parent;
        this.isMoveParent = false;
    }

    void OnEnable()
    {
        if (isMoveParent)
        {
            this.isMoveParent = false;
            transform.parent.parent = this.grandfather;
        }

        if (this.isCheckStart)
        {
            transform.parent.localPosition = this.spawnPos;
        }

        this.sprite.enabled = true;
    }

    public bool Touch()
    {
        // Only a visible jewel counts, so a second touch returns false.
        if (this.sprite.enabled)
        {
            this.sprite.enabled = false;

            if (this.isMoveParent)
            {
                this.isMoveParent = false;
                transform.parent.parent = this.grandfather;
            }

            return true;
        }

        return false;
    }

    public void GetItem()
    {
        Vector3 pos = GameManager.gameProcessor.birdManager.transform.localPosition;

        this.isMoveParent = true;
        transform.parent.parent = GameManager.gameProcessor.birdManager.transform.parent;

        Hashtable _oArgs = new Hashtable();
        _oArgs.Add("islocal", true);
        _oArgs.Add("easeType", iTween.EaseType.linear);

        _oArgs.Add("x", pos.x);
        _oArgs.Add("y", pos.y);

        float dist = Vector2.Distance(transform.parent.transform.localPosition, pos);
        float timeOne = 0.0005f;
        // Tween time is 0.001 seconds per unit of distance, so a parent 400 units from the bird
        // takes 0.4 seconds.
        float time = dist * timeOne * 2f;
        _oArgs.Add("time", time);

        iTween.MoveTo(transform.parent.gameObject, _oArgs);
    }
}
