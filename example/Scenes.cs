/*
 * The game's scenes, Menu and Level1..Level10. Unity would load them from scene files, which are
 * not part of this project; here each is built in code from the game's scripts, with the
 * serialized fields they read set as the editor would set them. Prefabs are taken out of the
 * scene for CSpawn and Game to copy.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Water;

/// <summary>
/// Builds each scene in code when PlayerLoop asks for it. Register gives PlayerLoop one builder per
/// scene name. Each builder creates objects with Make and Panel, adds the game's components and
/// fills their serialized fields by reflection through Set. Objects passed to Prefab serve as
/// templates that spawners copy with Instantiate, which repoints a copy's fields that refer inside
/// its template; a copied ship therefore uses its own turrets and muzzles. panels is shared with
/// Program.Show.
/// </summary>
public static class Scenes
{
    // What a player sees or not: panels, cameras and control sets.
    public static readonly List<GameObject> panels = new List<GameObject>();

    public static void Register()
    {
        PlayerLoop.AddScene("Menu", MenuScene);
        for (int n = 1; n <= 10; n++)
        {
            // A fresh variable for each pass. Without it, every lambda would capture the one loop
            // variable n, and all ten builders would build Level 11.
            int level = n;
            PlayerLoop.AddScene("Level" + n, () => LevelScene(level));
        }
    }

    static void MenuScene()
    {
        panels.Clear();
        Make("Base").AddComponent<Base>();
        GameObject menu = Panel("GameMenu", true);
        Level level = Make("LevelMenu").AddComponent<Level>();
        // Set takes name and value pairs: gameMenu gets the shown GameMenu panel, loadMenu gets a
        // hidden Loading panel.
        Set(level, "gameMenu", menu, "loadMenu", Panel("Loading", false));
        // Level1 has no lock. levelButtons[i] is Level(i + 2), so levelButtons[0] is Level2, and
        // each button has a Lock image as its child.
        AddButton("Level1", level.LoadLevel, menu);
        level.levelButtons = new Button[9];
        level.lockIcons = new Image[9];
        for (int i = 0; i < 9; i++)
        {
            level.levelButtons[i] = AddButton("Level" + (i + 2), level.LoadLevel, menu);
            level.lockIcons[i] = Make("Lock" + (i + 2), level.levelButtons[i].gameObject).AddComponent<Image>();
        }

        MenuAnim anim = Make("MenuAnim").AddComponent<MenuAnim>();
        anim.gameObject.AddComponent<AudioSource>();
        // The level menu's Animator sits on the GameMenu panel itself; the upgrade and info panels
        // each get their own.
        Set(anim, "UPClick", Clip("click", 0.2f), "LevelAnim", menu.AddComponent<Animator>(),
            "UpgradeAnim", Panel("UpgradePanel", true).AddComponent<Animator>(), "InfoAnim", Panel("InfoPanel", true).AddComponent<Animator>());
        AddButton("LevelOpen", anim.LevelOpen);
        AddButton("UpgradeOpen", anim.UpgradeOpen);
        AddButton("InfoOpen", anim.InfoOpen);
        AddButton("ShowAds", Make("BBanner").AddComponent<BBanner>().ShowAds);
    }

    static void LevelScene(int n)
    {
        panels.Clear();
        Make("Base").AddComponent<Base>();
        LSController settings = Make("LSController").AddComponent<LSController>();
        // The level is zero-based: Level3 gives 2.
        settings.level = n - 1;
        settings.shipSpawnTime = 20;
        settings.shipFireTime = 5;
        settings.shipHealt = 4;
        settings.mShipSpawnTime = 25;
        settings.mShipFireTime = 6;
        settings.planeSpawnTime = 30;
        settings.zodiacSpawnTime = 15;
        settings.zodiacFireTime = 1;
        settings.playerHealt = 100;
        // Both grow with the level number: Level3 gives 150 coins and a spawn count of 7.
        settings.coins = 50 * n;
        settings.destroyLevelSpawnCount = 4 + n;

        GameObject weapon = Make("Weapon");
        weapon.tag = "Weapon";
        weapon.AddComponent<Collider>().radius = 5;
        // The cannon and both cameras are children of Weapon, so their positions are offsets from
        // it; Camera2 starts hidden.
        GameObject cannon = Make("Cannon", weapon, 0, 2, 0);
        Animator fireAnim = cannon.AddComponent<Animator>();
        GameObject camera1 = Panel("Camera1", true, weapon, 0, 6, -15);
        camera1.AddComponent<Camera>();
        GameObject camera2 = Panel("Camera2", false, weapon, 0, 30, -40);
        AudioClip turn = Clip("gunTurn", 1), destroy = Clip("destroy", 2);

        GameObject flash = Prefab(Make("Flash"));
        GameObject fire = Prefab(Make("Fire"));
        // The tag is set before Prefab, and Clone copies tags, so every copied explosion carries
        // Exp01.
        GameObject explosion = Make("Explosion");
        explosion.tag = "Exp01";
        Prefab(explosion);
        // Only the player's shell is tagged PTail; the ship and boat shells stay Untagged.
        GameObject shell = Prefab(Shell("Shell", "PTail"));
        GameObject shipShell = Shell("ShipShell", "Untagged");
        Set(shipShell.AddComponent<STail>(), "Exp03", explosion);
        shipShell.AddComponent<ShipTail>();
        Prefab(shipShell);
        GameObject boatShell = Shell("BoatShell", "Untagged");
        boatShell.AddComponent<ZTail>();
        boatShell.AddComponent<ShipTail>();
        Prefab(boatShell);
        GameObject mine = Prefab(Body("Mine", "PMine", 5));
        GameObject plane = Prefab(Body("Plane", "Plane", 3));


        GameObject midShip = Body("MidShip", "Ship01", 6);
        midShip.AddComponent<AudioSource>();
        GameObject midTurret = Make("Turret", midShip, 4, 2, 0);
        // One turret, with its two muzzles 0.4 to either side and 2 ahead in the turret's own
        // frame.
        Set(midShip.AddComponent<MoveSM>(), "destroySound", destroy, "CShip01", midTurret.transform,
            "C01", Make("Muzzle", midTurret, 0.4f, 0, 2).transform, "C02", Make("Muzzle", midTurret, -0.4f, 0, 2).transform,
            "tail", shipShell, "waterShip", Make("Wake", midShip).AddComponent<ParticleSystem>(), "_fireCExp", flash, "ShipFire", fire);
        Prefab(midShip);

        GameObject boat = Body("Boat", "Untagged", 3);
        boat.AddComponent<AudioSource>();
        Set(boat.AddComponent<MoveZodiac>(), "destroySound", destroy, "WFire", Make("Gun", boat, 0, 1, 0).transform,
            "tail", boatShell, "_fireCExp", flash);
        Prefab(boat);

        // Spots makes one transform per x at the given y and z: PlaneSpot gives three, at x -60, 0
        // and 60, with y 40 and z 300.
        Set(Make("CSpawn").AddComponent<CSpawn>(), "_ship", new List<GameObject> { Ship("Ship1", shipShell, flash, fire, destroy), Ship("Ship2", shipShell, flash, fire, destroy) },
            "_planePosition", Spots("PlaneSpot", 40, 300, -60, 0, 60), "_zodiacPosition", Spots("BoatSpot", 0, 300, 30, 10, 0, -10, -30),
            "_shipPosition", Spots("ShipSpot", 0, 400, -60, 0, 60), "_mShipPosition", Spots("MidShipSpot", 0, 300, -30, 30),
            "_plane", plane, "_zodiac", boat, "_mship", midShip);

        Renderer water = Make("Water").AddComponent<Renderer>();
        water.gameObject.AddComponent<WaterBasic>();
        // The material is created here so WaterBasic finds one. WaveSpeed and _WaveScale are set;
        // _WaveOffset, which Show reads, is not.
        water.sharedMaterial = new Material();
        water.sharedMaterial.SetVector("WaveSpeed", new Vector4(19, 9, -16, -7));
        water.sharedMaterial.SetFloat("_WaveScale", 0.063f);

        // The stick panel starts hidden and the arrow panel shown, so the arrows are the first
        // control set.
        GameObject stick = Panel("jy01", false);
        stick.transform.position = new Vector3(150, 150, 0);
        stick.AddComponent<AudioSource>().loop = true;
        stick.AddComponent<Image>().rectTransform.sizeDelta = new Vector2(200, 200);
        Set(stick.AddComponent<Joystick>(), "gunTurn", turn);
        Make("Knob", stick).AddComponent<Image>();
        GameObject stickController = Make("jy01Controller");
        // Kept inactive, so its Cannon does not wake until the object is activated.
        stickController.SetActive(false);
        Set(stickController.AddComponent<Cannon>(), "_fireObjAnim", fireAnim, "_camera", camera1.transform,
            "_cannon", cannon.transform, "tail", shell, "Exp05", flash);

        GameObject arrows = Panel("jy02", true);
        foreach (string arrow in new[] { "Left", "Right", "Up", "Down" })
        {
            GameObject button = Make(arrow, arrows);
            // The tag names the arrow's direction.
            button.tag = arrow;
            button.AddComponent<Move02>();
        }
        GameObject arrowController = Make("jy02Controller");
        arrowController.AddComponent<AudioSource>().loop = true;
        Set(arrowController.AddComponent<CMobil02>(), "gunTurn", turn, "_camera", camera1.transform, "_cannon", cannon.transform);

        Game game = Make("Game").AddComponent<Game>();
        game.gameObject.AddComponent<AudioSource>();
        GameObject levelText = Make("LevelText");
        GameObject finish = Panel("FinishPanel", false), lost = Panel("LostPanel", false), resume = Panel("ResumePanel", false);
        Text popup = AddText("RepairPopup");
        popup.gameObject.SetActive(false);
        // Every name must match a field of Game exactly, spelling included. The popup text is
        // hidden and goes in as repeairTextUp.
        Set(game, "skyPanel", new[] { Panel("Sky1", false), Panel("Sky2", false), Panel("Sky3", false) },
            "_camera01", camera1.transform, "_camera02", camera2.transform, "_nusret", mine,
            "nusretReloadText", AddText("MineReload"), "nusretButton", AddButton("CreateNusret", game.CreateNusret),
            "healtBar01", Make("HealthBar1"), "resultBar01", Make("KillBar1"), "healtBar02", Make("HealthBar2"), "resultBar02", Make("KillBar2"),
            "repeairText", AddText("RepairReload"), "repeairTextUp", popup, "repeairButton", AddButton("RepairHealt", game.RepairHealt),
            "jy01", stick, "jy02", arrows, "jy01Controller", stickController, "jy02Controller", arrowController,
            "healtBarShowText", AddText("Health"), "resultBarShowText", AddText("Kills"), "_fireObjAnim", fireAnim,
            "tail", shell, "tailAll", shell, "Exp05", flash, "_cannon", cannon.transform,
            "fireReloadText", AddText("VolleyReload"), "fireAllButton", AddButton("FireAll", game.FireAll), "fireButton", AddButton("Fire", game.Fire),
            "sHealtShowText", AddText("ShipHealth"), "levelShowText", levelText.AddComponent<Text>(),
            "levelShowTextAnim", levelText.AddComponent<Animator>(), "levelShowTextObj", levelText,
            "youLostPanel", lost, "finishPanel", finish, "resumePanel", resume, "coinsShowText", AddText("Coins", finish),
            "gunClick", Clip("gunClick", 0.5f), "WSplashObj", new GameObject[0]);
        AddButton("ChanceCam", game.ChanceCam);
        AddButton("ChanceJoystick", game.ChanceJoystick);
        AddButton("GameStop", game.GameStop);
        // Made inside the resume panel, so this button is found, and listed by Show, only while
        // that panel is shown.
        AddButton("GameStopGo", game.GameStopGo, resume);
    }

    // An enemy ship with four turrets of two muzzles each, a health bar and its wake.
    static GameObject Ship(string name, GameObject shell, GameObject flash, GameObject fire, AudioClip destroy)
    {
        GameObject ship = Body(name, "Ship01", 10);
        ship.AddComponent<AudioSource>();
        MoveShip moveShip = ship.AddComponent<MoveShip>();
        Set(moveShip, "destroySound", destroy, "tail", shell, "_fireCExp", flash, "ShipFire", fire,
            "waterShip", Make("Wake", ship).AddComponent<ParticleSystem>());
        for (int t = 1; t <= 4; t++)
        {
            // Turrets stand along the ship at x = 20 - 8t: 12, 4, -4 and -12, each 3 up.
            GameObject turret = Make("Turret" + t, ship, 20 - 8 * t, 3, 0);
            // The field names are built from t: t = 2 sets CShip02, C03 and C04, and t = 4 sets
            // CShip04, C07 and C08.
            Set(moveShip, "CShip0" + t, turret.transform, "C0" + (2 * t - 1), Make("Muzzle", turret, 0.6f, 0, 2).transform,
                "C0" + 2 * t, Make("Muzzle", turret, -0.6f, 0, 2).transform);
        }
        GameObject healthCanvas = Make("HealthCanvas", ship, 0, 8, 0);
        // HealthBar is the canvas's child 0, which is the child Show reads.
        Set(moveShip, "sHealtBarCanvas", healthCanvas, "sHealtBar", Make("HealthBar", healthCanvas));
        return Prefab(ship);
    }

    /// <summary>
    /// The parent is set before localPosition, so x, y and z are offsets in the parent's frame.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent?.transform;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static GameObject Panel(string name, bool active, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject panel = Make(name, parent, x, y, z);
        panel.SetActive(active);
        panels.Add(panel);
        return panel;
    }

    /// <summary>
    /// Returns its argument so a call can wrap the object it registers.
    /// </summary>
    static GameObject Prefab(GameObject prefab)
    {
        PlayerLoop.MakePrefab(prefab);
        return prefab;
    }

    static GameObject Body(string name, string tag, float radius)
    {
        GameObject body = Make(name);
        body.tag = tag;
        body.AddComponent<Collider>().radius = radius;
        return body;
    }

    static GameObject Shell(string name, string tag)
    {
        GameObject shell = Body(name, tag, 0.5f);
        shell.AddComponent<Rigidbody>();
        return shell;
    }

    static List<Transform> Spots(string name, float y, float z, params float[] xs)
    {
        List<Transform> spots = new List<Transform>();
        foreach (float x in xs)
        {
            spots.Add(Make(name, null, x, y, z).transform);
        }
        return spots;
    }

    static Button AddButton(string name, System.Action onClick, GameObject parent = null)
    {
        GameObject go = Make(name, parent);
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    static Text AddText(string name, GameObject parent = null)
    {
        return Make(name, parent).AddComponent<Text>();
    }

    static AudioClip Clip(string name, float length)
    {
        return new AudioClip { name = name, length = length };
    }

    // Serialized fields, private ones too, given as name and value pairs.
    public static void Set(object script, params object[] fields)
    {
        // Names and values alternate, so i steps by 2; an odd count leaves the last name without a
        // value and throws IndexOutOfRangeException.
        for (int i = 0; i < fields.Length; i += 2)
        {
            // GetField finds public fields and private fields declared on the script's own type. A
            // name that is not found gives null, and the SetValue call then throws
            // NullReferenceException.
            script.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(script, fields[i + 1]);
        }
    }
}
