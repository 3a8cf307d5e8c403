using UnityEngine;

public class FloorDetection : MonoBehaviour
{
    public float distanceToGround;

    // Update is called once per frame
    void Update()
    {
        RaycastHit hit;
        // Casts straight down with unlimited range. With no hit, the distance and scale keep their
        // previous values.
        if (Physics.Raycast(transform.position, -Vector3.up, out hit))
        {
            distanceToGround = hit.distance;

            // Adjust the size of the object to match the size of the hit collider
            transform.localScale = new Vector3(hit.collider.bounds.size.x, transform.localScale.y, hit.collider.bounds.size.z);
        }
    }
}
