/*
 * Tests that drive the program from its start, one Program.Frame at a time, each through
 * StageStart.StartNew so the save folder is a fresh temporary directory with no save in it. They
 * check the context order from the logos to the main menu, that each menu opens as the start
 * context, the local host's controller and new save, a save written at one start and read at the
 * next, the display filter's shader choice, and a cheat's effect on hero lock states. State lives
 * in singletons, so each test ticks frames first and reads those singletons afterwards.
 */
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Context;
using Paris.Engine.Graphics.Shaders;
using Paris.Engine.Menu;
using Paris.Engine.Player;
using Paris.Engine.Save;
using Paris.Game;
using Paris.Game.Controller;
using Paris.Game.Data;
using Paris.Game.Menu;
using Paris.Host;
using Xunit;

namespace Paris.Tests
{
    public class StartTests
    {
        [Fact]
        public void TickingFromTheLogosReachesTheMainMenuThroughTheOpeningVideo()
        {
            GameContextManager manager = StageStart.StartNew(Program.FirstContext);
            var seen = new System.Collections.Generic.List<System.Type>();
            // The loop ends once the main menu is current or after 1200 frames, so a stuck context
            // gives a short list rather than a hang.
            for (int frame = 0; frame < 1200 && !(manager.CurrentContext is MainMenu); frame++)
            {
                Program.Frame(manager);
                System.Type current = manager.CurrentContext.GetType();
                // Only a change of context type is recorded, so a context lasting many frames
                // appears once and the list can equal exactly three entries.
                if (seen.Count == 0 || seen[seen.Count - 1] != current)
                    seen.Add(current);
            }

            Assert.Equal(new[] { typeof(LogoScreen), typeof(VideoContext), typeof(MainMenu) }, seen);
        }

        [Theory]
        [InlineData(typeof(HeroLab))]
        [InlineData(typeof(CharacterSelect))]
        [InlineData(typeof(MissionSelect))]
        [InlineData(typeof(CosmicVault))]
        [InlineData(typeof(CorpsFiles))]
        [InlineData(typeof(CreditsMenu))]
        [InlineData(typeof(HowToPlay))]
        public void EachMenuContextOpensFromTheStartWithTheShippedCharacters(System.Type context)
        {
            // The context's full type name is the start context, so the program starts straight on
            // that menu.
            GameContextManager manager = StageStart.StartNew(context.FullName);
            for (int frame = 0; frame < 60; frame++)
                Program.Frame(manager);

            Assert.IsType(context, manager.CurrentContext);
            // Unlike NewScene, StartNew leaves the loaded characters in place, so the shipped
            // roster can be checked here.
            Assert.Contains(CharacterManager.Singleton.Characters, character => character.InternalName == "Wolverine");
        }

        [Fact]
        public void TheStartGivesTheLocalHostPlayerItsControllerAndANewSaveWithItsHeroesUnlocked()
        {
            Program.Frame(StageStart.StartNew(Program.FirstContext));

            var host = Assert.IsType<GamePlayerInfo>(Assert.Single(PlayerManager.Singleton.Players));
            Assert.True(host.IsLocalPlayer);
            Assert.IsType<GamePlayerController>(host.Controller);
            var save = Assert.IsType<SaveGame>(host.Save);
            // A save hero and a character are paired by index: save hero 2 is checked against
            // character 2.
            Assert.All(save.Heroes, hero => Assert.False(CharacterManager.Singleton.Characters[save.Heroes.IndexOf(hero)].IsLocked(save)));
        }

        [Fact]
        public void TheSaveWrittenAtAContextSwitchIsReadAtTheNextStart()
        {
            var challenge = global::System.Guid.NewGuid();
            GameContextManager manager = StageStart.StartNew(Program.FirstContext);
            GameSettings.Singleton.HeroRanks.Add(new HeroRank { XPRequirement = 1000 });
            var save = (SaveGame)PlayerManager.Singleton.LocalHostPlayer.Save;
            save.Heroes[2].TotalXP = 250;
            save.StageProgress["Stage1"] = new StageCompletionInfo { CompletionCount = 1, BestScore = 900, ChallengesCompleted = { challenge } };
            save.AddCosmicCube(new CosmicCubeID("Cube1"));
            save.CubesSpent = 1;
            Program.Frame(manager); // the switch to the logos

            // Program.Start is called without StartNew, so the save folder set by the first start
            // is kept and the save written there is the one read.
            manager = Program.Start(Program.FirstContext);
            GameSettings.Singleton.HeroRanks.Add(new HeroRank { XPRequirement = 1000 });
            Program.Frame(manager);

            var read = (SaveGame)PlayerManager.Singleton.LocalHostPlayer.Save;
            // A different object proves the values below came back through the save file rather
            // than from the kept object.
            Assert.NotSame(save, read);
            Assert.Equal(250, read.Heroes[2].TotalXP);
            Assert.True(read.IsStageCompleted("Stage1"));
            Assert.Equal(900, read.GetStageProgressInfo("Stage1").BestScore);
            Assert.Equal(new[] { challenge }, read.GetStageProgressInfo("Stage1").ChallengesCompleted);
            Assert.True(read.IsComicCubeUnlocked(new CosmicCubeID("Cube1")));
            Assert.Equal(1, read.GetCubesSpent());
            Assert.Equal(LockState.Unlocked, read.Heroes[0].Lockstate);
        }

        [Fact]
        public void TheCrtFilterAndTheWarpedCrtFilterShareTheShaderAndDifferByTheWarpFlag()
        {
            GameContextManager manager = StageStart.StartNew(Program.FirstContext);

            // ApplyDisplayFilter takes an int, so the enum is cast.
            manager.ApplyDisplayFilter((int)DisplayFilter.CRTWarp);
            Assert.Same(manager.CRTShader, manager.DisplayShader);
            Assert.True(((CRTShaderData)manager.DisplayShaderData).WarpEnabled);

            manager.ApplyDisplayFilter((int)DisplayFilter.CRT);
            Assert.Same(manager.CRTShader, manager.DisplayShader);
            Assert.False(((CRTShaderData)manager.DisplayShaderData).WarpEnabled);

            manager.ApplyDisplayFilter((int)DisplayFilter.None);
            Assert.Null(manager.DisplayShader);
        }

        [Fact]
        public void CheatFiftyThreeResetsTheLocalHostPlayersHeroLockStates()
        {
            StageStart.StartNew(Program.FirstContext);
            var save = (SaveGame)PlayerManager.Singleton.LocalHostPlayer.Save;
            save.Heroes[0].Lockstate = LockState.Unlocked;
            save.Heroes[1].Lockstate = LockState.Locked;
            // The second call sits in finally so it runs even if the first throws; CheatManager is
            // a singleton that later code shares.
            try
            {
                CheatManager.Singleton.Activate(53);
            }
            finally
            {
                CheatManager.Singleton.Activate(53, 0);
            }

            // The save captured before the cheat is checked, so the cheat must change that same
            // save's heroes rather than replace the save.
            Assert.All(save.Heroes, hero => Assert.Equal(LockState.Default, hero.Lockstate));
        }
    }
}
