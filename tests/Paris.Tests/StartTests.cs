using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Context;
using Paris.Engine.Graphics.Shaders;
using Paris.Engine.Menu;
using Paris.Engine.Player;
using Paris.Engine.Save;
using Paris.Game;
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
            GameContextManager manager = Program.Start(Program.FirstContext);
            var seen = new System.Collections.Generic.List<System.Type>();
            for (int frame = 0; frame < 1200 && !(manager.CurrentContext is MainMenu); frame++)
            {
                Program.Frame(manager);
                System.Type current = manager.CurrentContext.GetType();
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
            GameContextManager manager = Program.Start(context.FullName);
            for (int frame = 0; frame < 60; frame++)
                Program.Frame(manager);

            Assert.IsType(context, manager.CurrentContext);
            Assert.Contains(CharacterManager.Singleton.Characters, character => character.InternalName == "Wolverine");
        }

        [Fact]
        public void TheCrtFilterAndTheWarpedCrtFilterShareTheShaderAndDifferByTheWarpFlag()
        {
            GameContextManager manager = Program.Start(Program.FirstContext);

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
            GameContextManager manager = Program.Start(Program.FirstContext);
            var save = new SaveGame();
            save.Heroes.Add(new HeroInfo { Lockstate = LockState.Unlocked });
            save.Heroes.Add(new HeroInfo { Lockstate = LockState.Locked });
            var player = new PlayerInfo { IsLocalPlayer = true, Save = save };
            PlayerManager.Singleton.Players.Add(player);
            try
            {
                CheatManager.Singleton.Activate(53);
            }
            finally
            {
                CheatManager.Singleton.Activate(53, 0);
                PlayerManager.Singleton.Players.Remove(player);
            }

            Assert.All(save.Heroes, hero => Assert.Equal(LockState.Default, hero.Lockstate));
        }
    }
}
