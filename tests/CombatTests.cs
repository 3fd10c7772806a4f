/*
 * Tests hero and monster combat in a BattleScene: mana spent by volleys, reloads, projectile
 * flight and expiry, armor-reduced damage, on-hit and on-kill rewards, status effects, floating
 * text, turret targeting and piercing. Each test builds its scene, steps the host clock with
 * EngineHost.Frame or Seconds, and reads the resulting state through components, UI text and fill
 * amounts. Begin sets up the usual hero with two equipped items; the monster test builds its scene
 * directly so it can change the monster's loadout first. Shots and Floating search the whole
 * scene, so their counts include every projectile or text alive at that moment.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class CombatTests : HostTest
{
    /// <summary>
    /// Both fields are set by Begin or by the test itself, so each test must create its scene
    /// before using them.
    /// </summary>
    BattleScene scene;
    GameObject hero, monster;

    // A hero with a splitting gem of water and a ring of mana regeneration, facing one monster.
    void Begin(float monsterHealth = 100, bool effects = false, int piercing = 0)
    {
        // The gem is category 7 and equipped. Volleys of three water shots cost 300 mana each, and
        // on impact they can make a nova that carries stun, slow and burn when effects is set.
        item gem = Item("Gem", 7, 1);
        gem.projectileIndex = 1;
        gem.projectileSplit = 3;
        gem.projectileConsumeMana = 300;
        gem.projectileSpeed = 5;
        gem.projectileDamage = 50;
        gem.projectileElementalIndex = 1;
        gem.projectilePiercing = piercing;
        gem.impactIndex = 1;
        gem.impactNovaIndex = 2;
        if (effects) gem.impactNovaChance = gem.impactStunChance = gem.impactSlowChance = gem.impactBurnChance = 100;
        gem.impactBurnDamage = 30;
        // The ring's def1 of 12 takes 12 off element-1 damage to the hero. Its per-hit and
        // per-kill values are what the reward tests add up.
        item ring = Item("Ring", 3, 1);
        ring.manaPerSec = 10;
        ring.def1 = 12;
        ring.healPerHit = 2;
        ring.manaPerHit = 3;
        ring.healPerKill = 20;
        ring.manaPerKill = 30;
        // The items must be saved before the BattleScene is built so that the hero starts with
        // this gear.
        Inventory.saveToInventory(new List<item> { gem, ring });
        scene = new BattleScene();
        // This is set before the first frame so the spawned monster starts with the chosen maximum
        // health.
        scene.monster.MaxHealth = monsterHealth;
        EngineHost.Frame();
        hero = scene.Hero;
        monster = scene.Monsters[0];
        // The monster is stunned so it stays idle and does not fire back while a test runs.
        monster.GetComponent<AI>().stunned = true;
        EngineHost.Frame();
    }

    /// <summary>
    /// This returns every live projectile in the scene, from both the hero and the monster.
    /// </summary>
    static ProjectileProperty[] Shots() { return Object.FindObjectsOfType(typeof(ProjectileProperty)) as ProjectileProperty[]; }

    /// <summary>
    /// This collects the text of every FloatingText alive right now, so a text that has already
    /// faded is missed.
    /// </summary>
    static string[] Floating() { return (Object.FindObjectsOfType(typeof(FloatingText)) as FloatingText[]).Select(f => f.GetComponent<Text>().text).ToArray(); }

    [Fact]
    public void VolleysSpendManaAndReload()
    {
        Begin();
        var combat = hero.GetComponent<CharCombat>();
        CrossPlatformInputManager.SetButtonDown("Fire1");
        EngineHost.Seconds(0.2f);
        Assert.True(hero.GetComponent<Animator>().GetBool("isAttack"));

        // Attacks is sent directly, so a volley fires without waiting for the animation event.
        hero.SendMessage("Attacks");
        Assert.Equal(3, Shots().Length);
        // Every shot in a split volley starts at the same spawn point, (0, 1, 1).
        Assert.All(Shots(), s => Assert.Equal(new Vector3(0, 1, 1), s.transform.position));
        // The first volley takes 300 of the starting 1000 mana.
        Assert.Equal(700f, combat.CurrentMana);
        hero.SendMessage("Attacks");
        hero.SendMessage("Attacks");
        hero.SendMessage("Attacks");
        // The count of 10 is three volleys of three shots plus a single shot from the fourth call,
        // which did not have the 300 mana a full volley needs.
        Assert.Equal(10, Shots().Length);
        Assert.Equal(105f, combat.CurrentMana);
        EngineHost.Seconds(0.3f);
        Assert.Contains("Out of Mana!", Floating());
        // With 105 of 1000 mana the label shows 10%, so the half percent is dropped rather than
        // rounded up.
        Assert.Equal("10%", scene.game.ManaPercentage.text);

        // These calls bring the total to ten, which starts the reload checked below.
        for (int n = 4; n < 10; n++) hero.SendMessage("Attacks");
        EngineHost.Seconds(1.25f);
        Assert.False(hero.GetComponent<Animator>().GetBool("isAttack"));
        Assert.True(scene.game.ReloadingBar.activeSelf);
        // This is reload progress 1.25 s into the reload; by 2.55 s the bar has been hidden again.
        Assert.Equal("52%", scene.game.reloadText.text);
        EngineHost.Seconds(1.3f);
        Assert.False(scene.game.ReloadingBar.activeSelf);
        EngineHost.Seconds(0.2f);
        Assert.True(hero.GetComponent<Animator>().GetBool("isAttack"));
        // Mana keeps regenerating while the volleys are spent and while the reload runs, which
        // takes it from 105 to about 165.
        Assert.Equal(165f, combat.CurrentMana, 0);
        Assert.Equal(0.165f, scene.game.ManaBar.fillAmount, 2);
    }

    [Fact]
    public void ProjectileFliesAlongItsFacingAndExpires()
    {
        Begin();
        hero.SendMessage("Attacks");
        ProjectileProperty shot = Shots()[0];
        EngineHost.Seconds(1);
        // The shot starts at z = 1 and moves at speed 5, so after one second it is at z = 6 with
        // no sideways drift.
        Assert.Equal(6f, shot.transform.position.z, 0);
        Assert.Equal(0f, shot.transform.position.x, 3);
        // At 5.1 s in total the projectile has destroyed itself, so the Unity null check on it
        // fails.
        EngineHost.Seconds(4.1f);
        Assert.False(shot);
    }

    [Fact]
    public void ManaRegeneratesUpToMaximum()
    {
        Begin();
        var combat = hero.GetComponent<CharCombat>();
        // Regeneration of 10 per second from 985 gives 995 after one second. In the next second it
        // would reach 1005, but it stops at the 1000 maximum.
        combat.CurrentMana = 985;
        EngineHost.Seconds(1.05f);
        Assert.Equal(995f, combat.CurrentMana);
        EngineHost.Seconds(1.05f);
        Assert.Equal(1000f, combat.CurrentMana);
        Assert.Equal("100%", scene.game.ManaPercentage.text);
    }

    [Fact]
    public void HitsDamageThroughArmorAndRewardThePlayer()
    {
        Begin();
        // 112 damage of element 1, less the ring's def1 of 12, shows -100 and leaves 900 of 1000
        // health, or 90%.
        hero.GetComponent<CharHealth>().applyDamage(112, 1);
        EngineHost.Frame();
        Assert.Equal(0.35f, scene.game.hitScreen.color.a, 1);
        Assert.Contains("-100", Floating());
        Assert.Equal("90%", scene.game.healthPercentage.text);

        hero.GetComponent<CharCombat>().CurrentMana = 500;
        hero.SendMessage("Attacks");
        ProjectileProperty shot = Shots()[0];
        // The trigger is sent by hand to simulate a collision, so the physics engine plays no
        // part.
        shot.SendMessage("OnTriggerEnter", monster.GetComponent<Collider>());
        EngineHost.Frame();
        Assert.False(shot);
        // One impact object replaces the shot and is gone after about a second.
        Assert.Single(Object.FindObjectsOfType(typeof(ImpactProperty)));
        CharHealth health = monster.GetComponent<CharHealth>();
        Assert.True(health.HBComponent.gameObject.activeSelf);
        // The monster's 100 health falls to 55, so the 50 damage shot deals 45 to it.
        Assert.Equal(0.55f, health.healthBar.fillAmount, 3);
        Text number = health.HBComponent.transform.GetChild(2).GetComponent<Text>();
        Assert.Equal("-45", number.text);
        // The damage number is blue for a water (element 1) shot.
        Assert.Equal(new Color(0, 0, 1, 1), number.color);
        // 500 mana minus the 300 volley cost plus 3 mana per hit gives 203.
        Assert.Equal(203f, hero.GetComponent<CharCombat>().CurrentMana);
        // The hero's 900 health plus the ring's 2 health per hit gives 902 of 1000.
        Assert.Equal(0.902f, scene.game.HealthBar.fillAmount, 3);
        EngineHost.Seconds(1.1f);
        Assert.Empty(Object.FindObjectsOfType(typeof(ImpactProperty)));
    }

    [Fact]
    public void ImpactEffectsOnAMonster()
    {
        Begin(monsterHealth: 1000, effects: true);
        hero.SendMessage("Attacks");
        Shots()[0].SendMessage("OnTriggerEnter", monster.GetComponent<Collider>());
        // The three volley shots are joined by eight nova projectiles spawned at the impact.
        Assert.Equal(3 + 8, Shots().Length);
        Assert.True(monster.GetComponent<AI>().slowed);
        Assert.True(monster.GetComponent<Animator>().GetBool("stunned"));
        var status = monster.GetComponent<StatusParticle>();
        Assert.True(status.stun.isPlaying && status.slow.isPlaying && status.burning.isPlaying);
        EngineHost.Seconds(6);
        // After six seconds the monster has taken the 45 hit damage plus four burn ticks of 30:
        // (1000 - 45 - 120) / 1000.
        Assert.Equal((1000f - 45 - 4 * 30) / 1000, monster.GetComponent<CharHealth>().healthBar.fillAmount, 3);
        // The slow has worn off within those six seconds.
        Assert.False(monster.GetComponent<AI>().slowed);
    }

    [Fact]
    public void MonsterShotsBurnStunSlowAndDrainThePlayer()
    {
        scene = new BattleScene();
        // The monster's first loadout is changed before the first frame, so the spawned monster
        // fires with these values.
        spellLoadouts claws = scene.monster.LoadOuts[0];
        claws.ManaBurn = 50;
        claws.stunChance = claws.slowChance = claws.burnChance = 100;
        claws.burnDamage = 10;
        EngineHost.Frame();
        hero = scene.Hero;
        monster = scene.Monsters[0];
        monster.SendMessage("Attacks");
        ProjectileProperty shot = Shots()[0];
        Assert.Equal("EnemyProjectile", shot.tag);
        // A monster shot that touches the monster itself is ignored and stays alive.
        shot.SendMessage("OnTriggerEnter", monster.GetComponent<Collider>());
        Assert.True(shot);
        shot.SendMessage("OnTriggerEnter", hero.GetComponent<Collider>());
        // The ManaBurn of 50 takes the hero from 1000 to 950 mana.
        Assert.Equal(950f, hero.GetComponent<CharCombat>().CurrentMana);
        Assert.True(hero.GetComponent<PlayerControls>().stunned && hero.GetComponent<PlayerControls>().slowed);
        Assert.True(hero.GetComponent<StatusParticle>().manaburn.isPlaying);
        var seen = new HashSet<string>();
        // The floating texts come and go at different times, so each frame's texts are added to
        // one set over 100 frames.
        for (int n = 0; n < 100; n++)
        {
            EngineHost.Frame();
            seen.UnionWith(Floating());
        }
        Assert.Superset(new HashSet<string> { "-20", "Mana Burned!", "Stunned!", "Slowed!", "Burned!", "-10" }, seen);
        // 97% is consistent with the hit and the burn together taking 30 of the hero's 1000
        // health.
        Assert.Equal("97%", scene.game.healthPercentage.text);
    }

    [Fact]
    public void MonsterDiesOnceAndRewardsThePlayer()
    {
        Begin();
        // The damage is element 0, which def1 does not reduce, so the hero drops to 900.
        hero.GetComponent<CharHealth>().applyDamage(100, 0);
        hero.GetComponent<CharCombat>().CurrentMana = 500;
        // Kill is called twice to check that a second death does not count again.
        BattleScene.Kill(monster);
        EngineHost.Frame();
        BattleScene.Kill(monster);
        EngineHost.Frame();
        Assert.Equal(1, scene.game.currentKills);
        Assert.Equal(0, scene.game.currentOnScene);
        Assert.Equal(3, scene.game.golds);
        // The per-hit mana of 3 is counted for each Kill call, but the 30 per-kill bonus is
        // counted once.
        Assert.Equal(500f + 2 * 3 + 30, hero.GetComponent<CharCombat>().CurrentMana);
        // Health works the same way: 2 per hit for each call and 20 per kill once, on top of 900.
        Assert.Equal((900f + 2 * 2 + 20) / 1000, scene.game.HealthBar.fillAmount, 3);
        Assert.True(monster.GetComponent<Animator>().GetBool("Die"));
        Assert.False(monster.GetComponent<CharMove>().enabled);
        EngineHost.Seconds(8.8f);
        // The body stays for at least 8.8 s after death and is removed by 9.1 s.
        Assert.True(monster);
        EngineHost.Seconds(0.3f);
        Assert.False(monster);
    }

    [Fact]
    public void FloatingTextRisesPulsesAndGoes()
    {
        Begin();
        var text = (GameObject)Object.Instantiate(scene.game.floatingText, Vector3.zero, Quaternion.identity);
        EngineHost.Frames(5);
        // At first the text grows past 1.2 times its size and moves up from its spawn point.
        Assert.True(text.transform.localScale.x > 1.2f);
        Assert.True(text.transform.localPosition.y > 0);
        EngineHost.Seconds(0.3f);
        Assert.Equal(1f, text.transform.localScale.x, 2);
        EngineHost.Seconds(0.7f);
        // The alpha is read from the Text component before the destroy is checked, and the object
        // is gone by about one second.
        Assert.Equal(0f, text.GetComponent<Text>().alpha);
        Assert.False(text);
    }

    [Fact]
    public void TurretTargetsTheFirstEnemyInRange()
    {
        Begin();
        GameObject turret = new GameObject("Turret");
        // A Rigidbody is added before RotateHead, so the turret has one when its script is
        // attached.
        turret.AddComponent<Rigidbody>();
        var head = turret.AddComponent<RotateHead>();
        head.gunPoint = turret.transform;
        head.Projectile = scene.projectiles[1];
        head.impactObj = Object.FindObjectOfType<Projectile_DB>().ImpactObjs[0];
        head.attackRate = 0.5f;
        head.damage = 30;
        head.element = 2;
        EngineHost.Seconds(0.4f);
        // With no target the head turns 0.25 degrees per frame, and 20 frames give the 5 degrees
        // expected here.
        Assert.Equal(0.25f * 20, turret.transform.eulerAngles.y, 1);

        // This enemy is created directly at (5, 0, 0), so aiming at it gives a yaw of 90 degrees.
        var first = new GameObject("First") { tag = "Enemy", transform = { position = new Vector3(5, 0, 0) } }.AddComponent<Collider>();
        turret.SendMessage("OnTriggerEnter", first);
        // The monster enters range second, so the turret keeps aiming at the first enemy.
        turret.SendMessage("OnTriggerEnter", monster.GetComponent<Collider>());
        EngineHost.Seconds(0.45f);
        Assert.Equal(90f, turret.transform.eulerAngles.y, 1);
        // With an attack rate of 0.5, there is no shot at 0.45 s but there is one by 0.55 s.
        Assert.Empty(Shots());
        EngineHost.Seconds(0.1f);
        Assert.Single(Shots());
        Shots().Last().SendMessage("OnTriggerEnter", monster.GetComponent<Collider>());
        // A 30 damage element-2 shot takes the monster from 100 to 70 health.
        Assert.Equal(0.7f, monster.GetComponent<CharHealth>().healthBar.fillAmount, 3);

        // Removing the Enemy tag makes the turret drop this target and turn to the monster.
        first.tag = "Untagged";
        EngineHost.Seconds(0.2f);
        // The yaw toward a point is Atan2(x, z) in degrees, moved into 0 to 360 to match
        // eulerAngles.
        float toMonster = Mathf.Atan2(monster.transform.position.x, monster.transform.position.z) * Mathf.Rad2Deg;
        Assert.Equal((toMonster + 360) % 360, turret.transform.eulerAngles.y, 0);
        var third = new GameObject("Third") { tag = "Enemy", transform = { position = new Vector3(0, 0, -5) } }.AddComponent<Collider>();
        turret.SendMessage("OnTriggerEnter", third);
        // Once the monster leaves, the turret targets the third enemy at (0, 0, -5), which is a
        // yaw of 180.
        turret.SendMessage("OnTriggerExit", monster.GetComponent<Collider>());
        EngineHost.Frame();
        Assert.Equal(180f, turret.transform.eulerAngles.y, 1);
        Object.Destroy(third.gameObject);
        EngineHost.Frames(2);
        float idle = turret.transform.eulerAngles.y;
        EngineHost.Frame();
        // With its last target destroyed, the turret goes back to turning 0.25 degrees per frame.
        Assert.Equal(idle + 0.25f, turret.transform.eulerAngles.y, 2);
    }

    [Fact]
    public void ProjectileTableAndArmorRules()
    {
        Begin();
        List<Projectile_DB.projectileProperties> shots = Object.FindObjectOfType<Projectile_DB>().projectile(0);
        List<Projectile_DB.impactProperties> impacts = Object.FindObjectOfType<Projectile_DB>().impact(0);
        // Spell entry 0 has two projectile prefabs, a single shot and a three-way split.
        Assert.Equal(new[] { scene.projectiles[0], scene.projectiles[1] }, shots.Select(s => s.ProjectileObj));
        Assert.Equal(new[] { 1, 3 }, shots.Select(s => s.split));
        Assert.Equal(2, impacts.Count);
        Assert.True(impacts[1].NovaProjectile.isNova);
        // The second impact of entry 0 spawns a nova that uses the third projectile prefab.
        Assert.Same(scene.projectiles[2], impacts[1].NovaProjectile.ProjectileObj);

        CharHealth health = monster.GetComponent<CharHealth>();
        // Against the monster's armor, 5 element-1 damage takes 1 point of its 100 health, and 3
        // damage still takes 1.
        health.applyDamage(5, 1);
        Assert.Equal(0.99f, health.healthBar.fillAmount, 3);
        health.applyDamage(3, 1);
        Assert.Equal(0.98f, health.healthBar.fillAmount, 3);
        // 20 element-3 damage takes 10 points, leaving 88 of 100, and the health bar fill is red.
        health.applyDamage(20, 3);
        Assert.Equal(0.88f, health.healthBar.fillAmount, 3);
        Assert.Equal(new Color(1, 0, 0, 1), health.HBComponent.transform.GetChild(1).GetComponent<Image>().color);
    }

    [Fact]
    public void PiercingShotsPassThroughMonstersButNotWalls()
    {
        Begin(piercing: 1);
        hero.SendMessage("Attacks");
        ProjectileProperty shot = Shots()[0];
        // With piercing 1, the shot stays alive after hitting a monster.
        shot.SendMessage("OnTriggerEnter", monster.GetComponent<Collider>());
        EngineHost.Frame();
        Assert.True(shot);
        // A collider tagged Level destroys even a piercing shot.
        shot.SendMessage("OnTriggerEnter", new GameObject("Wall") { tag = "Level" }.AddComponent<Collider>());
        EngineHost.Frame();
        Assert.False(shot);
    }
}
