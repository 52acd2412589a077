/*
 * Checks heroes' moves and passives in a running stage by holding and releasing pad actions and
 * stepping frames. NewGame must run first: it starts a stage, reloads global settings, clears
 * pools and characters, registers damage types, one rank and the named attacks, and sets the
 * static _character. Spawn runs the stage start for the host player and sets _player, which Pad,
 * Press and Hit go through. Animations with hit boxes and messages, and projectile attacks backed
 * by pools of given objects, are built in code. Results are read from the hero's raw FSM state,
 * current attack, ammo, energy, HP and grab links.
 */
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Data;
using Paris.Engine.FSM;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Scene;
using Paris.Game;
using Paris.Game.Actor;
using Paris.Game.Attacks;
using Paris.Game.Controller;
using Paris.Game.Data;
using Paris.Game.System.Attacks;
using Xunit;

namespace Paris.Tests
{
    public class HeroTests
    {
        private const float Dt = 1f / 60f;
        /// <summary>
        /// Flags for the private instance field that State reads.
        /// </summary>
        private const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// Set by NewGame; tests change its flags and animations after the call, and those changes
        /// apply to every hero spawned from it.
        /// </summary>
        private static CharacterInfo _character;
        private static GamePlayerInfo _player;

        /// <summary>
        /// Only valid once Spawn has set _player.
        /// </summary>
        private static GamePlayerController Pad => (GamePlayerController)_player.Controller;

        /// <summary>
        /// Returns the raw byte of the state, so tests compare it with a cast PlayerState or with a
        /// state number as it stands.
        /// </summary>
        private static byte State(Player hero) => ((FSM)typeof(Actor2d).GetField("_fsm", Hidden).GetValue(hero)).CurrentState;

        private static PlayerAttackStats AddAttack(string name)
        {
            // Every attack does 10 damage to either side and has the Normal type, which NewGame
            // registers. For example, Phyla's energy ends at 10 and Panther's doubled punch at 20.
            var attack = new PlayerAttackStats { Name = name, Damage = 10, DamagePlayer = 10, DamageType = new DamageTypeID("Normal") };
            AttackList.Singleton.Items.Add(attack);
            return attack;
        }

        /// <summary>A new game with one character, its attacks named as the hero code names them.</summary>
        private static CharacterInfo NewGame(params string[] attacks)
        {
            // A new stage context is made and run for one frame; the global settings are loaded
            // after that frame and then edited below.
            Paris.Host.Program.Frame(StageStart.StartNew("Paris.Engine.Stages.Stage"));
            GlobalSettings.LoadAll();
            // Pools are emptied because projectile paths such as Test/Hammer are the same from
            // test to test.
            GameObjectPoolManager.Singleton.Pools.Clear();
            GameSettings s = GameSettings.Singleton;
            s.PlayerDefaultActorTemplate = "Test/Hero"; // the characters name no template of their own
            // Hit picks a damage type by name, so only Normal and Electric are valid there.
            s.DamageTypes.Add(new DamageType { Name = "Normal" });
            s.DamageTypes.Add(new DamageType { Name = "Electric", Elemental = DamageType.ElementalFlag.Electric });
            // One rank, reached with the first XP point, whose reward is the hero's passive skill.
            s.HeroRanks.Add(new HeroRank { XPRequirement = 1, Reward = HeroRank.RankReward.PassiveSkill });
            // Extra attacks go in first, under the names the game code looks them up by, such as
            // PunchChargedUp or PlayerBlockChargedAttack; unknown names just sit unused.
            foreach (string name in attacks)
                AddAttack(name);
            // The character data names the attacks of every move (the defaults name the air, special, throw and swinging kick attacks).
            foreach (string name in new[] { "PlayerAirAttack", "PlayerSpecialAttack", "PlayerThrow", "PlayerPowerThrow", "PlayerSwingingKickAttack" })
                AddAttack(name);
            CharacterManager.Singleton.Characters.Clear();
            // Punch is the character's only basic attack, so a plain attack press starts Punch
            // unless a passive changes it.
            _character = new CharacterInfo { InternalName = "Hero", HeavySwingAttack = new AttackID(AddAttack("Heavy").ID), TackleAttack = new AttackID(AddAttack("Tackle").ID) };
            _character.Attack.Add(new CharacterAttackInfo { AttackID = new AttackID(AddAttack("Punch").ID) });
            _character.PowerAttack.Add(new CharacterAttackInfo { AttackID = new AttackID(AddAttack("Power").ID) });
            _character.ParryAttack.Add(new CharacterAttackInfo { AttackID = new AttackID(AddAttack("Counter").ID) });
            CharacterManager.Singleton.Characters.Add(_character);
            return _character;
        }

        /// <summary>
        /// The stage start spawns the player's two heroes of the type from the default template (the program hands them their player and slot),
        /// the template's properties set by the content action; the first is in play.
        /// </summary>
        private static T Spawn<T>(int xp = 0, global::System.Action<T> content = null) where T : Player => (T)Spawn(typeof(T), xp, hero => content?.Invoke((T)hero));

