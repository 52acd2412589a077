/*
 * Tests that drive heroes and enemies through whole game frames and check their states, HP,
 * energy, attack picks and packets. Each test builds a new scene with StageStart, adds a player
 * whose character has a punch and a special, and spawns heroes from a pooled template. The tests
 * then set controller inputs and tick the scene frame by frame. Results are read through the Hero
 * and Foe subclasses, which expose the state machine's current state. The game and its engine keep
 * shared state in singletons (attack list, characters, settings, cheats, custom settings), so any
 * test that changes a global setting clears it again in a finally block.
 */
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Menu;
using Paris.Engine.Damage;
using Paris.Engine.Data;
using Paris.Engine.GameObject;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Player;
using Paris.Engine.Scene;
using Paris.Game;
using Paris.Game.Actor;
using Paris.Game.Attacks;
using Paris.Game.Controller;
using Paris.Game.Data;
using Paris.Game.System;
using Xunit;

namespace Paris.Tests
{
    /// <summary>
    /// Each test starts from NewScene and NewPlayer, so attacks and characters added by one test
    /// are rebuilt by the next rather than reused.
    /// </summary>
    public class CharacterTests
    {
        private const float Dt = 1f / 60f;

        /// <summary>
        /// Gives the tests read access to the protected state machine of a player, cast to its
        /// PlayerState values.
        /// </summary>
        private class Hero : Player
        {
            public PlayerState State => (PlayerState)_fsm.CurrentState;
        }

        /// <summary>
        /// The enemy's state is a plain int, so the tests compare it with numbers (11, 13 and 15,
        /// named where they are asserted).
        /// </summary>
        private class Foe : Enemy
        {
            public int State => _fsm.CurrentState;
        }

        private static Scene2d NewScene() => StageStart.NewScene();

        /// <summary>Spawns the object through a pool, as the engine spawns its templates.</summary>
        private static T Spawn<T>(T gameObject, Vector3 position) where T : GameObject2d
        {
            // Pools the object under a path and spawns it from there, so it is set up by the same
            // spawn route as a scene template.
            string path = StageStart.Pool(gameObject);
            var spawned = (T)GameObjectPoolManager.Singleton.SpawnObject(path, position);
            // The pool is dropped once the object is out, so a later Spawn of another object
            // cannot be handed this one again.
            GameObjectPoolManager.Singleton.Pools.Remove(path);
            return spawned;
        }

        /// <summary>The stage start spawns the player's heroes from the character's template, whose pool holds count heroes.</summary>
        private static List<Hero> StartStage(GamePlayerInfo player, Vector3 position, int count = 2)
        {
            // The template's pool holds exactly count heroes; with count 1 the stage start has no
            // object left for the partner.
            var heroes = new Hero[count];
            for (int i = 0; i < count; i++)
                heroes[i] = new Hero();
            return StageStart.Run(player, position, "Test/Hero", heroes);
        }

        private static PlayerAttackStats AddAttack(string name, float damage)
        {
            // Damage and DamagePlayer get the same value, so the blow does the given damage
            // whether it lands on an enemy or on a hero.
            var attack = new PlayerAttackStats { Name = name, Damage = damage, DamagePlayer = damage };
            // Added to the shared attack list, which is where the attack's ID is looked up later
            // (AttackID.GetAttack).
            AttackList.Singleton.Items.Add(attack);
            return attack;
        }

        /// <summary>A body's box, in the frames of the animation content the tests give.</summary>
        private static readonly Rectangle Body = new Rectangle(-10, -40, 20, 40);

