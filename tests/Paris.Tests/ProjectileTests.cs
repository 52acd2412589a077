/*
 * Checks the actors that react to attacks and contacts, each spawned into a fresh scene next to
 * the local host's heroes using the StageStart helpers. They are a space mine, a turret, a thrown
 * projectile, health and energy pickups, cosmic cubes and a breakable crate. Attacks are added to
 * the shared AttackList first, so the IDs the actors hold resolve to them. The hero's punch is a
 * real press on the hero's controller, so hits come from the scene's own hit pass as it is ticked.
 * Positions are chosen so the punch's 40 px reach overlaps the target's body box.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Damage;
using Paris.Engine.Data;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Player;
using Paris.Engine.Save;
using Paris.Engine.Scene;
using Paris.Game;
using Paris.Game.Actor;
using Paris.Game.Attacks;
using Paris.Game.Controller;
using Paris.Game.Data;
using Paris.Game.System.Attacks;
using Xunit;
using static Paris.Tests.StageStart;

namespace Paris.Tests
{
    public class ProjectileTests
    {
        /// <summary>
        /// Subclassed only to read the protected state machine: IsIdle is true while the mine is in
        /// its idle touch state.
        /// </summary>
        private class Mine : SpaceMine
        {
            public bool IsIdle => _fsm.IsInState((byte)TouchyState.Idle);
        }

        /// <summary>
        /// Adds the attack to the global AttackList and returns it, so the caller can hand its ID
        /// to the actors that refer to it.
        /// </summary>
        private static T AddAttack<T>(T attack) where T : AttackStats
        {
            AttackList.Singleton.Items.Add(attack);
            return attack;
        }

        private static DamageInfo Punch(GameObject2d attacker)
        {
            // Builds the damage of a 5-damage melee hit with the given object as attacker; the
            // turret test passes a projectile.
            return new MeleeAttackStats { Name = "Punch", Damage = 5 }.GenerateDamageInfo(attacker);
        }

        /// <summary>The character's punch (content): its animation starts on a frame that reaches 40 px ahead.</summary>
        private static PlayerAttackStats AddPunch()
        {
            // The animation named here is the one Strike gives a punch frame.
            var punch = AddAttack(new PlayerAttackStats { Name = "Punch", Damage = 5, DamagePlayer = 5 });
            punch.AnimNormal.AnimStart = new AnimationID("Punch");
            return punch;
        }

        /// <summary>The hero punches, pressed through the controller; the scene's hit pass lands it.</summary>
        private static void Strike(Scene2d scene, Player hero)
        {
            // The punch frame's box spans from 0 to 40 px ahead of the hero; holding attack for
            // one tick and releasing it for one makes a single press.
            AddAnimation(hero, "Punch", new Rectangle(0, -40, 40, 40), null, 0.1f, false);
            var pad = (GamePlayerController)hero.PlayerInfo.Controller;
            pad.SetHeld(pad.AttackAction, true);
            Tick(scene, 1);
            pad.SetHeld(pad.AttackAction, false);
            Tick(scene, 1);
        }

        [Fact]
        public void AStruckSpaceMineCountsDownExplodesHidesAndComesBackAfterItsCooldown()
        {
            Scene2d scene = NewScene();
            // The hero at x 80 punches up to x 120, which covers the mine's body from 90 to 110 at
            // x 100.
            Player hero = AddHeroes(new Vector3(80, 100, 0), out _, AddPunch());
            var body = AddAttack(new MeleeAttackStats { Name = "MineBody", Damage = 5 });
            var mine = new Mine { BodyAttack = new DerivedAttackID<MeleeAttackStats>(body.ID), IdleAnim = new AnimationID("Idle") };
            AddAnimation(mine, "Idle", null, new Rectangle(-10, -20, 20, 20));
            Spawn(mine, new Vector3(100, 100, 0));
            // Two ticks run before the strike so the hero and the mine are both in play.
            Tick(scene, 2);

            Strike(scene, hero);
            // The struck mine leaves idle at once.
            Assert.False(mine.IsIdle);
            // Countdown (3 s): still shown; then it explodes and hides for its cooldown (2.5 s).
            Tick(scene, 175);
            Assert.True(mine.Visible);
            // At 60 ticks a second, the countdown ends near tick 180, between the 175 and 185
            // checked here; the cooldown then ends near 180 + 150 = 330, between the 325 and 340
            // checked below.
            Tick(scene, 10);
            Assert.False(mine.Visible);
            Tick(scene, 140);
            Assert.False(mine.Visible);
            Tick(scene, 15);
            Assert.True(mine.Visible);
            Assert.True(mine.IsIdle);
        }

        [Fact]
        public void AStruckTurretFiresBackButNotAtItsOwnOrAnEnemysProjectile()
        {
            Scene2d scene = NewScene();
            Player hero = AddHeroes(new Vector3(80, 100, 0), out _, AddPunch());
            var shot = AddAttack(new MeleeAttackStats { Name = "TurretShot", Damage = 5 });
            // IgnoreEnemyProjectile is set so that the enemy-owned projectile below is refused as
            // well as the turret's own.
            var turret = new Turret { ActiveAttack = new DerivedAttackID<MeleeAttackStats>(shot.ID), IgnoreEnemyProjectile = true };
            AddAnimation(turret, "Idle", null, new Rectangle(-10, -20, 20, 20));
            Spawn(turret, new Vector3(100, 100, 0));
            Tick(scene, 2);

            // Each projectile, thrown first by the turret and then by an enemy, hits the turret
            // with a punch's damage; the turret reports no hit and starts no attack.
            foreach (GameObject2d owner in new GameObject2d[] { turret, new Enemy() })
            {
                var projectile = new Projectile();
                projectile.Throw(owner, new ProjectileAttackStats(), Vector3.UnitX, Vector3.Zero, Vector3.Zero, Vector3.Zero);
                Assert.Equal(AttackResult.NoHitValue, turret.ApplyAttack(projectile, 0, Punch(projectile), 0).Result);
                Assert.Null(turret.CurrentAttack);
            }

            // A hero's punch, on the other hand, makes the turret answer with its TurretShot
            // attack.
            Strike(scene, hero);
            Assert.Same(shot, turret.CurrentAttack);
        }

        [Fact]
        public void AProjectileThatHitsAppliesItsAttackToItsTargetButPassesItsOwner()
        {
            Scene2d scene = NewScene();
            // The heroes stand at x 20, behind the shooter, so the bolt flying in +X has only the
            // target ahead of it.
            AddHeroes(new Vector3(20, 100, 0), out _);
            var body = new Rectangle(-10, -40, 20, 40);
            var shooter = Spawn(new Enemy { MaxHP = 50 }, new Vector3(100, 100, 0));
            var target = Spawn(new Enemy { MaxHP = 50 }, new Vector3(200, 100, 0));
            foreach (Enemy enemy in new[] { shooter, target })
            {
                AddAnimation(enemy, "Idle", null, body);
                AddAnimation(enemy, "Walk", null, body);
            }
            // Pool(projectile) is the attack's projectile path, so Spawn hands back this same
            // instance, which lets the test play its Fly animation with its 8 px box.
            var projectile = new Projectile();
            AddAnimation(projectile, "Fly", new Rectangle(-4, -4, 8, 8), null);
            var attack = new ProjectileAttackStats { Name = "Bolt", Damage = 7, ProjectilePath = Pool(projectile), Speed = new Vector3(300, 0, 0), MaxSpeed = new Vector3(300, 0, 0) };

            Assert.Same(projectile, Projectile.Spawn(shooter, attack, shooter.Position, Vector3.UnitX));
            projectile.Animator.Play("Fly", false, 1f, "");
            // At 300 px a second, the bolt covers the 100 px to the target in about 20 of the 60
            // ticks. It passes over the shooter it starts inside, its owner, and the target takes
            // 50 − 7 = 43.
            Tick(scene, 60);

            Assert.Equal(50, shooter.HP);
            Assert.Equal(43, target.HP);
            Assert.False(projectile.Active);
        }

        [Fact]
        public void AHealthPickupHealsThePlayerOrRevivesAKnockedOutPartnerOnlyWhileTheHeroIsAlive()
        {
            Scene2d scene = NewScene();
            Player hero = AddHeroes(new Vector3(100, 100, 0), out Player partner);
            Vector3 here = hero.Position;

            // From 50 HP a pickup adds 10.
            hero.HP = 50;
            Spawn(new HealthPickup(), here);
            Tick(scene, 2);
            Assert.Equal(60, hero.HP);

            partner.HP = 0;
            // With ApplyToInactivePlayer, the knocked-out partner comes back at 6 HP and the hero
            // in play still gains 10, from 60 to 70.
            Spawn(new HealthPickup { ApplyToInactivePlayer = true }, here);
            Tick(scene, 2);
            Assert.Equal(70, hero.HP);
            Assert.Equal(6, partner.HP);

            // A pickup that heals only the hero in play is left for a hurt partner.
            hero.HP = hero.MaxHP;
            HealthPickup kept = Spawn(new HealthPickup(), here);
            Tick(scene, 2);
            Assert.True(kept.Active);
            // Despawned directly so it cannot be picked up in the next case.
            kept.Despawn();

            // With the hero in play knocked out, the pickup is left and the partner stays out.
            partner.HP = 0;
            hero.HP = 0;
            HealthPickup left = Spawn(new HealthPickup { ApplyToInactivePlayer = true }, here);
            Tick(scene, 2);
            Assert.True(left.Active);
            Assert.Equal(0, partner.HP);
        }

        [Fact]
        public void AnEnergyPickupRefillsEnergyAndIsLeftWhileEnergyIsFull()
        {
            Scene2d scene = NewScene();
            Player hero = AddHeroes(new Vector3(100, 100, 0), out _);

            // Spawned under a hero at full energy, the pickup stays active; once energy is 0, the
            // same pickup is taken within two ticks and gives 10.
            EnergyPickup full = Spawn(new EnergyPickup(), hero.Position);
            Tick(scene, 2);
            Assert.True(full.Active);

            hero.Energy = 0;
            Tick(scene, 2);
            Assert.False(full.Active);
            Assert.Equal(10, hero.Energy);
        }

        [Fact]
        public void ACosmicCubeIsAddedToTheSaveOnceAndCountsItsStatOnceAndOnceHeldIsGoneWhenDroppedAgain()
        {
            Scene2d scene = NewScene();
            Player hero = AddHeroes(new Vector3(100, 100, 0), out _, AddPunch());
            var save = (SaveGame)hero.PlayerInfo.Save;
            var first = Spawn(new CosmicCubePickup { CubeID = new CosmicCubeID("Cube1") }, hero.Position);
            // A second pickup of the same cube is added straight to the scene rather than through
            // Spawn, and both lie under the hero.
            var second = new CosmicCubePickup { CubeID = new CosmicCubeID("Cube1") };
            second.Position = hero.Position;
            scene.AddGameObject(second);
            Tick(scene, 2);
            Assert.False(first.Active);
            // Two pickups of Cube1 give one cube in the save and one count of the pickup stat.
            Assert.Equal(1, save.GetCosmicCubeUnlockedCount());
            Assert.Equal(1, save.GetStat((int)StatsAchievementsSave.Stat.CosmicCubePickedUp));

            // Once every player's save holds it, a crate the hero breaks (out of the cube's reach) drops it gone.
            var dropped = new CosmicCubePickup { CubeID = new CosmicCubeID("Cube1") };
            // The crate drops another Cube1 pickup from its pool; at x 135 its body spans 125 to
            // 145, inside the 100 to 140 reach of a punch from x 100.
            var crate = new Breakable { MaxHP = 1, PickupPath = Pool(dropped) };
            AddAnimation(crate, "Idle", null, new Rectangle(-10, -20, 20, 20));
            Spawn(crate, new Vector3(135, 100, 0));
            Tick(scene, 2);
            Strike(scene, hero);
            // Being in the scene shows the crate dropped it; being inactive shows it is gone
            // because Cube1 is already held.
            Assert.Same(scene, dropped.Scene);
            Assert.False(dropped.Active);
        }
    }
}
