/*
 * Spawns smoke puffs behind a bird from a PrefabSpawner on the same object, at most one per 0.2
 * seconds. ShootSmog offsets each puff against the bird's vertical movement and turns it by bird
 * direction, and DisableAllSmog clears every spawned puff.
 */
using UnityEngine;

public class BirdSmog : MonoBehaviour
{
  private PrefabSpawner prefabSpawner;

  public GameObject prefabObj;

  private float shootTime;

  void Awake()
  {
    prefabSpawner = transform.GetComponent<PrefabSpawner>();
    prefabSpawner.Initialize();
  }

  void Start()
  {
  }

  void Update()
  {
    shootTime += Time.deltaTime;
  }
  
  public void ShootSmog(Vector3 pos, float beforeY, BirdKind birdKind)
  {
    // The timer resets only when a puff spawns, so calls within 0.2 seconds of the last spawn are
    // dropped.
    if (shootTime > 0.2f)
    {
      shootTime = 0.0f;
    }
    else
    {
      return;
    }

    int dir = GameManager.birdDirection == BirdDirection.Left ? 1 : -1;
    int des = 0;

    // If pos.y is 10 above beforeY, des is -1 and the puff sits 40 * gameScale below pos. With
    // equal heights des stays 0 and there is no offset.
    if (pos.y > beforeY)
    {
      des = -1;
    }
    else if (pos.y < beforeY)
    {
      des = 1;
    }

    GameObject birdSmogParticle = prefabSpawner.Spawn(prefabObj, Vector3.zero, new Quaternion(0, 0, 0, 0));
    birdSmogParticle.transform.parent = transform;
    birdSmogParticle.transform.localPosition = new Vector3(pos.x, pos.y + 40.0f * GameManager.gameScale * des, pos.z);
    birdSmogParticle.transform.localRotation = Quaternion.Euler(new Vector3(0, 100 * dir, 0));
    birdSmogParticle.transform.localScale = Vector3.one;
    birdSmogParticle.GetComponent<BirdSmogParticle>().Init(birdKind);
  }
  
  public void DisableAllSmog()
  {
    prefabSpawner.DestroyObjectAll();
  }
}
