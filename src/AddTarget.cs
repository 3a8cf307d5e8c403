/*
 * Pays for bullet hits on the target during a timed round and keeps the best round as the high
 * score. StartTimer zeroes the score and schedules TimerEnded 10 seconds later through Invoke.
 * OnTriggerEnter counts hits only while that timer runs, and TimerEnded stores a better score in
 * GameManager, refreshes the high score text and calls GunManager's TargetDone. Start must have
 * found both objects by tag before a hit or the round's end.
 */
using UnityEngine;

public class AddTarget : MonoBehaviour
{
    private GameObject gunManager;
    private GameObject gameManager;
    private int score = 0;
    private bool timerRunning = false;
    private float timerDuration = 10f;

    // Start is called before the first frame update
    void Start()
    {
        gunManager = GameObject.FindGameObjectWithTag("GunParent");
        gameManager = GameObject.FindGameObjectWithTag("GameManager");
    }

    public void StartTimer()
    {
        score = 0;
        timerRunning = true;
        Invoke("TimerEnded", timerDuration);
    }

    void OnTriggerEnter(Collider other)
    {
        //only the gun's bullets pay, and only while the timer runs
        if (timerRunning && other.GetComponent<BulletLifetime>() != null)
        {
            Destroy(other.gameObject);

            int income = gameManager.GetComponent<GameManager>().GetIncomeLevel();
            // For example, damage 1 and income level 1 give (int)(10 × 1 × 1.1) = 11; the cast
            // drops any fraction.
            int reward = (int)(10 * gunManager.GetComponent<GunManager>().getBulletDamage() * (1 + 0.1 * income));
            gunManager.GetComponent<GunManager>().setMoney(reward);
            score += reward;
        }
    }

    void TimerEnded()
    {
        timerRunning = false;

        if (score > gameManager.GetComponent<GameManager>().GetHighScore())
        {
            gameManager.GetComponent<GameManager>().SetHighScore(score);
        }

        displayHighScore();
        gunManager.GetComponent<GunManager>().TargetDone();
    }

    public void displayHighScore()
    {
        //called from GunManager's Start too, so it finds the objects itself
        int highScore = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().GetHighScore();
        GameObject.FindGameObjectWithTag("GunParent").GetComponent<GunManager>().highScoreText.text = "High Score " + highScore.ToString();
    }
}