        private static Player Spawn(global::System.Type type, int xp = 0, global::System.Action<Player> content = null)
        {
            // The first hero's total XP is set, and xp 1 meets the single rank's requirement of 1.
            // That rank's reward is the passive skill, while xp 0 leaves it locked.
            _player = StageStart.Host;
            ((SaveGame)_player.Save).Heroes[0].TotalXP = xp;
            foreach (GamePlayerHeroInfo info in _player.Heroes)
                info.CharacterIndex = 0;
            // The content action runs on both heroes before the stage start spawns them, so
            // template settings such as Grenades or WebPullCanActivate are in place from the
            // start.
            var heroes = new[] { (Player)global::System.Activator.CreateInstance(type), (Player)global::System.Activator.CreateInstance(type) };
            foreach (Player each in heroes)
                content?.Invoke(each);
            // Only the first hero, the one in play, is returned. It gets a looping Idle with a
            // body box so blows have something to land on.
            Player hero = StageStart.Run(_player, new Vector3(100, 200, 0), "Test/Hero", heroes)[0];
            AddAnimation(hero, "Idle", Animator2dData.HitBox.HitBoxType.Body, loop: true);
            return hero;
        }

        /// <summary>Spawns the object through a pool, as the engine spawns its templates.</summary>
        private static void Pool(GameObject2d gameObject, Vector3 position) => StageStart.Spawn(gameObject, position);

        private static void Frames(int count)
        {
            // Ticks the host loop on the singleton context, the same context NewGame started.
            for (int i = 0; i < count; i++)
                Paris.Host.Program.Frame(GameContextManager.Singleton);
        }

        /// <summary>Ticks up to the given number of frames, until the condition holds; false if it never does.</summary>
        private static bool FramesUntil(int count, global::System.Func<bool> condition)
        {
            // Each round runs a frame and then checks, so even a condition that already holds
            // costs one frame; after count frames without it the result is false.
            for (int i = 0; i < count; i++)
            {
                Frames(1);
                if (condition())
                    return true;
            }
            return false;
        }

        [Fact]
        public void WolverineHoldingBlockForASecondStartsTheChargedCounter()
        {
            // BlockParry makes the block action a block. After 5 frames held the hero is in Block,
            // and the charged counter must start within the next 60 frames.
            NewGame("PlayerBlockChargedAttack").Defense = Player.DefenseType.BlockParry;
            var hero = Spawn<Wolverine>();
            Frames(1);
            Pad.SetHeld(Pad.DodgeBlockParryAction, true);
            Frames(5);
            Assert.Equal(Player.PlayerState.Block, (Player.PlayerState)State(hero));
            Assert.True(FramesUntil(60, () => hero.CurrentAttack?.Name == "PlayerBlockChargedAttack"));
        }
    
        /// <summary>A blow of that damage type lands on the hero, from a hazard of the stage; the hero's hurt (of no set duration) passes.</summary>
        private static void Hit(Player hero, string damageType = "Normal")
        {
            // Each call adds another attack named Blow, set to the given type, whose name must be
            // one NewGame registered.
            PlayerAttackStats blow = AddAttack("Blow");
            blow.DamageType = new DamageTypeID(damageType);
            // The blow lands 10 units in front of the hero.
            StageStart.Blow(blow, hero.Position + new Vector3(10, 0, 0));
            Frames(1);
            // If the blow put the hero in Hurt, he gets up to 60 frames to leave it; the assert
            // fails if he is still hurt after that.
            Assert.True(State(hero) != (byte)Player.PlayerState.Hurt || FramesUntil(60, () => State(hero) != (byte)Player.PlayerState.Hurt));
        }

        /// <summary>The object's animation content (none is here): two frames of 0.1 s with a vulnerability box of that kind, the first sending the message.</summary>
        private static void AddAnimation(Paris.Engine.GameObject.AnimatedGameObject hero, string name, Animator2dData.HitBox.HitBoxType box, CombatReactionAnimationMessageData.Reaction? message = null, bool loop = false)
        {
            var frame = new Animator2dData.Frame { Duration = 0.1f };
            // The box runs from -20 to 20 across and from -60 to 0 up, around the object's
            // position.
            frame.VulnerabilityBoxes.Add(new Animator2dData.HitBox { BoxType = box, Box = new Rectangle(-20, -60, 40, 60) });
            if (message != null)
                frame.Messages.Add(new AnimationCustomMessage { Type = CustomMessageTypes.CombatReaction, Data = new CombatReactionAnimationMessageData { ReactionState = message.Value } });
            // The second frame takes the first frame's box list itself, so both frames carry the
            // same boxes. Only the first frame sends the message.
            hero.Animator.AnimationData.Animations.Add(new Animator2dData.Animation { Name = name, Loop = loop, Frames = { frame, new Animator2dData.Frame { Duration = 0.1f, VulnerabilityBoxes = frame.VulnerabilityBoxes } } });
            // Init runs after the animation is in the set, so it includes this animation.
            hero.Animator.AnimationData.Init();
        }

