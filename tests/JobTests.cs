using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays each job of the game through the scene that example/ builds, fed as the example feeds it.
/// Random choices are pinned through the game's own public fields.
/// </summary>
public class JobTests
{
    GameController game;
    PlayerFlyer player;
    EnemyFlyer enemyPrefab;

    /// <summary>
    /// Builds a new game with no waves; the test pins its values before its first frame.
    /// </summary>
    void NewGame()
    {
        GameScene.Load();
        FindGame();
        game.maxEnemiesAtOnce = 0;
    }

    void FindGame()
    {
        game = GameObject.FindWithTag("GameController").GetComponent<GameController>();
        player = GameObject.FindWithTag("Player").GetComponent<PlayerFlyer>();
        enemyPrefab = game.enemies[0].GetComponent<EnemyFlyer>();
    }

    /// <summary>
    /// Starts new games until the wave that comes right after the start is (or is not) the one whose last two
    /// enemies dive from y 6, and returns its enemies.
    /// </summary>
    GameObject[] Wave(bool diving = false)
    {
        for (int tries = 0; tries < 100; tries++)
        {
            NewGame();
            game.maxEnemiesAtOnce = 8;
            game.timeBetweenWaves = 0;
            Play("Cancel 1");
            game.timeBetweenWaves = 100;
            var wave = Tagged("Enemy");
            if (wave.Any(enemy => enemy.transform.position.y == 6) == diving)
            {
                return wave;
            }
        }
        throw new Xunit.Sdk.XunitException("no such wave came");
    }

    static void Play(string line)
    {
        Assert.True(Program.Play(line));
    }

    static GameObject[] Tagged(string tag)
    {
        return GameObject.FindGameObjectsWithTag(tag);
    }

    static Vector3 Viewport(GameObject gameObject)
    {
        return Camera.main.WorldToViewportPoint(gameObject.transform.position);
    }

    void Fire(GameObject projectile, float x)
    {
        Object.Instantiate(projectile, player.transform.position + new Vector3(x, 0, 0), Quaternion.identity);
    }

    void PickUp(ItemDrop.itemType type)
    {
        Object.Instantiate(enemyPrefab.itemDrop, player.transform.position, Quaternion.identity).dropType = type;
        Play("1");
    }

    string Rockets()
    {
        return game.hud.tens.sprite.name + game.hud.ones.sprite.name;
    }

    string Score()
    {
        return string.Concat(game.hud.scoreImages.Reverse().Select(i => i.sprite.name));
    }

