/*
 * Builds the whole game scene in code and wires every reference between its objects. It makes the
 * camera, then the templates for bullets, rockets, item drops, enemies and clouds, then the live
 * player, game controller, HUD and cloud spawner that point at them. Load hands Build to Engine,
 * which runs it right away and again on each reload of the scene. All fields are set inside Build,
 * so they are in place before Engine.Step first calls any Start.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scene as the Unity editor would hold it, built in code: its objects, prefabs and inspector values.
/// Art and sound are blank placeholders: a Sprite or an AudioClip with a name and nothing else.
/// </summary>
public static class GameScene
{
    public const string Name = "Game";

    /// <summary>
    /// Starts a new game. The scene is registered under its name, so GameController.RestartGame builds it again.
    /// </summary>
    public static void Load()
    {
        // Engine.Load resets time, input, coroutines and pending destroys, stores Build under Name
        // and runs it at once. A later SceneManager.LoadScene(Name) destroys every object at frame
        // end and calls Build again, which makes fresh copies of everything.
        Engine.Load(Name, Build);
    }

    static void Build()
    {
        // Program finds the player, controller and camera by the tags MainCamera, Player and
        // GameController, so these tags must stay.
        var camera = New("Main Camera", "MainCamera");
        camera.transform.position = new Vector3(0, 0, -10);
        var view = camera.AddComponent<Camera>();
        // With size 5 and aspect 16/9, WorldToViewportPoint maps y from -5 to 5 and x from about
        // -8.9 to 8.9 onto the view. The player's start x of -5 lands at about 0.22 across.
        view.orthographicSize = 5;
        view.aspect = 16f / 9;
        // Program.Print reports this source's clip as the music playing.
        camera.AddComponent<AudioSource>();

        //Prefabs
        var bullet = Prefab("Bullet", "Bullet", 0.3f, 0.1f).AddComponent<Projectile>();
        bullet.damage = 1;
        bullet.velocity = new Vector3(12, 0, 0);
        // The sign of speed sets the heading: the player's rockets move right at 8 and the enemy's
        // move left at 4, but deal 20 damage against 5.
        var rocket = RocketPrefab("Rocket", "Rocket", true, 5, 8);
        var enemyRocket = RocketPrefab("EnemyRocket", "EnemyProjectile", false, 20, -4);

        var itemDrop = Prefab("ItemDrop", "Item", 0.8f, 0.8f).AddComponent<ItemDrop>();
        itemDrop.gameObject.AddComponent<AudioSource>();
        itemDrop.spriteRenderer = itemDrop.GetComponent<SpriteRenderer>();
        itemDrop.ammoSprite = Art("AmmoItem");
        itemDrop.healthSprite = Art("HealthItem");
        itemDrop.rocketSprite = Art("RocketsItem");
        itemDrop.ammoSound = Sound("AmmoPickup");
        itemDrop.healthSound = Sound("HealthPickup");
        itemDrop.rocketsSound = Sound("RocketsPickup");
        itemDrop.addsAmmo = 40;
        itemDrop.addsHealth = 25;
        itemDrop.addsRockets = 3;

        // The enemy carries 2 rounds for weapon 0, and its only projectile is the enemy rocket at
        // index 0. EnemyController.Update shoots index 0 once a second while HasAmmo(0) holds.
        var enemy = Plane<EnemyFlyer>("Enemy", "Enemy", 3, new List<int> { 2 }, 3, 2, new[] { new Vector3(-0.3f, -0.3f, 0), new Vector3(0.3f, -0.3f, 0) }, enemyRocket.gameObject);
        enemy.gameObject.isPrefab = true;
        enemy.ramDamage = 30;
        enemy.itemDrop = itemDrop;
        enemy.ramSounds = new List<AudioClip> { Sound("Ram") };
        var enemyController = enemy.gameObject.AddComponent<EnemyController>();
        enemyController.flyer = enemy;
        enemyController.fireDelay = 1;

        var cloud = New("Cloud", "Cloud");
        cloud.isPrefab = true;
        var cloudScript = cloud.AddComponent<Cloud>();
        cloudScript.spriteRenderer = cloud.AddComponent<SpriteRenderer>();
        cloudScript.sprites = new[] { Art("Cloud1"), Art("Cloud2"), Art("Cloud3") };

        //Scene
        var player = Plane<PlayerFlyer>("Player", "Player", 100, new List<int> { 100, 20 }, 5, 4, new[] { new Vector3(0.8f, 0, 0), new Vector3(0, -0.3f, 0) }, bullet.gameObject, rocket.gameObject);
        player.transform.position = new Vector3(-5, 0, 0);
        var playerController = player.gameObject.AddComponent<PlayerController>();
        playerController.player = player;
        playerController.fireDelay = 0.12f;
        playerController.rocketDelay = 0.88f;

        var gameController = New("GameController", "GameController").AddComponent<GameController>();
        gameController.maxEnemiesAtOnce = 8;
        gameController.timeBetweenWaves = 5;
        gameController.enemies = new List<GameObject> { enemy.gameObject };
        playerController.gameController = gameController;

        var hud = New("HUD").AddComponent<HudController>();
        hud.gameController = gameController;
        hud.playerFlyer = player;
        player.hud = hud;
        gameController.hud = hud;
        // Entry n is the sprite named after the digit n, so numbers[d] draws digit d.
        hud.numbers = Enumerable.Range(0, 10).Select(n => Art(n.ToString())).ToArray();
        hud.hpSlider = New("HpBar").AddComponent<Slider>();
        hud.hpSlider.value = 1;
        hud.ammoPointer = New("AmmoPointer").AddComponent<RectTransform>();
        // The rocket counter starts on the digits 1 and 0.
        hud.tens = Picture("RocketsTens", hud.numbers[1]);
        hud.ones = Picture("RocketsOnes", hud.numbers[0]);
        // Seven digit images start at zero; Program.Print reverses them, so Score0 is printed
        // last.
        hud.scoreImages = Enumerable.Range(0, 7).Select(i => Picture("Score" + i, hud.numbers[0])).ToArray();
        hud.pauseMenu = New("PauseMenu");
        hud.unpauseButton = New("ResumeButton").AddComponent<Button>();
        hud.title = Picture("Title", Art("Title"));
        hud.infoBox = Picture("InfoBox", Art("Instructions"));
        // The resume button, title and instructions become children of the pause menu object.
        foreach (var menuItem in new Component[] { hud.unpauseButton, hud.title, hud.infoBox })
        {
            menuItem.transform.SetParent(hud.pauseMenu.transform);
        }
        hud.gameOverSprite = Art("GameOver");
        hud.creditsSprite = Art("Credits");
        hud.gameMusicClip = Sound("GameMusic");
        hud.menuMusicClip = Sound("MenuMusic");

        var cloudSpawner = New("CloudSpawner").AddComponent<CloudSpawner>();
        cloudSpawner.cloudAmount = 6;
        // The spawn box of x from -9 to 9 and y from -4 to 4 about matches the camera's view.
        cloudSpawner.spawnXfrom = -9;
        cloudSpawner.spawnXto = 9;
        cloudSpawner.spawnYfrom = -4;
        cloudSpawner.spawnYto = 4;
        cloudSpawner.movingSpeedMultiplier = 0.1f;
        cloudSpawner.scaleMultiplier = 0.5f;
        cloudSpawner.minCloudSize = 1;
        cloudSpawner.maxCloudSize = 6;
        cloudSpawner.cloudObject = cloudScript;
    }

    /// <summary>
    /// A plane with its sound, sprite, collider and two hardpoints: the player's gun (child 0) and rocket (child 1).
    /// It accelerates to its top speeds in a quarter second and slows down in an eighth.
    /// </summary>
    static T Plane<T>(string name, string tag, int maxHp, List<int> maxAmmo, float horizontalMaxSpeed, float verticalMaxSpeed, Vector3[] hardpoints, params GameObject[] projectiles) where T : Flyer, new()
    {
        var plane = New(name, tag);
        plane.AddComponent<AudioSource>();
        plane.AddComponent<SpriteRenderer>();
        plane.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 0.6f);
        // Each hardpoint is a child in the order given, which is how callers tell the gun (child
        // 0) from the rocket (child 1).
        foreach (var hardpoint in hardpoints)
        {
            var child = New(name + "Hardpoint");
            child.AddComponent<SpriteRenderer>();
            child.transform.SetParent(plane.transform);
            child.transform.localPosition = hardpoint;
        }
        var flyer = plane.AddComponent<T>();
        flyer.maxHp = maxHp;
        flyer.maxAmmo = maxAmmo;
        flyer.horizontalMaxSpeed = horizontalMaxSpeed;
        // Example: the enemy's top horizontal speed is 3, so it accelerates at 12 and slows at 24
        // per second.
        flyer.horizontalAccelleration = 4 * horizontalMaxSpeed;
        flyer.horizontalDecelleration = 8 * horizontalMaxSpeed;
        flyer.verticalMaxSpeed = verticalMaxSpeed;
        flyer.verticalAccelleration = 4 * verticalMaxSpeed;
        flyer.verticalDecelleration = 8 * verticalMaxSpeed;
        flyer.projectiles = projectiles.ToList();
        // Both planes get two sound slots in this order, even the enemy, which has only one
        // weapon.
        flyer.gunSounds = new List<AudioClip> { Sound("Gun"), Sound("RocketLaunch") };
        flyer.gunEmptySounds = new List<AudioClip> { Sound("GunEmpty"), Sound("RocketEmpty") };
        flyer.hitSounds = new List<AudioClip> { Sound("Hit") };
        flyer.deathSounds = new List<AudioClip> { Sound("Crash") };
        return flyer;
    }

    static Rocket RocketPrefab(string name, string tag, bool friendly, int damage, float speed)
    {
        var rocket = Prefab(name, tag, 0.6f, 0.2f).AddComponent<Rocket>();
        rocket.gameObject.AddComponent<Rigidbody2D>();
        rocket.audioPlayer = rocket.gameObject.AddComponent<AudioSource>();
        rocket.explosionAudio = Sound("Explosion");
        rocket.friendly = friendly;
        rocket.damage = damage;
        rocket.velocity = new Vector3(speed, 0, 0);
        return rocket;
    }

    static GameObject Prefab(string name, string tag, float width, float height)
    {
        var prefab = New(name, tag);
        prefab.isPrefab = true;
        prefab.AddComponent<SpriteRenderer>();
        prefab.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return prefab;
    }

    /// <summary>
    /// Objects given no tag get Untagged, which none of Program's tag lookups ask for.
    /// </summary>
    static GameObject New(string name, string tag = "Untagged")
    {
        return new GameObject(name) { tag = tag };
    }

    static Image Picture(string name, Sprite sprite)
    {
        var image = New(name).AddComponent<Image>();
        image.sprite = sprite;
        return image;
    }

    static Sprite Art(string name)
    {
        // Each call returns a new object, so two calls with one name give two distinct assets that
        // share that name.
        return new Sprite { name = name };
    }

    static AudioClip Sound(string name)
    {
        return new AudioClip { name = name };
    }
}