        /// <summary>A projectile attack whose projectile (an actor template, not here) is the given object, pooled as the engine pools templates.</summary>
        private static ProjectileAttackStats AddProjectile(string name, Vector3 speed, params Projectile[] projectiles)
        {
            // The pool path is Test/ plus the name. The pool gets one slot per object given, and
            // those objects are what the pool hands out when the attack fires.
            var attack = new ProjectileAttackStats { Name = name, ProjectilePath = "Test/" + name, Speed = speed, MaxSpeed = speed, DamageType = new DamageTypeID("Normal") };
            AttackList.Singleton.Items.Add(attack);
            GameObjectPoolManager.Singleton.AddPool(attack.ProjectilePath, projectiles.Length);
            foreach (Projectile projectile in projectiles)
                GameObjectPoolManager.Singleton.Pools[attack.ProjectilePath].Objects.Add(new GameObjectPoolManager.PooledObject { GameObject = projectile });
            return attack;
        }

        /// <summary>The power attack shoots the projectile attack when its animation (content) sends its message.</summary>
        private static void PowerAttackShoots(Player hero, ProjectileAttackStats projectile)
        {
            var power = (PlayerAttackStats)AttackList.Singleton.GetAttack("Power");
            // The step fires along +x and names the projectile stats by ID.
            power.ProjectileAttackSteps.Add(new ProjectileAttackStep { Direction = Vector3.UnitX, ProjectileAttackID = new DerivedAttackID<ProjectileAttackStats>(projectile.ID) });
            power.AnimNormal.AnimStart = new AnimationID("PowerShot");
            // The first frame of PowerShot sends SpawnProjectile.
            AddAnimation(hero, "PowerShot", Animator2dData.HitBox.HitBoxType.Body, CombatReactionAnimationMessageData.Reaction.SpawnProjectile);
        }

        private static void Press(int action)
        {
            // The action is held for one frame and then released; the release is first read on the
            // next frame run.
            Pad.SetHeld(action, true);
            Frames(1);
            Pad.SetHeld(action, false);
        }

        [Fact]
        public void AHerosGrabHoldsAnEnemyAndThrowsIt()
        {
            NewGame();
            (_character.CanGrab, _character.MaxAmmo) = (true, 0); // the power button grabs
            // The throw's knockdown has a horizontal impulse of 300 and a vertical impulse of 200.
            GameSettings.Singleton.KnockdownTypes.Add(new KnockdownType { Name = "Thrown", KnockdownHorizontalImpulse = new Impulse(300, 0), KnockdownVerticalImpulse = new Impulse(200, 0) });
            var toss = (PlayerAttackStats)AttackList.Singleton.GetAttack("PlayerThrow");
            (toss.KnockdownType, toss.AnimNormal.AnimStart) = (new KnockdownTypeID("Thrown"), new AnimationID("Throw"));
            var hero = Spawn<Player>();
            // The grab antic's frame reaches ahead of the hero; the throw's first frame lets go (content).
            StageStart.AddAnimation(hero, "Grabantic", new Rectangle(0, -60, 40, 60), null, 0.1f, false);
            AddAnimation(hero, "Throw", Animator2dData.HitBox.HitBoxType.Body, CombatReactionAnimationMessageData.Reaction.Throw);
            var enemy = new EnemyBrawler();
            // The brawler stands 25 units ahead, inside the grab antic's box, which spans 0 to 40
            // in front of the hero.
            Pool(enemy, hero.Position + new Vector3(25, 0, 0));
            AddAnimation(enemy, "Idle", Animator2dData.HitBox.HitBoxType.Body, loop: true);
            Frames(1);
            Press(Pad.PowerAttackAction);
            Assert.True(FramesUntil(30, () => State(hero) == (byte)Player.PlayerState.Grab));
            Assert.Same(enemy, hero.GrabTarget);
            // After 10 frames the brawler must name the hero as its grabber, and a single attack
            // press then switches the hero to Throw.
            Frames(10);
            Assert.Same(hero, enemy.GrabInstigator); // held
            Press(Pad.AttackAction);
            Assert.Equal((byte)Player.PlayerState.Throw, State(hero));
            // The throw must carry the enemy more than 100 units past the hero and land it, and
            // the enemy must no longer be held.
            Assert.True(FramesUntil(60, () => enemy.Position.X > hero.Position.X + 100 && enemy.IsOnGround));
            Assert.Null(enemy.GrabInstigator);
        }

