/*
 * Scales its object once on X and Y to GameManager.gameScale, then disables itself.
 */
using UnityEngine;

public class ScaleModify : MonoBehaviour
{
    void Start()
    {
        transform.localScale = new Vector3(GameManager.gameScale, GameManager.gameScale, 1);
        this.enabled = false;
    }

    void Update()
    {
    
    }
}
