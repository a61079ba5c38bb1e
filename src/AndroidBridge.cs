/*
 * Declares an empty class deriving from Immortal, parameterized with itself, adding nothing.
 */
using UnityEngine;



public class AndroidBridge : Immortal<AndroidBridge>
{
    public AndroidBridge()
    {
    }
}
