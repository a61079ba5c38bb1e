using UnityEngine;

public class Booster : SpriteAnimation
{
  void Awake()
  {
    Init();
  }

  void Start()
  {

  }

  void Update()
  {
    AnimationHandler();
  }

  /// <summary>
  /// Swaps to the sprite set for the saved group; the arguments are the old name and then the new
  /// one.
  /// </summary>
  void OnEnable()
  {
    if (GameData.Instance.save.birdGroup == BirdGroup.Cure)
    {
      ChangeSprite("booster_effect_part_001", "booster_effect_cure_part_001");
    }
    else
    {
      ChangeSprite("booster_effect_cure_part_001", "booster_effect_part_001");
    }
  }
}
