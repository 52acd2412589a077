using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Data;
using Paris.Engine.GameObject;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Player;
using Paris.Engine.Save;
using Paris.Engine.Scene;
using Paris.Game;
using Paris.Game.Actor;
using Paris.Game.Attacks;
using Paris.Game.Data;
using Paris.Host;
using Xunit;

namespace Paris.Tests
{
    /// <summary>The stage start as the program runs it, for the tests that play heroes.</summary>
    internal static class StageStart
    {
        /// <summary>
        /// The hero template's pool holds the given hero objects (as its content would); the stage's scene info,
        /// spawned at the position, starts the game or level of the player (first in PlayerManager: the program's
        /// local host), spawns its heroes and hands them their player and slot. Returns those heroes, as the scene holds them.
        /// </summary>
        public static List<T> Run<T>(GamePlayerInfo player, Vector3 position, string template, params T[] heroes) where T : Player
        {
            GameObjectPoolManager pools = GameObjectPoolManager.Singleton;
            pools.AddPool(template, heroes.Length);
            pools.AddPool("Test/SceneInfo", 1);
            foreach (T hero in heroes)
                pools.Pools[template].Objects.Add(new GameObjectPoolManager.PooledObject { GameObject = hero });
            pools.Pools["Test/SceneInfo"].Objects.Add(new GameObjectPoolManager.PooledObject { GameObject = new GameSceneInfo() });
            try
            {
                pools.SpawnObject("Test/SceneInfo", position);
            }
            finally
            {
                pools.Pools.Remove(template);
                pools.Pools.Remove("Test/SceneInfo");
            }
            return Scene2d.Active.Players[player].FindAll(hero => global::System.Array.IndexOf(heroes, hero) >= 0).ConvertAll(hero => (T)hero);
        }

        /// <summary>The local host player the program's start made.</summary>
        public static GamePlayerInfo Host => (GamePlayerInfo)PlayerManager.Singleton.LocalHostPlayer;

        /// <summary>Starts the program on the context, the way a new player first starts it: with no save file yet.</summary>
        public static GameContextManager StartNew(string context)
        {
            SaveSystemBase.Singleton.SaveFolder = Path.Combine(Path.GetTempPath(), "ParisTests", global::System.Guid.NewGuid().ToString("N"));
            return Program.Start(context);
        }

        /// <summary>The game started on a stage (its scene running), with the game's shipped settings and no characters.</summary>
        public static Scene2d NewScene()
        {
            Program.Frame(StartNew("Paris.Engine.Stages.Stage"));
            CharacterManager.Singleton.Characters.Clear();
            return Scene2d.Active;
        }

        /// <summary>Puts the object in a pool of its own, as the engine loads a template.</summary>
        public static string Pool(GameObject2d gameObject)
        {
            string path = "Test/" + gameObject.Id;
            GameObjectPoolManager.Singleton.AddPool(path, 1);
            GameObjectPoolManager.Singleton.Pools[path].Objects.Add(new GameObjectPoolManager.PooledObject { GameObject = gameObject });
            return path;
        }

        public static T Spawn<T>(T gameObject, Vector3 position) where T : GameObject2d
        {
            return (T)GameObjectPoolManager.Singleton.SpawnObject(Pool(gameObject), position);
        }

        /// <summary>The local host's two heroes of a test character (whose combo is the attack, if one is given), spawned by the stage start at the position; the first is in play.</summary>
        public static Player AddHeroes(Vector3 position, out Player partner, AttackStats attack = null)
        {
            var character = new CharacterInfo { InternalName = "TestHero", ActorTemplate = "Test/Hero" };
            if (attack != null)
                character.Attack.Add(new CharacterAttackInfo { AttackID = new AttackID(attack.ID) });
            CharacterManager.Singleton.Characters.Add(character);
            GamePlayerInfo player = Host;
            foreach (GamePlayerHeroInfo hero in player.Heroes)
                hero.CharacterIndex = 0;
            List<Player> heroes = Run(player, position, "Test/Hero", new Player(), new Player());
            partner = heroes[1];
            return heroes[0];
        }

        public static Player AddHeroes(Vector3 position) => AddHeroes(position, out _);