        /// <summary>The character's punch with its animation content on the hero: a start, a loop whose frame holds the attack box, a recovery.</summary>
        private static void AddPunch(Hero hero)
        {
            // The punch is the first attack of the first character, added by NewPlayer, so
            // NewPlayer must run before this.
            var punch = (PlayerAttackStats)CharacterManager.Singleton.Characters[0].Attack[0].AttackID.GetAttack();
            (punch.AnimNormal.AnimStart, punch.AnimNormal.AnimLoop, punch.AnimNormal.LoopDuration, punch.AnimNormal.AnimRecovery) = (new AnimationID("PunchStart"), new AnimationID("PunchHit"), 0.1f, new AnimationID("PunchEnd"));
            // The start and recovery frames carry no attack box, so only the PunchHit loop can
            // land a blow.
            StageStart.AddAnimation(hero, "PunchStart", null, Body, 0.05f, false);
            // The attack box starts at the hero's x and reaches 30 forward, 40 to 20 above the
            // feet: an enemy 20 in front is inside it.
            StageStart.AddAnimation(hero, "PunchHit", new Rectangle(0, -40, 30, 20), Body);
            StageStart.AddAnimation(hero, "PunchEnd", null, Body, 0.3f, false);
        }

        /// <summary>Spawns the enemy, its idle and walk frames holding its body's box (content).</summary>
        private static T SpawnEnemy<T>(T enemy, Vector3 position) where T : Enemy
        {
            Spawn(enemy, position);
            // Without a body box in its idle and walk frames the enemy has nothing for a blow to
            // land on.
            foreach (string name in new[] { "Idle", "Walk" })
                StageStart.AddAnimation(enemy, name, null, Body);
            return enemy;
        }

        /// <summary>The local host (or the given player) with two heroes of one character that has a one-hit combo.</summary>
        private static GamePlayerInfo NewPlayer(GamePlayerInfo player = null)
        {
            var character = new CharacterInfo { InternalName = "TestHero", ActorTemplate = "Test/Hero" };
            // The first attack of the combo is a 10-damage punch, so an enemy with MaxHP 50 drops
            // to 40 from one hit.
            character.Attack.Add(new CharacterAttackInfo { AttackID = new AttackID(AddAttack("Punch", 10).ID) });
            // The special costs 100 energy, a whole bar, so after one special the hero has 0 and a
            // second is refused.
            AddAttack("PlayerSpecialAttack", 30).EnergyCost = 100;
            CharacterManager.Singleton.Characters.Add(character);
            // The given player keeps its own object; only its heroes are moved onto character 0.
            player ??= StageStart.Host;
            foreach (GamePlayerHeroInfo hero in player.Heroes)
                hero.CharacterIndex = 0;
            return player;
        }

        /// <summary>The program's frames: the stage's scene ticks, then the players' controllers end the frame.</summary>
        private static void Frame(Scene2d scene, GamePlayerInfo player, int count = 1) => StageStart.Tick(scene, count);

        [Fact]
        public void APlayerGivenInputWalksJumpsAndChainsALandedPunchIntoTheKick()
        {
            Scene2d scene = NewScene();
            GamePlayerInfo player = NewPlayer();
            // The character's combo: the punch, then the kick.
            CharacterManager.Singleton.Characters[0].Attack.Add(new CharacterAttackInfo { AttackID = new AttackID(AddAttack("Kick", 10).ID) });
            Hero hero = StartStage(player, new Vector3(100, 100, 0))[0];
            AddPunch(hero);
            var controller = (GamePlayerController)player.Controller;

            // One frame lets the heroes settle into Idle before any input is given.
            Frame(scene, player);
            Assert.Equal(Player.PlayerState.Idle, hero.State);

            // Holding right for ten frames moves the hero past x 100 and puts it in Walk.
            controller.SetDirection(controller.MovementDigital, new Vector2(1, 0));
            Frame(scene, player, 10);
            Assert.Equal(Player.PlayerState.Walk, hero.State);
            Assert.True(hero.Position.X > 100);

            controller.SetDirection(controller.MovementDigital, Vector2.Zero);
            // Jump is held for one frame and released, so the press is seen once; one more frame
            // later the hero is off the ground (Z above 0).
            controller.SetHeld(controller.JumpAction, true);
            Frame(scene, player);
            controller.SetHeld(controller.JumpAction, false);
            Frame(scene, player);
            Assert.Equal(Player.PlayerState.Jump, hero.State);
            Assert.True(hero.Position.Z > 0);
            // Up to 120 frames for the jump to land; the loop stops early once the hero is back in
            // Idle.
            for (int i = 0; i < 120 && hero.State != Player.PlayerState.Idle; i++)
                Frame(scene, player);
            Assert.Equal(Player.PlayerState.Idle, hero.State);

            // The punch lands on the enemy in front through the scene's hit pass; pressed again as it winds down, it chains into the kick.
            Enemy enemy = SpawnEnemy(new Enemy { MaxHP = 50 }, hero.Position + new Vector3(20, 0, 0));
            // Attack is held on even frames and released on odd ones, so each even frame is a
            // fresh press; up to 30 frames are given for the punch to land and chain into the
            // kick.
            for (int i = 0; i < 30 && hero.CurrentAttack?.Name != "Kick"; i++)
            {
                controller.SetHeld(controller.AttackAction, i % 2 == 0);
                Frame(scene, player);
            }
            // Only the punch has landed when the kick starts: 50 less 10 is 40.
            Assert.Equal(40, enemy.HP);
            Assert.Equal("Kick", hero.CurrentAttack?.Name);
        }