        [Theory]
        [InlineData(typeof(Wolverine), null)] // his stab lands as its animation ends
        [InlineData(typeof(Phoenix), CombatReactionAnimationMessageData.Reaction.AttackImpact)] // her blow lands at its impact
        public void AHeldEnemyTakesItsGrabbersBlowsWhileTheHoldLastsUntilTheyRunOut(global::System.Type type, CombatReactionAnimationMessageData.Reaction? impact)
        {
            NewGame("PhoenixMashAttack");
            (_character.CanGrab, _character.MaxAmmo) = (true, 0); // the power button grabs
            ((PlayerAttackStats)AttackList.Singleton.GetAttack("PhoenixMashAttack")).AnimNormal.AnimStart = new AnimationID("Mash");
            // The power throw's knockdown, which the last press uses, is the Thrown impulse.
            GameSettings.Singleton.KnockdownTypes.Add(new KnockdownType { Name = "Thrown", KnockdownHorizontalImpulse = new Impulse(300, 0), KnockdownVerticalImpulse = new Impulse(200, 0) });
            ((PlayerAttackStats)AttackList.Singleton.GetAttack("PlayerPowerThrow")).KnockdownType = new KnockdownTypeID("Thrown");
            var hero = Spawn(type);
            _character.GrabAnim.SourceData = hero.Animator.AnimationData; // the character's animation set (content) is the one its hero plays
            StageStart.AddAnimation(hero, "Grabantic", new Rectangle(0, -60, 40, 60), null, 0.1f, false);
            AddAnimation(hero, "Grab", Animator2dData.HitBox.HitBoxType.Body, loop: true);
            // For Phoenix, Mash sends AttackImpact on its first frame; for Wolverine no message is
            // sent.
            AddAnimation(hero, "Mash", Animator2dData.HitBox.HitBoxType.Body, impact);
            var enemy = new EnemyBrawler { MaxHP = 100 };
            Pool(enemy, hero.Position + new Vector3(25, 0, 0));
            AddAnimation(enemy, "Idle", Animator2dData.HitBox.HitBoxType.Body, loop: true);
            Frames(1);
            Press(Pad.PowerAttackAction);
            // The hero must be in Grab and holding this enemy within 30 frames of the power press.
            Assert.True(FramesUntil(30, () => State(hero) == (byte)Player.PlayerState.Grab && hero.GrabTarget == enemy));
            for (int blow = 1; blow <= 3; blow++)
            {
                // HP is read again before each press, so each blow has to lower it on its own.
                int hp = enemy.HP;
                Press(Pad.AttackAction);
                Assert.True(FramesUntil(20, () => enemy.HP < hp), $"blow {blow}");
                Frames(12); // the blow ends
                Assert.Same(hero, enemy.GrabInstigator); // still held
            }
            Press(Pad.AttackAction); // the blows have run out: this press throws her or pulls her away
            Assert.Equal((byte)Player.PlayerState.Throw, State(hero));
            // Only Phoenix is checked for still holding the enemy once the throw state starts.
            if (type == typeof(Phoenix))
                Assert.Same(enemy, hero.GrabTarget); // her pull-away (the throw's animation) acts on the enemy she holds
        }

        [Fact]
        public void BlackPantherHitWithHisPassiveUnlockedMakesHisNextAttackASonicCounter()
        {
            NewGame();
            // xp 1 unlocks Black Panther's passive before he takes the blow.
            var hero = Spawn<BlackPanther>(xp: 1);
            Frames(1);
            Hit(hero);
            Press(Pad.AttackAction);
            Assert.Equal("Punch", hero.CurrentAttack?.Name);
            // A damage of 20 is the punch's 10 doubled; with the passive locked the same punch
            // does 10.
            Assert.Equal(20, hero.CurrentAttackDamageInfo.Damage);
            Assert.Equal(DamageType.ElementalFlag.Sonic, ((Paris.Game.Damage.DamageInfoEx)hero.CurrentAttackDamageInfo).DamageType.Elemental);
        }

        [Fact]
        public void StormAbsorbsAnElectricHitAndChargesUpHerNextAttack()
        {
            NewGame("PunchChargedUp");
            var hero = Spawn<Storm>(xp: 1);
            Frames(1);
            // The Electric blow is what should turn the next punch into PunchChargedUp.
            Hit(hero, "Electric");
            Press(Pad.AttackAction);
            Assert.Equal("PunchChargedUp", hero.CurrentAttack?.Name);
        }
    
        /// <summary>A hero whose defense is a block pose (its frame a shield box), parrying within 0.2 s of taking it.</summary>
        private static T SpawnBlocker<T>(int xp = 0) where T : Player
        {
            CharacterInfo character = NewGame("PlayerBlockChargedAttack");
            character.Defense = Player.DefenseType.BlockParry;
            character.BlockLoopAnim = new AnimationID("Block");
            // The parry window is 0.2 s in every difficulty slot, and the Block loop's frames
            // carry a Shield box.
            GameSettings.Singleton.BlockParryWindowDuration = new DifficultyFloat(0.2f, 0.2f, 0.2f);
            var hero = Spawn<T>(xp);
            AddAnimation(hero, "Block", Animator2dData.HitBox.HitBoxType.Shield, loop: true);
            Frames(1);
            return hero;
        }

        [Fact]
        public void PhylaVellParryingWithHerPassiveUnlockedAbsorbsFocus()
        {
            var hero = SpawnBlocker<PhylaVell>(xp: 1);
            Pad.SetHeld(Pad.DodgeBlockParryAction, true);
            // The blow lands 2 frames after block is held, inside the 0.2 s window, so it is
            // parried. Energy rises from 0 to 10, the same as the blow's damage.
            Frames(2);
            hero.Energy = 0;
            Hit(hero);
            Assert.Equal(10, hero.Energy);
            Assert.Equal(Player.PlayerState.Parry, (Player.PlayerState)State(hero));
        }