        /// <summary>Gives the object's animation set an animation whose frame holds the boxes, as its content would: by default one frame of 1 s, looping.</summary>
        public static void AddAnimation(AnimatedGameObject gameObject, string name, Rectangle? attackBox, Rectangle? vulnerabilityBox, float duration = 1f, bool loop = true)
        {
            var frame = new Animator2dData.Frame { Duration = duration };
            if (attackBox.HasValue)
                frame.AttackBoxes.Add(new Animator2dData.HitBox { Box = attackBox.Value });
            if (vulnerabilityBox.HasValue)
                frame.VulnerabilityBoxes.Add(new Animator2dData.HitBox { Box = vulnerabilityBox.Value });
            gameObject.Animator.AnimationData.Animations.Add(new Animator2dData.Animation { Name = name, Loop = loop, Frames = { frame } });
            gameObject.Animator.AnimationData.Init();
        }

        /// <summary>A hazard of the stage turns on at the position, facing left, with the attack (listed): its blow lands once, through the scene's hit pass, on what stands there.</summary>
        public static void Blow(AttackStats attack, Vector3 position)
        {
            var hazard = new Hazard { Attack = new AttackID(attack.ID), ActiveAnimation = new AnimationID("On"), DieOnHitTarget = true, FaceRightOnStart = false };
            AddAnimation(hazard, "On", new Rectangle(-20, -60, 40, 60), null);
            Spawn(hazard, position);
        }

        /// <summary>The program's frames, which tick the running stage's scene.</summary>
        public static void Tick(Scene2d scene, int frames)
        {
            for (int i = 0; i < frames; i++)
                Paris.Host.Program.Frame(GameContextManager.Singleton);
        }
    }

    public class StageStartTests
    {
        /// <summary>
        /// Each stage's scene info spawns the first player's heroes from their pool and hands them their player and slot.
        /// The first stage starts the player's game (each hero's values from its rank rewards in the save), a later one
        /// only its level: the score stays, and the heroes' HP is refilled, except in arcade where it carries over.
        /// </summary>
        [Fact]
        public void EachStageStartSpawnsThePlayersHeroesWithTheirSlotsAndStartsTheGameOnceThenALevel()
        {
            StageStart.NewScene();
            GameContextManager manager = GameContextManager.Singleton;
            GameSettings.Singleton.StartingMaxHP = 5;
            GameSettings.Singleton.HeroRanks = new List<HeroRank> { new HeroRank { XPRequirement = 100, Reward = HeroRank.RankReward.ExtraHP }, new HeroRank { XPRequirement = 300, Reward = HeroRank.RankReward.FocusUpgrade } };
            CharacterManager.Singleton.Characters.Add(new CharacterInfo { ActorTemplate = "Test/Hero" });
            GamePlayerInfo player = StageStart.Host;
            ((SaveGame)player.Save).Heroes[0].TotalXP = 300;
            player.Heroes[0].CharacterIndex = player.Heroes[1].CharacterIndex = 0;
            GamePlayerHeroInfo hero = player.Heroes[0];
            Player first = new Player(), second = new Player();
            GameObjectPoolManager.Singleton.AddPool("Test/Hero", 2, true);
            foreach (Player heroObject in new[] { first, second })
                GameObjectPoolManager.Singleton.Pools["Test/Hero"].Objects.Add(new GameObjectPoolManager.PooledObject { GameObject = heroObject });
            try
            {
                for (int stage = 0; stage < 3; stage++)
                {
                    GameInfo.Singleton.GameMode = stage < 2 ? GameMode.Story : GameMode.Arcade;
                    manager.SwitchToContext("Paris.Engine.Stages.Stage");
                    Program.Frame(manager);
                    Scene2d.Active.AddGameObject(new GameSceneInfo());
                    Program.Frame(manager);
                    Program.Frame(manager);
                    Assert.Equal(new[] { first, second }, Scene2d.Active.Players[player]);
                    Assert.Equal((0, 1), (first.PlayerIndex, second.PlayerIndex));
                    Assert.True(first.Active && !second.Active); // the hero in play starts, its partner waits
                    Assert.Equal((6, .75f, 100), (hero.MaxHP, hero.EnergyCost, hero.Energy));
                    Assert.Equal((stage == 0 ? 0 : 50, stage < 2 ? 6 : 2), (player.Score, hero.HP));

                    player.Score = 50;
                    hero.HP = 2;
                    Program.Frame(manager);
                    Assert.Equal(2, hero.HP);
                }
            }
            finally
            {
                GameObjectPoolManager.Singleton.Pools.Remove("Test/Hero");
                GameInfo.Singleton.GameMode = GameMode.Story;
                GlobalSettings.LoadAll();
            }
        }
    }
}
