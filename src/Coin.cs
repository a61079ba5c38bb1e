/*
 * Handles a collectible coin whose parent object is the part that actually moves. Touch hides the
 * coin once and reports whether it was still visible. GetItem reparents the coin's parent beside
 * the bird manager and tweens it to the bird. OnEnable restores the original grandparent and the
 * spawn position that Start recorded.
 */
using UnityEngine;
using System.Collections;

public class Coin : MonoBehaviour
{
  private UISprite coinSprite;

  private Vector3 spawnPos;
  private bool isCheckStart;

  private Transform grandfather;
  private bool isMoveParent;

  private float angle;

  void Awake()
  {
    coinSprite = transform.GetComponent<UISprite>();
  }

  void Start()
  {
    isCheckStart = true;

    spawnPos = transform.parent.localPosition;
    grandfather = transform.parent.parent;

    isMoveParent = false;
  }

  void OnEnable()
  {
    if (isMoveParent)
    {
      isMoveParent = false;
      transform.parent.parent = grandfather;
    }

    // isCheckStart is false until Start has run, so an OnEnable that comes before Start leaves the
    // position alone.
    if (isCheckStart)
    {
      transform.parent.localPosition = spawnPos;
    }

    coinSprite.enabled = true;
  }

  public bool Touch()
  {
    if (coinSprite.enabled)
    {
      coinSprite.enabled = false;

      if (isMoveParent)
      {
        isMoveParent = false;
        transform.parent.parent = grandfather;
      }

      return true;
    }

    return false;
  }

  public void GetItem()
  {
    Vector3 biraPos = GameManager.gameProcessor.birdManager.transform.localPosition;
    isMoveParent = true;

    // Parenting under the bird manager's parent puts the coin and the bird in the same local
    // space, so the bird's localPosition is a valid target for the local tween.
    transform.parent.parent = GameManager.gameProcessor.birdManager.transform.parent;

    Hashtable ht = new Hashtable();
    ht.Add("islocal", true);
    ht.Add("easeType", iTween.EaseType.linear);

    ht.Add("x", biraPos.x);
    ht.Add("y", biraPos.y);

    float dis = Vector2.Distance(transform.parent.transform.localPosition, biraPos);
    // The travel time works out to 0.001 seconds per unit, so a distance of 300 units takes 0.3
    // seconds.
    float time = dis * 0.0005f * 2;
    ht.Add("time", time);
    iTween.MoveTo(transform.parent.gameObject, ht);
  }
}
