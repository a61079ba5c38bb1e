/*
 * Runs one pooled smoke puff. Init marks it live and, when the saved group or the bird kind
 * differs from the last one this puff used, sets its horizontal flip and reloads its texture.
 * Update pauses and resumes the particle with the game state, and hands the puff back to its
 * parent's PrefabSpawner once the particle duration has passed.
 */
using UnityEngine;

public class BirdSmogParticle : MonoBehaviour
{
  private ParticleSystem particle;
  private PrefabSpawner prefabSpawner;

  private bool isLive;
  private float liveTime;

  private SmogInfo smogInfo;

  private BirdGroup sBirdGroup;
  private BirdKind sBirdKind;

  private enum SmogInfo
  {
    Nothing,

    White,
    Green,

    Booster,
    Cure,
    Infect,

    Item,
    Life
  }

  void Awake()
  {
    particle = GetComponent<ParticleSystem>();

    sBirdGroup = BirdGroup.Nothing;
    sBirdKind = BirdKind.Nothing;
  }

  void Start()
  {
    prefabSpawner = transform.parent.GetComponent<PrefabSpawner>();
  }

  void Update()
  {
    if (isLive)
    {
      switch (GameManager.gamePlayState)
      {
      case GamePlayState.Pause:
        if (particle.isPlaying)
        {
          particle.Pause();
        }
        break;

      case GamePlayState.Play:
        if (particle.isPaused)
        {
          particle.Play();
        }
        break;

      default:
        break;
      }

      liveTime += Time.deltaTime;

      // liveTime also grows while paused, so a paused puff is still handed back once its duration
      // has elapsed.
      if (liveTime >= particle.duration)
      {
        prefabSpawner.DestroyObject(gameObject);
        isLive = false;
      }
    }
  }

  public void Init(BirdKind birdKind)
  {
    // Both remembered values start as Nothing, so the first Init loads a texture unless the saved
    // group and the kind are both Nothing. Repeat calls with the same group and kind skip
    // Resources.Load.
    if (GameData.Instance.save.birdGroup != sBirdGroup || birdKind != sBirdKind)
    {
      if (GameData.Instance.save.birdGroup != sBirdGroup)
      {
        sBirdGroup = GameData.Instance.save.birdGroup;
      }

      sBirdKind = birdKind;

      if (GameManager.birdDirection == BirdDirection.Left)
      {
        particle.renderer.material.mainTextureScale = new Vector2(1, 1);
      }
      else
      {
        // A -1 x texture scale mirrors the texture when the bird does not face left.
        particle.renderer.material.mainTextureScale = new Vector2(-1, 1);
      }

      particle.renderer.sharedMaterial.mainTexture = Resources.Load(SetBirdInfo.GetSmogName(birdKind), typeof(Texture2D)) as Texture2D;
    }

    isLive = true;
    liveTime = 0.0f;
  }
}
