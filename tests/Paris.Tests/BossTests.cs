/*
 * Drives bosses and the objects they fight with through the running game loop and checks how they
 * behave. Every test calls StartStage first. It makes a new stage context, clears the character
 * and attack singletons, and spawns the hero with a wide punch. It also sets the static _manager,
 * _hero and _punch that Scene, Run and Punch read afterwards. Objects join the scene through the
 * pool manager (Spawn, AddToPool), and WithData gives bosses their level data. Run ticks frames
 * through Program.Frame and records the actor's state names, which it reads from the private FSM
 * by reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Data;
using Paris.Engine.GameObject;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Scene;
using Paris.Engine.Stages;
using Paris.Game;
using Paris.Game.Actor;
using Paris.Game.Attacks;
using Paris.Game.Camera;
using Paris.Game.Controller;
using Paris.Game.Damage;
using Paris.Game.Data;
using Paris.Game.System.Attacks;
using Paris.Game.Triggers;
using Paris.Host;
using Xunit;

namespace Paris.Tests
{
    public class BossTests
    {
        /// <summary>
        /// Replaced by each StartStage call; Scene, Run and Punch all go through it, so they only
        /// work after StartStage in the same test.
        /// </summary>
        private static GameContextManager _manager;

        /// <summary>
        /// The cast assumes the current context is a Stage, which StartStage makes it; before that
        /// the cast fails.
        /// </summary>
        private static Scene2d Scene => ((Stage)_manager.CurrentContext).Scene;

        /// <summary>Starts a stage context as the host does, with the game's combat settings, and spawns one player's two heroes in its scene (the first in play).</summary>
        private static Player StartStage()
        {
            // Each test gets its own stage context, started by type name through the same entry
            // the host uses, and one frame is run before any settings or content are changed.
            _manager = StageStart.StartNew("Paris.Engine.Stages.Stage");
            Program.Frame(_manager);
            GameSettings s = GameSettings.Singleton;
            // DifficultyInt gets the same value in every slot, so the two ring tokens do not
            // depend on the difficulty; the three ring slot offsets are 40, 80 and 120.
            s.CombatRingTokens = new DifficultyInt(2, 2, 2);
            s.CombatRingSlotCloseOffset = 40f;
            s.CombatRingSlotMediumOffset = 80f;
            s.CombatRingSlotFarOffset = 120f;
            // The character and attack lists are singletons that outlive a test, so they are
            // emptied before the punch and the test character go in; the character's attack entry
            // refers to the punch by its ID.
            CharacterManager.Singleton.Characters.Clear();
            AttackList.Singleton.Items.Clear();
            _punch = AddStats(new PlayerAttackStats { Name = "Punch" });
            // The punch starts the Punch animation, which is added to the hero below once he
            // exists.
            _punch.AnimNormal.AnimStart = new AnimationID("Punch");
            var character = new CharacterInfo { InternalName = "TestHero", ActorTemplate = "Test/Hero" };
            character.Attack.Add(new CharacterAttackInfo { AttackID = new AttackID(_punch.ID) });
            CharacterManager.Singleton.Characters.Add(character);
            GamePlayerInfo player = StageStart.Host;
            // Both hero slots use character index 0, the only character left in the list after the
            // Clear above.
            player.Heroes[0].CharacterIndex = player.Heroes[1].CharacterIndex = 0;
            // Two Player instances are handed in for the player's two heroes; only the first, the
            // one in play, is kept.
            Player hero = StageStart.Run(player, new Vector3(100, 150, 0), "Test/Hero", new Player(), new Player())[0];
            // The first rectangle is the reaching frame box the Punch summary describes: offset
            // from the hero at x=100, it runs from x=0 to x=400, which covers every spot where the
            // tests place targets (120 to 320).
            StageStart.AddAnimation(hero, "Punch", new Rectangle(-100, -200, 400, 300), null, 0.1f, false);
            return _hero = hero;
        }

        /// <summary>
        /// Set by StartStage; Punch overwrites its damage before every press.
        /// </summary>
        private static PlayerAttackStats _punch;

        /// <summary>
        /// The hero StartStage spawned, and the default actor that Punch watches.
        /// </summary>
        private static Player _hero;

        /// <summary>The object's animations (content) of those names: a frame that holds its body's box.</summary>
        private static void AddBody(AnimatedGameObject obj, params string[] names)
        {
            // Each named animation gets a frame whose body box runs from -10 to 10 across and -40
            // to 0 up. The attack box is null, so the object can be hit but hits nothing itself.
            foreach (string name in names)
                StageStart.AddAnimation(obj, name, null, new Rectangle(-10, -40, 20, 40));
        }

        /// <summary>
        /// The hero's punch of that damage, pressed through the controller: its frame (content) reaches across the arena
        /// (over the depth of the hero's line), and the scene's hit pass lands it. Returns the states the watched actor
        /// (by default the hero) went through meanwhile.
        /// </summary>
        private static List<string> Punch(float damage, Actor2d watched = null)
        {
            (_punch.Damage, _punch.DamagePlayer) = (damage, damage);
            // The host player's controller is the pad the hero reads; holding attack for exactly
            // one frame and then releasing it makes a single press.
            var pad = (GamePlayerController)StageStart.Host.Controller;
            pad.SetHeld(pad.AttackAction, true);
            // Run keeps only changes of state, so the two traces are joined. The 20 frames after
            // the release give the punch time to land and the watched actor time to react.
            List<string> states = Run(watched ?? _hero, 1);
            pad.SetHeld(pad.AttackAction, false);
            states.AddRange(Run(watched ?? _hero, 20));
            return states;
        }

        /// <summary>Spawns the object as the engine spawns its templates: from its pool into the running scene.</summary>
        private static T Spawn<T>(T obj, Vector3 position) where T : GameObject2d
        {
            // The object is pooled under a path of its own, spawned from that path, and then the
            // pool is removed, so only this one call spawns from it.
            string path = AddToPool(obj);
            // Same checks that the pool gave back this very object and not another instance, so
            // the caller can keep using its reference.
            Assert.Same(obj, GameObjectPoolManager.Singleton.SpawnObject(path, position));
            GameObjectPoolManager.Singleton.Pools.Remove(path);
            return obj;
        }

        private static string AddToPool(GameObject2d obj, string path = null)
        {
            // Without a path the key is Test\ followed by the object's Id, which keeps the pools
            // of different objects apart. Callers pass a path when stats already name it, as a
            // projectile path does.
            path ??= "Test\\" + obj.Id;
            GameObjectPoolManager.Singleton.AddPool(path, 1);
            // The pool is made with room for one object, and this object becomes its single pooled
            // entry.
            GameObjectPoolManager.Singleton.Pools[path].Objects.Add(new GameObjectPoolManager.PooledObject { GameObject = obj });
            return path;
        }

        private static T AddStats<T>(T stats) where T : AttackStats
        {
            // Stats go into the attack list singleton, which StartStage empties, so the IDs and
            // names of later attacks refer to the ones a test adds.
            AttackList.Singleton.Items.Add(stats);
            return stats;
        }

        /// <summary>An attack of the boss in the given attack state (e.g. "ShieldThrow (Taskmaster)"), doing the stats.</summary>
        private static EnemyAttackSettings AddAttack(List<EnemyAttackSettings> list, string state, AttackStats stats)
        {
            // The state name picks the boss's attack state, and the attack list entry links that
            // state to the stats by ID.
            var settings = new EnemyAttackSettings { EnemyAttackState = new EnemyAttackStateID(state) };
            settings.AttackList.Add(new CharacterAttackInfo { AttackID = new AttackID(stats.ID) });
            // A null list leaves the settings unattached; the enraged test does this and stores
            // the result as its trigger attack.
            list?.Add(settings);
            return settings;
        }

        /// <summary>Content of the object's animation set: three frames, the second sending the messages.</summary>
        private static void AddAnimation(AnimatedGameObject obj, string name, params AnimationMessage[] messages)
        {
            var animation = new Animator2dData.Animation { Name = name };
            // Three frames of 0.1 s each; only the middle one carries the messages, so they are
            // sent partway through the animation and not on its first frame.
            for (int i = 0; i < 3; i++)
                animation.Frames.Add(new Animator2dData.Frame { Duration = 0.1f });
            animation.Frames[1].Messages.AddRange(messages);
            obj.Animator.AnimationData.Animations.Add(animation);
            // Init runs after the new animation is in the list, so it includes this animation.
            obj.Animator.AnimationData.Init();
        }

        /// <summary>
        /// The boss's data as a level gives it: HP, arena, and an attack for each attack it names
        /// (each EnemyAttackID and projectile attack, Modok's crystals and mind barrage, the queens' four summons).
        /// </summary>
        internal static T WithData<T>(T boss) where T : Boss
        {
            // A MaxHP of 1000 is the base that the HP asserts count down from. For example, 1000 -
            // 100 = 900 after Klaw's shockwave, 1000 - 800 = 200 after the queens' punch, and 1000
            // - 50 = 950 for Knull.
            boss.MaxHP = 1000;
            // The four attack positions are the corners of a box from (60,120) to (260,200).
            boss.AttackPositionTopLeft = new Vector2(60, 120);
            boss.AttackPositionTopRight = new Vector2(260, 120);
            boss.AttackPositionBottomLeft = new Vector2(60, 200);
            boss.AttackPositionBottomRight = new Vector2(260, 200);
            // Taskmaster's shield toss is handled first and only when it is empty, and it goes
            // into RangedAttacks. SpawnTaskmaster sets its own toss beforehand, so that toss
            // survives. Either way the property is no longer empty when the loop below reaches it.
            if (boss is Taskmaster taskmaster && taskmaster.ShieldTossAttack.IsEmpty)
                taskmaster.ShieldTossAttack = new EnemyAttackID { ID = AddAttack(boss.RangedAttacks, "ShieldThrow (Taskmaster)", AddStats(new EnemyAttackStats { Name = "ShieldToss" })).ID };
            // Every public property of type EnemyAttackID that is still empty gets stats named
            // after the property and a melee attack in the AttackMelee state. Every projectile
            // attack property gets new projectile stats whatever it held before, with the pool
            // path Test\ plus the property name.
            foreach (PropertyInfo property in boss.GetType().GetProperties())
            {
                if (property.PropertyType == typeof(EnemyAttackID) && ((EnemyAttackID)property.GetValue(boss)).IsEmpty)
                {
                    var stats = AddStats(new EnemyAttackStats { Name = property.Name });
                    property.SetValue(boss, new EnemyAttackID { ID = AddAttack(boss.MeleeAttacks, "AttackMelee", stats).ID });
                }
                else if (property.PropertyType == typeof(DerivedAttackID<ProjectileAttackStats>))
                {
                    var stats = AddStats(new ProjectileAttackStats { Name = property.Name, ProjectilePath = "Test\\" + property.Name });
                    property.SetValue(boss, new DerivedAttackID<ProjectileAttackStats>(stats.ID));
                }
            }
            // The queens get four empty summon entries in their one-player list.
            if (boss is QueenOfAnnihilation)
                for (int i = 0; i < 4; i++)
                    boss.Summons1p.Add(new BossSummonInfo());
            // Modok's crystals are built from three records: projectile stats for the crystal, an
            // attack whose projectile step names the crystal, and the BouncingCrystals ranged
            // attack that uses that attack. The mind barrage is a plain ranged attack.
            if (boss is Modok)
            {
                var crystal = AddStats(new ProjectileAttackStats { Name = "Crystal", ProjectilePath = "Test\\Crystal" });
                var crystals = AddStats(new EnemyAttackStats { Name = "BouncingCrystals" });
                crystals.ProjectileAttackSteps.Add(new ProjectileAttackStep { ProjectileAttackID = new DerivedAttackID<ProjectileAttackStats>(crystal.ID) });
                AddAttack(boss.RangedAttacks, "BouncingCrystals (Modok)", crystals);
                AddAttack(boss.RangedAttacks, "AttackRanged", AddStats(new EnemyAttackStats { Name = "MindBarrage" }));
            }
            return boss;
        }

        /// <summary>
        /// Reads the private _fsm field declared on Actor2d, so it works for any actor here,
        /// including the shield, the spires and the tentacle.
        /// </summary>
        private static Paris.Engine.FSM.FSM Fsm(object o) =>
            (Paris.Engine.FSM.FSM)typeof(Actor2d).GetField("_fsm", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

        /// <summary>Runs frames as the host does (until the condition holds); the states the actor went through.</summary>
        private static List<string> Run(Actor2d actor, int frames, Func<bool> until = null)
        {
            var trace = new List<string>();
            // The condition is checked before each frame, so a condition that is already true runs
            // no frames and returns an empty trace.
            for (int f = 0; f < frames && (until == null || !until()); f++)
            {
                Program.Frame(_manager);
                string state = Fsm(actor).CurrentStateName;
                // A state is recorded only when it differs from the last one recorded. For
                // example, StateIdle, StateIdle, StateWalk becomes [StateIdle, StateWalk].
                if (trace.Count == 0 || trace[^1] != state)
                    trace.Add(state);
            }
            return trace;
        }

        /// <summary>
        /// Each boss is placed at (300,150), on the hero's depth of 150 and 200 units to his right.
        /// </summary>
        private static Boss SpawnBoss(Type type) => Spawn(WithData((Boss)Activator.CreateInstance(type)), new Vector3(300, 150, 0));

        /// <summary>The bosses of both groups.</summary>
        private static readonly Type[] Fighting =
        {
            typeof(Klaw), typeof(Taskmaster), typeof(VenomBoss), typeof(PossessedPhylaVell), typeof(Hela), typeof(Beetle),
            typeof(Thanos), typeof(Annihilus), typeof(QueenOfAnnihilation), typeof(Knull), typeof(PossessedSilverSurfer),
            typeof(DarkPhoenix), typeof(Sauron), typeof(Modok)
        };

        /// <summary>
        /// Gives one theory case for each boss in Fighting, and builds a new TheoryData on every
        /// call.
        /// </summary>
        public static TheoryData<Type> FightingBosses => new TheoryData<Type>(Fighting);

        [Theory]
        [MemberData(nameof(FightingBosses))]
        public void ABossSpawnedInAStageTargetsTheHeroAndAttacksHim(Type type)
        {
            Player hero = StartStage();
            Boss boss = SpawnBoss(type);

            // The run stops at the first frame where an attack is current, so the asserts below
            // see that attack and the target it was chosen for.
            Run(boss, 300, () => boss.CurrentAttack != null);

            Assert.Same(hero, boss.Target);
            Assert.NotNull(boss.CurrentAttack);
        }

        /// <summary>Taskmaster with its shield toss (its animation shoots the shield) and a shield in the toss's pool.</summary>
        private static Taskmaster SpawnTaskmaster(out TaskmasterShield shield)
        {
            // The shield's projectile path is Test\ plus its Id. This is the same key AddToPool
            // would build, but it is passed explicitly so that the pool and the stats use one
            // string.
            shield = new TaskmasterShield();
            // The shield flies at 300 along x, with MaxSpeed equal to Speed.
            var shieldStats = AddStats(new ProjectileAttackStats { Name = "Shield", ProjectilePath = "Test\\" + shield.Id, Speed = new Vector3(300, 0, 0), MaxSpeed = new Vector3(300, 0, 0) });
            var toss = AddStats(new EnemyAttackStats { Name = "ShieldToss" });
            toss.ProjectileAttackSteps.Add(new ProjectileAttackStep { ProjectileAttackID = new DerivedAttackID<ProjectileAttackStats>(shieldStats.ID) });
            // The toss starts the Toss animation, which is added to the boss after it spawns.
            toss.AnimNormal.AnimStart = new AnimationID("Toss");
            var boss = new Taskmaster();
            boss.ShieldTossAttack = new EnemyAttackID { ID = AddAttack(boss.RangedAttacks, "ShieldThrow (Taskmaster)", toss).ID };
            // The shield stays pooled under the projectile path, unlike the objects placed through
            // Spawn, whose pools are removed. That way the toss can take it from there each time
            // it is thrown.
            AddToPool(shield, shieldStats.ProjectilePath);
            Spawn(WithData(boss), new Vector3(300, 150, 0));
            // The middle frame of Toss sends the spawn-projectile reaction that puts the shield
            // into play.
            AddAnimation(boss, "Toss", new AnimationCustomMessage { Type = CustomMessageTypes.CombatReactionAnimationMessage,
                Data = new CombatReactionAnimationMessageData { ReactionState = CombatReactionAnimationMessageData.Reaction.SpawnProjectile } });
            return boss;
        }

        [Fact]
        public void TaskmasterThrowsItsShieldAndCatchesItBackAndItsShieldGoesBackToItsPool()
        {
            StartStage();
            Taskmaster boss = SpawnTaskmaster(out TaskmasterShield shield);

            var shieldStates = new List<string>();
            // The condition does two jobs: it records each change of the shield's state while the
            // shield is in a scene, and it stops the run once the boss reaches StateShieldCatch.
            List<string> states = Run(boss, 600, () =>
            {
                if (shield.Scene != null && (shieldStates.Count == 0 || shieldStates[^1] != Fsm(shield).CurrentStateName))
                    shieldStates.Add(Fsm(shield).CurrentStateName);
                return Fsm(boss).CurrentStateName == "StateShieldCatch";
            });
            // One more frame after the catch, before the asserts check that the shield has left
            // the scene.
            Run(boss, 1);

            // Only the last three states of the boss are compared; what came before the throw is
            // not checked.
            Assert.Equal(new[] { "StateShieldThrow", "StateShieldless", "StateShieldCatch" }, states.GetRange(states.Count - 3, 3));
            Assert.Equal(new[] { "StateIdle", "StateSpinInPlace", "StateRecall" }, shieldStates);
            Assert.Null(shield.Scene);
            Assert.DoesNotContain("StateShieldThrow", Run(boss, 300)); // the toss waits out its delay after the catch
        }

        [Fact]
        public void TaskmasterGoesToItsShieldKnockedAwayByAHeroAndPicksItUp()
        {
            StartStage();
            Taskmaster boss = SpawnTaskmaster(out TaskmasterShield shield);
            // The recovery delay is 0.1 s at both ends of the range, so the boss sets off for its
            // knocked-away shield almost at once.
            boss.RecoverShieldDelay = new Paris.Engine.Types.Range(0.1f, 0.1f);
            shield.ActiveAnimation = new AnimationID("Spin");
            // The Spin animation with a body box gives the hero's punch something on the shield to
            // land on.
            AddBody(shield, "Spin");
            // Runs until the toss has put the shield into the scene.
            Run(boss, 600, () => shield.Scene != null);

            // A punch with zero damage, watched on the shield; its knockdown is the knock-away the
            // boss then has to walk to.
            Assert.Contains("StateKnockdown", Punch(0, shield));
            List<string> states = Run(boss, 900, () => Fsm(boss).CurrentStateName == "StateShieldPickup");
            Assert.Contains("StateMoveToStartAction", states);
            Assert.Equal("StateShieldPickup", Fsm(boss).CurrentStateName);
        }

        [Fact]
        public void AnEnragedBossStartsItsEnragedTriggerAttackAtItsNextAttack()
        {
            StartStage();
            // EnragedHPRatio 0.5 of MaxHP 1000 puts the threshold at 500 HP. Setting HP to 400
            // below takes the boss under it, while the first 120 frames at full HP show that the
            // beam is not picked before then.
            var beetle = WithData(new Beetle { EnragedHPRatio = 0.5f });
            beetle.EnragedTriggerAttack = AddAttack(null, "ElectroBeam (Beetle)", AddStats(new EnemyAttackStats { Name = "Beam" }));
            Spawn(beetle, new Vector3(300, 150, 0));
            Assert.DoesNotContain("StateElectroBeam", Run(beetle, 120));

            // HP is set directly, so no hit is involved.
            beetle.HP = 400;

            Assert.Contains("StateElectroBeam", Run(beetle, 300));
            Assert.True(beetle.IsEnraged);
        }

        /// <summary>A group of the scene whose members are template objects (inactive), each with a pooled instance as the engine makes them.</summary>
        private static List<T> AddInstancedGroup<T>(string name, int count) where T : GameObject2d, new()
        {
            // Each template is added to the scene inactive and listed in the group by Id.
            // SceneInstances maps it to a fresh instance, and that instance is what the test keeps
            // and checks.
            var group = new GameObjectGroup { Name = name };
            var instances = new List<T>();
            for (int i = 0; i < count; i++)
            {
                // The templates stand at x = 120, 220, 320 and so on, at depth 150.
                var template = new T { StartActive = false, Position = new Vector3(120 + 100 * i, 150, 0) };
                Scene.AddGameObject(template);
                group.Members[template.Id] = new GameObjectGroup.GroupMembership();
                instances.Add(new T());
                GameObjectPoolManager.Singleton.SceneInstances[template] = new List<GameObject2d> { instances[i] };
            }
            Scene.Groups.Add(group);
            return instances;
        }

        [Fact]
        public void KnullIsShieldedByItsSpiresUntilTheHeroBreaksThemAll()
        {
            StartStage();
            // Two spires, matching SpireCountPlayer1Or2 for this game with one player.
            List<KnullSpire> spires = AddInstancedGroup<KnullSpire>("Spires", 2);
            var knull = WithData(new Knull { PlayfieldSpires = new GroupID("Spires"), SpireCountPlayer1Or2 = 2 });
            AddBody(knull, "Idle", "Walk");
            spires.ForEach(spire => AddBody(spire, "Idle"));
            Spawn(knull, new Vector3(300, 150, 0));
            Run(knull, 5);

            Assert.All(spires, spire => Assert.Same(knull, spire.Knull));
            // The spires at x 120 and 220 lie inside the punch box, so the first punch reaches
            // them as well as Knull, who is still shielded while they stand.
            Punch(50);
            Assert.Equal(1000, knull.HP);

            // The 60 frames give the broken spires time to drop Knull's shield; the second punch
            // then takes 50 of 1000.
            Run(knull, 60);
            Assert.True(knull.IsVulnerable);
            Punch(50);
            Assert.Equal(950, knull.HP);
        }

        /// <summary>
        /// The fight's camera block (content) holds Klaw, let out by a spawner into its wave; a magnet the hero punches
        /// open sends its shockwave over the wave: the blast makes Klaw vulnerable and takes its HP. Out of its stun
        /// (the blast's damage reaches its threshold) Klaw hops to a magnet, here the only one, close beside it, and shields up.
        /// </summary>
        [Fact]
        public void AMagnetsShockwaveMakesKlawVulnerableAndTakesItsHP()
        {
            StartStage();
            // Klaw's fight reads the camera block from the scene's camera. The block is spawned
            // like any other object and handed to a new camera.
            Scene.CurrentCamera = new BeatEmUpCamera { CameraBlock = Spawn(new CameraBlockTrigger(), Vector3.Zero) };
            var shockwave = AddStats(new MeleeAttackStats { Name = "Shockwave", Damage = 100 });
            var klaw = WithData(new Klaw { MagnetShockwaveAttack = new DerivedAttackID<MeleeAttackStats>(shockwave.ID) });
            AddBody(klaw, "Idle", "Walk");
            // The spawner is given the pool path AddToPool returns, so Klaw enters the scene
            // through the spawner and not straight from Spawn.
            Spawn(new EnemySpawner { SpawnObjectId = AddToPool(klaw) }, new Vector3(300, 150, 0));
            // The magnet at x=200 has a radius of 200, which covers Klaw 100 units away at x=300.
            // It reuses the same 100-damage shockwave stats that Klaw names.
            var magnet = new Magnet { ShockwaveAttack = new DerivedAttackID<MeleeAttackStats>(shockwave.ID), AttackRadius = 200, AttackTargets = AttackTargetType.Enemies };
            AddBody(magnet, "Idle");
            Spawn(magnet, new Vector3(200, 150, 0));
            Run(klaw, 60);
            Assert.False(klaw.IsVulnerable);

            // The zero-damage punch reaches the magnet at x=200, inside the punch box. So the drop
            // to 900 HP is the shockwave's 100 and not the punch.
            Punch(0);

            Assert.True(klaw.IsVulnerable);
            Assert.Equal(900, klaw.HP);
            // Runs until Klaw stops being vulnerable, and expects StateShieldUp among the states
            // passed on the way.
            Assert.Contains("StateShieldUp", Run(klaw, 300, () => !klaw.IsVulnerable));
        }

        [Fact]
        public void ACosmicDronePlacedInAStageSetsOffOnItsOwn()
        {
            StartStage();
            // The drone comes with no data from WithData and gets no input from the test.
            var drone = new EnemyCosmicDrone();
            AddBody(drone, "Idle", "Walk");
            Spawn(drone, new Vector3(300, 150, 0));

            Run(drone, 30);

            // The position is checked for NaN or infinity first and then compared with the spawn
            // spot (300,150), to show it moved on its own.
            Assert.True(float.IsFinite(drone.Position.X) && float.IsFinite(drone.Position.Y));
            Assert.NotEqual(new Vector2(300, 150), drone.Position2D);
        }

        [Fact]
        public void ThanosSendsItsDronesHopsToItsThroneAndSummonsItsTurrets()
        {
            StartStage();
            // Three turrets; their diagonal attack gets one projectile step with no settings.
            List<ThanosTurret> turrets = AddInstancedGroup<ThanosTurret>("Turrets", 3);
            var diagonal = AddStats(new MeleeAttackStats { Name = "Diagonal" });
            diagonal.ProjectileAttackSteps.Add(new ProjectileAttackStep());
            turrets.ForEach(turret => turret.DiagonalAttack = new DerivedAttackID<MeleeAttackStats>(diagonal.ID));
            var drone = new EnemyCosmicDrone();
            // The drone is pooled under the path Thanos names as its cosmic drone actor. The
            // turrets are summoned 0.5 s later, and the throne hop goes to (160,100,0).
            var thanos = WithData(new Thanos { TurretSummonGroup = new GroupID("Turrets"), TurretSummonDelay = 0.5f,
                CosmicDroneActor = AddToPool(drone), ThroneRetreatHopPosition = new Vector3(160, 100, 0) });
            // A chance of 100000 weighs the drone attack far above the melee attacks WithData
            // added.
            AddAttack(thanos.MeleeAttacks, "CosmicDrones (Thanos)", AddStats(new EnemyAttackStats { Name = "CosmicDrones" })).Chance = 100000;
            Spawn(thanos, new Vector3(300, 150, 0));

            // Runs until the first turret instance enters the scene, then 120 more frames for the
            // summon to finish.
            List<string> states = Run(thanos, 900, () => turrets[0].Scene != null);
            Run(thanos, 120);

            Assert.Equal(new[] { "StateCosmicDrones", "StateHop", "StateThroneRetreat" }, states.GetRange(states.Count - 3, 3));
            Assert.Same(Scene, drone.Scene);
            Assert.Equal("StateThroneRetreat", Fsm(thanos).CurrentStateName);
            Assert.All(turrets, turret => Assert.Same(thanos, turret.Thanos));
            // Exactly one of the three turrets reports IsDiagonal.
            Assert.Single(turrets, turret => turret.IsDiagonal);
        }

        [Fact]
        public void HittingASecondaryQueenHurtsTheHealthHolderWhoseThresholdStartsTheNextWave()
        {
            StartStage();
            // The camera block is kept in a local so its wave can be read at the end.
            var block = Spawn(new CameraBlockTrigger(), Vector3.Zero);
            Scene.CurrentCamera = new BeatEmUpCamera { CameraBlock = block };
            // Eradica stands at depth 120 and Extirpia at 158, against the hero's depth of 150.
            var eradica = Spawn(WithData(new QueenOfAnnihilation { Character = QueenOfAnnihilation.Queen.Eradica }), new Vector3(250, 120, 0));
            var extirpia = Spawn(WithData(new QueenOfAnnihilation { Character = QueenOfAnnihilation.Queen.Extirpia }), new Vector3(250, 158, 0));
            AddBody(eradica, "Idle", "Walk");
            AddBody(extirpia, "Idle", "Walk");
            Run(eradica, 1);

            List<string> states = Punch(800, eradica); // lands on Extirpia, still within reach of the hero's line (150) in depth; Eradica is beyond

            // Only Extirpia was punched, yet Eradica's HP reads 200 = 1000 - 800, so the damage
            // went to Eradica as the one holding the health.
            Assert.Equal(200, eradica.HP);
            Assert.Contains("StateThresholdHurt", states);
            Run(eradica, 300, () => Fsm(eradica).CurrentStateName != "StateThresholdHurt");
            // Once Eradica leaves StateThresholdHurt, the camera block should be on wave 1.
            Assert.Equal(1, block.CurrentWave);
        }

        /// <summary>A barricade hands its spawn area to the tentacle it spawns (its group's pooled instance): the tentacle rises inside the area and reaches for the hero.</summary>
        [Fact]
        public void ABarricadesTentacleRisesInsideItsAreaAndReachesForTheHero()
        {
            Player hero = StartStage();
            // The group holds one tentacle template, and the instance returned is the one the
            // barricade's spawn hands out.
            BugBarricadeTentacle tentacle = AddInstancedGroup<BugBarricadeTentacle>("Tentacles", 1)[0];
            // Relative to the barricade at (300,150), the axis runs from (300,110) to (340,190).
            // At depth y its x is 320 + (y - 150) / 2, which the asserts below check to within 15.
            Spawn(new BugBarricade { SpawnGroup = new GroupID("Tentacles"), SpawnableAxisTop = new Vector2(0, -40), SpawnableAxisBottom = new Vector2(40, 40) }, new Vector3(300, 150, 0));
            // At most 30 frames for the barricade to spawn the tentacle; the position it has on
            // arrival is where it rose.
            for (int f = 0; f < 30 && tentacle.Scene == null; f++)
                Program.Frame(_manager);
            Vector2 risen = tentacle.Position2D;
            Run(tentacle, 20);

            Assert.InRange(risen.Y, 110, 190);
            Assert.InRange(risen.X - (320 + (risen.Y - 150) / 2), -15, 15);
            // After 20 more frames the tentacle must be at least 10 units closer to the hero than
            // where it rose.
            Assert.True(Vector2.Distance(tentacle.Position2D, hero.Position2D) < Vector2.Distance(risen, hero.Position2D) - 10);
        }

        [Theory]
        [MemberData(nameof(FightingBosses))]
        public void ABossReplicationRoundTripsForGameSyncAndUpdates(Type type)
        {
            StartStage();
            Boss boss = SpawnBoss(type);
            // A second boss of the same type, at another spot, receives the packets.
            Boss copy = Spawn(WithData((Boss)Activator.CreateInstance(type)), new Vector3(200, 100, 0));
            Run(boss, 60);
            // HP is changed after the 60 frames, so the copy can only match 640 by reading it from
            // the packet.
            boss.HP = 640;

            // Both kinds of packet are checked. Position equal to Length means the reader used
            // exactly the bytes the writer wrote, no more and no fewer.
            foreach (bool forGameSync in new[] { true, false })
            {
                var stream = new MemoryStream();
                boss.WritePacket(new BinaryWriter(stream), forGameSync);
                stream.Position = 0;
                Assert.True(copy.ReadPacket(new BinaryReader(stream), forGameSync));

                Assert.Equal(stream.Length, stream.Position);
                Assert.Equal(boss.HP, copy.HP);
            }
        }
    }
}
