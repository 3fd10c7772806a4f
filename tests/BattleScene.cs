using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// A battle scene as the editor holds it: GameSetting with its HUD, CharacterStats with the hero
// prefab, a Projectile_DB, a MenuSound, the start point, the camera, two spawners (or a
// WaypointSystem on the base map), and the level handed on from the town.
public class BattleScene
{
    public readonly GameSetting game;
    /// <summary>
    /// The tests check these numbers: never more than two monsters at once, three in total, one
    /// second between spawns, and four gems on a win.
    /// </summary>
    public readonly LevelSetting level = new LevelSetting { maxOnScene = 2, maxTotal = 3, spawnInterval = 1, gemReward = 4 };
    /// <summary>
    /// Its MaxHealth of 100 is far below the 100000 damage that Kill deals, so one call always
    /// finishes a monster.
    /// </summary>
    public readonly StatsAndAttributes monster = new StatsAndAttributes { MaxHealth = 100, ElementalArmor = new List<float> { 0, 5, 0, 10 } };
    public readonly GameObject monsterPrefab;
    public readonly GameObject[] projectiles;
    public readonly WaypointSystem waypoints;

    static GameObject Node(string name, GameObject parent = null) { return HostTest.Node(name, parent); }
    static T Node<T>(string name, GameObject parent = null) where T : Component { return HostTest.Node<T>(name, parent); }

    public BattleScene(bool baseMap = false)
    {
        // Index 2 selects the third projectile prefab, the one tagged EnemyProjectile; indices 0
        // and 1 carry PlayerProjectile.
        monster.LoadOuts.Add(new spellLoadouts { projectileIndex = 2, ProjectileDamage = 20 });
        level.enemyList.Add(monster);
        LevelProperties.levelSetting = level;

        new GameObject("MenuSound").AddComponent<MenuSound>();
        // Both objects stay at the origin and are found only by their tags, which is why the hero
        // is expected at Vector3.zero.
        new GameObject("PlayerStart") { tag = "PlayerStartLocation" };
        new GameObject("Camera") { tag = "MainCamera" };

        var db = new GameObject("Projectiles").AddComponent<Projectile_DB>();
        // The index given by Select names the prefabs Projectile0, Projectile1 and Projectile2 and
        // lines them up with the three tags in order.
        projectiles = new[] { "PlayerProjectile", "PlayerProjectile", "EnemyProjectile" }.Select((tag, i) =>
        {
            GameObject shot = EngineHost.Prefab("Projectile" + i, typeof(ProjectileProperty), typeof(Rigidbody), typeof(Collider));
            shot.tag = tag;
            return shot;
        }).ToArray();
        db.ProjectileObjs = projectiles;
        db.ImpactObjs = Enumerable.Range(0, 2).Select(i => EngineHost.Prefab("Impact" + i, typeof(ImpactProperty))).ToArray();
        // A one-second lifetime on each impact prefab.
        foreach (ImpactProperty impact in db.ImpactObjs.Select(o => o.GetComponent<ImpactProperty>())) impact.timeToLive = 1;

        GameObject floating = EngineHost.Prefab("FloatingText", typeof(Text), typeof(FloatingText));
        floating.GetComponent<FloatingText>().floatDistance = 2;
        floating.GetComponent<FloatingText>().animateScale = 1.5f;
        // The hero prefab goes to CharacterStats and the monster prefab to the monster's stats, so
        // every character is built from the same Character recipe.
        new GameObject("CharacterStats").AddComponent<CharacterStats>().playerPrefab = Character("Hero", "Player", db, floating);
        monsterPrefab = Character("Monster", "Enemy", db, floating);
        monster.CharacterPrefab = monsterPrefab;

        GameObject hud = Node("Canvas");
        game = hud.AddComponent<GameSetting>();
        game.canvas = hud.AddComponent<Canvas>();
        game.floatingText = floating;
        game.damageText = floating;
        game.BaseMap = baseMap;
        game.flashSpeed = 5;
        game.HealthBar = Node<UIProgressBar>("HealthBar", hud);
        game.ManaBar = Node<UIProgressBar>("ManaBar", hud);
        game.KillProgress = Node<UIProgressBar>("KillProgress", hud);
        game.ReloadingBar = Node("ReloadingBar", hud);
        // The reload bar and text are children of ReloadingBar; with the stub's activeInHierarchy,
        // hiding that parent hides them too.
        game.reloadProgress = Node<UIProgressBar>("ReloadProgress", game.ReloadingBar);
        game.reloadText = Node<Text>("ReloadText", game.ReloadingBar);
        game.healthPercentage = Node<Text>("HealthText", hud);
        game.ManaPercentage = Node<Text>("ManaText", hud);
        game.hitScreen = Node<Image>("HitScreen", hud);
        game.goldCollected = new[] { Node<Text>("Gold", hud) };
        game.lootsCollected = new[] { Node<Text>("Loot", hud) };
        game.winPanel = Node("WinPanel", hud);
        game.losePanel = Node("LosePanel", hud);
        // The win texts sit under winPanel, so they count as inactive in the hierarchy until the
        // panel is shown.
        game.goldWin = Node<Text>("GoldWin", game.winPanel);
        game.lootsWin = Node<Text>("LootWin", game.winPanel);
        game.gemReward = Node<Text>("GemWin", game.winPanel);

        // Each point lies sqrt(4²+4²) ≈ 5.66 units from the origin, which sets the monsters'
        // starting distance from the hero in the chase tests.
        Vector3[] points = { new Vector3(4, 0, 4), new Vector3(-4, 0, 4) };
        // On the base map the spawners are untagged and reached only through the WaypointSystem;
        // otherwise they are found by the Spawner tag.
        if (baseMap)
        {
            waypoints = new GameObject("Waypoints").AddComponent<WaypointSystem>();
            // The nested initializer `transform = { position = p }` sets position on the transform
            // the object already has; the transform itself is not replaced, since its setter is
            // private.
            waypoints.Spawners = points.Select(p => new GameObject("Spawner") { transform = { position = p } }).ToArray();
            waypoints.waypoints = new[] { new Vector3(4, 0, 0), new Vector3(0, 0, -4), new Vector3(-4, 0, -4) }
                .Select(p => new GameObject("Waypoint") { transform = { position = p } }.transform).ToArray();
            game.waypoint = waypoints;
        }
        else foreach (Vector3 p in points) new GameObject("Spawner") { tag = "Spawner", transform = { position = p } };
    }

