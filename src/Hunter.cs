/*
 * Animates a gun-carrying figure that fires bullets at points set by its own sprite animation.
 * Awake records the gun point's position, and Start sets the bullet count from hunterKind and
 * initializes the gun point's PrefabSpawner. Each Update advances the animation through ShootGun2,
 * which spawns one or three bullets when the handler returns 1, unless the hunter is infected.
 * Each enable resets the sprites and smog color for the saved bird group and mirrors the sprite
 * and gun point for the bird's direction.
 */
using UnityEngine;

public class Hunter : SpriteAnimation
{
    public enum HunterKind
    {
        OneShoot,
        ThreeShoot
    }
    private const float SET_SHOOT_DELAY_TIME = 0.75f;

    private GameObject gunPosObj;
    private Vector3 gunPos;

    /// <summary>
    /// OneShoot gives one bullet per shot and ThreeShoot gives three.
    /// </summary>
    public HunterKind hunterKind;

    private float shootDelayTime;
    private int bulletNumber;

    private PrefabSpawner prefabSpawner;
    public GameObject bulletPrefabObj;

    private bool isInfected;

    private ParticleSystem particle;

	void Awake ()
    {
        this.gunPosObj = transform.parent.FindChild("GunPoint").gameObject;
        // gunPos is the gun point's starting local position shifted 14 units left. OnEnable uses
        // it as is when facing Left, and with x negated when facing Right.
        this.gunPos = new Vector3(this.gunPosObj.transform.localPosition.x - 14f, this.gunPosObj.transform.localPosition.y, this.gunPosObj.transform.localPosition.z);
        
        // In the map editor particle stays null, and OnEnable and Infected leave it alone.
        if (!GameManager.isMapEditor) 
        {
            this.particle = transform.FindChild("HumanSmog").GetComponent<ParticleSystem>();
        }

        this.Init();

    }
	
	void Start ()
    {
        if (this.hunterKind == HunterKind.OneShoot)
        {
            this.bulletNumber = 1;
        }
        else
        {
            this.bulletNumber = 3;
        }

        this.prefabSpawner = gunPosObj.GetComponent<PrefabSpawner>();
        this.prefabSpawner.Initialize();
	}
	
	void Update ()
    {
        this.ShootGun2();
	}

    void OnEnable()
    {
        this.isInfected = false;

        // All three hunter sprite names are passed with hunter_infected_0 in the Cure group and
        // with hunter_0 otherwise, so a re-enabled hunter starts from its base look.
        if (GameData.Instance.save.birdGroup == BirdGroup.Cure)
        {
            this.ChangeSprite("hunter_0", "hunter_infected_0");
            this.ChangeSprite("hunter_infected_cure_effect_0", "hunter_infected_0");
            this.ChangeSprite("hunter_infect_effect_0", "hunter_infected_0");
            if (this.particle != null) this.particle.startColor = new Color(1f, 1f, 1f, 0.5f);
        }
        else
        {
            this.ChangeSprite("hunter_infected_0", "hunter_0");
            this.ChangeSprite("hunter_infect_effect_0", "hunter_0");
            this.ChangeSprite("hunter_infected_cure_effect_0", "hunter_0");
            if (this.particle != null) this.particle.startColor = new Color(0.2588235f, 0.509803921f, 0.003921569f, 1f);
        }

        // Because gunPos is stored once in Awake, repeated enables never stack the mirroring:
        // facing Right always puts the gun point at minus gunPos.x.
        if (GameManager.birdDirection == BirdDirection.Left)
        {
            this.SetSpriteFlip(UIBasicSprite.Flip.Nothing);
            this.gunPosObj.transform.localPosition = new Vector3(this.gunPos.x, this.gunPos.y, this.gunPos.z);
        }
        else
        {
            this.SetSpriteFlip(UIBasicSprite.Flip.Horizontally);
            this.gunPosObj.transform.localPosition = new Vector3(this.gunPos.x * -1f, this.gunPos.y, this.gunPos.z);
        }
    }

    void OnDisable()
    {

    }

    public void Infected()
    {
        this.isInfected = true;
        if (this.particle != null) this.particle.Play();

        Invoke("ChangeInfectd", 0.1f);
    }

    void ChangeInfectd()
    {
        if (GameData.Instance.save.birdGroup == BirdGroup.Cure)
        {
            this.ChangeSprite("hunter_infected_0", "hunter_infected_cure_effect_0");
        }
        else
        {
            this.ChangeSprite("hunter_0", "hunter_infect_effect_0");
        }
    }

    void ShootGun()
    {
        this.shootDelayTime += Time.deltaTime;

        if (this.shootDelayTime >= SET_SHOOT_DELAY_TIME)
        {
            this.shootDelayTime = 0f;

            for (int i = 0; i < this.bulletNumber; i++)
            {
                GameObject lineObj = this.CreateObect();
                lineObj.GetComponent<Bullet>().Init((Bullet.BulletKind)i);
            }
        }
    }

    void ShootGun2()
    {
        // AnimationHandler runs here every frame, whether or not the hunter fires, so this call is
        // also what keeps the animation going.
        if (this.AnimationHandler() == 1)
        {
            if (!this.isInfected)
            {
                // Bullet kinds come from the loop index, so a three-shot hunter spawns kinds 0, 1
                // and 2, and a one-shot hunter spawns only kind 0.
                for (int i = 0; i < this.bulletNumber; i++)
                {
                    GameObject lineObj = this.CreateObect2();
                    lineObj.GetComponent<Bullet>().Init((Bullet.BulletKind)i);
                }
            }
        }
    }

    GameObject CreateObect()
    {
        string path = "Prefab/";
        string objName = "Bullet";

        GameObject obj = Instantiate(Resources.Load(path + objName) as GameObject) as GameObject;

        obj.transform.parent = this.gunPosObj.transform;
        obj.transform.localPosition = this.gunPosObj.transform.localPosition;
        obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
        obj.transform.localScale = new Vector3(1f, 1f, 1f);

        obj.name = objName;

        return obj;
    }

    GameObject CreateObect2()
    {
        // The pooled bullet is reparented under the gun point with zero rotation and unit scale.
        // It takes the gun point's own local position as its local position.
        GameObject obj = prefabSpawner.Spawn(bulletPrefabObj, Vector3.zero, new Quaternion(0f, 0f, 0f, 0f));

        obj.transform.parent = this.gunPosObj.transform;
        obj.transform.localPosition = this.gunPosObj.transform.localPosition;
        obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
        obj.transform.localScale = Vector3.one;

        return obj;
    }
}
