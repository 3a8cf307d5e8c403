// The host's part, which Unity plays in the game: builds the "GunGame" scene in code (what the Unity scene would hold,
// wired as the inspector would) and turns typed commands into the player's clicks and keys.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Each command advances time in steps of this length; wait 1 is 50 Steps.
    /// </summary>
    public const float Frame = 0.02f;

    /// <summary>
    /// Reads one command per line until input ends or quit; after each recognised command it prints
    /// all GunManager texts, after an unknown one only an error.
    /// </summary>
    public static void Main()
    {
        // Registered first because LoadScene, here and on any later reload, looks the builder up
        // by this name.
        Engine.Scenes["GunGame"] = BuildScene;
        Engine.LoadScene("GunGame");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // The body is empty because Click has already acted; a name Click does not know falls
            // through every branch and ends as an unknown command.
            if (words.Length == 2 && words[0] == "click" && Click(words[1]))
            {
            }
            else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
            {
                // Parsed with the invariant culture, so the decimal point is always a dot, as in
                // wait 0.5.
                Wait(seconds);
            }
            else if (words.Length == 2 && words[0] == "key" && Enum.TryParse(words[1], out KeyCode key))
            {
                // The key is down for exactly one frame, because Step clears all keys at its end.
                Engine.Press(key);
                Engine.Step(Frame);
            }
            else if (line.Trim() == "quit")
            {
                Engine.Quit();
                return;
            }
            else
            {
                Console.WriteLine("unknown command: " + line);
                continue;
            }
            // Looked up after every command because a scene reload replaces GunParent; each public
            // TextMeshProUGUI field prints as name: text.
            GunManager gunManager = GameObject.FindGameObjectWithTag("GunParent").GetComponent<GunManager>();
            Console.WriteLine(string.Join(" | ", typeof(GunManager).GetFields().Where(f => f.FieldType == typeof(TextMeshProUGUI))
                .Select(f => f.Name + ": " + ((TextMeshProUGUI)f.GetValue(gunManager)).text)));
        }
    }

    public static void Wait(float seconds)
    {
        // Rounds seconds / Frame to the nearest whole step, halves to even: wait 1.1 gives 55
        // steps, while wait 0.01 gives 0.5 and so no step.
        for (int i = 0; i < Math.Round(seconds / Frame); i++)
        {
            Engine.Step(Frame);
        }
    }

    // The scene's buttons; GunManager's act only while their Button is interactable.
    public static bool Click(string name)
    {
        // Each shop key is also the name of a public GameObject field of GunManager, read below by
        // reflection, and that object's Button decides whether the click acts.
        GunManager gunManager = GameObject.FindGameObjectWithTag("GunParent").GetComponent<GunManager>();
        var shop = new Dictionary<string, Action>
        {
            ["buttonUpgradeLifetime"] = gunManager.increaseLifetime,
            ["buttonUpgradeIncome"] = gunManager.IncreaseIncome,
            ["BulletDamage"] = gunManager.IncreaseDamage,
            ["ShootingSpeed"] = gunManager.IncreaseFireRate,
            ["buttonGunUpgrade"] = gunManager.upgradeGun,
        };
        if (name == "Play")
        {
            GameObject.FindGameObjectWithTag("MainMenu").GetComponent<CameraLogic>().startGame();
        }
        else if (name == "NextGun")
        {
            gunManager.GetComponent<GunChange>().changeGun();
        }
        else if (name == "Reset")
        {
            GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().ResetStats();
        }
        else if (!shop.ContainsKey(name))
        {
            // Only unknown names give false; a shop click on a button that is not interactable
            // returns true and does nothing.
            return false;
        }
        else if (((GameObject)typeof(GunManager).GetField(name).GetValue(gunManager)).GetComponent<Button>().interactable)
        {
            shop[name]();
        }
        return true;
    }

    /// <summary>
    /// The engine sends Awake and Start in the order the objects are made here, so GameManager's
    /// come first.
    /// </summary>
    public static void BuildScene()
    {
        Make("GameManager", "GameManager").AddComponent<GameManager>();
        Make("Main Camera", "MainMenu").AddComponent<CameraLogic>();
        Make("InitializeUGS").AddComponent<InitializeUGS>();
        Make("Escape").AddComponent<Escape>();
        Make("Bar", "Bar");

        // The template stays inactive, so it gets no messages, no collisions and no raycast hits;
        // copies made from it are active.
        GameObject bullet = Make("Bullet", scale: new Vector3(0.2f, 0.2f, 0.2f));
        bullet.AddComponent<Collider>().isTrigger = true;
        bullet.AddComponent<Bullet>();
        bullet.SetActive(false);

        GameObject gunParent = Make("GunParent", "GunParent");
        GunManager gunManager = gunParent.AddComponent<GunManager>();
        // Each public text field gets its own object with a TextMeshProUGUI, and each public
        // GameObject field except the three named gets an object with a Button.
        foreach (FieldInfo field in typeof(GunManager).GetFields())
        {
            if (field.FieldType == typeof(TextMeshProUGUI))
            {
                field.SetValue(gunManager, Make(field.Name).AddComponent<TextMeshProUGUI>());
            }
            else if (field.FieldType == typeof(GameObject) && !new[] { "bulletPrefab", "cam", "gameManager" }.Contains(field.Name))
            {
                field.SetValue(gunManager, Make(field.Name).AddComponent<Button>().gameObject);
            }
        }
        gunManager.bulletPrefab = bullet;

        GunChange gunChange = gunParent.AddComponent<GunChange>();
        // Gun0 to Gun9, each tagged Gun and given a child FirePoint at z 1.
        gunChange.guns = new GameObject[10];
        for (int i = 0; i < gunChange.guns.Length; i++)
        {
            gunChange.guns[i] = Make("Gun" + i, "Gun");
            gunChange.guns[i].AddComponent<Collider>();
            Make("FirePoint", position: new Vector3(0, 0, 1)).transform.parent = gunChange.guns[i].transform;
        }

        // The movers start ahead along z: walls at x ±3 and z 15, gold at 20, the trigger finish
        // line at 30 and the target at 40.
        Mover("Wall", "Env", new Vector3(-3, 0, 15)).AddComponent<Collider>();
        Mover("Wall", "Env", new Vector3(3, 0, 15)).AddComponent<Collider>();
        Mover("Gold", "Untagged", new Vector3(2, 0, 20));
        GameObject finishLine = Mover("FinishLine", "Finish", new Vector3(0, 0, 30));
        finishLine.AddComponent<Collider>().isTrigger = true;
        finishLine.AddComponent<FinishLine>();
        GameObject target = Mover("Target", "Target", new Vector3(0, 0, 40));
        target.AddComponent<Collider>();
        target.AddComponent<AddTarget>();

        GameObject enemy = Make("Enemy", "Enemy", new Vector3(0, 0, 20));
        enemy.AddComponent<Collider>();
        EnemyShoot enemyShoot = enemy.AddComponent<EnemyShoot>();
        enemyShoot.bulletPrefab = bullet;
        enemyShoot.firePoint = Make("EnemyFirePoint", position: new Vector3(0, 0, 19)).transform;
        // This rotation turns forward (0, 0, 1) into (0, 0, -1), so forward from the fire point at
        // z 19 points back towards the gun.
        enemyShoot.firePoint.rotation = new Quaternion(0, 1, 0, 0);

        // The top of the floor's box is at y -0.5, which is 1.5 below the FloorDetector at y 1.
        GameObject floor = Make("Floor", position: new Vector3(0, -1, 0), scale: new Vector3(1000, 1, 1000));
        floor.AddComponent<Collider>();
        floor.AddComponent<FloorMove>();
        Make("FloorDetector", position: new Vector3(10, 1, 0)).AddComponent<FloorDetection>();
    }

    static GameObject Make(string name, string tag = "Untagged", Vector3 position = default, Vector3? scale = null)
    {
        GameObject gameObject = new GameObject(name) { tag = tag };
        gameObject.transform.position = position;
        gameObject.transform.localScale = scale ?? gameObject.transform.localScale;
        return gameObject;
    }

    static GameObject Mover(string name, string tag, Vector3 position)
    {
        GameObject gameObject = Make(name, tag, position);
        gameObject.AddComponent<GoldMove>();
        return gameObject;
    }
}
