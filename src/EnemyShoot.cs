/*
 * Fires enemy bullets on a fixed cadence while the game is running. Start looks up the object
 * tagged "MainMenu", and each frame Update asks its CameraLogic whether play is on before spawning
 * a bullet at firePoint and attaching EnemyBulletLifetime to it.
 */
using UnityEngine;

public class EnemyShoot : MonoBehaviour
{

    public GameObject bulletPrefab;
    public Transform firePoint;
    private float nextFireTime;
    public GameObject cam;

    private float fireRate = 2f;
    private float bulletDamage = 1f;

    // Start is called before the first frame update
    void Start()
    {
        cam = GameObject.FindGameObjectWithTag("MainMenu");
    }

    // Update is called once per frame
    void Update()
    {
        if (cam.GetComponent<CameraLogic>().isGameRunning())
        {
            if (Time.time > nextFireTime)
            {
                // Schedules the next shot 1/fireRate seconds ahead; at the default rate of 2 that
                // is every 0.5 s.
                nextFireTime = Time.time + 1f / fireRate;
                ShootBullet();
            }
        }
    }

    void ShootBullet()
    {
        GameObject bullet = Instantiate(bulletPrefab, firePoint.position, firePoint.rotation);
        bullet.transform.Translate(Vector3.forward);
        bullet.AddComponent<EnemyBulletLifetime>();
    }

    public void setFireRate(float newFireRate)
    {
        // Adds to the rate rather than replacing it.
        fireRate += newFireRate;
    }

    public void setBulletDamage(float newBulletDamage)
    {
        bulletDamage += newBulletDamage;
    }

    public float getBulletDamage()
    {
        return bulletDamage;
    }
}
