/*
 * setLifetime destroys its object after the given seconds.
 */
using UnityEngine;

public class BulletLifetime : MonoBehaviour
{
    public void setLifetime(float lifetime)
    {
        Destroy(gameObject, lifetime);
    }
}
