/*
 * Holds the player's persistent progress (money, high score, bullet lifetime, upgrade levels and
 * gun tier) in one object that survives scene loads and is backed by PlayerPrefs. Awake keeps the
 * first instance alive across scene loads and destroys later copies. Start loads the saved values,
 * and most mutators write everything back at once through SavePlayerData. Other scripts reach it
 * by tag and call the getters and the level-increment methods.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public int playerMoney;
    public int highScore;
    public float lifetime;
    public int incomeLevel;
    public int rangeLevel;
    public int damageLevel;
    public int shootingSpeedLevel;
    public int gun;

    /// <summary>
    /// The first GameManager to wake; later ones destroy their own GameObject so only one copy of
    /// the saved state exists.
    /// </summary>
    private static GameManager _instance;

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        LoadPlayerData();
    }

    void OnApplicationQuit()
    {
        // Ensure data is saved when the game is closed
        SavePlayerData();
    }

    public void SavePlayerData()
    {
        PlayerPrefs.SetInt("PlayerMoney", playerMoney);
        PlayerPrefs.SetInt("HighScore", highScore);
        PlayerPrefs.SetFloat("Lifetime", lifetime);
        PlayerPrefs.SetInt("IncomeLevel", incomeLevel);
        PlayerPrefs.SetInt("RangeLevel", rangeLevel);
        PlayerPrefs.SetInt("DamageLevel", damageLevel);
        PlayerPrefs.SetInt("ShootingSpeedLevel", shootingSpeedLevel);
        PlayerPrefs.SetInt("Gun", gun);
        // Flushes the PlayerPrefs writes to storage now instead of waiting for the application to
        // exit.
        PlayerPrefs.Save();
        Debug.Log("Data Saved: Money - " + playerMoney + ", High Score - " + highScore + ", Lifetime - " + lifetime + ", Income Level - " + incomeLevel + ", Range Level - " + rangeLevel + ", Damage Level - " + damageLevel + ", Shooting Speed Level - " + shootingSpeedLevel + ", Gun - " + gun);    }

    public void LoadPlayerData()
    {
        playerMoney = PlayerPrefs.GetInt("PlayerMoney", 0);
        highScore = PlayerPrefs.GetInt("HighScore", 0);
        // Missing keys fall back to these defaults, the same values ResetStats writes, so a first
        // run starts with zero money and a lifetime of 2.
        lifetime = PlayerPrefs.GetFloat("Lifetime", 2f);
        incomeLevel = PlayerPrefs.GetInt("IncomeLevel", 0);
        rangeLevel = PlayerPrefs.GetInt("RangeLevel", 0);
        damageLevel = PlayerPrefs.GetInt("DamageLevel", 0);
        shootingSpeedLevel = PlayerPrefs.GetInt("ShootingSpeedLevel", 0);
        gun = PlayerPrefs.GetInt("Gun", 0);
        Debug.Log("Data Loaded: Money - " + playerMoney + ", High Score - " + highScore + ", Lifetime - " + lifetime + ", Income Level - " + incomeLevel + ", Range Level - " + rangeLevel + ", Damage Level - " + damageLevel + ", Shooting Speed Level - " + shootingSpeedLevel + ", Gun - " + gun);
    }

    public void ResetStats()
    {
        playerMoney = 0;
        highScore = 0;
        lifetime = 2f;
        incomeLevel = 0;
        rangeLevel = 0;
        damageLevel = 0;
        shootingSpeedLevel = 0;
        gun = 0;   

        SavePlayerData();
    }

    public void AddMoney(int amount)
    {
        playerMoney += amount;
        SavePlayerData();
    }

    public int GetMoney()
    {
        return playerMoney;
    }

    public int GetHighScore()
    {
        return highScore;
    }

    public void SetHighScore(int score)
    {
        // Unlike the other setters this one does not call SavePlayerData, so the new score
        // persists only when a later save or OnApplicationQuit runs.
        highScore = score;
    }

    public void SetLifetime(float newLifetime)
    {
        // Adds to the stored value rather than replacing it; e.g. 2 plus 0.1 gives 2.1, which is
        // then saved.
        lifetime += newLifetime;
        SavePlayerData();
    }

    public float GetLifetime()
    {
        return lifetime;
    }

    public void SetIncomeLevel()
    {
        // Each level setter takes no argument and raises its level by exactly one before saving.
        incomeLevel++;
        SavePlayerData();
    }

    public int GetIncomeLevel()
    {
        return incomeLevel;
    }

    public void SetRangeLevel()
    {
        rangeLevel++;
        SavePlayerData();
    }

    public int GetRangeLevel()
    {
        return rangeLevel;
    }

    public void SetDamageLevel()
    {
        damageLevel++;
        SavePlayerData();
    }

    public int GetDamageLevel()
    {
        return damageLevel;
    }

    public void SetShootingSpeedLevel()
    {
        shootingSpeedLevel++;
        SavePlayerData();
    }

    public int GetShootingSpeedLevel()
    {
        return shootingSpeedLevel;
    }

    public void SetGun()
    {
        gun++;
        SavePlayerData();
    }

    public int GetGun()
    {
        return gun;
    }
}
