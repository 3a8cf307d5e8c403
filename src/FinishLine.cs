using UnityEngine;

public class FinishLine : MonoBehaviour
{

    private GameObject gunManager;
    public GameObject enemyPrefab;

    // Start is called before the first frame update
    void Start()
    {
        gunManager = GameObject.FindGameObjectWithTag("GunParent");
    }

    void OnTriggerEnter(Collider other)
    {
        Debug.Log(other + " Collided with Finish Line");
        // Only a Gun-tagged collider ends the run. All moving Env, Target and Finish objects are
        // halted.
        if (other.gameObject.tag == "Gun") 
        {
            //getting all the gameobjects tagged 'Env' and putting them into an array
            GameObject[] envObjects = GameObject.FindGameObjectsWithTag("Env");
            GameObject[] targetObjects = GameObject.FindGameObjectsWithTag("Target");
            GameObject[] finishObjects = GameObject.FindGameObjectsWithTag("Finish");

            //loop through the array and set stopWall to true for each object
            foreach (GameObject envObject in envObjects)
            {
                // Every object with these tags must carry GoldMove, otherwise GetComponent returns
                // null and this line throws.
                envObject.GetComponent<GoldMove>().StopWall();
            }
            
            foreach (GameObject targetObject in targetObjects)
            {
                targetObject.GetComponent<GoldMove>().StopWall();
            }
            
            foreach (GameObject finishObject in finishObjects)
            {
                finishObject.GetComponent<GoldMove>().StopWall();
            }

            //Hiding the UI bar to make it look smoother
            GameObject bar = GameObject.FindGameObjectWithTag("Bar");
            // Needs an active Bar-tagged object, because FindGameObjectWithTag skips inactive
            // ones.
            bar.SetActive(false);

            // Uses the first Target found, which must have AddTarget.
            GameObject.FindGameObjectWithTag("Target").GetComponent<AddTarget>().StartTimer();
        }

        // Enemies are removed whether they reach the line as a trigger or as a collision.
        if (other.gameObject.tag == "Enemy")
        {
            Destroy(other.gameObject);
        }
    }



    void OnCollisionEnter(Collision collision)
    {
        
        if (collision.gameObject.tag == "Enemy")
        {
            Destroy(collision.gameObject);
        }
    }
}