        [Fact]
        public void PhoenixWithFullFocusAndHerPassiveUnlockedAttacksFromTheAirOnFire()
        {
            NewGame("PhoenixFireAirAttack");
            var hero = Spawn<Phoenix>(xp: 1);
            Frames(1);
            // A jump, 5 frames to leave the ground, then an attack in the air, which should pick
            // the fire air attack.
            Press(Pad.JumpAction);
            Frames(5);
            Press(Pad.AttackAction);
            Assert.Equal("PhoenixFireAirAttack", hero.CurrentAttack?.Name);
        }
    
        /// <summary>Beta Ray Bill throws his hammer with his power attack.</summary>
        private static BetaRayBill ThrowHammer(out HammerProjectile hammer)
        {
            NewGame();
            // The hammer's MaxFlyDistance is 100, and it flies at 300 along x.
            hammer = new HammerProjectile { MaxFlyDistance = 100 };
            var hero = Spawn<BetaRayBill>();
            PowerAttackShoots(hero, AddProjectile("Hammer", new Vector3(300, 0, 0), hammer));
            Frames(1);
            // The power press shoots the hammer, because PowerAttackShoots links the power attack
            // to the Hammer projectile.
            Press(Pad.PowerAttackAction);
            return hero;
        }

        [Fact]
        public void BetaRayBillsHammerFliesOutAndComesBackWhenCalled()
        {
            var hero = ThrowHammer(out HammerProjectile hammer);
            Assert.Same(hero, hammer.Owner);
            // Once the hammer is 100 or more ahead, a second power press after 5 frames calls it
            // back. It must go inactive and end within 30 units of the hero.
            Assert.True(FramesUntil(60, () => hammer.Position.X - hero.Position.X >= 100));
            Frames(5);
            Press(Pad.PowerAttackAction);
            Assert.True(FramesUntil(60, () => !hammer.Active));
            Assert.True(Vector2.Distance(hammer.Position2D, hero.Position2D) <= 30);
        }

        [Fact]
        public void BetaRayBillsHammerOutCostsAShotASecondAndComesBackWhenNoneIsLeft()
        {
            var hero = ThrowHammer(out HammerProjectile hammer);
            Frames(70);
            // After 70 frames Ammo reads 2, so one shot has been spent while the hammer is still
            // out.
            Assert.Equal(2, hero.Ammo);
            Assert.True(hammer.Active);
            // The hammer must fly back on its own within 180 frames, and by then Ammo is 0.
            Assert.True(FramesUntil(180, () => hammer.FlyingBack));
            Assert.Equal(0, hero.Ammo);
            Assert.True(FramesUntil(60, () => !hammer.Active));
        }
    
        [Fact]
        public void RocketsGrenadePickFollowsItsWeightsAndRepeatsNoneThreeTimesRunning()
        {
            NewGame();
            var grenades = new global::System.Collections.Generic.Dictionary<char, ShotProjectile[]>();
            var settings = new global::System.Collections.Generic.List<RocketRacoon.RocketRacoonGrenadeSettings>();
            // F and N have chance 100 and D has 0. Each grenade pools 30 shot objects under Test/
            // plus its letter.
            foreach ((char name, int chance) in new[] { ('F', 100), ('D', 0), ('N', 100) })
            {
                grenades[name] = global::System.Linq.Enumerable.Range(0, 30).Select(i => new ShotProjectile()).ToArray();
                ProjectileAttackStats grenade = AddProjectile(name.ToString(), new Vector3(100, 0, 0), grenades[name]);
                settings.Add(new RocketRacoon.RocketRacoonGrenadeSettings { Projectile = new DerivedAttackID<ProjectileAttackStats>(grenade.ID), Chance = chance });
            }
            // The grenade settings are added to both heroes through the content action before they
            // spawn.
            var hero = Spawn<RocketRacoon>(content: rocket => rocket.Grenades.AddRange(settings));
            // The power attack is built around F's stats. Which grenade was really thrown is read
            // from which pool's objects now have the hero as their owner.
            PowerAttackShoots(hero, AttackList.Singleton.GetAttack("F") as ProjectileAttackStats);
            Frames(1);
            string thrown = "";
            for (int i = 0; i < 30; i++)
            {
                Press(Pad.PowerAttackAction);
                Frames(10);
                // A letter is appended for every pool whose count of owned projectiles is higher
                // than that letter's count in thrown. For example, with thrown "FN" and three F
                // objects owned, F is appended.
                thrown += string.Concat(grenades.Where(g => g.Value.Count(p => p.Owner == hero) > thrown.Count(c => c == g.Key)).Select(g => g.Key));
            }
            // The weightless grenade never comes; the history lets no grenade come three times running.
            Assert.Matches("^[FN]{10,}$", thrown);
            // With F and N both weighted, neither may come three times in a row.
            Assert.DoesNotContain("FFF", thrown);
            Assert.DoesNotContain("NNN", thrown);

            // With one grenade left to roll, it comes every time, three times running and more.
            hero.Grenades.RemoveAt(2);
            // RemoveAt(2) drops N, leaving F and the weightless D. Thirty more presses must then
            // give at least three more F and no new N.
            for (int i = 0; i < 30; i++)
            {
                Press(Pad.PowerAttackAction);
                Frames(10);
            }
            Assert.True(grenades['F'].Count(p => p.Owner == hero) >= thrown.Count(c => c == 'F') + 3);
            Assert.Equal(thrown.Count(c => c == 'N'), grenades['N'].Count(p => p.Owner == hero));
        }
    