        /// <summary>
        /// The punch (5 deep each way) lands on an enemy off the hero's depth line where it meets the enemy's
        /// vulnerability depth (the game's default, 10 each way): 13 off, and misses one 17 off.
        /// </summary>
        [Fact]
        public void APunchLandsOnAnEnemyOffTheHerosDepthLineWithinTheDepthRangesAndMissesBeyondThem()
        {
            Scene2d scene = NewScene();
            GamePlayerInfo player = NewPlayer();
            // Sets the punch's depth range to 5 each way; with the hero at depth 100 that is 95 to
            // 105, which meets the near enemy's 103 to 123 but not the far one's 107 to 127.
            CharacterManager.Singleton.Characters[0].Attack[0].AttackID.GetAttack().Depth = new Paris.Engine.Types.Range(-5, 5);
            Hero hero = StartStage(player, new Vector3(100, 100, 0))[0];
            AddPunch(hero);
            Enemy near = SpawnEnemy(new Enemy { MaxHP = 50 }, new Vector3(120, 113, 0));
            Enemy far = SpawnEnemy(new Enemy { MaxHP = 50 }, new Vector3(120, 117, 0));
            var controller = (GamePlayerController)player.Controller;

            // One press then ten frames: long enough for one punch to run through its loop frame.
            controller.SetHeld(controller.AttackAction, true);
            Frame(scene, player);
            controller.SetHeld(controller.AttackAction, false);
            Frame(scene, player, 10);

            // Both HPs are checked in one tuple, so a failure shows both.
            Assert.Equal((40, 50), (near.HP, far.HP));
        }

        [Fact]
        public void AHeroSwapBringsInThePartnerAndIsRefusedOnceThePartnerIsKnockedOut()
        {
            Scene2d scene = NewScene();
            // Swapping costs 30 energy; the hero starts with a full bar, so one swap leaves 70.
            GameSettings.Singleton.HeroSwapEnergyCost = 30;
            GamePlayerInfo player = NewPlayer();
            List<Hero> heroes = StartStage(player, new Vector3(100, 100, 0));
            Hero hero = heroes[0], partner = heroes[1];
            foreach (Hero each in heroes)
                StageStart.AddAnimation(each, "Idle", null, Body);
            var controller = (GamePlayerController)player.Controller;
            Frame(scene, player, 2);

            // Holds the swap for two frames, then releases it for two, so press and release are
            // each seen by the controller.
            void PressAndReleaseSwap()
            {
                controller.SetHeld(controller.TeamSwapAction, true);
                Frame(scene, player, 2);
                controller.SetHeld(controller.TeamSwapAction, false);
                Frame(scene, player, 2);
            }

            PressAndReleaseSwap();
            // Index 1 is the partner; the hero that left is Inactive and has paid the 30.
            Assert.Equal(1, player.CurrentHeroIndex);
            Assert.Equal(70, hero.Energy);
            Assert.True(partner.Active);
            Assert.Equal(Player.PlayerState.Inactive, hero.State);

            // A blow knocks the partner out, and the hero takes its place again.
            StageStart.Blow(AddAttack("Blow", 100), partner.Position);
            // Up to 60 frames for the knocked-out partner to be replaced; the loop ends once the
            // current hero is index 0 again.
            for (int i = 0; i < 60 && player.CurrentHeroIndex == 1; i++)
                Frame(scene, player);
            Assert.Equal(0, player.Heroes[1].HP);
            Assert.True(hero.Active);
            Assert.False(partner.Active);

            // With the partner out the swap is refused: index stays 0 and the hero keeps its 70
            // energy, nothing paid.
            PressAndReleaseSwap();
            Assert.Equal(0, player.CurrentHeroIndex);
            Assert.Equal(70, hero.Energy);
            Assert.True(hero.Active);
        }