    [Fact]
    public void TheGameStartsPausedWithMenuMusicAndCancelOrResumeUnpauses()
    {
        NewGame();
        var music = GameObject.FindWithTag("MainCamera").GetComponent<AudioSource>();
        Play("1");
        Assert.True(game.gamePaused && game.hud.pauseMenu.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Same(game.hud.menuMusicClip, music.clip);

        Play("Cancel 1");
        Assert.False(game.gamePaused || game.hud.pauseMenu.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Same(game.hud.gameMusicClip, music.clip);
        Assert.True(music.isPlaying && player.GetComponent<AudioSource>().isPlaying);

        Play("Cancel 1");
        Assert.True(game.gamePaused && game.hud.pauseMenu.activeSelf);
        Assert.False(player.GetComponent<AudioSource>().isPlaying);
        Play("resume");
        Assert.False(game.gamePaused);
    }

    [Fact]
    public void InputAcceleratesThePlaneToItsTopSpeedsAndTiltsItAndReleaseSlowsItDown()
    {
        NewGame();
        Play("Cancel 1");
        Play("Horizontal=1 Vertical=1 30");
        Assert.Equal(player.horizontalMaxSpeed, player.GetSpeed().x);
        Assert.Equal(player.verticalMaxSpeed, player.GetSpeed().y);
        Assert.Equal(player.maxTilt, player.transform.rotation.eulerAngles.z);
        Assert.True(player.transform.position.x > -5 && player.transform.position.y > 0);

        Play("30");
        Assert.Equal(0, player.GetSpeed().x);
        Assert.Equal(0, player.GetSpeed().y);
        Assert.Equal(0, player.transform.rotation.eulerAngles.z);
    }

    [Fact]
    public void ThePlaneCannotBeSteeredOffTheScreensEdges()
    {
        NewGame();
        Play("Cancel 1");
        foreach (var line in new[] { "Horizontal=1 Vertical=1 600", "Horizontal=-1 Vertical=-1 600" })
        {
            Play(line);
            Assert.InRange(Viewport(player.gameObject).x, 0, 1);
            Assert.InRange(Viewport(player.gameObject).y, 0, 1);
        }
    }

    [Fact]
    public void Fire1ShootsFromTheGunEveryFireDelayAddingThePlanesSpeedAndTurnsTheAmmoGauge()
    {
        NewGame();
        Play("Cancel 1");
        Play("Fire1 8");
        var bullet = Assert.Single(Tagged("Bullet"));
        Assert.Equal(player.transform.GetChild(0).position, bullet.transform.position);

        Play("Horizontal=1 Fire1 24");
        Assert.Equal(4, Tagged("Bullet").Length);
        Assert.Equal(96, player.GetAmmo(0));
        Assert.Equal(12 + player.horizontalMaxSpeed, Tagged("Bullet").Last().GetComponent<Projectile>().velocity.x);
        Assert.Equal(180 * 0.04f, game.hud.ammoPointer.rotation.eulerAngles.z, 3);
    }

    [Fact]
    public void AnEmptyGunFiresNothing()
    {
        NewGame();
        player.maxAmmo[0] = 2;
        Play("Cancel 1");
        Play("Fire1 60");
        Assert.Equal(2, Tagged("Bullet").Length);
        Assert.Equal(0, player.GetAmmo(0));
        Assert.Equal(180, game.hud.ammoPointer.rotation.eulerAngles.z);
    }

    [Fact]
    public void Fire2ShootsRocketsEveryRocketDelayCountsThemDownAndHidesTheHardpointRocketAtZero()
    {
        NewGame();
        Play("Cancel 1");
        Play("Fire2 53");
        var rocket = Assert.Single(Tagged("Rocket"));
        Assert.Equal(player.transform.GetChild(1).position, rocket.transform.position);
        Assert.Equal("09", Rockets());
        Assert.True(player.transform.GetChild(1).GetComponent<SpriteRenderer>().enabled);

        Play("Fire2 480");
        Assert.Equal(0, player.GetAmmo(1));
        Assert.Equal("00", Rockets());
        Assert.False(player.transform.GetChild(1).GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void WavesSpawnOffTheRightEdgeFlyInFireAndLeaveAndANewWaveTakesTheFreedPlaces()
    {
        var wave = Wave();
        player.GetComponent<Collider2D>().enabled = false;
        game.maxEnemiesAtOnce = 1;
        game.timeBetweenWaves = 1;
        Assert.InRange(wave.Length, 3, 5);
        Assert.All(wave, enemy => Assert.True(Viewport(enemy).x > 1 || Viewport(enemy).y > 1));

        Play("180");
        Assert.All(wave, enemy =>
        {
            Assert.InRange(Viewport(enemy).x, 0, 1);
            Assert.Equal(-enemyPrefab.horizontalMaxSpeed, enemy.GetComponent<EnemyFlyer>().GetSpeed().x);
            Assert.Equal(0, enemy.GetComponent<EnemyFlyer>().GetSpeed().y);
        });

        var fired = false;
        for (int frame = 0; frame < 900 && Tagged("Enemy").All(wave.Contains); frame++)
        {
            Play("1");
            fired |= Tagged("EnemyProjectile").Length > 0;
        }
        Assert.True(fired);
        Assert.InRange(Tagged("Enemy").Except(wave).Count(), 3, 5);
        Assert.All(Tagged("Enemy").Intersect(wave), enemy => Assert.True(enemy.GetComponent<EnemyFlyer>().IsDead()));
    }

    [Fact]
    public void AnEnemyPastTheWavesTimersFliesTheWavesDirectionForTheLastTimer()
    {
        var wave = Wave(true);
        var diving = wave.Where(enemy => enemy.transform.position.y == 6).Select(enemy => enemy.GetComponent<EnemyFlyer>()).ToArray();
        var level = wave.Select(enemy => enemy.GetComponent<EnemyFlyer>()).Except(diving).ToArray();
        Assert.Equal(2, diving.Length);

        Play("84");
        Assert.All(diving, enemy => Assert.Equal(-enemy.verticalMaxSpeed, enemy.GetSpeed().y));
        Assert.All(level, enemy => Assert.Equal(0, enemy.GetSpeed().y));
        Play("24");
        Assert.All(diving, enemy => Assert.Equal(0, enemy.GetSpeed().y));
    }

    [Fact]
    public void BulletsShootAnEnemyDownAndItTurnsGreyFallsScoresFreesItsPlaceAndDropsAnItem()
    {
        var wave = Wave();
        game.maxEnemiesAtOnce = wave.Length;
        game.timeBetweenWaves = 0.1f;
        var enemy = wave[0].GetComponent<EnemyFlyer>();
        enemy.itemDropRate = 1;
        enemy.ammoDropChance = 0;
        enemy.healthDropChance = 0;
        enemy.transform.position = player.transform.position + new Vector3(6, 0, 0);

        Play("Fire1 24");
        Play("30");
        Assert.True(enemy.IsDead());
        Assert.Equal(enemy.score, game.GetScore());
        Assert.Equal(0.6f, enemy.GetComponent<SpriteRenderer>().color.r);
        Assert.False(enemy.GetComponent<Collider2D>().enabled);
        Assert.Null(enemy.GetComponent<EnemyController>());
        Assert.True(enemy.GetSpeed().y < 0);
        Assert.Equal(ItemDrop.itemType.rockets, Assert.Single(Tagged("Item")).GetComponent<ItemDrop>().dropType);
        Assert.True(Tagged("Enemy").Length > wave.Length);
    }

    [Fact]
    public void ABulletExplodesAnEnemyRocketForOnePointAndTheWreckIsRemovedTwoSecondsLater()
    {
        NewGame();
        Play("Cancel 1");
        Fire(enemyPrefab.projectiles[0], 13);
        var rocket = Assert.Single(Tagged("EnemyProjectile"));
        Play("Fire1 8");
        Play("60");
        Assert.Equal(1, game.GetScore());
        Assert.Null(rocket.GetComponent<SpriteRenderer>());
        Assert.Null(rocket.GetComponent<Collider2D>());

        Play("90");
        Assert.Contains(rocket, Tagged("EnemyProjectile"));
        Play("30");
        Assert.Empty(Tagged("EnemyProjectile"));
    }

    [Fact]
    public void EnemyRocketsAndRammingEnemiesTakeHpOffTheHpBarFollowsAndTheRammerDies()
    {
        var rammer = Wave()[0].GetComponent<EnemyFlyer>();
        Fire(enemyPrefab.projectiles[0], 2);
        Play("30");
        Assert.Equal(0.8f, player.GetHpPercent());
        Assert.Equal(0.8f, game.hud.hpSlider.value);

        rammer.transform.position = player.transform.position + new Vector3(1, 0, 0);
        Play("1");
        Assert.Equal(0.5f, player.GetHpPercent());
        Assert.Equal(0.5f, game.hud.hpSlider.value);
        Assert.True(rammer.IsDead());
    }

    [Fact]
    public void FlyingThroughItemsGivesAmmoHpAndRocketsShowsTheRocketAndScoresTwoEach()
    {
        NewGame();
        Play("Cancel 1");
        player.DealDamage(50);
        Play("Fire1 Fire2 530");
        Assert.Equal(34, player.GetAmmo(0));
        Assert.False(player.transform.GetChild(1).GetComponent<SpriteRenderer>().enabled);

        PickUp(ItemDrop.itemType.ammo);
        PickUp(ItemDrop.itemType.health);
        PickUp(ItemDrop.itemType.rockets);
        Assert.Equal(74, player.GetAmmo(0));
        Assert.Equal(0.75f, game.hud.hpSlider.value);
        Assert.Equal("03", Rockets());
        Assert.True(player.transform.GetChild(1).GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(6, game.GetScore());
        Assert.Empty(Tagged("Item"));
    }

    [Fact]
    public void ItemsDriftLeftAndFallAndAreRemovedBelowTheScreen()
    {
        NewGame();
        Play("Cancel 1");
        var item = Object.Instantiate(enemyPrefab.itemDrop, new Vector3(0, -3, 0), Quaternion.identity);
        Play("60");
        Assert.True(item.transform.position.x < 0 && item.transform.position.y < -3);
        Play("120");
        Assert.Empty(Tagged("Item"));
    }

    [Fact]
    public void PickUpsStopAtTheirMaximums()
    {
        NewGame();
        Play("Cancel 1");
        for (int i = 0; i < 4; i++)
        {
            PickUp(ItemDrop.itemType.ammo);
            PickUp(ItemDrop.itemType.health);
            PickUp(ItemDrop.itemType.rockets);
        }
        Assert.Equal(player.maxAmmo[0], player.GetAmmo(0));
        Assert.Equal(1, player.GetHpPercent());
        Assert.Equal(player.maxAmmo[1], player.GetAmmo(1));
    }

    [Fact]
    public void TheScoreShowsInSevenDigitImagesCappedAt9999999()
    {
        NewGame();
        Play("Cancel 1");
        game.AddScore(1234567);
        Assert.Equal("1234567", Score());
        game.AddScore(9000000);
        Assert.Equal(10234567, game.GetScore());
        Assert.Equal("9999999", Score());
    }

    [Fact]
    public void AtZeroHpThePlaneFallsOutOfControlAndLeavingTheScreenEndsTheGame()
    {
        NewGame();
        player.maxHp = 20;
        Play("Cancel 1");
        Fire(enemyPrefab.projectiles[0], 2);
        Play("30");
        Assert.True(player.dead);
        Assert.Equal(0.6f, player.GetComponent<SpriteRenderer>().color.r);
        Assert.False(player.GetComponent<Collider2D>().enabled);
        Assert.Null(player.GetComponent<PlayerController>());

        Play("Horizontal=-1 Vertical=1 30");
        Assert.True(player.GetSpeed().x > 0 && player.GetSpeed().y < 0);
        Assert.False(game.gameOver);
        Play("300");
        Assert.True(game.gameOver && game.gamePaused && game.hud.pauseMenu.activeSelf);
        Assert.Same(game.hud.gameOverSprite, game.hud.title.sprite);
        Assert.Same(game.hud.creditsSprite, game.hud.infoBox.sprite);
        Assert.False(game.hud.unpauseButton.enabled);

        Play("Cancel 1");
        Play("resume");
        Assert.True(game.gamePaused);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void RestartStartsANewPausedGameWithNoScoreFullHpAndFullAmmo()
    {
        NewGame();
        Play("Cancel 1");
        game.AddScore(50);
        player.DealDamage(30);
        Play("Fire1 Fire2 60");
        Play("Cancel 1");
        Play("restart");
        var oldGame = game;
        FindGame();
        Play("1");
        Assert.NotSame(oldGame, game);
        Assert.True(game.gamePaused);
        Assert.Equal(0, game.GetScore());
        Assert.Equal("0000000", Score());
        Assert.Equal(1, game.hud.hpSlider.value);
        Assert.Equal(player.maxAmmo[0], player.GetAmmo(0));
        Assert.Equal(10, player.GetAmmo(1));
    }

    [Fact]
    public void CloudsOfRandomLookDriftLeftFasterWhileThePlaneFliesRightAndComeBackFromTheRight()
    {
        NewGame();
        Play("Cancel 2");
        var clouds = Tagged("Cloud").Select(cloud => cloud.GetComponent<Cloud>()).OrderBy(cloud => cloud.transform.localScale.x).ToArray();
        Assert.Equal(6, clouds.Length);
        Assert.True(clouds.First().transform.localScale.x < clouds.Last().transform.localScale.x);
        Assert.All(clouds.Skip(1), (cloud, i) => Assert.True(cloud.movingSpeed < clouds[i].movingSpeed));
        Assert.True(clouds.Select(cloud => cloud.spriteRenderer.color.a).Distinct().Count() > 1);
        Assert.All(clouds, cloud => Assert.Contains(cloud.spriteRenderer.sprite, cloud.sprites));

        var x = clouds.Select(cloud => cloud.transform.position.x).ToArray();
        Play("60");
        var drift = clouds.Select((cloud, i) => x[i] - cloud.transform.position.x).ToArray();
        Assert.All(drift, dx => Assert.True(dx > 0));
        x = clouds.Select(cloud => cloud.transform.position.x).ToArray();
        Play("Horizontal=1 60");
        Assert.All(clouds.Select((cloud, i) => x[i] - cloud.transform.position.x), (dx, i) => Assert.True(dx > drift[i]));

        clouds[0].transform.position = new Vector3(-17.7f, 0, clouds[0].transform.position.z);
        Play("60");
        Assert.InRange(clouds[0].transform.position.x, 13, 15);
    }

    [Fact]
    public void BulletsAndRocketsThatLeaveTheScreenAreRemoved()
    {
        NewGame();
        Play("Cancel 1");
        Play("Fire1 Fire2 60");
        Assert.NotEmpty(Tagged("Bullet"));
        Assert.NotEmpty(Tagged("Rocket"));
        Play("180");
        Assert.Empty(Tagged("Bullet"));
        Assert.Empty(Tagged("Rocket"));
    }
}