    // A hero or monster prefab: movement, combat, health, status particles and the engine parts.
    static GameObject Character(string name, string tag, Projectile_DB db, GameObject floating)
    {
        // Created as a prefab, so it becomes a scene character only once it is instantiated.
        GameObject body = EngineHost.Prefab(name, typeof(Rigidbody), typeof(Animator), typeof(AudioSource), typeof(Collider));
        body.tag = tag;
        // Only the tag decides the brain: Player gets PlayerControls and every other tag gets AI.
        if (tag == "Player") body.AddComponent<PlayerControls>();
        else body.AddComponent<AI>();
        body.AddComponent<CharMove>();
        var combat = body.AddComponent<CharCombat>();
        var health = body.AddComponent<CharHealth>();
        var status = body.AddComponent<StatusParticle>();
        combat.projectileDB = db;
        combat.gunPoint = Node("GunPoint", body).transform;
        // The gun point sits one unit up and one unit ahead of the body in local space, so it
        // turns with the character.
        combat.gunPoint.localPosition = new Vector3(0, 1, 1);
        status.burning = Node<ParticleSystem>("Burning", body);
        status.stun = Node<ParticleSystem>("Stun", body);
        status.slow = Node<ParticleSystem>("Slow", body);
        status.manaburn = Node<ParticleSystem>("ManaBurn", body);
        // The hero returns here without an overhead health bar; only monsters get the bar, its
        // element colours and the floating numbers.
        if (tag == "Player") return body;
        GameObject bar = Node("HealthBar", body);
        health.HBComponent = bar.AddComponent<healthbar>();
        health.HBComponent.FloatingNumber = floating;
        health.HBComponent.waterElement = new Color(0, 0, 1, 1);
        health.HBComponent.fireElement = new Color(1, 0, 0, 1);
        health.HBComponent.earthElement = new Color(0, 1, 0, 1);
        health.healthBar = Node<Image>("Fill", bar);
        Node<Image>("Tint", bar);
        return body;
    }

    /// <summary>
    /// Looked up by tag on every read, so a character whose tag changes, such as a dead monster
    /// that turns Untagged, drops out of these lists.
    /// </summary>
    public GameObject Hero { get { return GameObject.FindGameObjectWithTag("Player"); } }
    public GameObject[] Monsters { get { return GameObject.FindGameObjectsWithTag("Enemy"); } }

    // Kills a monster through its health, as hits would.
    public static void Kill(GameObject target) { target.GetComponent<CharHealth>().applyDamage(100000, 0); }
}