        [Fact]
        public void TheSpecialSpendsTheHerosEnergyAndWithoutItTheSpecialAndTheSwapAreRefused()
        {
            Scene2d scene = NewScene();
            GameSettings.Singleton.HeroSwapEnergyCost = 30;
            GamePlayerInfo player = NewPlayer();
            Hero hero = StartStage(player, new Vector3(100, 100, 0))[0];
            var controller = (GamePlayerController)player.Controller;
            Frame(scene, player, 2);

            // Holds the action for one frame and releases it for one.
            void Press(int action)
            {
                controller.SetHeld(action, true);
                Frame(scene, player);
                controller.SetHeld(action, false);
                Frame(scene, player);
            }

            // The special takes the whole bar of 100 energy, leaving 0.
            Press(controller.SpecialAttackAction);
            Assert.Equal(Player.PlayerState.SpecialAttack, hero.State);
            Assert.Equal(0, hero.Energy);
            // Up to 120 frames for the special to play out back to Idle.
            for (int i = 0; i < 120 && hero.State != Player.PlayerState.Idle; i++)
                Frame(scene, player);

            // At 0 energy the special (100) and the swap (30) are both refused: the hero stays
            // Idle, in play, at index 0.
            Press(controller.SpecialAttackAction);
            Assert.Equal(Player.PlayerState.Idle, hero.State);
            Press(controller.TeamSwapAction);
            Assert.Equal(0, player.CurrentHeroIndex);
            Assert.True(hero.Active);
        }

        [Fact]
        public void TeamHelpCallsInThePartnerForItsActionAtTheHelpedHerosEnergyCost()
        {
            Scene2d scene = NewScene();
            GamePlayerInfo player = NewPlayer();
            // The character's team help runs the partner's attack state and costs 40 energy.
            CharacterManager.Singleton.Characters[0].TeamHelpAttackAction = new SwapActionSettings { State = Player.PlayerState.Attack, EnergyCost = 40 };
            List<Hero> heroes = StartStage(player, Vector3.Zero);
            Hero hero = heroes[0], partner = heroes[1];
            var controller = (GamePlayerController)player.Controller;
            Frame(scene, player, 2);

            // Swap is held first, then attack is pressed while swap is still held; this pair calls
            // the partner in for help instead of swapping.
            controller.SetHeld(controller.TeamSwapAction, true);
            Frame(scene, player);
            controller.SetHeld(controller.AttackAction, true);
            Frame(scene, player, 2);
            Assert.True(partner.Active); // called in for its attack...
            // The 40 comes from the hero in play (100 to 60), and the current hero index stays 0:
            // help does not swap.
            Assert.Equal(60, hero.Energy);
            Assert.Equal(0, player.CurrentHeroIndex);
            Frame(scene, player, 3);
            Assert.Equal(Player.PlayerState.Inactive, partner.State); // ...and gone once it is done
            Assert.True(hero.Active);
        }

