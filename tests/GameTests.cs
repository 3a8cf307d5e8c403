/*
 * Load points the PLAYERPREFS variable at a temporary file, resets the engine and rebuilds the
 * scene, and Start adds one frame so that every Awake and Start has run. The tests then act
 * through Program's Click and Wait or through direct calls, and check GameManager, GunManager's
 * texts and buttons, the live objects and the prefs file. Parallel runs are turned off because the
 * engine, the scene and the environment variable are shared statics.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's "GunGame" scene on the engine stand-in, over a PlayerPrefs file of its own.
public class GameTests
{
    /// <summary>
    /// Kept between loads, so a reload with null prefs reads the same file the last run wrote.
    /// </summary>
    string prefsFile;

    static GameManager Manager => GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
    /// <summary>
    /// Objects that are not active are not found by tag, so this names only the guns left active.
    /// </summary>
    static string[] ActiveGuns => GameObject.FindGameObjectsWithTag("Gun").Select(g => g.name).ToArray();

    /// <summary>
    /// The inactive bullet template is skipped, so only live copies and other active Untagged
    /// holders of T are found.
    /// </summary>
    static GameObject[] Untagged<T>() where T : Component =>
        GameObject.FindGameObjectsWithTag("Untagged").Where(g => g.GetComponent<T>() != null).ToArray();

    // Loads the scene over a new PlayerPrefs file holding prefs, or over the last one when prefs is null.
    void Load(string prefs)
    {
        // Path.GetTempFileName creates an empty file, so prefs "" starts from no saved values.
        prefsFile = prefs == null ? prefsFile : Path.GetTempFileName();
        if (prefs != null)
        {
            File.WriteAllText(prefsFile, prefs);
        }
        Environment.SetEnvironmentVariable("PLAYERPREFS", prefsFile);
        // Reset also drops the cached PlayerPrefs, so they are read again from this file.
        Engine.Reset();
        Engine.Scenes["GunGame"] = Program.BuildScene;
        Engine.LoadScene("GunGame");
    }

    GunManager Start(string prefs = "")
    {
        Load(prefs);
        // LoadScene has already sent Awake; this frame sends Start and the first Update.
        Engine.Step(Program.Frame);
        return GameObject.FindGameObjectWithTag("GunParent").GetComponent<GunManager>();
    }

    static bool Interactable(GameObject button) => button.GetComponent<Button>().interactable;

    [Fact]
    public void ProgressIsLoadedSavedAtOnceOnQuitAndReset()
    {
        Start("PlayerMoney=50\nRangeLevel=3");
        Assert.Equal(2f, Manager.GetLifetime());
        Manager.AddMoney(25);
        Manager.SetHighScore(9);
        Engine.Quit();
        // The reload rereads the same file, so 75 (50 + 25) and the high score must already be on
        // disk after Quit.
        Start(null);
        Assert.Equal((75, 9, 3), (Manager.GetMoney(), Manager.GetHighScore(), Manager.GetRangeLevel()));
        Manager.ResetStats();
        Start(null);
        Assert.Equal((0, 0, 2f), (Manager.GetMoney(), Manager.GetRangeLevel(), Manager.GetLifetime()));
    }

    [Fact]
    public void NothingFiresUntilPlay()
    {
        // 0.5 s is 25 frames without a bullet; 5 frames after Play there is one gun bullet and one
        // enemy bullet.
        Start();
        Program.Wait(0.5f);
        Assert.Empty(Untagged<Bullet>());
        Program.Click("Play");
        Program.Wait(0.1f);
        Assert.Single(Untagged<BulletLifetime>());
        Assert.Single(Untagged<EnemyBulletLifetime>());
    }

    [Fact]
    public void GunFiresBulletsThatFlyForwardUntilTheirLifetimeEnds()
    {
        Start();
        Program.Click("Play");
        Program.Wait(Program.Frame);
        GameObject first = Untagged<BulletLifetime>().Single();
        // The first bullet starts at the FirePoint, z 1, with the template's 0.2 scale. Bullet
        // moves it 20 units a second, so 50 frames later it is at 21, and by 2.12 s it compares
        // equal to null.
        Assert.Equal((1f, 0.2f), (first.transform.position.z, first.transform.localScale.x));
        Program.Wait(1);
        Assert.Equal(21f, first.transform.position.z, 2);
        Assert.Equal(2, Untagged<BulletLifetime>().Length);
        Program.Wait(1.1f);
        Assert.True(first == null);
    }

    [Fact]
    public void ShopUpgradesTakeTheirCostAndRaiseLevelCostAndStats()
    {
        GunManager gun = Start("PlayerMoney=400");
        foreach (string button in new[] { "buttonUpgradeLifetime", "BulletDamage", "ShootingSpeed", "buttonUpgradeIncome" })
        {
            // The clicks go through Program.Click, so a button left non-interactable would be
            // skipped without any error.
            Program.Click(button);
        }
        Assert.Equal((0, 1, 1, 1, 1, 2.1f), (Manager.GetMoney(), Manager.GetRangeLevel(), Manager.GetDamageLevel(), Manager.GetShootingSpeedLevel(), Manager.GetIncomeLevel(), Manager.GetLifetime()));
        Assert.Equal("0 -100 Level 1 130 130 130 130 Damage 1.1 Bullet Speed 2.2", string.Join(" ", new[] { gun.moneyText, gun.GoldAddText,
            gun.lifetimeText, gun.lifetimeCostText, gun.MoneyCostText, gun.DamageCostText, gun.SpeedCostText, gun.damageText, gun.shootingSpeedText }.Select(t => t.text)));
        Assert.False(Interactable(gun.buttonUpgradeIncome));
        Assert.True(gun.GoldAdd.activeSelf);
        Program.Wait(1.1f);
        Assert.False(gun.GoldAdd.activeSelf);
    }

    [Fact]
    public void UpgradesWithTooLittleMoneyChangeNothing()
    {
        // The handlers are called directly, past Program.Click's interactable check, so at 99
        // money they must refuse by themselves; only the gun upgrade goes through Click.
        GunManager gun = Start("PlayerMoney=99");
        Assert.False(Interactable(gun.BulletDamage));
        gun.increaseLifetime();
        gun.IncreaseIncome();
        gun.IncreaseDamage();
        gun.IncreaseFireRate();
        Program.Click("buttonGunUpgrade");
        Assert.Equal((99, 0, 0, 0, 0, 0), (Manager.GetMoney(), Manager.GetRangeLevel(), Manager.GetIncomeLevel(), Manager.GetDamageLevel(), Manager.GetShootingSpeedLevel(), Manager.GetGun()));
        Assert.Equal(("99", ""), (gun.moneyText.text, gun.GoldAddText.text));
    }

    [Fact]
    public void GunUpgradeBuysTheNextGun()
    {
        // 10000 is exactly the gun cost that is shown, so buying leaves 0 money and makes Gun1 the
        // only active gun.
        GunManager gun = Start("PlayerMoney=10000\nDamageLevel=2\nShootingSpeedLevel=1");
        Assert.Equal(("10000", "Damage 1.2", "Bullet Speed 2.2"), (gun.GunCostText.text, gun.damageText.text, gun.shootingSpeedText.text));
        Program.Click("buttonGunUpgrade");
        Assert.Equal(("0", "23000", false), (gun.moneyText.text, gun.GunCostText.text, Interactable(gun.buttonGunUpgrade)));
        Assert.Equal(("Damage 3.2", "Bullet Speed 4.2", 3.2), (gun.damageText.text, gun.shootingSpeedText.text, Math.Round(gun.getBulletDamage(), 2)));
        Assert.Equal(new[] { "Gun1" }, ActiveGuns);
    }

    [Fact]
    public void GunNineIsTheLast()
    {
        // Starting from Gun=8, the first click buys Gun9, and the second must change nothing,
        // leaving 9 as the last gun.
        GunManager gun = Start("PlayerMoney=2000000\nGun=8");
        Program.Click("buttonGunUpgrade");
        Program.Click("buttonGunUpgrade");
        Assert.Equal(new[] { "Gun9" }, ActiveGuns);
        Assert.Equal((9, "Max Level", "Max Level"), (Manager.GetGun(), gun.GunCostText.text, gun.GunCostRealMoneyText.text));
        Assert.False(Interactable(gun.buttonGunUpgrade) || gun.buttonGunUpgradeStats.activeSelf);
    }

    [Fact]
    public void NextGunKeepsOnlyThatGunActive()
    {
        Start("Gun=2");
        Program.Click("NextGun");
        Assert.Equal(new[] { "Gun3" }, ActiveGuns);
        // The new gun reaches the prefs file at once, without a quit or a reload.
        Assert.Contains("Gun=3", File.ReadAllText(prefsFile));
    }

    [Fact]
    public void MoversComeTowardsTheGunBounceBackAndStop()
    {
        Start();
        GameObject wall = GameObject.FindGameObjectWithTag("Env"), floor = Untagged<FloorMove>().Single();
        float z = wall.transform.position.z, x = floor.transform.position.x;
        // Walls and floor move 5 units in 25 frames, which is 10 units a second. Ten frames after
        // setBounceBack the wall has gone back 4 units, to z - 1, and StopWall keeps it there. The
        // detector's 1.5 is the gap from y 1 down to the floor box's top at -0.5.
        Program.Wait(0.5f);
        Assert.Equal(z - 5, wall.transform.position.z, 3);
        Assert.Equal(x - 5, floor.transform.position.x, 3);
        wall.GetComponent<GoldMove>().setBounceBack();
        Program.Wait(0.2f);
        Assert.Equal(z - 1, wall.transform.position.z, 3);
        wall.GetComponent<GoldMove>().StopWall();
        Program.Wait(0.5f);
        Assert.Equal(z - 1, wall.transform.position.z, 3);
        FloorDetection detector = Untagged<FloorDetection>().Single().GetComponent<FloorDetection>();
        Assert.Equal((1.5f, 1000f, 1000f), (detector.distanceToGround, detector.transform.localScale.x, detector.transform.localScale.z));
    }

    [Fact]
    public void FinishLineStopsTheRunWhenItMeetsTheGun()
    {
        GunManager gun = Start();
        GameObject bar = GameObject.FindGameObjectWithTag("Bar"), enemy = GameObject.FindGameObjectWithTag("Enemy"), gold = Untagged<GoldMove>().Single();
        GameObject[] stopped = new[] { "Env", "Target", "Finish" }.SelectMany(GameObject.FindGameObjectsWithTag).ToArray();
        // By 3 s the finish line, starting at z 30, has stopped the run. From then on the walls,
        // target and finish line stay put, while the gold keeps coming.
        Program.Wait(3);
        Assert.True(enemy == null);
        Assert.False(bar.activeSelf);
        float[] z = stopped.Select(g => g.transform.position.z).ToArray();
        float goldZ = gold.transform.position.z;
        Program.Wait(10);
        Assert.Equal(z, stopped.Select(g => g.transform.position.z));
        Assert.True(gold.transform.position.z < goldZ);
        Assert.True(gun.targetDone);
    }

    [Fact]
    public void TargetRoundPaysPerHitAndRefreshesTheShop()
    {
        GunManager gun = Start("IncomeLevel=1\nHighScore=100");
        Program.Click("Play");
        // With income level 1, each hit pays (int)(10 × damage × 1.1), which is 11 at damage 1. So
        // 220 is 20 such hits in the 14 s after Play, above the stored high score of 100.
        Program.Wait(14);
        Assert.Equal("220 High Score 220 130 100 Level 1", string.Join(" ", new[] { gun.moneyText, gun.highScoreText, gun.MoneyCostText, gun.lifetimeCostText, gun.IncomeLevelText }.Select(t => t.text)));
        Assert.True(Interactable(gun.buttonUpgradeIncome));
    }

    [Fact]
    public void EnemyFiresTowardsTheGun()
    {
        Start();
        GameObject.FindGameObjectWithTag("Enemy").GetComponent<EnemyShoot>().setFireRate(2);
        Program.Click("Play");
        // The enemy's fire point at z 19 faces -z, so its bullets fly towards the gun. Four exist
        // after 0.8 s, and EnemyBulletLifetime's 2 s has destroyed them all by 2.9 s.
        Program.Wait(0.8f);
        GameObject[] bullets = Untagged<EnemyBulletLifetime>();
        Assert.Equal(4, bullets.Length);
        Assert.True(bullets[0].transform.position.z < 18);
        Program.Wait(2.1f);
        Assert.All(bullets, b => Assert.True(b == null));
    }

    [Fact]
    public void EscapeReloadsTheSceneOverTheKeptProgress()
    {
        GunManager before = Start("PlayerMoney=500");
        GameManager kept = Manager;
        Program.Click("BulletDamage");
        Engine.Press(KeyCode.Escape);
        // The first frame reads the Escape key, and a requested load runs at the end of a frame,
        // so two frames complete the reload. The 400 is 500 less the 100 the damage upgrade cost,
        // kept across the reload.
        Program.Wait(2 * Program.Frame);
        GunManager after = GameObject.FindGameObjectWithTag("GunParent").GetComponent<GunManager>();
        Assert.True(before == null);
        Assert.Same(kept, GameObject.FindGameObjectsWithTag("GameManager").Single().GetComponent<GameManager>());
        Assert.Equal(("400", "Level 1"), (after.moneyText.text, after.DamageTextLevel.text));
    }

    [Fact]
    public void ServicesInitializeInTheirEnvironmentAndLogAFailure()
    {
        TextWriter output = Console.Out, errors = Console.Error;
        StringWriter log = new StringWriter(), errorLog = new StringWriter();
        Console.SetOut(log);
        Console.SetError(errorLog);
        Start();
        Load("");
        Untagged<InitializeUGS>().Single().GetComponent<InitializeUGS>().environment = "";
        Engine.Step(Program.Frame);
        Console.SetOut(output);
        Console.SetError(errors);
        Assert.Contains("Unity Services initialized in environment production", log.ToString());
        Assert.Contains("An error occurred during initialization", errorLog.ToString());
    }

    [Fact]
    public void CallsFromOtherScriptsChangeStatsAndTexts()
    {
        GunManager gun = Start("PlayerMoney=1000");
        // Calls the public methods other scripts use, bypassing the buttons; 970 is 1000 less the
        // 30 taken.
        gun.stealMoney();
        Assert.Equal(("970", "-30", 970), (gun.moneyText.text, gun.GoldAddText.text, Manager.GetMoney()));
        gun.setCurrentSpeedandDamage(5, 3);
        gun.decreaseFireRate();
        gun.setBulletDamage(0.5);
        Assert.Equal(("Bullet Speed 4.99", "Damage 3.5", 3.5), (gun.shootingSpeedText.text, gun.damageText.text, gun.getBulletDamage()));
        gun.setFireRate(1);
        Assert.Equal("Bullet Speed 5.99", gun.shootingSpeedText.text);
    }
}
