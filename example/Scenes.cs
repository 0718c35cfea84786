// The scenes that Unity would load from scene files. Each holds just the objects, tags, child order
// and components that the scripts look up; art (clips, materials, models) is a blank placeholder.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects in code. Register hands the builders to Engine. On each load, Engine
/// first kills every object whose root is not kept and then calls the builder.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.Register("Splash", Splash);
        Engine.Register(Constant.HomeScreen, MainMenu);
        Engine.Register(Constant.GameplayScreen, GamePlay);
    }

    /// <summary>
    /// Makes a named object at a local position under parent, or at the root when parent is null,
    /// where x, y and z are world coordinates. The object is activated or deactivated only after it
    /// has its parent.
    /// </summary>
    static GameObject New(string name, GameObject parent = null, bool active = true, string tag = "Untagged", float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent?.transform);
        go.transform.localPosition = new Vector3(x, y, z);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Reparents objects that are already made. Deactivating a parent makes its children inactive
    /// in the hierarchy too, so each child shows and hides with it.
    /// </summary>
    static void Under(GameObject parent, params GameObject[] children)
    {
        foreach (GameObject child in children) child.transform.SetParent(parent.transform);
    }

    /// <summary>
    /// names is a space-separated list of the script's public GameObject fields. Each field is read
    /// by reflection and its object deactivated, so the fields must be filled before the call.
    /// </summary>
    static void Hide(Component script, string names)
    {
        foreach (string name in names.Split(' ')) ((GameObject)script.GetType().GetField(name).GetValue(script)).SetActive(false);
    }

    /// <summary>
    /// With trigger set, the sphere is a trigger volume that raises OnTriggerEnter, as BulletBox
    /// uses, instead of a solid collider.
    /// </summary>
    static SphereCollider Sphere(GameObject go, float radius, bool trigger = false)
    {
        SphereCollider collider = go.AddComponent<SphereCollider>();
        collider.radius = radius;
        collider.isTrigger = trigger;
        return collider;
    }

    // Fills each public field left empty with a new object named after the field.
    static void Fill(Component script, GameObject parent)
    {
        foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type type = f.FieldType;
            // Fields set before the call are kept, so a script can assign some fields by hand
            // first and let Fill make the rest. Fields marked HideInInspector are skipped too.
            if (f.GetValue(script) != null || f.IsDefined(typeof(HideInInspector))) continue;
            // GameObject and Transform fields get a bare object. Component subtypes get a new
            // object carrying that component. AudioClip and Material get a blank instance that is
            // not in the scene. Fields of any other type, arrays included, are left as they are.
            if (type == typeof(GameObject)) f.SetValue(script, New(f.Name, parent));
            else if (type == typeof(Transform)) f.SetValue(script, New(f.Name, parent).transform);
            else if (type.IsSubclassOf(typeof(Component))) f.SetValue(script, New(f.Name, parent).AddComponent(type));
            else if (type == typeof(AudioClip) || type == typeof(Material))
                f.SetValue(script, Activator.CreateInstance(type));
        }
    }

    /// <summary>
    /// Splash has no SoundManager or VehicleManager; only MainMenu and GamePlay build those,
    /// through Shared.
    /// </summary>
    static void Splash()
    {
        New("GameState").AddComponent<GameState>();
        New("GameSplash").AddComponent<GameSplash>().videoName = "Intro.mp4";
    }

    static void Shared()
    {
        // Tagged "Sound" so that a lookup by tag finds it. Its empty fields become children of
        // itself.
        SoundManager sound = New("SoundManager", tag: "Sound").AddComponent<SoundManager>();
        Fill(sound, sound.gameObject);
        New("VehicleManager").AddComponent<VehicleManager>();
    }

    static void MainMenu()
    {
        Shared();
        GameObject canvas = New("Canvas");
        MainMenuScript menu = New("Menu").AddComponent<MainMenuScript>();
        // Six garage cars at y -100, the same spot that AwayPos names. Both are set before Fill,
        // so Fill leaves them alone.
        menu.GraggeCars = Enumerable.Range(0, 6).Select(i => New("GarageCar" + i, y: -100)).ToArray();
        menu.AwayPos = new Vector3(0, -100, 0);
        Fill(menu, canvas);
        // Hide must follow Fill, since these fields are still empty before it. All these screens
        // and dialogs start hidden.
        Hide(menu, "CarSelectionScreen LoadingScreen graggeCamera NotEnoughCoins Episode rateUs backButton Setting UnlockPrice AboutDialog CoinPackDialog");
        // Moves the filled buttons beneath their screens, so hiding a screen also hides what it
        // holds.
        Under(menu.CarSelectionScreen, menu.SelectVehicleButton, menu.nextButton, menu.PreButton, menu.UnlockPrice, menu.NotEnoughCoins);
        Under(menu.UnlockPrice, menu.CarPrice.gameObject);
        Under(menu.Episode, menu.PageObj, menu.PrePageButton, menu.NextPageButton);
        Under(menu.Setting, menu.SoundON, menu.SoundOff, menu.MusicON, menu.MusicOFF);
        menu.LoadingScreen.AddComponent<Loading>();
        menu.SelectVehicleButton.AddComponent<Button>();
        menu.RemoveAds.AddComponent<Button>();
        menu.MenuMusic.AddComponent<AudioSource>();
        // Six pages, of which only page 0 starts active. PageObj gets no other children, so a
        // child's index is its page number.
        for (int page = 0; page < 6; page++) New("Page" + page, menu.PageObj, page == 0);
        // Eleven level buttons, two per page: level / 2 picks the page. Level 7 goes on page 3,
        // and level 10 sits alone on page 5. Levels 0 and 1 get no lock object.
        for (int level = 0; level <= 10; level++)
        {
            GameObject page = menu.PageObj.transform.GetChild(level / 2).gameObject;
            LevelButtonController button = New("Level" + level, page).AddComponent<LevelButtonController>();
            button.menu = menu;
            button.level = level;
            if (level > 1) New("Lock" + level, page).AddComponent<LockedButtonController>().level = level;
        }
        SmoothFollowMainMenu follow = New("MenuCamera").AddComponent<SmoothFollowMainMenu>();
        // Three camera targets along x, at 0, 30 and 60. Fill then places the follower's remaining
        // fields at the root.
        follow.target = Enumerable.Range(0, 3).Select(i => New("CameraTarget" + i, x: 30 * i).transform).ToArray();
        Fill(follow, null);
        New("Prop").AddComponent<SimpleRotate>();
        New("MoveSample").AddComponent<MoveSample>();
        New("RotateSample").AddComponent<RotateSample>();
        New("SampleInfo").AddComponent<SampleInfo>();
    }

    static void GamePlay()
    {
        Shared();
        New("MainCamera", tag: "MainCamera");
        GameObject canvas = New("HUD", tag: "Menu");
        GameObject controls = New("CarControls", canvas);
        GamePlayHud hud = canvas.AddComponent<GamePlayHud>();
        hud.BulletFireButton = New("BulletFireButton", controls);
        // A child of the fire button, not the BulletsEmptyButton field that Fill makes and
        // BulletBox hides.
        New("BulletsEmpty", hud.BulletFireButton);
        hud.bulletCount = New("BulletCount", controls);
        // The Text that BulletBox finds through bulletCount.GetComponentInChildren<Text>(true) and
        // writes "20/20" into.
        New("Count", hud.bulletCount).AddComponent<Text>();
        hud.BackMirrorButton = New("BackMirrorButton", controls);
        hud.BackMirrorButtonTransparent = New("BackMirrorButtonTransparent", controls, false);
        // Not a HUD field. It is passed to every player car's launcher, and of its two image
        // children only RocketFill starts active.
        GameObject rocketButton = New("RocketButton", controls);
        rocketButton.AddComponent<Image>();
        rocketButton.AddComponent<Button>();
        New("RocketOverlay", rocketButton, false).AddComponent<Image>();
        New("RocketFill", rocketButton).AddComponent<Image>();
        hud.TutorialObjectiveDialog = New("TutorialObjectiveDialog", canvas, false);
        New("TutorialText", hud.TutorialObjectiveDialog).AddComponent<Text>();
        New("OK", hud.TutorialObjectiveDialog).AddComponent<Button>();
        // Nine inactive bullet boxes at the root, made before Fill so the array is kept.
        hud.BulletBoxes = Enumerable.Range(0, 9).Select(Box).ToArray();
        Fill(hud, canvas);
        Hide(hud, "PauseDialog LevelComplete LevelFail LoadingScreen rateUs Objectivedialog");
        Under(hud.LevelFail, hud.WatchVideoButton, hud.WatchVideoToSkipButton);
        Under(hud.Objectivedialog, hud.Objective.gameObject);
        hud.WatchVideoToSkipButton.AddComponent<Button>();
        hud.HealthBar.AddComponent<Image>();
        hud.LoadingScreen.AddComponent<Loading>();
        hud.GameplayMusic.AddComponent<AudioSource>();
        // One rocket template is shared by all 66 player cars: 11 levels with 6 cars each.
        GameObject rocket = Rocket();
        New("LevelLoader").AddComponent<LevelLoader>().levelsArray =
            Enumerable.Range(0, 11).Select(n => Level(n, rocketButton, rocket)).ToArray();
    }

    // Boxes 0 to 7 lie behind the start; box 8 is the tutorial's, on its second spot's way.
    static GameObject Box(int i)
    {
        // Boxes 0 to 7 sit at z -30 with x = 10 * i - 40, so box 3 is at x -10 and box 7 at x 30.
        // Box 8 sits at x 50, z 30.
        GameObject box = New("BulletBox" + i, null, false, x: i < 8 ? 10 * i - 40 : 50, z: i < 8 ? -30 : 30);
        box.AddComponent<BulletBox>();
        // A trigger of radius 1.5, so touching the box calls BulletBox.OnTriggerEnter instead of a
        // collision.
        Sphere(box, 1.5f, true);
        return box;
    }

    static GameObject Rocket()
    {
        GameObject rocket = New("Rocket");
        // Kinematic, so the physics step does not move the rocket by itself.
        rocket.AddComponent<Rigidbody>().isKinematic = true;
        Sphere(rocket, 0.5f);
        HomingMissile_Launcher missile = rocket.AddComponent<HomingMissile_Launcher>();
        GameObject area = New("ExplosiveDamage");
        area.AddComponent<RocketDamage_AreaHandler>();
        Sphere(area, 5f, true);
        // Prefab takes the damage area out of Engine's object list, so it gets no messages and
        // exists only as a template.
        missile.explosiveDamage = Engine.Prefab(area);
        missile.explosion = Engine.Prefab(New("Explosion"));
        return Engine.Prefab(rocket);
    }

    // Level 0 is the tutorial; levels 1 to 10 have one to three waves of two enemy cars.
    static Transform Level(int n, GameObject rocketButton, GameObject rocket)
    {
        GameObject level = New("Level" + n);
        // Level 0 has 2 waves. Levels 1 to 10 cycle through 1, 2 and 3 waves: level 3 has 3, level
        // 4 has 1, and level 10 has 1 + 9 % 3 = 1.
        int waves = n == 0 ? 2 : 1 + (n - 1) % 3;
        LevelBaseTask task = level.AddComponent<LevelBaseTask>();
        task.EnemyWaves = waves;
        // The tutorial's two waves count 3 and 1. Every other wave counts 2, one for each enemy
        // car built below.
        task.WaveTask = n == 0 ? new[] { 3, 1 } : Enumerable.Repeat(2, waves).ToArray();
        WirlPoolLevelController pool = New("Cars", level).AddComponent<WirlPoolLevelController>();
        pool.PlayerCars = Enumerable.Range(0, 6).Select(i => PlayerCar(i, pool.gameObject, rocketButton, rocket)).ToArray();
        pool.GarageDoor = New("GarageDoor", level);
        New("Launcher", level, tag: "Launcher");
        New("GarageInsideDoor", level, tag: "Door");
        task.GarageCamera = New("GarageCamera", level, false);
        task.GarageCameraAnimation = task.GarageCamera.AddComponent<Animator>();
        // One object per wave after the first, so a one-wave level gets an empty array, since
        // Range(1, 0) yields nothing.
        task.CarAnimation = Enumerable.Range(1, waves - 1).Select(w => New("CarAnimation" + w, level, false)).ToArray();
        foreach (GameObject animation in task.CarAnimation) animation.AddComponent<GraggeDoorOpen>();
        if (n == 0)
        {
            Enemy("Enemy", level, true, 0, 20);
            // The tutorial's first enemy starts active. Its second, at x 50, waits inactive in
            // carsWave2 near the second spot, also at x 50.
            task.carsWave2 = new[] { Enemy("LastEnemy", level, false, 50, 60) };
            New("Tutorial", level).AddComponent<TutorialScript>().CarPos = new[] { New("Spot0", level).transform, New("Spot1", level, x: 50).transform };
        }
        else
        {
            // Each wave has two cars, at z 20 and z 40, and only wave 0's cars start active.
            GameObject[][] cars = Enumerable.Range(0, waves).Select(w => new[]
                { Enemy("Enemy" + w + "a", level, w == 0, 0, 20), Enemy("Enemy" + w + "b", level, w == 0, 0, 40) }).ToArray();
            // Waves a level lacks get empty arrays, not null.
            task.carsWave2 = waves > 1 ? cars[1] : new GameObject[0];
            task.carsWave3 = waves > 2 ? cars[2] : new GameObject[0];
        }
        // A solid drum tagged "Drum" at x -20. Its explosion child starts inactive.
        GameObject drum = New("Drum", level, tag: "Drum", x: -20);
        Sphere(drum, 1f);
        drum.AddComponent<ProbesDamage>().Explosion = New("DrumExplosion", drum, false);
        // A trigger 30 units below the level's origin, with radius 5.
        GameObject fall = New("FallTrigger", level, y: -30);
        fall.AddComponent<HitWithDownCollider>();
        Sphere(fall, 5f, true);
        // The whole level becomes a template, so nothing in it is live until it is copied.
        return Engine.Prefab(level).transform;
    }

    static GameObject PlayerCar(int i, GameObject parent, GameObject rocketButton, GameObject rocket)
    {
        // Inactive and tagged "Player". The solid sphere is on the Body child, so BulletBox
        // reaches the car's HealthScript through GetComponentInParent.
        GameObject car = New("PlayerCar" + i, parent, false, "Player");
        car.AddComponent<Rigidbody>();
        Sphere(New("Body", car), 2f);
        MiniGun_FireScript_Handler gun = New("MiniGun", car, y: 1).AddComponent<MiniGun_FireScript_Handler>();
        New("Muzzle", gun.gameObject, z: 100);
        gun.gameObject.AddComponent<AudioSource>();
        gun.miniGun_FrontSideRotator = New("Barrel", gun.gameObject);
        New("Flash", gun.miniGun_FrontSideRotator).AddComponent<MeshRenderer>();
        gun.bulletTracer = New("Tracer", gun.gameObject);
        gun.bulletTracer.AddComponent<ParticleSystem>();
        gun.barrelRotationSpeed = 720f;
        // Fill runs after the hand-set fields, so it makes only what is left, under the gun.
        Fill(gun, gun.gameObject);
        LauncherMechanics_Handler launcher = car.AddComponent<LauncherMechanics_Handler>();
        launcher.launcherButton = rocketButton;
        // Every car of every level shares this one rocket template and the HUD's single rocket
        // button.
        launcher.rocket = rocket;
        launcher.rocketSpawn_Point = New("RocketSpawn", car, y: 2, z: 3);
        Fill(launcher, car);
        Parts(car.AddComponent<HealthScript>(), car);
        return car;
    }

    static GameObject Enemy(string name, GameObject parent, bool active, float x, float z)
    {
        // Tagged "Enemy" with a solid sphere on the car itself. Whether it starts active depends
        // on its wave.
        GameObject car = New(name, parent, active, "Enemy", x, 0, z);
        Sphere(car, 2f);
        HealthScript health = car.AddComponent<HealthScript>();
        health.startingHealth = 20f;
        car.AddComponent<RCC_CarControllerV3>();
        car.AddComponent<RCC_AICarController>();
        car.AddComponent<EnemyDamage>();
        // The child tagged "ClosestTarget" rides at the car's origin.
        New("Target", car, tag: "ClosestTarget");
        Parts(health, car);
        return car;
    }

    static void Parts(HealthScript health, GameObject car)
    {
        // Used for both player and enemy cars. Hide must follow Fill, because these three parts
        // are made by Fill.
        Fill(health, car);
        Hide(health, "destroyedObjects SmokeParticle BackCameraObject");
    }
}