        [Fact]
        public void AnAssistOfACharacterWithNoSwapActionsBringsThePartnerInStanding()
        {
            Scene2d scene = NewScene();
            // The character has no TeamHelpAttackAction, unlike the team help test.
            GamePlayerInfo player = NewPlayer(); // its character sets no swap action
            List<Hero> heroes = StartStage(player, Vector3.Zero);
            var controller = (GamePlayerController)player.Controller;
            Frame(scene, player, 2);
            // A plain hold and release of swap first puts the partner in play, so the later help
            // call brings in hero 0.
            controller.SetHeld(controller.TeamSwapAction, true);
            Frame(scene, player, 2);
            controller.SetHeld(controller.TeamSwapAction, false);
            Frame(scene, player, 2);
            Assert.Equal(1, player.CurrentHeroIndex); // the partner is in play

            controller.SetHeld(controller.TeamSwapAction, true);
            Frame(scene, player);
            controller.SetHeld(controller.AttackAction, true);
            // Up to five frames for hero 0 to be called in.
            for (int i = 0; i < 5 && !heroes[0].Active; i++)
                Frame(scene, player);
            Assert.Equal(Player.PlayerState.Idle, heroes[0].State); // called in with no action: standing...
            Frame(scene, player);
            Assert.Equal(Player.PlayerState.Inactive, heroes[0].State); // ...and gone, the partner still in play
            Assert.Equal(1, player.CurrentHeroIndex);
        }

        [Fact]
        public void HPLostToABlowRefillsInCombatUnlessNoRefillAndVampireDrainsToOneHP()
        {
            Scene2d scene = NewScene();
            GameSettings s = GameSettings.Singleton;
            // A refill tick every 0.5 seconds at each difficulty, and in combat for 100 seconds
            // once it starts, so combat does not run out during the test.
            s.HPRefillTickTime = new DifficultyFloat(0.5f, 0.5f, 0.5f);
            s.InCombatTimer = 100f;
            // In Vampire mode 5 HP is lost every 0.5 seconds.
            s.VampireHPLoss = 5;
            s.VampireHPLossTickTime = 0.5f;
            GamePlayerInfo player = NewPlayer();
            Hero hero = StartStage(player, Vector3.Zero)[0];
            AddPunch(hero);
            StageStart.AddAnimation(hero, "Idle", null, Body);
            GamePlayerHeroInfo info = player.Heroes[0];
            Frame(scene, player, 2);
            // The HP is set to 90 before the blow, so 90 is the ceiling the refill can bring it
            // back to.
            info.HP = 90;
            StageStart.Blow(AddAttack("Blow", 3), hero.Position); // the 3 HP lost can come back, up to 90
            // Seventy frames with no combat: the 3 lost HP stay lost.
            Frame(scene, player, 70);
            Assert.Equal(87, info.HP); // out of combat: no refill

            // The hero's punch lands on an enemy: the hero is in combat.
            SpawnEnemy(new Enemy { MaxHP = 50 }, new Vector3(20, 0, 0));
            var controller = (GamePlayerController)player.Controller;
            controller.SetHeld(controller.AttackAction, true);
            Frame(scene, player);
            controller.SetHeld(controller.AttackAction, false);
            // One frame pressed and 39 more: the asserted HP shows one point back, 87 to 88.
            Frame(scene, player, 39);
            Assert.Equal(88, info.HP);

            try
            {
                // NoRefill is a custom game setting in a shared singleton; the finally block
                // clears it so later tests do not inherit it.
                CustomGameConfig.Singleton.ActiveSettings.Add((int)CustomGameSetting.NoRefill);
                Frame(scene, player, 120);
                Assert.Equal(88, info.HP);
                // With the setting cleared, 120 frames are enough to refill the last 2 points up
                // to 90 and no further.
                CustomGameConfig.Singleton.ActiveSettings.Clear();
                Frame(scene, player, 120);
                Assert.Equal(90, info.HP);

                CustomGameConfig.Singleton.ActiveSettings.Add((int)CustomGameSetting.Vampire);
                // From 7: one loss of 5 leaves 2 within 35 frames, then the drain stops at 1
                // rather than going to 0.
                info.HP = 7;
                Frame(scene, player, 35);
                Assert.Equal(2, info.HP);
                Frame(scene, player, 120);
                Assert.Equal(1, info.HP);
            }
            finally
            {
                CustomGameConfig.Singleton.ActiveSettings.Clear();
            }
        }

