using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The stand-in is one static world.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test loads a scene through the program's own scene code, presses keys and runs frames
/// as the start does, and checks what the player would see.
/// </summary>
public class GameTests
{
    const float Frame = 1f / 60;

    readonly StringWriter output = new StringWriter();
    GameObject enemyPrefab, enemyShotPrefab;
    GameSceneManager manager;

    public GameTests()
    {
        Console.SetOut(output);
        Scenes.Register();
        Engine.SetAxis("Horizontal", 0);
        Engine.SetAxis("Vertical", 0);
    }

    static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Step(Frame);
    }

    /// <summary>Loads GameScene; without enemies the EnemyGenerator is removed, its prefab kept.</summary>
    void LoadGame(bool enemies = false)
    {
        Load("GameScene");
        var generator = Find<EnemyGenerator>();
        enemyPrefab = generator.enemy;
        enemyShotPrefab = enemyPrefab.GetComponent<Enemy>().shotGameObject;
        manager = Find<GameSceneManager>();
        if (!enemies)
        {
            Object.Destroy(generator.gameObject);
        }
        Engine.Step(Frame);
    }

    static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Frame); i++)
        {
            Engine.Step(Frame);
        }
    }

    static T Find<T>() where T : Object => (T)Object.FindObjectOfType(typeof(T));

    static T[] All<T>() => Engine.objects.Where(o => o.active).SelectMany(o => o.GetComponents<T>()).ToArray();

    static GameObject[] Named(string name) => Engine.objects.Where(o => o.active && o.name == name).ToArray();

    static Enemy Place(GameObject prefab, Vector3 at) => Object.Instantiate(prefab, at, Quaternion.Euler(0, 0, 0)).GetComponent<Enemy>();

    void HitPlayer() => Object.Instantiate(enemyShotPrefab, Find<Player>().transform.position, Quaternion.Euler(0, 0, 0));

    int Sounds(string clip) => output.ToString().Split('\n').Count(line => line.Trim() == "sound: " + clip);

    static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
        => Assert.True((expected - actual).magnitude < tolerance, $"({actual.x}, {actual.y}, {actual.z})");

    [Fact]
    public async Task Fire3OnTheTitlePlaysConfirmAndLoadsTheGameOneSecondLater()
    {
        Load("TitleScene");
        Engine.Press("Fire3");
        Run(0.5f);
        Assert.Equal(1, Sounds("Confirm_Cancel"));
        // A second press within that second plays the sound again and must not hang.
        Engine.Press("Fire3");
        var step = Task.Run(() => Engine.Step(Frame));
        Assert.Same(step, await Task.WhenAny(step, Task.Delay(5000)));
        Assert.Equal(2, Sounds("Confirm_Cancel"));
        Assert.NotNull(Find<TitleManager>());
        Run(0.6f);
        Assert.Null(Find<TitleManager>());
        Assert.NotNull(Find<GameSceneManager>());
    }

    [Fact]
    public void TheAxesMoveAndTiltThePlayerInsideTheField()
    {
        LoadGame();
        var player = Find<Player>();
        Engine.SetAxis("Horizontal", 1);
        Run(0.5f);
        Assert.InRange(player.transform.position.x, 2.3f, 2.5f);
        Assert.Equal(-30, player.transform.eulerAngles.z);
        Engine.SetAxis("Vertical", -1);
        Run(4f);
        Near(new Vector3(10, 0, -10), player.transform.position);
        Engine.SetAxis("Horizontal", -1);
        Engine.SetAxis("Vertical", 1);
        Run(5f);
        Assert.Equal(30, player.transform.eulerAngles.z);
        Near(new Vector3(-10, 0, 10), player.transform.position);
    }

    [Fact]
    public void Fire3FiresFourWavesOfFourShotsThatLeaveTheField()
    {
        LoadGame();
        Engine.Press("Fire3");
        Run(0.4f);
        var velocities = All<PlayerShot>().Select(shot => shot.GetComponent<Rigidbody>().velocity).ToList();
        Assert.Equal(16, velocities.Count);
        Assert.Equal(16, Sounds("Blaster"));
        Assert.Equal(8, velocities.Count(v => v == new Vector3(0, 0, 15)));
        foreach (var angle in new[] { 10f, 20f, 30f, 40f, -10f, -20f, -30f, -40f })
        {
            var along = 15 * new Vector3(Mathf.Sin(angle * Mathf.PI / 180), 0, Mathf.Cos(angle * Mathf.PI / 180));
            Assert.Contains(velocities, v => (v - along).magnitude < 0.01f);
        }
        Run(2.5f);
        Assert.Empty(All<PlayerShot>());
    }

    [Fact]
    public void EnemiesAppearEverySecondAtTheFarEdgeInThreeLanes()
    {
        LoadGame(enemies: true);
        Find<Player>().inbincibleTime = float.MaxValue;
        var seen = new HashSet<Enemy>();
        var frames = new List<int>();
        for (int frame = 0; frame < 600; frame++)
        {
            Engine.Step(Frame);
            foreach (var enemy in All<Enemy>().Where(seen.Add))
            {
                frames.Add(frame);
                var at = enemy.transform.position;
                Assert.Contains(at.x, new[] { -5f, 0f, 5f });
                Assert.Equal(new Vector3(at.x, 0, 10), at);
            }
        }
        Assert.InRange(frames.Count, 2, 10);
        Assert.All(frames.Zip(frames.Skip(1), (a, b) => b - a), gap => Assert.True(gap >= 60));
    }

    [Fact]
    public void EnemiesWanderAndFireHomingShotsAndRocketsAtThePlayer()
    {
        LoadGame();
        var player = Find<Player>();
        player.inbincibleTime = float.MaxValue;
        player.transform.position = new Vector3(8, 0, -5);
        var enemy = Place(enemyPrefab, new Vector3(0, 0, 5));
        var headings = new HashSet<Vector3>();
        // The enemy is held in place so that it stays in the inner field; its heading still changes.
        void Keep()
        {
            enemy.transform.position = new Vector3(0, 0, 5);
            Engine.Step(Frame);
            headings.Add(enemy.GetComponent<Rigidbody>().velocity);
        }
        // A projectile not moved yet is one the enemy has just fired.
        T Fired<T>() where T : Component
        {
            for (int i = 0; i < 7200; i++)
            {
                Keep();
                var fired = All<T>().FirstOrDefault(p => p.GetComponent<Rigidbody>().velocity == Vector3.zero);
                if (fired != null)
                {
                    return fired;
                }
            }
            throw new Exception(typeof(T).Name + " was never fired");
        }

        for (int i = 0; i < 600; i++)
        {
            Keep();
        }
        var rocket = Fired<EnemyRocket>();
        var from = rocket.transform.position;
        Run(0.5f);
        var toPlayer = new Vector3(8, 0, -5) - from;
        Near(toPlayer / toPlayer.magnitude, rocket.GetComponent<Rigidbody>().velocity / rocket.GetComponent<Rigidbody>().velocity.magnitude);
        var shot = Fired<EnemyShot>().GetComponent<Rigidbody>();
        Run(0.5f);
        Assert.True(shot.velocity.x > 1 && shot.velocity.z < 0, "the shot turned toward the player");
        Assert.Equal(11, shot.velocity.magnitude, 2);
        Assert.True(Sounds("Rocket_Launcher") > 0 && Sounds("Flamethrower") > 0);
        var allowed = new[] { Vector3.zero, new Vector3(0, 0, 5), new Vector3(0, 0, -5), new Vector3(5, 0, 0), new Vector3(-5, 0, 0) };
        Assert.Subset(allowed.ToHashSet(), headings);
        Assert.True(headings.Count > 1, "the enemy never changed heading");
    }

    [Fact]
    public void EachHitCostsOneHpAndTheKillCountsOnce()
    {
        LoadGame();
        Find<Player>().inbincibleTime = float.MaxValue;
        var enemy = Place(enemyPrefab, new Vector3(0, 0, 5));
        Engine.Press("Fire3");
        Run(1f);
        Assert.DoesNotContain(enemy, All<Enemy>());
        Assert.True(Sounds("Metal_Impact") >= 5);
        Assert.Equal(5 - Sounds("Metal_Impact"), enemy.hp);
        Assert.Equal("倒した数：1", manager.scoreText.text);
        Near(enemy.transform.position, Named("Explosion").Single().transform.position, 0.5f);
    }

    [Fact]
    public void AHitCostsALifeAndABlueInvinciblePlayerDriftsIn()
    {
        LoadGame();
        Run(1.1f);
        var at = Find<Player>().transform.position;
        HitPlayer();
        Run(0.1f);
        Assert.Null(Find<Player>());
        Assert.Equal("ライフ：2", manager.lifeText.text);
        Near(at, Named("Explosion").Single().transform.position);
        Run(1f);
        Assert.InRange(Find<InitPlayer>().transform.position.z, -10f, -9f);
        Run(1.1f);
        Assert.Null(Find<InitPlayer>());
        var material = Find<Player>().GetComponent<Renderer>().material;
        Assert.Equal(new Color(0.5f, 0.5f, 1f, 1f), material.color);
        Assert.InRange(Find<Player>().transform.position.z, -5.2f, -4.8f);
        Run(1.1f);
        Assert.Equal(new Color(1f, 1f, 1f, 1f), material.color);
    }

    [Fact]
    public void TheLastLifeShowsTheSavedScoreThenFire3ReturnsToTheTitle()
    {
        LoadGame();
        // One more kill than any score saved before, so the score shown must be this game's.
        int kills = PlayerPrefs.GetInt("score") + 1;
        for (int kill = 0; kill < kills; kill++)
        {
            manager.AddScore();
        }
        for (int life = 3; life > 0; life--)
        {
            Run(3.2f);
            HitPlayer();
        }
        Run(0.1f);
        Assert.Equal("スコア：" + kills, Find<GameOverManager>().scoreText.text);
        Run(1f);
        Engine.Press("Fire3");
        Engine.Step(Frame);
        Assert.NotNull(Find<TitleManager>());
    }

    [Fact]
    public void TheHudShowsKillsLivesAndTime()
    {
        LoadGame();
        var time = Find<TimeCounter>().GetComponent<Text>();
        Run(0.5f);
        Assert.Equal("倒した数：0", manager.scoreText.text);
        Assert.Equal("ライフ：3", manager.lifeText.text);
        Assert.StartsWith("Time : ", time.text);
        var first = float.Parse(time.text.Substring(7));
        Run(0.5f);
        Assert.Equal(first + 0.5f, float.Parse(time.text.Substring(7)), 2);
    }

    [Fact]
    public void GroundWrapsAndTreesScrollAwayAndAreRemoved()
    {
        LoadGame();
        MapController ground = null;
        RunningTree tree = null;
        float groundZ = 15, treeZ = 15;
        bool wrapped = false;
        for (int frame = 0; frame < 300; frame++)
        {
            Engine.Step(Frame);
            ground ??= All<MapController>().FirstOrDefault();
            tree ??= All<RunningTree>().FirstOrDefault();
            if (ground != null)
            {
                var z = ground.transform.position.z;
                Assert.True(z > -20);
                wrapped |= z > groundZ;
                groundZ = z;
            }
            if (All<RunningTree>().Contains(tree))
            {
                Assert.True(tree.transform.position.z <= treeZ);
                treeZ = tree.transform.position.z;
            }
        }
        Assert.True(wrapped, "the ground never wrapped");
        // The wrapped tile serves on; no more tiles pile up.
        Assert.Same(ground, All<MapController>().Single());
        Assert.NotNull(tree);
        Assert.DoesNotContain(tree, All<RunningTree>());
        Assert.True(treeZ < -20, "the tree was removed inside the field");
    }

    [Fact]
    public void Rules_TheInvinciblePlayerTakesNoHit()
    {
        LoadGame();
        var player = Find<Player>();
        HitPlayer();
        Run(0.1f);
        Assert.Same(player, Find<Player>());
        Assert.Equal("ライフ：3", manager.lifeText.text);
    }

    [Fact]
    public void Rules_AnEnemyLeavingTheFieldIsRemovedWithoutScoring()
    {
        LoadGame();
        var enemy = Place(enemyPrefab, new Vector3(0, 0, -19.5f));
        Run(0.5f);
        Assert.DoesNotContain(enemy, All<Enemy>());
        Assert.Equal("倒した数：0", manager.scoreText.text);
        Assert.Empty(Named("Explosion"));
    }

    [Fact]
    public void Rules_TwoShotsReachingAOneHpEnemyInOneStepCountOneKill()
    {
        LoadGame();
        var enemy = Place(enemyPrefab, new Vector3(0, 0, 5));
        enemy.hp = 1;
        Engine.Step(Frame);
        var shot = Find<Player>().shotGameObject;
        Object.Instantiate(shot, enemy.transform.position + new Vector3(0.2f, 0, 0), Quaternion.Euler(0, 0, 0));
        Object.Instantiate(shot, enemy.transform.position - new Vector3(0.2f, 0, 0), Quaternion.Euler(0, 0, 0));
        Run(0.1f);
        Assert.Equal(2, Sounds("Metal_Impact"));
        Assert.Equal("倒した数：1", manager.scoreText.text);
        Assert.Single(Named("Explosion"));
    }

    [Fact]
    public void Rules_GameOverIgnoresFire3ForItsFirstSecond()
    {
        Load("GameOver");
        Run(0.8f);
        Engine.Press("Fire3");
        Engine.Step(Frame);
        Assert.NotNull(Find<GameOverManager>());
    }
}
