/*
 * Runs the player's automatic gun and the upgrade shop. Start reads the saved levels from the
 * GameManager component on the object tagged "GameManager", fills the shop labels, collects the
 * objects tagged "Gun" and calls changeGun, which sets damage and fire rate from the gun tier plus
 * the damage and speed levels. While CameraLogic reports the game as running, Update fires at
 * fireRate and, once TargetDone has been called, refreshes every upgrade price and button each
 * frame. Money is cached locally and every change goes through setMoney, which also adds it to
 * GameManager so the two stay in step.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System;

public class GunManager : MonoBehaviour
{
    /// <summary>
    /// Shots per second; Update waits 1/fireRate seconds between bullets.
    /// </summary>
    private double fireRate = 2f;
    private double bulletDamage = 1f;
    private float lifetime = 2f;
    public GameObject[] guns;
    public GameObject bulletPrefab;
    private float nextFireTime;
    /// <summary>
    /// Price of the next lifetime (range) upgrade, recomputed by lifetimeCost.
    /// </summary>
    private int cost = 100;
    private int incomeCost = 100;
    private int damageCost = 100;
    private int speedCost = 100;
    /// <summary>
    /// Local copy of the player's money; after Start it changes only through setMoney, which
    /// applies the same delta to GameManager.
    /// </summary>
    private float money;
    public GameObject cam;
    public GameObject gameManager;

    public TextMeshProUGUI shootingSpeedText;
    public TextMeshProUGUI damageText;
    public TextMeshProUGUI moneyText;
    public TextMeshProUGUI lifetimeText;
    public TextMeshProUGUI lifetimeCostText;
    public TextMeshProUGUI highScoreText;

    public GameObject buttonUpgradeLifetime;
    public GameObject buttonUpgradeIncome;
    public GameObject buttonGunUpgrade;
    public GameObject buttonGunUpgradeRealMoney;

    public GameObject buttonGunUpgradeStats;
    public GameObject buttonUpgradeRealMoneyStats;


    public TextMeshProUGUI MoneyCostText;
    public TextMeshProUGUI IncomeLevelText;
    public GameObject BulletDamage;
    public GameObject ShootingSpeed;
    public TextMeshProUGUI DamageCostText;
    public TextMeshProUGUI SpeedCostText;
    public TextMeshProUGUI SpeedTextLevel;
    public TextMeshProUGUI DamageTextLevel;
    public TextMeshProUGUI GunCostText;
    public TextMeshProUGUI GunCostRealMoneyText;
    public GameObject GoldAdd;
    public TextMeshProUGUI GoldAddText;

    public bool targetDone = false;

    /// <summary>
    /// Set by getGunUpgradeCost when the gun tier reaches 9; nothing in this class clears it again.
    /// </summary>
    public bool fullyUpgraded = false;



    // Start is called before the first frame update
    void Start()
    {
        cam = GameObject.FindGameObjectWithTag("MainMenu");
        gameManager = GameObject.FindGameObjectWithTag("GameManager");

        // Base stats from the saved levels without the gun tier; changeGun later in Start
        // overwrites both with the tier included.
        fireRate = 2 + gameManager.GetComponent<GameManager>().GetShootingSpeedLevel() * 0.2;
        bulletDamage = 1 + gameManager.GetComponent<GameManager>().GetDamageLevel() * 0.1;

        money = gameManager.GetComponent<GameManager>().GetMoney();
        moneyText.text = money.ToString();

        lifetime = gameManager.GetComponent<GameManager>().GetLifetime();
        lifetimeText.text = "Level " + gameManager.GetComponent<GameManager>().GetRangeLevel().ToString();

        GameObject.FindGameObjectWithTag("Target").GetComponent<AddTarget>().displayHighScore();

        increaseDamageCost();
        increaseFireRateCost();

        guns = GameObject.FindGameObjectsWithTag("Gun");

        changeGun();

        double roundedFireRate = Math.Round(fireRate, 2);
        shootingSpeedText.text = "Bullet Speed " + roundedFireRate.ToString();

        double roundedBulletDamage = Math.Round(bulletDamage, 2);
        damageText.text = "Damage " + roundedBulletDamage.ToString();

    }

    // Update is called once per frame
    void Update()
    {

        if (cam.GetComponent<CameraLogic>().isGameRunning())
        {
            if (Time.time > nextFireTime)
            {
                nextFireTime = Time.time + 1f / (float)fireRate;
                ShootBullet();
            }

            // Prices and button states refresh every frame only after TargetDone; before that they
            // are refreshed by Start and by the purchase methods.
            if (targetDone == true)
            {
                MoneyCost();
                lifetimeCost();
                increaseDamageCost();
                increaseFireRateCost();
            }
        }
    }

    public void handleShopButtons()
    {
        int gunCost = getGunUpgradeCost();

        // getGunUpgradeCost returns 0 at the top tier and may set fullyUpgraded itself, so it must
        // run before this check.
        if (fullyUpgraded == false && gunCost > 0)
        {
            GunCostText.text = gunCost.ToString();
        }
        else
        {
            GunCostText.text = "Max Level";
            GunCostRealMoneyText.text = "Max Level";

        }
    }

    public void setCurrentSpeedandDamage(double speed, double damage)
    {
        // Overwrites both stats without refreshing the labels; callers need updateDamageAndSpeed
        // for the text to match.
        fireRate = speed;
        bulletDamage = damage;
    }

    public Transform setFirePoint()
    {
        int gun = gameManager.GetComponent<GameManager>().GetGun();

        foreach (GameObject g in guns)
        {
            Debug.Log("Checking gun: " + g.name + " for gun: Gun" + gun);
            // Guns are identified purely by name: tier 3 looks for an object named "Gun3" and
            // returns its child "FirePoint", or null when none matches.
            if (g.name == "Gun" + gun)
            {
                Debug.Log("Found gun: " + g.name);
                return g.transform.Find("FirePoint");
            }
        }
        return null;
    }


    public void ShootBullet()
    {

        Transform firePoint = setFirePoint();

        // Bullets spawn with no rotation whatever the gun's orientation; the lifetime comes from
        // the saved range upgrades and the bullet's size from the current damage.
        GameObject bullet = Instantiate(bulletPrefab, firePoint.position, Quaternion.identity);
        BulletLifetime bulletLifetime = bullet.AddComponent<BulletLifetime>();
        bulletLifetime.setLifetime(lifetime);

        bullet.GetComponent<Bullet>().setSize(bulletDamage);
    }

    public void increaseLifetime()
    {
        if (money >= cost)
        {
            // Money is taken before the upgrade. setLifetime then adds 0.1 to the saved lifetime
            // and raises the range level, so after the first purchase the recomputed price goes
            // from 100 to 130.
            setMoney(-cost);
            setLifetime(0.1f);
            lifetimeCost();
        }
    }

    public void IncreaseIncome()
    {
        if (money >= incomeCost)
        {
            setMoney(-incomeCost);
            gameManager.GetComponent<GameManager>().SetIncomeLevel();
            MoneyCost();
        }
    }

    public void IncreaseDamage()
    {
        if (money >= damageCost)
        {
            setMoney(-damageCost);
            gameManager.GetComponent<GameManager>().SetDamageLevel();
            // The local damage and the saved damage level move together, keeping them in line with
            // the formula changeGun uses (1 + 2*gun + level*0.1).
            setBulletDamage(0.1);
            increaseDamageCost();
        }
    }

    public void IncreaseFireRate()
    {
        if (money >= speedCost)
        {
            setMoney(-speedCost);
            gameManager.GetComponent<GameManager>().SetShootingSpeedLevel();
            setFireRate(0.2);
            increaseFireRateCost();
        }
    }

    public void TargetDone()
    {
        targetDone = true;
    }

    public void MoneyCost()
    {

        // Price grows 30% per level, truncated to int at each step: levels 0, 1, 2, 3 and 4 give
        // 100, 130, 169, 219 and 284. lifetimeCost, increaseFireRateCost and increaseDamageCost
        // use the same scheme.
        incomeCost = 100;

        for (int i = 0; i < gameManager.GetComponent<GameManager>().GetIncomeLevel(); i++)
        {
            incomeCost = (int)(incomeCost * 1.3);
        }

        IncomeLevelText.text = "Level " + gameManager.GetComponent<GameManager>().GetIncomeLevel().ToString();
        MoneyCostText.text = incomeCost.ToString();

        // Compares against the money stored in GameManager rather than the local cache; setMoney
        // updates both.
        if (gameManager.GetComponent<GameManager>().GetMoney() < incomeCost)
        {
            buttonUpgradeIncome.GetComponent<Button>().interactable = false;
        }
        else
        {
            buttonUpgradeIncome.GetComponent<Button>().interactable = true;
        }
    }

    public void lifetimeCost()
    {

        cost = 100;

        for (int i = 0; i < gameManager.GetComponent<GameManager>().GetRangeLevel(); i++)
        {
            cost = (int)(cost * 1.3);
        }

        lifetimeCostText.text = cost.ToString();
        if (money < cost)
        {
            buttonUpgradeLifetime.GetComponent<Button>().interactable = false;
        }
        else
        {
            buttonUpgradeLifetime.GetComponent<Button>().interactable = true;
        }
    }

    public void setLifetime(float newLifetime)
    {
        gameManager.GetComponent<GameManager>().SetLifetime(newLifetime);
        lifetime = gameManager.GetComponent<GameManager>().GetLifetime();

        gameManager.GetComponent<GameManager>().SetRangeLevel();
        lifetimeText.text = "Level " + gameManager.GetComponent<GameManager>().GetRangeLevel().ToString();
    }

    public void setFireRate(double newFireRate)
    {
        fireRate += newFireRate;
        updateDamageAndSpeed();
    }

    public void setMoney(int newMoney)
    {
        // Negative amounts are spends; the same delta goes to GameManager, which saves it at once.
        money += newMoney;

        gameManager.GetComponent<GameManager>().AddMoney(newMoney);

        moneyText.text = money.ToString();

        GoldAdd.SetActive(true);

        // A zero delta sets no new text, so the popup shows whatever it showed last.
        if (newMoney > 0)
        {
            GoldAddText.text = "+" + newMoney.ToString();
        }
        else if (newMoney < 0)
        {
            GoldAddText.text = newMoney.ToString();
        }

        // Hides the gain/loss popup one second later; each call schedules its own hide.
        Invoke("HideGoldAdd", 1f);

    }

    public void HideGoldAdd()
    {
        GoldAdd.SetActive(false);
    }

    public void increaseFireRateCost()
    {

        speedCost = 100;

        for (int i = 0; i < gameManager.GetComponent<GameManager>().GetShootingSpeedLevel(); i++)
        {
            speedCost = (int)(speedCost * 1.3);
        }

        SpeedCostText.text = speedCost.ToString();
        SpeedTextLevel.text = "Level " + gameManager.GetComponent<GameManager>().GetShootingSpeedLevel().ToString();
        if (money < speedCost)
        {
            ShootingSpeed.GetComponent<Button>().interactable = false;
        }
        else
        {
            ShootingSpeed.GetComponent<Button>().interactable = true;
        }

    }

    public void increaseDamageCost()
    {
        damageCost = 100;

        for (int i = 0; i < gameManager.GetComponent<GameManager>().GetDamageLevel(); i++)
        {
            damageCost = (int)(damageCost * 1.3);
        }

        DamageCostText.text = damageCost.ToString();

        DamageTextLevel.text = "Level " + gameManager.GetComponent<GameManager>().GetDamageLevel().ToString();
        if (money < damageCost)
        {
            BulletDamage.GetComponent<Button>().interactable = false;
        }
        else
        {
            BulletDamage.GetComponent<Button>().interactable = true;
        }

    }

    public void changeGun()
    {
        int gun = gameManager.GetComponent<GameManager>().GetGun();


        foreach (GameObject g in guns)
        {
            if (g.name != ("Gun" + gun))
            {
                g.SetActive(false);
            }
            else
            {
                g.SetActive(true);
            }
        }

        // Each gun tier adds 2 to both stats: tier 1 with damage level 3 gives 1 + 2 + 0.3 = 3.3
        // damage, and with speed level 2 gives 2 + 2 + 0.4 = 4.4 shots per second.
        bulletDamage = 1 + (2 * gun) + gameManager.GetComponent<GameManager>().GetDamageLevel() * 0.1;
        fireRate = 2 + (2 * gun) + gameManager.GetComponent<GameManager>().GetShootingSpeedLevel() * 0.2;
        updateDamageAndSpeed();

        handleShopButtons();

    }

    public int getGunUpgradeCost()
    {
        int GunCost = 10000;

        for (int i = 0; i < gameManager.GetComponent<GameManager>().GetGun(); i++)
        {
            // Tier cost grows by 30% plus 10000 per step: tier 0 costs 10000, tier 1 costs 13000 +
            // 10000 = 23000, and tier 2 costs 29900 + 20000 = 49900.
            GunCost = (int)(GunCost * 1.3) + (10000 * (i + 1));
        }

        if (money < GunCost)
        {
            buttonGunUpgrade.GetComponent<Button>().interactable = false;
        }
        else
        {
            buttonGunUpgrade.GetComponent<Button>().interactable = true;
        }

        // Tier 9 is the top: both purchase buttons are disabled, their stats panels hidden, and
        // from then on the method returns 0.
        if (gameManager.GetComponent<GameManager>().GetGun() == 9)
        {
            buttonGunUpgrade.GetComponent<Button>().interactable = false;
            GunCostText.text = "Max Level";

            buttonGunUpgradeRealMoney.GetComponent<Button>().interactable = false;
            GunCostRealMoneyText.text = "Max Level";

            buttonGunUpgradeStats.SetActive(false);
            buttonUpgradeRealMoneyStats.SetActive(false);

            fullyUpgraded = true;
        }



        if (fullyUpgraded == true)
        {
            return 0;
        }

        return GunCost;
    }

    public void upgradeGunRealMoney()
    {
        // Advances the tier without touching in-game money.
        gameManager.GetComponent<GameManager>().SetGun();
        changeGun();
    }

    public void upgradeGun()
    {
        int GunCost = getGunUpgradeCost();

        if (money >= GunCost)
        {
            setMoney(GunCost * -1);
            gameManager.GetComponent<GameManager>().SetGun();
            changeGun();
        }
    }

    public void stealMoney()
    {
        // Takes 3% of the current money, truncated toward zero: 1000 loses 30, while any amount
        // under 34 loses nothing.
        setMoney((int)(-money * 0.03));
    }



    public void decreaseFireRate()
    {
        // Each call lowers the rate by 0.01, e.g. from 4.4 to 4.39, and refreshes the labels.
        fireRate -= 0.01;
        updateDamageAndSpeed();
    }


    public void setBulletDamage(double newBulletDamage)
    {
        bulletDamage += newBulletDamage;
        updateDamageAndSpeed();
    }

    public double getBulletDamage()
    {
        return bulletDamage;
    }

    public void updateDamageAndSpeed()
    {
        // Repeated 0.1 and 0.2 increments on a double accumulate binary error (1 + 0.1 + 0.1 + 0.1
        // is 1.3000000000000003), so the labels round to two decimals while the stored value stays
        // unrounded.
        double roundedFireRate = Math.Round(fireRate, 2);
        shootingSpeedText.text = "Bullet Speed " + roundedFireRate.ToString();

        double roundedBulletDamage = Math.Round(bulletDamage, 2);
        damageText.text = "Damage " + roundedBulletDamage.ToString();
    }

}