        /// <summary>A hazard's blow of that damage and reaction lands on the hero in play (its idle frame holds its body).</summary>
        private static Hero HitHero(Scene2d scene, GamePlayerInfo player, float damage, DamageReaction reaction = DamageReaction.None)
        {
            // The heroes start at (100, 100), so the blow aimed at the first hero's position lands
            // on it.
            List<Hero> heroes = StartStage(player, new Vector3(100, 100, 0));
            foreach (Hero each in heroes)
                StageStart.AddAnimation(each, "Idle", null, Body);
            Frame(scene, player, 2);
            PlayerAttackStats blow = AddAttack("Blow", damage);
            blow.Reaction = reaction;
            // The blow lands on the frame after this one.
            StageStart.Blow(blow, heroes[0].Position);
            Frame(scene, player);
            return heroes[0];
        }

        [Theory]
        [InlineData(DamageReaction.None, Player.PlayerState.Hurt)]
        [InlineData(DamageReaction.Knockdown, Player.PlayerState.KnockdownFall)]
        public void ANormalBlowHurtsTheHeroAndAKnockdownBlowKnocksItDown(DamageReaction reaction, Player.PlayerState state)
        {
            Scene2d scene = NewScene();
            GamePlayerInfo player = NewPlayer();
            // 9 damage from a full 100 leaves 91, whichever reaction the blow has.
            Hero hero = HitHero(scene, player, 9, reaction);
            Assert.Equal(91, hero.HP);
            Assert.Equal(state, hero.State);
        }

        [Fact]
        public void ABenchedHeroHurtByABlowGetsItsHPBackOverTime()
        {
            Scene2d scene = NewScene();
            // A refill tick every 0.1 seconds.
            GameSettings.Singleton.HPRefillTickTime = new DifficultyFloat(0.1f, 0.1f, 0.1f);
            GamePlayerInfo player = NewPlayer();
            HitHero(scene, player, 20);
            Assert.Equal(80, player.Heroes[0].HP);
            var controller = (GamePlayerController)player.Controller;
            // Swapping benches the hurt hero; its HP keeps coming back while the partner is in
            // play.
            controller.SetHeld(controller.TeamSwapAction, true);
            Frame(scene, player, 2);
            controller.SetHeld(controller.TeamSwapAction, false);
            Frame(scene, player, 2);
            Assert.Equal(1, player.CurrentHeroIndex);
            Frame(scene, player, 60);
            // After 60 frames the hero is part way back (a range is checked, not an exact count),
            // and after 120 more it is full at 100.
            Assert.InRange(player.Heroes[0].HP, 85, 95);
            Frame(scene, player, 120);
            Assert.Equal(100, player.Heroes[0].HP);
        }

        [Fact]
        public void AnEnemyTargetsTheClosestHeroTakesARingSlotAndIsKnockedOut()
        {
            Scene2d scene = NewScene();
            GamePlayerInfo player = NewPlayer();
            Hero hero = StartStage(player, new Vector3(100, 100, 0))[0];
            // The enemy starts 100 to the right of the only hero that can be targeted.
            Foe enemy = SpawnEnemy(new Foe { MaxHP = 20 }, new Vector3(200, 100, 0));
            // Thirty frames for the enemy to choose its target and take a slot in the combat ring.
            Frame(scene, player, 30);
            Assert.Same(hero, enemy.Target);
            Assert.NotNull(enemy.CombatRingSlot);

            try
            {
                // With cheat 31 on, the enemy lets go of both target and ring slot; finally sets
                // it back to 0 so it does not stay on for other tests.
                CheatManager.Singleton.Activate(31);
                Frame(scene, player, 30);
                Assert.Null(enemy.Target);
                Assert.Null(enemy.CombatRingSlot);
            }
            finally
            {
                CheatManager.Singleton.Activate(31, 0);
            }

            void Hit(float damage)
            {
                StageStart.Blow(AddAttack("Hit" + damage, damage), enemy.Position);
                Frame(scene, player);
            }

            // Armored, the 1 damage still comes off (20 to 19) but the enemy shows no hurt state.
            enemy.HasArmor = true;
            Hit(1);
            Assert.Equal(19, enemy.HP);
            Assert.NotEqual(11, enemy.State); // armored: no hurt reaction
            enemy.HasArmor = false;
            // Without armor, 4 damage (19 to 15) puts it in Hurt; 25 more then knocks it down.
            Hit(4);
            Assert.Equal(11, enemy.State); // Hurt
            Hit(25);
            Assert.Equal(13, enemy.State); // KnockdownFall
            // Up to 120 frames for the fall to land and the enemy to reach KO (15).
            for (int i = 0; i < 120 && enemy.State == 13; i++)
                Frame(scene, player);
            Assert.Equal(15, enemy.State); // KO once landed
            // Up to 120 frames for the knocked-out enemy to leave the scene.
            for (int i = 0; i < 120 && enemy.Scene != null; i++)
                Frame(scene, player);
            Assert.Null(enemy.Scene);
        }

