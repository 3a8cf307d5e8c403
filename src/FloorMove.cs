using UnityEngine;

public class FloorMove : MonoBehaviour 
{

    private float speed = 10f;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Moves along local -X at speed units per second, independent of frame rate.
        transform.Translate(Vector3.right * -1f * Time.deltaTime * 1f * speed);
    }
}
