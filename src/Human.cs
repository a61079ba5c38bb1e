/*
 * Animates a civilian figure whose look depends on the saved bird group. Each enable resets the
 * sprites and smog color for that group and picks a random facing. Infected plays the smog
 * particle and switches the sprite shortly after.
 */
using UnityEngine;

public class Human : SpriteAnimation
{
    private bool isInfected;

    private ParticleSystem particle;

	void Awake ()
    {
        this.Init();
        this.particle = transform.FindChild("HumanSmog").GetComponent<ParticleSystem>();
	}
	
	void Start () 
    {
	
	}
	
	void Update () 
    {
        this.AnimationHandler();
	}

    void OnEnable()
    {
        this.isInfected = false;

        // In the Cure group, both human sprite names are passed with zombie_0 and the smog is
        // translucent white. Otherwise both are passed with civilian_0 and the smog is opaque
        // green.
        if (GameData.Instance.save.birdGroup == BirdGroup.Cure)
        {
            this.ChangeSprite("civilian_0", "zombie_0");
            this.ChangeSprite("civilian_cure_0", "zombie_0");
            this.particle.startColor = new Color(1f, 1f, 1f, 0.5f);
        }
        else
        {
            this.ChangeSprite("zombie_0", "civilian_0");
            this.ChangeSprite("civilian_cure_0", "civilian_0");
            this.particle.startColor = new Color(0.2588235f, 0.509803921f, 0.003921569f, 1f);
        }

        int random = Random.Range(0, 2);

        if (random == 0)
        {
            this.SetSpriteFlip(UIBasicSprite.Flip.Nothing);
        }
        else
        {
            this.SetSpriteFlip(UIBasicSprite.Flip.Horizontally);
        }
    }

    public void Infected()
    {
        this.isInfected = true;
        this.particle.Play();

        // The sprite change waits 0.1 seconds through Invoke, so the smog starts before the figure
        // changes.
        Invoke("ChangeInfectd", 0.1f);
    }

    void ChangeInfectd()
    {
        if (GameData.Instance.save.birdGroup == BirdGroup.Cure)
        {
            this.ChangeSprite("zombie_0", "civilian_cure_0");
        }
        else
        {
            this.ChangeSprite("civilian_0", "zombie_0");
        }
    }


}
