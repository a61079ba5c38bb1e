/*
 * Routes each touch that the TouchManager base passes to TouchProcess. During play, the roulette
 * gets touches while the play state is Roulette, and the bird manager gets them otherwise. In the
 * result state and any other game state, touches are dropped.
 */
using UnityEngine;

public class GameTouch : TouchManager
{
	private BirdManager birdManager;
    private UIManager uiManager;
    private Roulette roulette;

    public Camera cam;

    void Awake()
    {
        // These lookups depend on a Bird child and on sibling UI and UI/Roulette objects existing
        // in the hierarchy.
        this.birdManager = this.transform.FindChild("Bird").GetComponent<BirdManager>() ;
        this.uiManager =  this.transform.parent.FindChild("UI").GetComponent<UIManager>();
        this.roulette = this.transform.parent.FindChild("UI/Roulette").GetComponent<Roulette>();
    }

    protected override void TouchProcess(Vector3 touchPosition, int touchInfoIndex, ref TouchInfo touchInfo)
    {
        switch(GameManager.gameState)
        {
            case GameState.Play:
                switch(GameManager.gamePlayState)
                {
                    case GamePlayState.Roulette:
                        this.roulette.GameTouch(cam, touchPosition, touchInfoIndex, ref touchInfo);
                        break;

                    default:
                        this.birdManager.GameTouch(cam, touchPosition, touchInfoIndex, ref touchInfo);
                        break;
                }
              
                break;

            case GameState.Result:
                break;
        }
    }
}
