using UnityEngine;
using UnityEngine.SceneManagement;

public class Escape : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Pressing Escape in any scene with this component reloads GunGame.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene("GunGame");
        }
    }
}