        [Fact]
        public void CheatsReachTheHeroInTheActiveSceneAndActOnItAndTheNearestEnemy()
        {
            NewScene();
            GamePlayerInfo player = NewPlayer();
            // Assert.Single checks that only one hero came out of the one-object pool.
            Hero hero = Assert.Single(StartStage(player, new Vector3(100, 100, 0), 1)); // no second object: the partner's spawn gives nothing
            // The near enemy is 50 from the hero and the far one 200, so KillEnemy acts on the
            // near one only.
            Enemy near = Spawn(new Enemy { MaxHP = 20 }, new Vector3(150, 100, 0));
            Enemy far = Spawn(new Enemy { MaxHP = 20 }, new Vector3(300, 100, 0));
            try
            {
                // Cheats act at once, with no frame: a loss of 1 takes the hero from 100 to 99.
                CheatManager.Singleton.Activate(AppSettings.CheatIDs.PlayerLoseHP);
                Assert.Equal(99, hero.HP);
                CheatManager.Singleton.Activate(AppSettings.CheatIDs.RemoveAllEnergy);
                Assert.Equal(0, hero.Energy);
                CheatManager.Singleton.Activate(AppSettings.CheatIDs.AddFullEnergy);
                Assert.Equal(100, hero.Energy);
                CheatManager.Singleton.Activate(AppSettings.CheatIDs.MinHPPlayer);
                Assert.Equal(1, hero.MinHP);
                // With the min-HP cheat giving MinHP 1, the kill stops at 1 HP and the hero is not
                // dead.
                CheatManager.Singleton.Activate(AppSettings.CheatIDs.KillPlayer);
                Assert.Equal(1, hero.HP); // the min-HP rule keeps the hero standing
                Assert.False(hero.IsDead);
                CheatManager.Singleton.Activate(AppSettings.CheatIDs.MinHPPlayer, 0);
                Assert.Equal(0, hero.MinHP);
                CheatManager.Singleton.Activate(AppSettings.CheatIDs.KillEnemy);
                Assert.True(near.IsDead);
                Assert.False(far.IsDead);

                // A different active scene, the hero's own no longer active: the next HP loss does
                // not reach it and HP stays at 1.
                Scene2d.Active = new Scene2d(); // a hero out of the active scene ignores cheats
                CheatManager.Singleton.Activate(AppSettings.CheatIDs.PlayerLoseHP);
                Assert.Equal(1, hero.HP);
            }
            finally
            {
                // The active scene is unset and every cheat turned on here is set back to 0, so
                // the shared cheat state does not reach later tests.
                Scene2d.Active = null;
                foreach (int id in new[] { 3, 15, 14, 9, 2 })
                    CheatManager.Singleton.Activate(id, 0);
            }
        }

