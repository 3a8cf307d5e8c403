/*
 * Scrolls the object backward along its local forward axis each frame until StopWall halts it.
 * After setBounceBack it instead pushes the object forward for a fixed number of frames, then
 * resumes scrolling.
 */
using UnityEngine;

public class GoldMove : MonoBehaviour
{
    private float speed = 10f;
    private bool stopWall = false;
    private bool bounceBack = false;
    private int bounceCount = 0;
    private int maxBounceCount = 10;


    // Start is called before the first frame update
    void Start()
    {
       
    }

    void Update()
    {
        if (!stopWall && !bounceBack)
        {
            if (bounceCount == 0 || bounceCount >= maxBounceCount)
            {
                transform.Translate(Vector3.forward * -1f * Time.deltaTime * speed);
            }
        }

        if (bounceBack)
        {
            if (bounceCount < maxBounceCount)
            {
                // One push per frame: with maxBounceCount 10 the object moves forward for 10
                // frames at speed*speed/5 = 20 units per second, then the check below clears the
                // bounce.
                bounceCount++;
                BounceBack();
            }
        }

        if (bounceCount >= maxBounceCount)
        {
            bounceCount = 0;
            bounceBack = false;
        }
        
    }

    public void setBounceBack()
    {
        bounceBack = true;
    }

    public void BounceBack()
    {
        transform.Translate(Vector3.forward * Time.deltaTime * speed * (speed / 5));
    }

    public void StopWall()
    {
        stopWall = true;
    }

    public void StartWall()
    {
        stopWall = false;
    }
}
