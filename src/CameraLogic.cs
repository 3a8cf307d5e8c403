/*
 * Holds a flag that startGame sets and isGameRunning reports; nothing here clears it.
 */
using UnityEngine;

public class CameraLogic : MonoBehaviour
{
    private bool gameRunning = false;

    public void startGame()
    {
        gameRunning = true;
    }

    public bool isGameRunning()
    {
        return gameRunning;
    }
}
