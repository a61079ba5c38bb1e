/*
 * Spins a light sprite and grows it while its object is enabled. Every 0.025 seconds it lowers the
 * z angle by 5 degrees and multiplies the scale by 1.05. OnEnable resets the scale, but the angle
 * carries over between showings.
 */
using UnityEngine;

public class BonusLight : MonoBehaviour
{
  private UISprite sprite;

  private float angle;
  private float time;

  private bool isLive;
  
  void Awake()
  {
    sprite = GetComponent<UISprite>();

    isLive = false;
  }

  void Start()
  {
    
  }

  void Update()
  {
    if (isLive)
    {
      time += Time.deltaTime;

      if (time >= 250 * 0.0001f)
      {
        time = 0.0f;
        angle -= 5f;

        sprite.transform.localRotation = Quaternion.Euler(0, 0, angle);
        sprite.transform.localScale *= 1.05f;
      }
    }
  }

  void OnEnable()
  {
    gameObject.transform.localScale = Vector3.one;
    isLive = true;
  }

  void OnDisable()
  {
    isLive = false;
  }
}
