/*
 * Tests enemy behaviours in a running scene. Each test builds the scene with the StageStart
 * helpers, spawns enemies and heroes, ticks whole frames and then checks positions, visibility,
 * scene membership, state-machine states and messages. Small subclasses expose what the tests need
 * to read: Drone records the alert values it receives, and Charger and SequencedEnemy read their
 * protected state machines. Tick counts are chosen to fall on either side of the durations each
 * test sets up. Attacks, sequences and pooled objects are added to global lists and pools before
 * the objects that refer to them are spawned.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Data;
using Paris.Engine.GameObject;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Messaging;
using Paris.Engine.Scene;
using Paris.Engine.Types;
using Paris.Game;
using Paris.Game.Actor;
using Paris.Game.Attacks;
using Paris.Game.Data;
using Xunit;
using static Paris.Tests.StageStart;

namespace Paris.Tests
{
    public class EnemyTests
    {
        /// <summary>A drone that keeps the detection messages it sends itself.</summary>
        private class Drone : EnemyDrone
        {
            /// <summary>
            /// DroneAlert values, in the order they arrive.
            /// </summary>
            public readonly List<int> Alerts = new List<int>();

            public override void ProcessMessage(ParisObject sender, int messageType, MessageExtraInfo param)
            {
                // Assumes each DroneAlert carries an IntNetworkMessageExtraInfo; any other payload
                // would make this cast throw.
                if (messageType == (int)CommonMessages.DroneAlert)
                    Alerts.Add(((IntNetworkMessageExtraInfo)param).Value);
                // The base handling still runs, so recording the alert does not change how the
                // drone behaves.
                base.ProcessMessage(sender, messageType, param);
            }
        }

        private class Charger : EnemyShieldCharger
        {
            /// <summary>
            /// True only while the state machine is in EnemyState.Charge.
            /// </summary>
            public bool IsCharging => _fsm.IsInState((byte)EnemyState.Charge);
        }

        private class SequencedEnemy : Enemy
        {
            /// <summary>
            /// True while the spawn sequence holds the enemy in EnemyState.Spawning.
            /// </summary>
            public bool IsSpawning => _fsm.IsInState((byte)EnemyState.Spawning);
        }

        /// <summary>A new running scene whose combat rings hand out one token.</summary>
        private static Scene2d NewScene()
        {
            Scene2d scene = StageStart.NewScene();
            // This is set after StageStart.NewScene returns, and the same value of 1 is given for
            // every difficulty.
            GameSettings.Singleton.CombatRingTokens = new DifficultyInt(1, 1, 1);
            return scene;
        }

        /// <summary>Gives the object's animation set the animations (one frame of the given length each), as its content would.</summary>
        private static void AddAnimations(AnimatedGameObject gameObject, params (string name, float duration)[] animations)
        {
            foreach (var (name, duration) in animations)
                gameObject.Animator.AnimationData.Animations.Add(new Animator2dData.Animation { Name = name, Frames = { new Animator2dData.Frame { Duration = duration } } });
            // Init runs after all the additions, so the animation set includes them.
            gameObject.Animator.AnimationData.Init();
        }

        /// <summary>A drone on a pattern path from (100, 100) (so facing right), with a hero at the position.</summary>
        private static Drone DroneWithHeroAt(Vector3 heroPosition, Drone drone = null)
        {
            // The heroes are placed before the drone spawns, so they are already there on the
            // drone's first tick.
            AddHeroes(heroPosition);
            // A caller can pass a drone with its own settings; it still gets the same path and
            // melee attack.
            drone ??= new Drone();
            drone.PathNodes.Add(new PropertyVector2 { Vector = new Vector2(200, 0) });
            drone.PathNodes.Add(new PropertyVector2 { Vector = new Vector2(-200, 0) });
            drone.MeleeAttacks.Add(new EnemyAttackSettings());
            // The first path node points 200 to the right of the spawn point.
            return Spawn(drone, new Vector3(100, 100, 0));
        }

        private static Drone TickedDroneWithHeroAt(Vector3 heroPosition)
        {
            Scene2d scene = NewScene();
            Drone drone = DroneWithHeroAt(heroPosition);
            // 10 ticks are enough time for the drone to detect a hero.
            Tick(scene, 10);
            return drone;
        }

        [Fact]
        public void ADroneWithAPlayerInsideItsDetectionRingGoesOnAlertAndSendsItsDetectionMessage()
        {
            // The hero at x 180 is 80 ahead of the drone at x 100, which is the ring's centre. The
            // test expects one alert with value 1 and the alert idle animation.
            Drone drone = TickedDroneWithHeroAt(new Vector3(180, 100, 0));

            Assert.Equal(new[] { 1 }, drone.Alerts);
            Assert.Equal("Idlealert", drone.IdleAnimName);
        }

        [Fact]
        public void ADroneSpotsOnlyPlayersAheadOfItWithinTheRingsWidthAndDepth()
        {
            // The ring is 80 ahead, 50 wide each way and 20 deep each way.
            foreach (Vector3 position in new[] { new Vector3(20, 100, 0), new Vector3(260, 100, 0), new Vector3(180, 125, 0) })
                Assert.Empty(TickedDroneWithHeroAt(position).Alerts);
            // x 150 lies inside 130 to 230, and a y of 115 is 15 off the line, within 20, so this
            // hero is spotted.
            Assert.Single(TickedDroneWithHeroAt(new Vector3(150, 115, 0)).Alerts);
        }

        [Fact]
        public void AnAlertedDroneSpawnsTheMembersOfItsSpawnGroupOneAtATime()
        {
            Scene2d scene = NewScene();
            var members = new[] { Spawn(new Enemy(), new Vector3(300, 100, 0)), Spawn(new Enemy(), new Vector3(320, 100, 0)) };
            var group = new GameObjectGroup { Name = "DroneWave" };
            foreach (Enemy member in members)
                group.Members.Add(member.Id, new GameObjectGroup.GroupMembership());
            scene.Groups.Add(group);
            DroneWithHeroAt(new Vector3(180, 100, 0), new Drone { SpawnGroup = new GroupID("DroneWave"), DelayBetweenSpawns = new Paris.Engine.Types.Range(1, 1) });
            // The group's members stay inactive until the alerted drone activates them.
            Assert.All(members, member => Assert.False(member.Active));

            // After 3 ticks exactly one member is active, and the fixed delay of 1 from
            // DelayBetweenSpawns holds back the other until later ticks.
            Tick(scene, 3);
            Assert.Single(members, member => member.Active);
            Tick(scene, 70);
            Assert.All(members, member => Assert.True(member.Active));
        }

        [Fact]
        public void AKnockedDownSkiffDropsItsPilotOncePerLife()
        {
            Scene2d scene = NewScene();
            AddHeroes(new Vector3(180, 100, 0));
            var pilots = new[] { new SkiffDropperPilot(), new SkiffDropperPilot() };
            // Pool registers the first pilot and returns its pool path. The second pilot joins the
            // same pool, so if a second drop happened it would have an object to take.
            string path = Pool(pilots[0]);
            GameObjectPoolManager.Singleton.Pools[path].Objects.Add(new GameObjectPoolManager.PooledObject { GameObject = pilots[1] });
            EnemySkiff skiff = Spawn(new EnemySkiff { PilotActorId = path }, new Vector3(100, 100, 0));
            Tick(scene, 5);
            // No pilot drops before the skiff is knocked down.
            Assert.Null(pilots[0].Scene);

            skiff.StartKnockdownFall(null);
            // The knockdown puts the first pilot into the scene at the skiff's position.
            Assert.Same(scene, pilots[0].Scene);
            Assert.Equal(skiff.Position, pilots[0].Position);
            Tick(scene, 60);
            Assert.True(pilots[0].Active);

            skiff.StartKnockdownFall(null);
            // A second knockdown in the same life leaves the spare pilot out of the scene.
            Assert.Null(pilots[1].Scene);
        }

        [Fact]
        public void AShieldChargerChargesAtItsTargetAfterItsAntic()
        {
            Scene2d scene = NewScene();
            AddHeroes(new Vector3(300, 100, 0));
            // The charge pushes at 400 horizontally, which the test later expects as the charger's
            // speed.
            var charge = new EnemyAttackStats { Name = "Charge", HorizontalDisplacement = new Impulse(400, 0) };
            charge.AnimNormal.AnimStart = new AnimationID("ChargeStart");
            charge.AnimNormal.AnimLoop = new AnimationID("ChargeLoop");
            charge.AnimNormal.LoopDuration = 1f;
            // Added to the global attack list so that AttackID(charge.ID) resolves.
            AttackList.Singleton.Items.Add(charge);
            var settings = new EnemyAttackSettings { EnemyAttackState = new EnemyAttackStateID("Charge") };
            settings.AttackList.Add(new CharacterAttackInfo { AttackID = new AttackID(charge.ID) });
            var charger = new Charger();
            charger.MeleeAttacks.Add(settings);
            Spawn(charger, new Vector3(100, 100, 0));
            // The animations are given after Spawn, one frame of 0.25 for the start and one of 0.5
            // for the loop.
            AddAnimations(charger, ("ChargeStart", 0.25f), ("ChargeLoop", 0.5f));
            // Ticks until the charge begins, capped at 600 ticks so the test ends even if it never
            // does.
            for (int i = 0; i < 600 && !charger.IsCharging; i++)
                Tick(scene, 1);
            Assert.True(charger.IsCharging);

            // The antic (ChargeAnticTime, 1 s) holds it in place, then it rushes at the charge's speed.
            float start = charger.Position.X;
            Tick(scene, 50);
            Assert.InRange(charger.Position.X - start, -5f, 5f);
            Tick(scene, 20);
            Assert.True(charger.IsCharging);
            // A precision of 0 compares the speed rounded to a whole number against 400.
            Assert.Equal(400f, Math.Abs(charger.BodyComponent.Displacement.Speed.X), 0);
            Assert.True(Math.Abs(charger.Position.X - start) > 50);
        }

        [Fact]
        public void ASpawnerEmitsItsEnemyAfterItsDelayAndLeavesOnceItIsGone()
        {
            Scene2d scene = NewScene();
            var enemy = new Enemy();
            var spawner = Spawn(new EnemySpawner { SpawnObjectId = Pool(enemy), SpawnDelay = 0.5f }, new Vector3(100, 100, 0));

            // 25 ticks leave the enemy unspawned and 10 more bring it into the scene, on either
            // side of the 0.5 delay.
            Tick(scene, 25);
            Assert.Null(enemy.Scene);
            Tick(scene, 10);
            Assert.Same(scene, enemy.Scene);
            Assert.Equal(new Vector2(100, 100), new Vector2(enemy.Position.X, enemy.Position.Y));
            // The enemy appears at the spawner's X and Y but above the ground, and the next 30
            // ticks bring it down to Z 0.
            Assert.True(enemy.Position.Z > 0);
            Tick(scene, 30);
            Assert.Equal(0f, enemy.Position.Z);
            // A spawner that was itself spawned stays, hidden, until its enemy is gone.
            Assert.False(spawner.Visible);
            Assert.Same(scene, spawner.Scene);
            enemy.Despawn();
            // Two ticks after the enemy despawns, the spawner has left the scene.
            Tick(scene, 2);
            Assert.Null(spawner.Scene);
        }

        [Fact]
        public void ASpawnSequenceRunsInJumpsToPositionWaitsAndFacesThePlayersInOrder()
        {
            Scene2d scene = NewScene();
            AddHeroes(new Vector3(20, 150, 0));
            var sequence = new SpawnSequence { ID = Guid.NewGuid() };
            sequence.Actions.Add(new RunInSpawnAction { OffscreenDistance = 50 });
            sequence.Actions.Add(new JumpToPositionSpawnAction());
            sequence.Actions.Add(new WaitTimeSpawnAction { Duration = 0.5f });
            sequence.Actions.Add(new FacePlayersSpawnAction());
            // The sequence is registered so that the enemy can find it by ID.
            SpawnSequenceList.Singleton.Items.Add(sequence);
            var enemy = new SequencedEnemy();
            enemy.SpawnSequences.Add(new SpawnSequenceIDForList { Sequence = new SpawnSequenceID(sequence.ID) });
            Spawn(enemy, new Vector3(100, 150, 0));

            // Run in from 50 px left of the screen to 160 px into it, on the ground.
            Assert.Equal(-50f, enemy.Position.X);
            Tick(scene, 47);
            // After 47 ticks the enemy is between 150 and 160 and on the ground.
            Assert.InRange(enemy.Position.X, 150f, 160f);
            Assert.Equal(0f, enemy.Position.Z);
            // Jump forward, and land.
            Tick(scene, 10);
            Assert.True(enemy.Position.Z > 0);
            Tick(scene, 20);
            Assert.Equal(0f, enemy.Position.Z);
            // Wait, still facing right, then face the player on the left and end the sequence.
            Tick(scene, 20);
            // Part way through the 0.5 wait the enemy is still spawning and has not turned yet.
            Assert.True(enemy.IsSpawning);
            Assert.True(enemy.IsFacingRight);
            Tick(scene, 20);
            // The last action turns it toward the hero at x 20 and ends the spawning state.
            Assert.False(enemy.IsSpawning);
            Assert.False(enemy.IsFacingRight);
        }
    }
}