        [Fact]
        public void CosmicGhostRiderSpendsAShotOfAmmoPerHeldShotUntilEmptyThenRefills()
        {
            NewGame("CosmicGhostRiderPowerHoldAttack");
            // The ammo refill takes 1 s.
            _character.FullAmmoCooldown = 1f;
            var hero = Spawn<CosmicGhostRider>();
            var shots = global::System.Linq.Enumerable.Range(0, 10).Select(i => new ShotProjectile()).ToArray();
            var hold = (PlayerAttackStats)AttackList.Singleton.GetAttack("CosmicGhostRiderPowerHoldAttack");
            // Each shot costs 1 ammo, and ten shot objects are pooled, more than the three ammo
            // allow.
            hold.AmmoCost = 1;
            hold.ProjectileAttackSteps.Add(new ProjectileAttackStep { Direction = Vector3.UnitX, ProjectileAttackID = new DerivedAttackID<ProjectileAttackStats>(AddProjectile("Chain", new Vector3(300, 0, 0), shots).ID) });
            (hold.AnimNormal.AnimLoop, hold.AnimNormal.LoopDuration, hold.AnimNormal.AnimRecovery) = (new AnimationID("HoldShot"), 10f, new AnimationID("PowerEnd"));
            // The power attack gets its start, loop and end animations, each with a body box.
            var power = ((PlayerAttackStats)AttackList.Singleton.GetAttack("Power")).AnimNormal;
            (power.AnimStart, power.AnimLoop, power.AnimRecovery) = (new AnimationID("PowerStart"), new AnimationID("PowerLoop"), new AnimationID("PowerEnd"));
            foreach (string name in new[] { "PowerStart", "PowerLoop", "PowerEnd" })
                AddAnimation(hero, name, Animator2dData.HitBox.HitBoxType.Body);
            // HoldShot loops, and its first frame sends SpawnProjectile, so each pass through it
            // fires one shot.
            AddAnimation(hero, "HoldShot", Animator2dData.HitBox.HitBoxType.Body, CombatReactionAnimationMessageData.Reaction.SpawnProjectile, loop: true);
            Frames(1);
            // Ammo starts at 3.
            Assert.Equal(3, hero.Ammo);
            Pad.SetHeld(Pad.PowerAttackAction, true);
            // After 90 frames of holding, all 3 ammo are spent and exactly 3 shots belong to the
            // hero, one per ammo.
            Frames(90);
            Assert.Equal(0, hero.Ammo);
            Assert.Equal(3, shots.Count(shot => shot.Owner == hero));
            Pad.SetHeld(Pad.PowerAttackAction, false);
            // Once the action is released, ammo must be back to 3 within 120 frames.
            Assert.True(FramesUntil(120, () => hero.Ammo == 3));
        }
    
        [Fact]
        public void SilverSurferRisesOnHisBoardThenCoastsForward()
        {
            NewGame();
            // The rise moves the hero up at a vertical speed of 400 during its antic, and its loop
            // lasts 1 s.
            PlayerAttackStats rise = AddAttack("Rise");
            (rise.AttackerVerticalMovementEnabledAntic, rise.AttackerVerticalSpeedZ) = (true, 400f);
            (rise.AnimNormal.AnimStart, rise.AnimNormal.AnimLoop, rise.AnimNormal.AnimRecovery, rise.AnimNormal.LoopDuration) = (new AnimationID("RiseStart"), new AnimationID("RiseLoop"), new AnimationID("RiseEnd"), 1f);
            // The character uses this attack as its rising attack, started below by holding jump
            // and attack together.
            _character.AttackRising = new AttackID(rise.ID);
            var hero = Spawn<SilverSurfer>();
            foreach (string name in new[] { "RiseStart", "RiseLoop", "RiseEnd" })
                AddAnimation(hero, name, Animator2dData.HitBox.HitBoxType.Body);
            Frames(1);
            Pad.SetHeld(Pad.JumpAction, true);
            Pad.SetHeld(Pad.AttackAction, true);
            // The rising attack lifts him past the push-up height; then the board coasts forward.
            Assert.True(FramesUntil(30, () => State(hero) == 41));
            // The test waits for state number 41, then requires a height of at least 60.
            Assert.True(hero.Position.Z >= 60);
            float x = hero.Position.X;
            Frames(10);
            // In 10 frames he must move more than 20 units forward along x.
            Assert.True(hero.Position.X > x + 20);
            // Once the board stops rising the coast ends and he comes back down to the floor, off his flight.
            Assert.True(FramesUntil(900, () => hero.Position.Z == 0 && State(hero) == (byte)Player.PlayerState.Idle));
            // Once he is back on the floor in Idle, he must no longer be flying.
            Assert.False(hero.IsFlying);
        }
    
