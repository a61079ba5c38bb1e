/*
 * Turns the sprite's transform about the Z axis in steps of minus 5 degrees whenever at least
 * 0.025 seconds of frame time has built up.
 */
using UnityEngine;

public class Rotation : MonoBehaviour
{
    private UISprite sprite;

    private float angle = 0;

    private float time = 0;

    // Use this for initialization
    void Awake ()
    {
        sprite = GetComponent<UISprite>();
    }

    void Start ()
    {
        
    }
    
    // Update is called once per frame
    void Update ()
    {
        time = time + Time.deltaTime;
        if (time >= 0.025)
        {
            // Resetting to zero discards any time beyond 0.025, and at most one step happens per
            // frame, so slow frames rotate it less.
            time = 0;
            angle = angle - 5;
            sprite.transform.localRotation = Quaternion.Euler(0, 0, angle);
        }
    }
}
