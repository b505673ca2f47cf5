using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The three scenes, built in code as their scene files would hold them: prefabs switched off and
/// wired into the scripts' inspector fields, then the scene's own objects. No art; sizes fit the
/// scripts' numbers.
/// </summary>
public static class Scenes
{
    /// <summary>The Text objects of the scene loaded last, for the start to print.</summary>
    public static readonly List<Text> Texts = new List<Text>();

    public static void Register()
    {
        Add("TitleScene", Title);
        Add("GameScene", Game);
        Add("GameOver", GameOver);
    }

    static void Add(string name, Action build)
    {
        Engine.RegisterScene(name, () =>
        {
            Console.WriteLine("== " + name + " ==");
            Texts.Clear();
            build();
        });
    }

    static void Title()
    {
        var title = new GameObject("TitleManager");
        title.AddComponent<Confirm_Cancel>();
        title.AddComponent<TitleManager>();
    }

    static void Game()
    {
        // Sound helpers come first on an object: their Start loads the clip that the next
        // script's Start plays.
        var explosion = Prefab("Explosion");
        var hitEffect = Prefab("HitEffect");
        hitEffect.AddComponent<Metal_Impact>();
        hitEffect.AddComponent<HitEffect>();
        var shot = Prefab("PlayerShot", "PlayerShot", 0.3f, true);
        shot.AddComponent<Blaster>();
        shot.AddComponent<PlayerShot>().hitEffect = hitEffect;
        var player = Prefab("Player", "Player", 1, true);
        player.AddComponent<Renderer>();
        var playerScript = player.AddComponent<Player>();
        playerScript.shotGameObject = shot;
        playerScript.explosion = explosion;
        var initPlayer = Prefab("InitPlayer", body: true);
        initPlayer.transform.position = new Vector3(0, 0, -10);
        initPlayer.AddComponent<Renderer>();
        initPlayer.AddComponent<InitPlayer>().playerObject = player;
        var enemyShot = Prefab("EnemyShot", "EnemyShot", 0.3f, true);
        enemyShot.AddComponent<Flamethrower>();
        enemyShot.AddComponent<EnemyShot>();
        var rocket = Prefab("EnemyRocket", "EnemyShot", 0.3f, true);
        rocket.AddComponent<Rocket_Launcher>();
        rocket.AddComponent<EnemyRocket>();
        var enemy = Prefab("Enemy", "Enemy", 1, true);
        var enemyScript = enemy.AddComponent<Enemy>();
        enemyScript.shotGameObject = enemyShot;
        enemyScript.explosion = explosion;
        enemyScript.shotRocket = rocket;
        var ground = Prefab("Ground", body: true);
        ground.AddComponent<MapController>();
        var tree = Prefab("Tree", box: 1, body: true);
        tree.AddComponent<RunningTree>();

        var manager = new GameObject("GameSceneManager").AddComponent<GameSceneManager>();
        manager.scoreText = NewText("ScoreText");
        manager.lifeText = NewText("LifeText");
        manager.initPlayerObject = initPlayer;
        NewText("TimeText").gameObject.AddComponent<TimeCounter>();
        UnityEngine.Object.Instantiate(player, new Vector3(0, 0, -5), Quaternion.Euler(0, 0, 0));
        new GameObject("EnemyGenerator").AddComponent<EnemyGenerator>().enemy = enemy;
        new GameObject("MapGenerator").AddComponent<MapGenerator>().map1 = ground;
        var trees = new GameObject("TreeGenerator").AddComponent<TreeGenerator>();
        trees.tree1 = trees.tree2 = trees.tree3 = trees.tree4 = tree;
        // The field's static trigger boxes: built as a prefab is, then switched on.
        Prefab("BattleField_Inner", "BattleField_Inner", 20).SetActive(true);
        Prefab("BattleField", "BattleField", 40).SetActive(true);
        Prefab("BattleField_Outer", "BattleField_Outer", 60).SetActive(true);
    }

    static void GameOver()
    {
        new GameObject("GameOverManager").AddComponent<GameOverManager>().scoreText = NewText("ScoreText");
    }

    /// <summary>A switched-off object with a trigger box of the given size (none for 0).</summary>
    static GameObject Prefab(string name, string tag = "Untagged", float box = 0, bool body = false)
    {
        var prefab = new GameObject(name) { tag = tag };
        prefab.SetActive(false);
        if (body)
        {
            prefab.AddComponent<Rigidbody>();
        }
        if (box > 0)
        {
            var collider = prefab.AddComponent<Collider>();
            collider.isTrigger = true;
            collider.size = new Vector3(box, box, box);
        }
        return prefab;
    }

    static Text NewText(string name)
    {
        var text = new GameObject(name).AddComponent<Text>();
        Texts.Add(text);
        return text;
    }
}