        /// <summary>A web hero: the character swings, the game settings give the swing's reach, and the hero's template says whether it pulls with its web.</summary>
        private static Player SpawnWebHero(global::System.Type type, bool webPull = false)
        {
            // The web pull attacks and Venom's swinging kick are registered by the names the code
            // looks up, and WebSwinging is turned on for the character.
            NewGame("PlayerWebPullCapturedAttack", "PlayerWebPullGrazedAttack", "PlayerWebPullDeliveredAttack", "VenomPassiveSwingingKickAttack").WebSwinging = true;
            // The web swing settings fix its start height and reach, the anchor offset of
            // (80,0,120), end distances of 100, and angle speeds from 90 up to 180 degrees with an
            // acceleration of 90.
            GameSettings s = GameSettings.Singleton;
            (s.WebSwingMaxHeightFromGroundToStart, s.WebSwingMinimumDistanceFromTopToStart, s.WebSwingInputBackInputBackBufferDuration) = (200f, 50f, 0.2f);
            (s.WebSwingStartHeightFromGround, s.WebSwingKickAmountLimit, s.WebSwingSpeedFactor, s.WebSwingSpeedRatioMax) = (60, 3, 300f, 1f);
            (s.WebSwingAnchorOffset, s.WebSwingEndDistanceFromAnchor, s.WebSwingKickEndDistanceFromAnchor) = (new Vector3(80, 0, 120), 100f, 100f);
            (s.WebSwingAngleStartSpeedDegrees, s.WebSwingAngleMaxSpeedDegrees, s.WebSwingAngleAccelDegrees) = (90f, 180f, 90f);
            // WebPullCanActivate is set on both heroes before they spawn.
            return Spawn(type, content: hero => ((WebUsingPlayer)hero).WebPullCanActivate = webPull);
        }

        [Theory]
        [InlineData(typeof(Spiderman))]
        [InlineData(typeof(Venom))]
        public void AWebHeroJumpingAgainInTheAirSwingsOnHisWeb(global::System.Type type)
        {
            Player hero = SpawnWebHero(type);
            Frames(1);
            Press(Pad.JumpAction);
            Frames(10);
            // A second jump 10 frames after the first, while in the air; the test waits for state
            // number 43.
            Press(Pad.JumpAction);
            Assert.True(FramesUntil(30, () => State(hero) == 43));
            // The swing carries him round the anchor and lets him go.
            Assert.True(FramesUntil(300, () => State(hero) == (byte)Player.PlayerState.Fall));
        }
    
        [Fact]
        public void SpiderMansSwingingKickCountsEachEnemyItHurtsOnce()
        {
            // The kick's frame box spans -200 to 200 across and -300 to 100 up, which covers both
            // enemies.
            var hero = (Spiderman)SpawnWebHero(typeof(Spiderman));
            // The kick's animation (content) holds a wide attack box; the scene's hit pass lands the kick on each enemy, frame after frame.
            ((PlayerAttackStats)AttackList.Singleton.GetAttack("PlayerSwingingKickAttack")).AnimNormal.AnimStart = new AnimationID("Kick");
            StageStart.AddAnimation(hero, "Kick", new Rectangle(-200, -300, 400, 400), null);
            var enemies = new[] { new EnemyBrawler { MaxHP = 50 }, new EnemyBrawler { MaxHP = 50 } };
            foreach (Enemy enemy in enemies)
            {
                // Both enemies stand at the same spot, 40 units ahead of the hero at x=100.
                Pool(enemy, new Vector3(140, 200, 0));
                foreach (string name in new[] { "Idle", "Walk" })
                    AddAnimation(enemy, name, Animator2dData.HitBox.HitBoxType.Body, loop: true);
            }
            Frames(1);
            Press(Pad.JumpAction);
            Frames(10);
            Press(Pad.AttackAction);
            // A jump, then an attack in the air 10 frames later; state number 44 is awaited, and
            // the box then overlaps both enemies for 5 more frames.
            Assert.True(FramesUntil(30, () => State(hero) == 44));
            Frames(5);
            // The history must hold each enemy once, in spawn order, even though the box covers
            // them on several frames.
            Assert.Equal(new[] { enemies[0].Id, enemies[1].Id }, ((IComboAchievementPlayer)hero).ComboTargetHistory);
        }
    
        [Theory]
        [InlineData(typeof(Spiderman), PlayerStates.Count)] // the delivered attack
        [InlineData(typeof(Venom), (int)Player.PlayerState.GrabAntic)]
        public void AWebHeroHoldingAttackPullsTheEnemyInFrontOnHisWeb(global::System.Type type, int resultState)
        {
            var hero = (WebUsingPlayer)SpawnWebHero(type, webPull: true);
            GameSettings s = GameSettings.Singleton;
            (s.WebPullWebReach, s.WebPullWebHeightFromGround, s.WebPullWebDepth, s.WebPullDeliveredAttackRange) = (150, 40, new Paris.Engine.Types.Range(-10, 10), 20);
            (s.WebPullGrabOffsetInFrontOfTarget, s.WebPullGrabTargetMaxSpeed, s.WebPullGrabTargetAcceleration) = (16, 300f, 1000f);
            var enemy = new EnemyBrawler();
            // The enemy stands 100 units ahead at the hero's depth of 200, inside the web reach of
            // 150.
            Pool(enemy, new Vector3(200, 200, 0));
            foreach (string name in new[] { "Idle", "Walk" })
                AddAnimation(enemy, name, Animator2dData.HitBox.HitBoxType.Body, loop: true);
            Frames(1);
            Pad.SetHeld(Pad.AttackAction, true);
            // While attack is held, the hero must reach state number 41 with this enemy as his
            // grab target.
            Assert.True(FramesUntil(60, () => State(hero) == 41 && hero.GrabTarget == enemy));
            Assert.True(FramesUntil(60, () => State(hero) == resultState));
            // At the end, the enemy must have been pulled to less than 40 units ahead of the hero.
            Assert.True(enemy.Position.X - hero.Position.X < 40);
        }

