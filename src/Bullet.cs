/*
 * Moves its object forward along its own rotation at 20 units a second; setSize scales it by the
 * damage.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    private float speed = 20f;

    // Update is called once per frame
    void Update()
    {
        transform.Translate(Vector3.forward * Time.deltaTime * speed);
    }

    public void setSize(double damage)
    {
        transform.localScale = transform.localScale * (float)damage;
    }
}
