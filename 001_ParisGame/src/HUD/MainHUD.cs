using System.Collections.Generic;
using Paris.Engine;
using Paris.Engine.Context;
using Paris.Engine.Helper;
using Paris.Engine.Menu;
using Paris.Engine.Menu.Control;
using Paris.Engine.Messaging;
using Paris.Engine.Player;
using Paris.Engine.Scene.HUD;
using Paris.Engine.Stages;
using Paris.Game.Data;
using Paris.Game.Menu;
using Microsoft.Xna.Framework;

namespace Paris.Game.HUD
{
    /// <summary>
    /// The HUD of the game's stages. It holds the end-of-stage results screen, which it starts when
    /// the stage is won, with the stage's completion info. While the results are on screen, the
    /// local host's menu directions move the results' menu, and accept skips the counting, picks
    /// the menu's entry, and once the results are done takes them off. Once a won stage's results have
    /// left the screen, the game goes on: after the last level to the credits, in story to the mission
    /// select, in arcade to the stage that follows, or to the vote between the two that follow.
    /// </summary>
    public class MainHUD : GameHUD
    {
        private const string MENU_PATH = "Menu\\Project\\HUD";

        private GameMenu _menu;
        private readonly HashSet<int> _heldActions = new HashSet<int>();

        public EndResultHUD EndResult { get; private set; }

        public GameMenu Menu
        {
            get { return _menu; }
        }

        public override void Init()
        {
            base.Init();

            _menu = ContextManager.Singleton?.LoadContent<GameMenu>(MENU_PATH) ?? GameMenu.CreateBlank();
            _menu.Init();
            EndResult = new EndResultHUD(_menu);
            EndResult.Reset();

            MessageSystem.Singleton.LinkMessage(this, MessageType.StageGameVictory);
        }

        public override void Uninit()
        {
            base.Uninit();

            MessageSystem.Singleton.UnlinkAll(this);
            _menu?.Uninit();
        }

        public override void ProcessMessage(ParisObject sender, int messageType, MessageExtraInfo param)
        {
            base.ProcessMessage(sender, messageType, param);

            if (messageType == MessageType.StageGameVictory)
            {
                LevelCompletedExtraInfo info = param as LevelCompletedExtraInfo;
                if (info != null)
                {
                    GameInfo.Singleton.LevelCompletionInfo = info;
                    EndResult.Start();
                }
            }
        }

        /// <summary>The HUD shows the hero a player plays; it has nothing to keep when the player swaps hero.</summary>
        public void OnPlayerSwitchHero(PlayerInfo player)
        {
        }

        public override void Tick(float deltaTime)
        {
            base.Tick(deltaTime);

            BaseController controller = PlayerManager.Singleton.GetLocalHost()?.Controller;
            if (EndResult.OnScreen && !EndResult.IsDisappearing && controller != null)
            {
                if (JustPressed(controller, controller.GetActionIDFromMenuAction(MenuAction.Up)))
                {
                    _menu.Focus?.PressedUp();
                }
                if (JustPressed(controller, controller.GetActionIDFromMenuAction(MenuAction.Down)))
                {
                    _menu.Focus?.PressedDown();
                }
                if (JustPressed(controller, controller.MenuAccept))
                {
                    if (EndResult.IsDone)
                    {
                        EndResult.Confirm();
                    }
                    else
                    {
                        EndResult.Skip();
                        EndResult.Accept();
                    }
                }
            }

            bool resultsShown = EndResult.OnScreen;
            _menu.Tick(deltaTime);
            EndResult.Tick(deltaTime);
            if (resultsShown && !EndResult.OnScreen)
            {
                GoOnAfterWonStage();
            }
        }

        /// <summary>
        /// After the last level (or a stage played outside a run), the credits in game; in story, back to the
        /// mission select; in arcade, the next stage the stage names, or the vote when it names two.
        /// </summary>
        private static void GoOnAfterWonStage()
        {
            StageData stage = GameInfo.Singleton.CurrentStageData;
            if (stage == null || stage.IsLastLevel)
            {
                CreditsMenu.InGame = true;
                ContextManager.Singleton.SwitchToContext(typeof(CreditsMenu).AssemblyQualifiedName, 1f, Color.Black, false, true);
            }
            else if (GameInfo.Singleton.GameMode == GameMode.Story)
            {
                ContextManager.Singleton.SwitchToContext(typeof(MissionSelect).AssemblyQualifiedName, 1f, Color.Black, false, true);
            }
            else
            {
                string[] nextStages = stage.GetNextStageNames();
                if (nextStages.Length == 1)
                {
                    GameInfo.Singleton.CurrentStageData = StageList.Singleton.GetStageDataByName(nextStages[0]);
                    StageList.Singleton.SwitchToStage(GameInfo.Singleton.CurrentStageData, true, true);
                }
                else if (nextStages.Length == 2)
                {
                    ContextManager.Singleton.SwitchToContext(typeof(ArcadeVote).AssemblyQualifiedName, 1f, Color.Black, false, true);
                }
            }
        }

        /// <summary>True on the first tick the action is held.</summary>
        private bool JustPressed(BaseController controller, int actionID)
        {
            if (!controller.IsTriggered(actionID))
            {
                _heldActions.Remove(actionID);
                return false;
            }
            return _heldActions.Add(actionID);
        }

        public override void Render()
        {
            base.Render();

            _menu.Render();
            EndResult.Render();
        }
    }
}
