/*
 * Advances the saved gun tier and shows only the matching gun model. Guns are matched by name, so
 * tier 2 keeps the object named "Gun2" active and hides the rest.
 */
using UnityEngine;

public class GunChange : MonoBehaviour
{

    public GameObject GameManager;
    public GameObject[] guns;
    // Start is called before the first frame update
    void Start()
    {
       GameManager = GameObject.FindGameObjectWithTag("GameManager");
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void changeGun()
    {
        GameManager.GetComponent<GameManager>().SetGun();
        int gun = GameManager.GetComponent<GameManager>().GetGun();

        // Every gun is first activated, then the next loop deactivates all but the match.
        foreach (GameObject g in guns)
        {
            Debug.Log(g.name + " " + gun);
            g.SetActive(true);
        }

        foreach (GameObject g in guns){
            Debug.Log(g.name + " " + gun);
            if (g.name != ("Gun" + gun)){
                g.SetActive(false);
            } else {
                g.SetActive(true);
            }
        }
    }   
}