        [Fact]
        public void AnEnemyPicksItsAttackByTheCumulativeWeightsOfTheValidOnes()
        {
            NewScene();
            // The weights are 30, 0 and 70; no attack needs a combat slot, so slot rules do not
            // drop any of them.
            var a = new EnemyAttackSettings { Chance = 30, RequireCombatSlot = false };
            var zero = new EnemyAttackSettings { Chance = 0, RequireCombatSlot = false };
            var c = new EnemyAttackSettings { Chance = 70, RequireCombatSlot = false, ChanceGrudgeReaction = 5 };
            var enemy = new Enemy { MaxHP = 20 };
            enemy.MeleeAttacks.AddRange(new[] { a, zero, c });
            Spawn(enemy, Vector3.Zero);

            var choices = new List<Enemy.EnemyAttackChoice>();
            // A weight of 0 drops that attack: two choices remain, with a total of 30 + 70 = 100.
            enemy.RecomputeAttackChoices(EnemyAttackSettings.AttackRangeCategory.Melee, EnemyAttackSettings.AttackReaction.None, false, choices, out int total);
            Assert.Equal(100, total);
            Assert.Equal(2, choices.Count);
            // The picks run on cumulative weights: rolls 0 to 30 give the first attack and 31
            // upward the second; a roll of 500, past the total, still gives the last.
            Assert.Same(a, enemy.GetAttackByChance(choices, 0));
            Assert.Same(a, enemy.GetAttackByChance(choices, 30));
            Assert.Same(c, enemy.GetAttackByChance(choices, 31));
            Assert.Same(c, enemy.GetAttackByChance(choices, 500));

            // For a grudge reaction only the attack with a grudge weight counts: one choice, total
            // 5.
            enemy.RecomputeAttackChoices(EnemyAttackSettings.AttackRangeCategory.Melee, EnemyAttackSettings.AttackReaction.Grudge, false, choices, out total);
            Assert.Equal(5, total);
            Assert.Same(c, Assert.Single(choices).Attack);
            // None of the attacks is ranged, so the ranged pick has no choices.
            enemy.RecomputeAttackChoices(EnemyAttackSettings.AttackRangeCategory.Ranged, EnemyAttackSettings.AttackReaction.None, false, choices, out total);
            Assert.Empty(choices);
        }

        /// <summary>Writes the object's packet and reads it into its copy; the copy reads the whole packet.</summary>
        private static void RoundTrip(GameObject2d from, GameObject2d to, bool forGameSync)
        {
            // One stream is written and then read from the start, so writer and reader must handle
            // the same fields in the same order.
            var stream = new MemoryStream();
            from.WritePacket(new BinaryWriter(stream), forGameSync);
            stream.Position = 0;
            to.ReadPacket(new BinaryReader(stream), forGameSync);
            // If the reader stops before the end, or reads past it, the positions differ and the
            // test fails.
            Assert.Equal(stream.Length, stream.Position);
        }

        [Fact]
        public void PlayerAndEnemyStateRoundTripsThroughTheirPackets()
        {
            Scene2d scene = NewScene();
            GamePlayerInfo player = NewPlayer();
            Hero hero = StartStage(player, new Vector3(100, 100, 0))[0];
            Foe enemy = Spawn(new Foe { MaxHP = 20 }, new Vector3(200, 100, 0));
            // The peer's heroes take character 0 as well, so the copy hero has the same setup as
            // the original.
            GamePlayerInfo peer = NewPlayer(new GamePlayerInfo { IsLocalPlayer = true });
            // The peer is put first in the player list only while its heroes are made, then taken
            // out, leaving one player in the game.
            PlayerManager.Singleton.Players.Insert(0, peer); // the peer's copy starts first
            Hero heroCopy = StartStage(peer, new Vector3(100, 100, 0))[0];
            PlayerManager.Singleton.Players.Remove(peer);
            // The enemy copy starts far off at (900, 900) and at full HP, so the asserted values
            // can only come from the packet.
            Foe enemyCopy = Spawn(new Foe { MaxHP = 20 }, new Vector3(900, 900, 0));
            Frame(scene, player, 30);

            hero.HP = 70;
            hero.Energy = 40;
            hero.HorizontalFlipped = true;
            ((GamePlayerController)player.Controller).SetHeld(2, true);
            enemy.HP = 15;
            // Both kinds of packet, plain and game sync, are checked; each must carry HP, energy,
            // flip and target.
            foreach (bool forGameSync in new[] { false, true })
            {
                RoundTrip(hero, heroCopy, forGameSync);
                Assert.Equal(70, heroCopy.HP);
                Assert.Equal(40, heroCopy.Energy);
                Assert.True(heroCopy.HorizontalFlipped);
                RoundTrip(enemy, enemyCopy, forGameSync);
                // The target read from the packet resolves to the same hero object, not a new one.
                Assert.Same(hero, enemyCopy.Target);
                Assert.Equal(15, enemyCopy.HP);
            }
            Assert.True(heroCopy.Controller.IsTriggered(2));
        }
    }
}
