using UnityEngine;

public class EnemyBulletLifetime : MonoBehaviour
{
    private float lifetime = 2f;

    // Start is called before the first frame update
    void Start()
    {
        Destroy(gameObject, lifetime);
    }
}
