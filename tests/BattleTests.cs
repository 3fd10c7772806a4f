using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class BattleTests : HostTest
{
    BattleScene scene;

    /// <summary>
    /// Runs one frame after building, so every check afterwards sees the scene as it is after that
    /// first frame.
    /// </summary>
    void Begin(bool baseMap = false)
    {
        scene = new BattleScene(baseMap);
        EngineHost.Frame();
    }

    /// <summary>
    /// Each round kills every monster on screen and then waits 1.1 s, just past the one-second
    /// spawn interval, so the next monster can appear. The loop stops once currentKills reaches
    /// maxTotal (3), and the 20-round cap keeps a level that never finishes from hanging the test.
    /// </summary>
    void WinLevel()
    {
        for (int n = 0; n < 20 && scene.game.currentKills < scene.level.maxTotal; n++)
        {
            EngineHost.Frame();
            foreach (GameObject m in scene.Monsters) BattleScene.Kill(m);
            EngineHost.Seconds(1.1f);
        }
    }

    [Fact]
    public void LevelRunFromGearToWin()
    {
        item helmet = Item("Helmet", 0, 1, 3);
        helmet.health = 100;
        item gem = Item("Gem", 7, 1, 1);
        gem.projectileIndex = 1;
        Inventory.saveToInventory(new List<item> { helmet, gem, Item("Spare", 4) });
        PlayerPrefs.SetInt("playerGold", 100);
        Begin();
        GameSetting game = scene.game;

        Assert.False(Object.FindObjectOfType<MenuSound>());
        // The hero's entry in the table is expected to include the helmet's extra health, and its
        // loadouts become 0 and 1, the second coming from the gem's projectileIndex.
        Assert.Equal(1100f, game.Characters[0].MaxHealth);
        Assert.Equal(new[] { 0, 1 }, game.Characters[0].LoadOuts.Select(l => l.projectileIndex));
        Assert.Equal(Vector3.zero, scene.Hero.transform.position);
        // After the first frame the gem is gone, the helmet stays with durability 2, and ItemBroke
        // counts one breakage.
        Assert.Equal(new[] { "Helmet", "Spare" }, Inventory.loadFromInventory().Select(i => i.name));
        Assert.Equal(2, Inventory.loadFromInventory()[0].durability);
        Assert.Equal(1, PlayerPrefs.GetInt("ItemBroke"));
        Assert.Single(scene.Monsters);

        // One monster at 0.9 s; after five more seconds there are two, the maxOnScene cap, and the
        // total spawned is 2.
        EngineHost.Seconds(0.9f);
        Assert.Single(scene.Monsters);
        EngineHost.Seconds(5);
        Assert.Equal(2, scene.Monsters.Length);
        Assert.Equal(2, game.currentTotal);

        BattleScene.Kill(scene.Monsters[0]);
        EngineHost.Frames(2);
        Assert.Equal(1, game.currentKills);
        // One kill out of maxTotal 3 fills the kill bar to 1/3, and this kill puts "3" gold on the
        // HUD.
        Assert.Equal(1f / 3, game.KillProgress.fillAmount, 3);
        Assert.Equal("3", game.goldCollected[0].text);
        Assert.Equal(game.itemloots.ToString(), game.lootsCollected[0].text);

        WinLevel();
        Assert.Equal(3, game.currentTotal);
        Assert.False(game.winPanel.activeSelf);
        // The win adds 9 gold (100 → 109, matching goldWin "9") and the level's gemReward of 4
        // gems; the win panel is still hidden at first and shows within 3 s.
        Assert.Equal(109, PlayerPrefs.GetInt("playerGold"));
        Assert.Equal(4, PlayerPrefs.GetInt("playerGem"));
        Assert.Equal(game.itemloots, PlayerPrefs.GetInt("playerLoot"));
        Assert.Equal("9", game.goldWin.text);
        EngineHost.Seconds(3);
        Assert.True(game.winPanel.activeSelf);
        Assert.False(PlayerPrefs.HasKey("UnderAttack"));
        // Five more seconds with currentTotal still at 3 shows that nothing spawns past maxTotal
        // after the win.
        EngineHost.Seconds(5);
        Assert.Equal(3, game.currentTotal);
    }

    [Fact]
    public void LossShowsTheLosePanel()
    {
        Begin();
        GameObject monster = scene.Monsters[0];
        // Killing the hero is expected to mark the monster's AI dead as well; the lose panel
        // appears between 2.9 and 3.1 s, and no further monster spawns.
        BattleScene.Kill(scene.Hero);
        EngineHost.Frame();
        Assert.True(scene.Hero.GetComponent<PlayerControls>().isDead);
        Assert.True(monster.GetComponent<AI>().isDead);
        EngineHost.Seconds(2.9f);
        Assert.False(scene.game.losePanel.activeSelf);
        EngineHost.Seconds(0.2f);
        Assert.True(scene.game.losePanel.activeSelf);
        EngineHost.Seconds(3);
        Assert.Equal(1, scene.game.currentTotal);
    }

    [Fact]
    public void BaseMapInvasionResults()
    {
        PlayerPrefs.SetInt("playerGold", 255);
        Begin(true);
        // On the base map UnderAttack is 1 during the fight, 2 after a loss and 3 after a win.
        Assert.Equal(1, PlayerPrefs.GetInt("UnderAttack"));
        BattleScene.Kill(scene.Hero);
        EngineHost.Frame();
        Assert.Equal(2, PlayerPrefs.GetInt("UnderAttack"));
        // The loss moves 25 gold out of playerGold into playerGoldPending: 255 − 25 = 230.
        Assert.Equal(25, PlayerPrefs.GetInt("playerGoldPending"));
        Assert.Equal(230, PlayerPrefs.GetInt("playerGold"));

        // Reset clears the first run's scene so the second run starts from a fresh one;
        // PlayerPrefs values carry over.
        EngineHost.Reset();
        Begin(true);
        WinLevel();
        Assert.Equal(3, PlayerPrefs.GetInt("UnderAttack"));
        // The level's gemReward of 4 goes to playerGemPending instead of being paid out straight
        // away.
        Assert.Equal(4, PlayerPrefs.GetInt("playerGemPending"));
    }

    [Fact]
    public void PlayerControlsMoveFireAimAndSuffer()
    {
        Begin();
        GameObject hero = scene.Hero;
        var controls = hero.GetComponent<PlayerControls>();
        var combat = hero.GetComponent<CharCombat>();
        GameObject monster = scene.Monsters[0];

        CrossPlatformInputManager.MoveStick(1, 0);
        EngineHost.Seconds(1);
        // A full stick to the right for one second moves the hero about 3 units along x and none
        // along z, in line with the MoveSpeed of 3 checked below.
        Assert.InRange(hero.transform.position.x, 2.9f, 3.1f);
        Assert.Equal(0f, hero.transform.position.z, 3);

        CrossPlatformInputManager.MoveStick(0, 0);
        CrossPlatformInputManager.SetButtonDown("Fire1");
        EngineHost.Frame();
        Assert.True(combat.Attack);
        // The monster is stunned so it stays 3 units behind on −z; after firing, the hero turns to
        // face it, a yaw of 180°.
        monster.transform.position = hero.transform.position + new Vector3(0, 0, -3);
        monster.GetComponent<AI>().stunned = true;
        EngineHost.Seconds(1.1f);
        Assert.Equal(180f, hero.transform.eulerAngles.y, 0);

        controls.stunned = true;
        CrossPlatformInputManager.MoveStick(1, 0);
        EngineHost.Frame();
        Assert.False(combat.Attack);
        Vector3 held = hero.transform.position;
        // While stunned the hero stays in place and does not attack for 0.9 s, but moves and
        // attacks again by 1.2 s, so the stun ends in between.
        EngineHost.Seconds(0.9f);
        Assert.Equal(held, hero.transform.position);
        EngineHost.Seconds(0.3f);
        Assert.True(hero.transform.position.x > held.x);
        Assert.True(combat.Attack);

        controls.slowed = true;
        EngineHost.Frame();
        // Slowing drops MoveSpeed from 3 to 2; after 3.5 s it is back to 3 and the slow particles
        // have stopped.
        Assert.Equal(2f, controls.MoveSpeed);
        EngineHost.Seconds(3.5f);
        Assert.Equal(3f, controls.MoveSpeed);
        Assert.False(hero.GetComponent<StatusParticle>().slow.isPlaying);
    }

    [Fact]
    public void ManualAimFollowsTheAimStick()
    {
        PlayerPrefs.SetInt("ManualAim", 1);
        Begin();
        CrossPlatformInputManager.SetButtonDown("Fire1");
        CrossPlatformInputManager.MoveStick(-1, 0, "AimHorizontal", "AimVertical");
        EngineHost.Seconds(0.5f);
        // With ManualAim set to 1, the aim stick pointing to −x turns the hero to a yaw of 270°.
        Assert.Equal(270f, scene.Hero.transform.eulerAngles.y, 0);
    }

    [Fact]
    public void VirtualButtonsHoldWhilePressed()
    {
        Begin();
        var fire = new GameObject("Fire").AddComponent<ButtonDown>();
        fire.Name = "Fire1";
        var move = new GameObject("Move").AddComponent<MoveButtonDown>();
        move.Name = "Move";
        var aim = new GameObject("Aim").AddComponent<AimButtonDown>();
        aim.Name = "Aim";
        EngineHost.Frame();
        fire.PointerDown();
        move.PointerDown();
        scene.Monsters[0].GetComponent<AI>().stunned = true;
        scene.Monsters[0].transform.position = new Vector3(5, 0, 0);
        aim.PointerDown();
        // Four frames with all three buttons held; the stunned monster at (5,0,0) lies on +x, so
        // the hero aims to a yaw of 90°.
        EngineHost.Frames(4);
        Assert.True(CrossPlatformInputManager.GetButton("Fire1") && CrossPlatformInputManager.GetButton("Move") && CrossPlatformInputManager.GetButton("Aim"));
        Assert.True(scene.Hero.GetComponent<CharCombat>().Attack);
        Assert.Equal(90f, scene.Hero.transform.eulerAngles.y, 0);
        fire.PointerUp();
        move.PointerUp();
        aim.PointerUp();
        EngineHost.Frame();
        // Releasing the pointers clears all three virtual buttons within one frame.
        Assert.False(CrossPlatformInputManager.GetButton("Fire1") || CrossPlatformInputManager.GetButton("Move") || CrossPlatformInputManager.GetButton("Aim"));
    }

    [Fact]
    public void MonsterChasesAttacksWandersAndReturns()
    {
        scene = new BattleScene();
        // Set before the first frame so the speed is already in the stats when the monster spawns.
        scene.monster.MoveSpeed = 3;
        EngineHost.Frame();
        GameObject monster = scene.Monsters[0];
        var combat = monster.GetComponent<CharCombat>();
        float start = monster.transform.position.magnitude;
        EngineHost.Seconds(0.5f);
        Assert.True(monster.transform.position.magnitude < start - 1);
        EngineHost.Seconds(2);
        // After the chase the monster settles 1.5–2.5 units from the hero, which is at the origin,
        // and attacks.
        Assert.InRange(monster.transform.position.magnitude, 1.5f, 2.5f);
        Assert.True(combat.Attack);

        bool wandered = false, returned = false;
        // Up to 700 frames: a frame counts as wandering when the monster is not attacking and is
        // more than 3 units out, and the test passes once it attacks again after having wandered.
        for (int n = 0; n < 700 && !returned; n++)
        {
            EngineHost.Frame();
            wandered |= !combat.Attack && monster.transform.position.magnitude > 3;
            returned = wandered && combat.Attack;
        }
        Assert.True(returned);
    }

    [Fact]
    public void ChargingMonsterDashesAndStunsThePlayer()
    {
        scene = new BattleScene();
        scene.monster.charging = true;
        scene.monster.chargeInterval = 0.5f;
        scene.monster.chargeDamage = 40;
        // A stop distance of 0.1 lets the monster keep closing in, so the charge reaches the hero.
        scene.monster.stopChasingDistance = 0.1f;
        EngineHost.Frame();
        GameObject monster = scene.Monsters[0];
        EngineHost.Seconds(0.6f);
        Vector3 windUp = monster.transform.position;
        // The monster holds still for 1.8 s after 0.6 s, then moves more than 1.5 units within 0.3
        // s: the wind-up and then the dash.
        EngineHost.Seconds(1.8f);
        Assert.Equal(windUp, monster.transform.position);
        EngineHost.Seconds(0.3f);
        Assert.True((monster.transform.position - windUp).magnitude > 1.5f);

        monster.SendMessage("OnCollisionEnter", new Collision(scene.Hero.GetComponent<Collider>()));
        Assert.True(scene.Hero.GetComponent<PlayerControls>().stunned);
        EngineHost.Frame();
        // The 40 charge damage shows as 96% on the HUD, and the hero's stun particles play.
        Assert.Equal("96%", scene.game.healthPercentage.text);
        Assert.True(scene.Hero.GetComponent<StatusParticle>().stun.isPlaying);
    }

    [Fact]
    public void BlockedChargeEndsAfterItsDash()
    {
        scene = new BattleScene();
        scene.monster.charging = true;
        scene.monster.chargeInterval = 0.5f;
        EngineHost.Frame();
        GameObject monster = scene.Monsters[0];
        EngineHost.Seconds(0.6f);
        Vector3 blocked = monster.transform.position;
        // Pinning the monster in place for 150 frames keeps the dash from going anywhere; the hit
        // afterwards must no longer stun, so the charge has ended.
        for (int n = 0; n < 150; n++) { monster.transform.position = blocked; EngineHost.Frame(); }
        monster.SendMessage("OnCollisionEnter", new Collision(scene.Hero.GetComponent<Collider>()));
        Assert.False(scene.Hero.GetComponent<PlayerControls>().stunned);
    }

    [Fact]
    public void MonsterStunSlowRespawnAndDeath()
    {
        Begin();
        GameObject monster = scene.Monsters[0];
        var ai = monster.GetComponent<AI>();
        ai.stunned = true;
        Vector3 stunnedAt = monster.transform.position;
        EngineHost.Seconds(2.9f);
        // The stun holds the monster still for 2.9 s and lets it go by 3.1 s; the slow below
        // likewise ends between 4.9 and 5.1 s.
        Assert.Equal(stunnedAt, monster.transform.position);
        EngineHost.Seconds(0.2f);
        Assert.NotEqual(stunnedAt, monster.transform.position);

        ai.slowed = true;
        EngineHost.Seconds(4.9f);
        Assert.True(ai.slowed);
        EngineHost.Seconds(0.2f);
        Assert.False(ai.slowed);

        monster.transform.position = new Vector3(20, 0, 0);
        // Placed 20 units out, the monster is back under x = 5 within 1.1 s.
        EngineHost.Seconds(1.1f);
        Assert.True(monster.transform.position.x < 5);
        monster.transform.position = new Vector3(1, 0, -1);
        monster.SendMessage("OnTriggerStay", new GameObject("Wall") { tag = "Level" }.AddComponent<Collider>());
        // Touching an object tagged Level moves the monster from z = −1 to z = 4.
        Assert.Equal(4f, monster.transform.position.z);

        BattleScene.Kill(monster);
        EngineHost.Frames(2);
        // Two frames after death the monster's tag is Untagged, which takes it out of
        // BattleScene.Monsters.
        Assert.Equal("Untagged", monster.tag);
    }

    [Fact]
    public void InvadersWalkTheWaypoints()
    {
        Begin(true);
        GameObject monster = scene.Monsters[0];
        var visited = new List<int>();
        // The 1600-frame cap ends the walk even if a waypoint is never reached; a waypoint counts
        // as reached within 0.6 units and is recorded only the first time, so the list shows the
        // visiting order.
        for (int n = 0; n < 1600 && visited.Count < 3; n++)
        {
            EngineHost.Frame();
            int near = System.Array.FindIndex(scene.waypoints.waypoints, w => (w.position - monster.transform.position).magnitude < 0.6f);
            if (near >= 0 && !visited.Contains(near)) visited.Add(near);
        }
        Assert.Equal(new[] { 0, 1, 2 }, visited);
        EngineHost.Seconds(1);
        // One second later the monster is still at the last waypoint.
        Assert.True((scene.waypoints.waypoints[2].position - monster.transform.position).magnitude < 0.6f);
    }

    [Fact]
    public void CharacterTableFromGearAndLevel()
    {
        item necklace = Item("Necklace", 1, 1);
        necklace.def2 = 6;
        necklace.dropChance = 100;
        Inventory.saveToInventory(new List<item> { necklace });
        var second = new StatsAndAttributes();
        LevelProperties.levelSetting = new LevelSetting { enemyList = new List<StatsAndAttributes> { new StatsAndAttributes(), second } };
        List<StatsAndAttributes> table = new GameObject("Stats").AddComponent<CharacterStats>().GenerateCharacterStats();
        // The necklace's def2 of 6 ends up in slot 2 of the hero's ElementalArmor, and its
        // dropChance of 100 becomes 4.5 in the table.
        Assert.Equal(new[] { 0f, 0f, 6f, 0f }, table[0].ElementalArmor);
        Assert.Equal(4.5f, table[0].dropChance);
        // Three rows: the hero plus the level's two enemies, and the third row is the very object
        // given in enemyList, not a copy.
        Assert.Equal(3, table.Count);
        Assert.Same(second, table[2]);
    }

    [Fact]
    public void WornOutItemsAreAllRemoved()
    {
        Inventory.saveToInventory(new List<item> { Item("A", 0, 1, 1), Item("B", 1, 1, 1), Item("C", 2, 0, 1), Item("D", 3, 1, 2) });
        Begin();
        // Only C and D remain, each with durability 1, and ItemBroke counts the two items removed.
        Assert.Equal(new[] { "C", "D" }, Inventory.loadFromInventory().Select(i => i.name));
        Assert.Equal(new[] { 1, 1 }, Inventory.loadFromInventory().Select(i => i.durability));
        Assert.Equal(2, PlayerPrefs.GetInt("ItemBroke"));
    }
}