        [Fact]
        public void AWebHerosPullDoesNotTakeHoldOfTaskmasterHoldingItsShield()
        {
            Player hero = SpawnWebHero(typeof(Spiderman), webPull: true);
            GameSettings s = GameSettings.Singleton;
            (s.WebPullWebReach, s.WebPullWebHeightFromGround, s.WebPullWebDepth) = (150, 40, new Paris.Engine.Types.Range(-10, 10));
            var boss = BossTests.WithData(new Taskmaster()); // its data as a level gives it
            // Taskmaster is pooled at the same spot as the brawler in the pull test: 100 ahead, at
            // the same depth.
            Pool(boss, new Vector3(200, 200, 0));
            foreach (string name in new[] { "Idle", "Walk" })
                AddAnimation(boss, name, Animator2dData.HitBox.HitBoxType.Body, loop: true);
            Frames(1);
            Pad.SetHeld(Pad.AttackAction, true);
            Assert.True(FramesUntil(60, () => State(hero) == (byte)Player.PlayerState.HeavySwingAttack)); // the web shoots
            // False means that in 30 frames the boss never became the grab target.
            Assert.False(FramesUntil(30, () => hero.GrabTarget == boss)); // its shield takes the web
        }
    
        [Fact]
        public void ABlockParriesOnlyWithinItsWindowAndWolverinesParryIsHisChargedCounter()
        {
            var phyla = SpawnBlocker<PhylaVell>(xp: 1);
            Pad.SetHeld(Pad.DodgeBlockParryAction, true);
            // Block has been held for 30 frames, past the 0.2 s window at the Dt of 1/60 s, so the
            // blow is only blocked: HP stays at 100, energy stays 0, and the hero is still in
            // Block.
            Frames(30);
            phyla.Energy = 0;
            Hit(phyla);
            Assert.Equal(100, phyla.HP); // blocked
            Assert.Equal(0, phyla.Energy);
            Assert.Equal(Player.PlayerState.Block, (Player.PlayerState)State(phyla));

            // SpawnBlocker calls NewGame again, so Wolverine starts in a new stage with fresh
            // settings.
            var wolverine = SpawnBlocker<Wolverine>();
            Pad.SetHeld(Pad.DodgeBlockParryAction, true);
            // 2 frames in, the blow falls inside the window, and Wolverine's parry starts his
            // charged counter.
            Frames(2);
            Hit(wolverine);
            Assert.Equal("PlayerBlockChargedAttack", wolverine.CurrentAttack?.Name);
        }

        [Fact]
        public void PassivesStayLockedWithoutTheirRankReward()
        {
            // The same steps as the unlocked tests, but xp is 0, below the rank's requirement of
            // 1.
            NewGame("PunchChargedUp");
            var storm = Spawn<Storm>();
            Frames(1);
            Hit(storm, "Electric");
            Press(Pad.AttackAction);
            // Storm keeps the plain punch after an Electric hit.
            Assert.Equal("Punch", storm.CurrentAttack?.Name);

            var panther = Spawn<BlackPanther>();
            Frames(1);
            Hit(panther);
            Press(Pad.AttackAction);
            // Panther's punch keeps its base damage of 10.
            Assert.Equal(10, panther.CurrentAttackDamageInfo.Damage);

            var phyla = SpawnBlocker<PhylaVell>();
            Pad.SetHeld(Pad.DodgeBlockParryAction, true);
            Frames(2);
            phyla.Energy = 0;
            Hit(phyla);
            Assert.Equal(Player.PlayerState.Parry, (Player.PlayerState)State(phyla));
            // Phyla still parries within the window, but her energy stays 0.
            Assert.Equal(0, phyla.Energy);
        }

        [Fact]
        public void StormsChargeComesOnlyFromElectricHitsAndRunsOut()
        {
            NewGame("PunchChargedUp");
            var storm = Spawn<Storm>(xp: 1);
            // The charge lasts 0.5 s. The Normal hit first must give no charge, and an Electric
            // charge has run out after the 40 frames that follow.
            storm.ChargedUpDuration = 0.5f;
            Frames(1);
            Hit(storm);
            Press(Pad.AttackAction);
            Assert.Equal("Punch", storm.CurrentAttack?.Name);
            Frames(60);
            Hit(storm, "Electric");
            Frames(40);
            Press(Pad.AttackAction);
            Assert.Equal("Punch", storm.CurrentAttack?.Name);
        }
    }
}
