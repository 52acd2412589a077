/*
 * Drives the end-of-stage results screen as a state machine over named menu objects. After Start,
 * it counts up the stage time and the enemy count, lays out one panel per player, and tallies each
 * panel's XP. It then either finishes (mission clear) or offers game over choices; a failed Arcade
 * stage with continues left shows a continue prompt first. Tick and Render forward to the state
 * machine, while Skip, Accept and Confirm feed player input into it, and _localTimer is shared by
 * every timed state. On the host, selection changes and chosen actions go out as context messages
 * that clients apply through ReadContextMessage, and a full snapshot uses WriteNetworkGameSync and
 * ReadNetworkGameSync.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Paris.Engine;
using Paris.Engine.FSM;
using Paris.Engine.Audio;
using Paris.Engine.Context;
using Paris.Engine.Data;
using Paris.Engine.Helper;
using Paris.Engine.Localisation;
using Paris.Engine.Menu;
using Paris.Engine.Menu.Control;
using Paris.Engine.Networking;
using Paris.Engine.Scene;
using Paris.Engine.Stages;

using Paris.Game.Data;
using Paris.Game.Menu;

using Microsoft.Xna.Framework;

namespace Paris.Game.HUD
{
    /// <summary>
    /// Every number it shows comes from GameInfo.Singleton.LevelCompletionInfo, which may be null;
    /// Start and the counting states check for that before reading it.
    /// </summary>
    public class EndResultHUD
    {
        /// <summary>
        /// Length in seconds of each counted step (total time, enemies defeated). The panel pause
        /// starts from a literal 1 of the same length. Real time is divided by SpeedFactor, so at
        /// 2x a step lasts 0.5 s.
        /// </summary>
        private const float RESULT_STEP_DURATION = 1.0f;
        /// <summary>
        /// Multiplier on deltaTime in the timed states once Skip has been called; the Disappear
        /// state does not use it.
        /// </summary>
        private const float SPEEDUP_FACTOR       = 2.0f;
        /// <summary>
        /// Wait in seconds before each layer is hidden by the Disappear state. With panels, both
        /// result lines and the root all shown, the hiding takes just over 4 x 0.3 = 1.2 s.
        /// </summary>
        private const float ANIM_DISAPPEAR_TIME  = 0.3f;

        #region Enum
        /// <summary>
        /// Values are cast to byte for every FSM call, and AddStates registers the handlers in this
        /// same order. ReadNetworkGameSync also uses this enum to reject unknown state bytes, so
        /// keep AddStates in step with any change here.
        /// </summary>
        enum States
        {
            Idle    = 0,
            ShowTotalTime,
            ShowEnemiesDefeated,
            ShowPlayerPanels,
            ApplyComboToXP,
            TallyXP,
            ShowAwards,
            Done,
            Continue,
            GameOver,
            Disappear
        }
        /// <summary>
        /// Order matches the items the constructor adds to the game over list. A list Selection
        /// index cast to this enum therefore gives the chosen action, and the member names also
        /// form the localisation keys.
        /// </summary>
        enum GameOverItems
        {
            Retry, ReturnToCharacterSelection, ReturnToMissionSelection, ReturnToMainMenu
        }
        /// <summary>
        /// Same ordering rule as GameOverItems, for the two-item continue list.
        /// </summary>
        enum ContinueItems
        {
            Continue, Abandon
        }
        /// <summary>
        /// Sub-message code written as a byte right after the ERSelectionUpdate scene message id;
        /// ReadContextMessage switches on it.
        /// </summary>
        enum EndResultContextMessage
        {
            UpdateSelection,
            DoGameOverAction,
            DoContinueAction
        }
        #endregion

        /// <summary>
        /// Its current state decides what is visible, which list has focus and what Accept does.
        /// </summary>
        FSM _fsm = new FSM();
        /// <summary>
        /// Shared by all timed states and reset on each Enter. It counts up in the tally and
        /// disappear states and down in the panel and combo states.
        /// </summary>
        float _localTimer = 0;

        /// <summary>
        /// Root object fetched from the menu by name; every other control below is looked up
        /// beneath it.
        /// </summary>
        MenuObject          _endResult;
        MenuObject          _missionClear;
        MenuObject          _gameOver;
        SelectionMenuControl _continueSelection;
        SelectionMenuControl _gameOverSelection;
        MenuObject          _resultsEnemiesDefeated;
        MenuObject          _resultsTotalTime;
        FloatTextControl    _resultsEnemiesDefeatedValue;
        MenuTextControl     _resultsTotalTimeValue;
        GameMenu            _endResultMenu;

        /// <summary>
        /// One panel per player slot. Code below indexes it from 0 to MaxPlayers - 1, so it has to
        /// keep that length.
        /// </summary>
        List<EndResultPlayerPanel> _resultPanels = new List<EndResultPlayerPanel>();

        /// <summary>
        /// Set by Skip and cleared by Start and Reset. It is read through SpeedFactor and when
        /// TallyXP is entered.
        /// </summary>
        bool _speedUp = false;

        /// <summary>
        /// Needs the menu to hold an "EndResults" object with every child name used below. The
        /// screen starts hidden, and the state handlers are registered last, after all controls
        /// exist.
        /// </summary>
        public EndResultHUD(GameMenu menu)
        {
            _endResultMenu = menu;

            _endResult              = menu.GetMenuObjectByName("EndResults");
            _endResult.Visible      = false;

            _missionClear           = (MenuObject)_endResult.GetChildObject("MissionClear");
            _gameOver               = (MenuObject)_endResult.GetChildObject("GameOver");

            TextSelectionItem.TextSelectionStyle style = MenuHelper.GetDefaultTextSelectionStyle();

            _continueSelection = (SelectionMenuControl)_endResult.GetChildObject("ContinueSelection");
            // Adds one item per enum member in declaration order, keyed "mnu" plus the member
            // name; for example ContinueItems.Abandon gives "mnuAbandon". This order is what lets
            // Accept cast a Selection index back to ContinueItems.
            foreach (ContinueItems a in Enum.GetValues(typeof(ContinueItems)))
            {
                string name = a.ToString();
                TextSelectionItem item = new TextSelectionItem(new LocID("mnu" + name), style);
                _continueSelection.Items.Add(item);
            }

            // Same scheme for the game over list, so indexes 0 to 3 are Retry,
            // ReturnToCharacterSelection, ReturnToMissionSelection and ReturnToMainMenu.
            _gameOverSelection = (SelectionMenuControl)_endResult.GetChildObject("GameOverSelection");
            foreach (GameOverItems a in Enum.GetValues(typeof(GameOverItems)))
            {
                string name = a.ToString();
                TextSelectionItem item = new TextSelectionItem(new LocID("mnu" + name), style);
                _gameOverSelection.Items.Add(item);
            }

            _resultsEnemiesDefeated       = (MenuObject)_endResult.GetChildObject("EnemiesDefeated");
            _resultsTotalTime             = (MenuObject)_endResult.GetChildObject("TotalTime");
            _resultsEnemiesDefeatedValue  = (FloatTextControl)_endResult.GetChildObject("EnemiesDefeatedValue");
            _resultsTotalTimeValue        = (MenuTextControl)_endResult.GetChildObject("TotalTimeValue");

            // Panels are built for every slot, not just the players in the stage. Unused ones are
            // disabled in Start and in StateShowPlayerPanels.
            for (int i = 0; i < EngineSettings.Singleton.MaxPlayers; i++)
            {
                _resultPanels.Add(new EndResultPlayerPanel(i, _endResult));
            }

            AddStates();
        }


        /// <summary>
        /// Done is entered only from TallyXP after a cleared mission, or by a network sync. A
        /// failed stage ends in GameOver instead and never makes this true.
        /// </summary>
        public bool IsDone
        {
            get { return _fsm.IsInState((byte)States.Done); }
        }

        /// <summary>
        /// To speed up when player wants to skip the XP transfer
        /// </summary>
        private float SpeedFactor
        {
            get { return _speedUp ? SPEEDUP_FACTOR : 1; }
        }

        /// <summary>
        /// When the end result is on the screen (not being there counts as off the screen).
        /// </summary>
        public bool OnScreen
        {
            // Only Reset and the end of Disappear set Idle, so this stays true from Start through
            // the whole disappear animation.
            get { return !_fsm.IsInState((byte)States.Idle); }
        }

        /// <summary>
        /// When the panels are animating their way off.
        /// </summary>
        public bool IsDisappearing
        {
            get { return _fsm.IsInState((byte)States.Disappear); }
        }

        #region States
        /// <summary>
        /// Kept in the same order as the States enum, whose values every ChangeState call casts to
        /// byte.
        /// </summary>
        public void AddStates()
        {
            _fsm.AddState(new FSM.State(StateIdle));
            _fsm.AddState(new FSM.State(StateShowTotalTime));
            _fsm.AddState(new FSM.State(StateShowEnemiesDefeated));
            _fsm.AddState(new FSM.State(StateShowPlayerPanels));
            _fsm.AddState(new FSM.State(StateApplyComboToXP));
            _fsm.AddState(new FSM.State(StateTallyXP));
            _fsm.AddState(new FSM.State(StateShowAwards));
            _fsm.AddState(new FSM.State(StateDone));
            _fsm.AddState(new FSM.State(StateContinue));
            _fsm.AddState(new FSM.State(StateGameOver));
            _fsm.AddState(new FSM.State(StateDisappear));
        }

        /// <summary>
        /// Lets the user skip certain steps of the counting animating (Should speed up the tallying of the XP)
        /// </summary>
        public void Skip()
        {
            // Panels already tallying are sped up at once. If the tally has not started yet, the
            // flag is enough, because StateTallyXP calls SpeedUp on entry when it is set.
            if (_fsm.CurrentState == (byte)States.TallyXP)
            {
                foreach (EndResultPlayerPanel p in _resultPanels)
                {
                    p.SpeedUp();
                }
            }
            // Also shortens the counted steps still to come, because their timers advance by
            // deltaTime * SpeedFactor.
            _speedUp = true;
        }

        /// <summary>
        /// To reset to default state.
        /// </summary>
        public void Reset()
        {
            _speedUp                 = false;
            _endResult.Visible       = false;

            // Focus returns to the continue list while everything is hidden.
            _endResultMenu.Focus = _continueSelection;

            // Back to Idle, so OnScreen reports false.
            _fsm.SetState((byte)States.Idle);
        }

        /// <summary>
        /// To confirm that we want to remove the end result panels.
        /// </summary>
        public void Confirm()
        {
            // Ignored when idle or already disappearing, so repeated presses do not restart the
            // disappear timer.
            if (OnScreen && !IsDisappearing)
            {
                _fsm.ChangeState((byte)States.Disappear);
            }
        }

        /// <summary>
        /// Builds a message with whatever header Scene2d writes, then the ERSelectionUpdate id as
        /// an int and the sub-message code as a byte. Callers append their payload bytes after it.
        /// </summary>
        private BinaryWriter CreateContextMessage(EndResultContextMessage erMessage)
        {
            BinaryWriter msg = Scene2d.Active.CreateContextMessage(default(Scene2d.Scene2dMessages));

            msg.Write((int)Scene2d.Scene2dMessages.ERSelectionUpdate);
            msg.Write((byte)erMessage);
            return msg;
        }
        public void Tick(float deltaTime)
        {
            _fsm.Tick(deltaTime);

            // Only the host broadcasts; clients read the same two bytes in ReadContextMessage.
            // Both indexes are sent whenever either list changed, so the receiver needs no flag
            // for which one moved.
            if (NetworkManagerBase.Singleton.IsHost)
            {
                if (_gameOverSelection.HasChanged || _continueSelection.HasChanged)
                {
                    BinaryWriter msg = CreateContextMessage(EndResultContextMessage.UpdateSelection);
                    // Indexes are cut to a byte; the lists built in the constructor have two and
                    // four items.
                    msg.Write((byte)_continueSelection.Selection);
                    msg.Write((byte)_gameOverSelection.Selection);

                    NetworkManagerBase.Singleton.PacketMan.Write((byte)MessageFlag.ContextMessage, msg, true);
                }
            }
        }

        public void WriteNetworkGameSync(BinaryWriter writer)
        {
            // Written as state, continue index, game over index, the order ReadNetworkGameSync
            // reads them back.
            writer.Write(_fsm.CurrentState);
            writer.Write((byte)_continueSelection.Selection);
            writer.Write((byte)_gameOverSelection.Selection);
        }
        public bool ReadNetworkGameSync(BinaryReader reader)
        {
            byte state = reader.ReadByte();
            byte continueSelection = reader.ReadByte();
            byte gameOverSelection = reader.ReadByte();

            // An undefined state byte is ignored while both selections are still applied. For
            // example, a state byte of 20 leaves the current state as it is, since States only
            // spans 0 to 10.
            if (Enum.IsDefined(typeof(States), (int)state))
            {
                _fsm.ChangeState(state);
            }
            ApplySelection(_continueSelection, continueSelection);
            ApplySelection(_gameOverSelection, gameOverSelection);
            return true;
        }

        /// <summary>
        /// Checks the index against the list's item count. An index the list lacks, such as 5 on
        /// the two-item continue list, leaves the selection unchanged.
        /// </summary>
        private static void ApplySelection(SelectionMenuControl control, byte selection)
        {
            if (selection < control.Items.Count)
            {
                control.Selection = selection;
            }
        }
        public void Render()
        {
            _fsm.Render();
        }

        /// <summary>
        /// Starts the end result menu rendering and state machine.
        /// </summary>
        public void Start()
        {
            _endResult.Visible      = true;

            _speedUp = false;

            // Both result lines and all panels start hidden, so the counting states can reveal
            // them one at a time.
            _resultsEnemiesDefeated.Visible = false;
            _resultsTotalTime.Visible = false;

            for (int i = 0; i < EngineSettings.Singleton.MaxPlayers; i++)
            {
                _resultPanels[i].Disable();
            }

            // With no completion info, the titles, list layout and shown values keep whatever they
            // were last set to. The counting states then only show their starting zeros.
            if (GameInfo.Singleton.LevelCompletionInfo != null)
            {
                _missionClear.Visible = GameInfo.Singleton.LevelCompletionInfo.MissionClear;
                _gameOver.Visible = !GameInfo.Singleton.LevelCompletionInfo.MissionClear;
                _continueSelection.Visible = false;

                // Copies the game over list's current position with Y set to 84. This runs before
                // that list is moved below, so the X comes from its earlier position.
                _continueSelection.Position = _gameOverSelection.Position.WithY(84);

                _gameOverSelection.Visible = false;
                // Mission selection is offered only in Story mode and character selection only in
                // Arcade mode; Retry is hidden in every mode.
                _gameOverSelection.Items[(int)GameOverItems.ReturnToMissionSelection].Hidden = GameInfo.Singleton.GameMode != GameMode.Story;
                _gameOverSelection.Items[(int)GameOverItems.ReturnToCharacterSelection].Hidden = GameInfo.Singleton.GameMode != GameMode.Arcade;
                _gameOverSelection.Items[(int)GameOverItems.Retry].Hidden = true;

                _gameOverSelection.Selection = 0;
                _gameOverSelection.Position = _gameOverSelection.Position.WithY(GameInfo.Singleton.GameMode == GameMode.Story ? 68 : 84);

                // Final values are written here, but ShowTotalTime and ShowEnemiesDefeated reset
                // them to zero on entry and count back up to them.
                _resultsEnemiesDefeatedValue.Value   = GameInfo.Singleton.LevelCompletionInfo.EnemiesDefeated;
                _resultsTotalTimeValue.OverrideString = MenuHelper.GetTimeString(GameInfo.Singleton.LevelCompletionInfo.TimeInStage);
            }


            // Only a failed Arcade stage with continues left asks to continue first. For example,
            // Arcade with MissionClear false and one continue left goes to Continue, while zero
            // left, a cleared stage or Story mode goes straight to counting.
            if (GameInfo.Singleton.LevelCompletionInfo != null && !GameInfo.Singleton.LevelCompletionInfo.MissionClear &&
                GameInfo.Singleton.GameMode == GameMode.Arcade && GameInfo.Singleton.ArcadeContinuesLeft > 0)
            {
                _fsm.ChangeState((byte)States.Continue);
            }
            else
            {
                _fsm.ChangeState((byte)States.ShowTotalTime);
            }

        }

        /// <summary>
        /// Read an incoming context message. Note: Scene2d forwards an incoming message to the current context, so that it reads to-the-point.
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public bool ReadContextMessage(BinaryReader reader)
        {
            // Unknown codes fall to default and nothing more is read; the method still reports the
            // message as handled.
            EndResultContextMessage erMessage = (EndResultContextMessage)reader.ReadByte();
            switch (erMessage)
            {
                case EndResultContextMessage.UpdateSelection:
                    ApplySelection(_continueSelection, reader.ReadByte());
                    ApplySelection(_gameOverSelection, reader.ReadByte());
                    break;
                case EndResultContextMessage.DoGameOverAction:
                    // The action byte comes from the host's DoGameOverAction. Running it here on a
                    // client does not send it again, because only the host broadcasts.
                    GameOverItems gameOverAction = (GameOverItems)reader.ReadByte();
                    DoGameOverAction(gameOverAction);
                    break;
                case EndResultContextMessage.DoContinueAction:
                    ContinueItems action = (ContinueItems)reader.ReadByte();
                    DoContinueAction(action);
                    break;
                default: break;
            }
            return true;
        }
        /// <summary>
        /// Performs a game over menu action.
        /// </summary>
        /// <param name="action"></param>
        private void DoGameOverAction(GameOverItems action)
        {
            // Runs the action locally first, then the host forwards the same action byte so
            // clients switch scene or context the same way.
            GameOverItems selectedMenuItem = action;
            switch (selectedMenuItem)
            {
                case GameOverItems.Retry:

                    // Falls back to the configured first stage when no stage is current. The stage
                    // is then looked up again by ID, the arcade state is reset, and that stage is
                    // reloaded.
                    string stageToReload = GameSettings.Singleton.FirstStageName;
                    if (GameInfo.Singleton.CurrentStageData != null)
                    {
                        stageToReload = GameInfo.Singleton.CurrentStageData.ID;
                    }
                    StageData stageData = StageList.Singleton.GetStageDataByName(stageToReload);
                    GameInfo.Singleton.CurrentStageData = stageData;
                    GameInfo.Singleton.ResetArcade();

                    StageList.Singleton.SwitchToStage(GameInfo.Singleton.CurrentStageData, true, false);

                    break;

                case GameOverItems.ReturnToCharacterSelection:
                    // All three returns switch context by the target type's assembly-qualified
                    // name, with the same duration, colour and flags.
                    ContextManager.Singleton.SwitchToContext(typeof(CharacterSelect).AssemblyQualifiedName, 1f, Color.Black, false, true);
                    break;

                case GameOverItems.ReturnToMissionSelection:
                    ContextManager.Singleton.SwitchToContext(typeof(MissionSelect).AssemblyQualifiedName, 1f, Color.Black, false, true);
                    break;

                case GameOverItems.ReturnToMainMenu:
                    ContextManager.Singleton.SwitchToContext(typeof(MainMenu).AssemblyQualifiedName, 1f, Color.Black, false, true);
                    break;

                default: break;
            }

            // Sent after the local switch, with the same layout that ReadContextMessage decodes
            // for DoGameOverAction.
            if (NetworkManagerBase.Singleton.IsHost)
            {
                BinaryWriter msg = CreateContextMessage(EndResultContextMessage.DoGameOverAction);
                msg.Write((byte)action);

                NetworkManagerBase.Singleton.PacketMan.Write((byte)MessageFlag.ContextMessage, msg, true);
            }
        }

        /// <summary>
        /// Performs a continue menu action.
        /// </summary>
        /// <param name="action"></param>
        private void DoContinueAction(ContinueItems action)
        {
            switch (action)
            {
                case ContinueItems.Continue:
                    // Spends one continue before reloading the current stage. Start's
                    // ArcadeContinuesLeft > 0 check then has one fewer: from 1 left it drops to 0,
                    // and the next failure goes straight to counting.
                    GameInfo.Singleton.ArcadeContinuesLeft--;
                    StageList.Singleton.SwitchToStage(GameInfo.Singleton.CurrentStageData, true, true);

                    break;
                case ContinueItems.Abandon:
                    // Abandoning takes the normal counting path. Because the mission is not clear,
                    // it ends in TallyXP waiting for Accept, and then GameOver.
                    _fsm.ChangeState((byte)States.ShowTotalTime);
                    break;

                default: break;
            }

            // Same host-only forwarding as DoGameOverAction, tagged as a continue action.
            if (NetworkManagerBase.Singleton.IsHost)
            {
                BinaryWriter msg = CreateContextMessage(EndResultContextMessage.DoContinueAction);
                msg.Write((byte)action);

                NetworkManagerBase.Singleton.PacketMan.Write((byte)MessageFlag.ContextMessage, msg, true);
            }
        }

        /// <summary>
        /// Accept current state.
        /// </summary>
        public void Accept()
        {
            // Acts only in GameOver, Continue and TallyXP; in every other state the call does
            // nothing.
            switch (((States)_fsm.CurrentState))
            {
                case States.GameOver:
                    // The list's Selection index is cast straight to the enum, which relies on the
                    // constructor adding items in enum order.
                    DoGameOverAction((GameOverItems)_gameOverSelection.Selection);
                    break;
                case States.Continue:
                    DoContinueAction((ContinueItems)_continueSelection.Selection);
                    break;
                case States.TallyXP:
                    {
                        // Every panel, including ones disabled for absent players, must report its
                        // tally done; otherwise the press is ignored.
                        foreach (EndResultPlayerPanel p in _resultPanels)
                        {
                            if (!p.IsTallyDone)
                            {
                                return;
                            }
                        }

                        // This is how a failed stage leaves TallyXP. A cleared mission moves to
                        // Done on its own in StateTallyXP.
                        _fsm.ChangeState((byte)States.GameOver);
                    }
                    break;
                case States.ShowAwards:
                case States.Done:
                    break;
                default: break;
            }
        }


        public void StateIdle(FSM.StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case FSM.StateStep.Enter: break;
                case FSM.StateStep.Body: break;
                case FSM.StateStep.Render: break;
                case FSM.StateStep.MenuGoBack: break;
                case FSM.StateStep.Exit: break;
            }
        }
        public void StateShowTotalTime(FSM.StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case FSM.StateStep.Enter: 
                {
                    // Reveals the time line at zero, so the count starts from nothing even though
                    // Start wrote the final value.
                    _localTimer = 0;

                    _resultsTotalTime.Visible = true;
                    _resultsTotalTimeValue.OverrideString = MenuHelper.GetTimeString(0);
                    break; 
                }
                case FSM.StateStep.Body:
                    {
                        // Counts up; at SpeedFactor 2 the step ends after 0.5 s of real time.
                        _localTimer += deltaTime * SpeedFactor;


                        if (GameInfo.Singleton.LevelCompletionInfo != null)
                        {
                            // The tally sound is requested on every Body tick while completion
                            // info exists.
                            AudioManagerBase.Singleton.PlaySound(MenuSettings.Singleton.MenuEndScreenGlobalTallySound);
                            // Progress is clamped to 0..1 of the stage time. For example, 0.25 s
                            // in at normal speed with a TimeInStage of 200 shows 50.
                            float c = ((_localTimer / RESULT_STEP_DURATION).Clamp(0, 1)) * GameInfo.Singleton.LevelCompletionInfo.TimeInStage;
                            _resultsTotalTimeValue.OverrideString = MenuHelper.GetTimeString(c);
                        }

                        if (_localTimer >= RESULT_STEP_DURATION)
                        {
                            _fsm.ChangeState((byte)States.ShowEnemiesDefeated);
                        }

                        break;
                    }
                case FSM.StateStep.Render: break;
                case FSM.StateStep.Exit:
                    {
                        if (GameInfo.Singleton.LevelCompletionInfo != null)
                        {
                            // Exit writes the exact total, so a partial value from the last frame
                            // never stays on screen.
                            _resultsTotalTimeValue.OverrideString = MenuHelper.GetTimeString(GameInfo.Singleton.LevelCompletionInfo.TimeInStage);
                        }
                        break;
                    }
            }
        }
        public void StateShowEnemiesDefeated(FSM.StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case FSM.StateStep.Enter:
                    {
                        _localTimer = 0;

                        _resultsEnemiesDefeated.Visible = true;
                        // Count restarts at zero on entry, although Start already set the final
                        // value.
                        _resultsEnemiesDefeatedValue.Value = 0;

                        break;
                    }
                case FSM.StateStep.Body:
                {
                    _localTimer += deltaTime * SpeedFactor;

                    if (GameInfo.Singleton.LevelCompletionInfo != null)
                    {
                        float c = ((_localTimer / RESULT_STEP_DURATION).Clamp(0, 1)) * GameInfo.Singleton.LevelCompletionInfo.EnemiesDefeated;
                        // Sound plays only while the interpolated count is above the integer on
                        // screen. For example, 10 enemies at 0.35 gives 3.5 against a shown 3, so
                        // it plays, while with 0 enemies it never plays.
                        if (c > _resultsEnemiesDefeatedValue.Value)
                        {
                            AudioManagerBase.Singleton.PlaySound(MenuSettings.Singleton.MenuEndScreenGlobalTallySound);
                        }
                        // Truncated to an integer, so the shown count reaches the total only at
                        // the end of the step; Exit sets it exactly anyway.
                        _resultsEnemiesDefeatedValue.Value = (int)(c);
                    }

                    if (_localTimer >= RESULT_STEP_DURATION)
                    {
                        _fsm.ChangeState((byte)States.ShowPlayerPanels);
                    }

                    break;
                }
                case FSM.StateStep.Render: break;
                case FSM.StateStep.Exit:
                    {
                        if (GameInfo.Singleton.LevelCompletionInfo != null)
                            _resultsEnemiesDefeatedValue.Value = GameInfo.Singleton.LevelCompletionInfo.EnemiesDefeated;
                        break;
                    }
            }
        }   
        public void StateShowPlayerPanels(FSM.StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case FSM.StateStep.Enter:
                {
                    // Starts at 1 and counts down in Body, giving a one-step pause (halved when
                    // sped up) before ApplyComboToXP.
                    _localTimer = 1f;

                    int panelWidth = 104; // playerPanelWidth
                    int panelSpacing = 8; // spacing between panels
                    // Centres the panels as a group. For example, 2 players give 104*2 + 8 = 216;
                    // on a 480-wide resolution the first panel starts at (480 - 216) * 0.5 = 132
                    // and the second at 132 + 112 = 244.
                    int barWidth = GameInfo.Singleton.LevelCompletionInfo == null ? 0 :
                                   (panelWidth * GameInfo.Singleton.LevelCompletionInfo.PlayerExtraInfo.Count) +
                                   (panelSpacing * (GameInfo.Singleton.LevelCompletionInfo.PlayerExtraInfo.Count - 1)); // total width of the panels (minus last spacing)

                    int rightPanelPos = (int)(((EngineSettings.Singleton.GameResolution.X) - barWidth) * 0.5f);

                    if (GameInfo.Singleton.LevelCompletionInfo != null)
                    {
                        // Slots beyond the players in the stage are disabled. The position still
                        // advances for them but is not used.
                        for (int i = 0; i < EngineSettings.Singleton.MaxPlayers; i++)
                        {
                            if (i >= GameInfo.Singleton.LevelCompletionInfo.PlayerExtraInfo.Count)
                            {
                                _resultPanels[i].Disable();
                            }
                            else 
                            {
                                _resultPanels[i].SetInfo(rightPanelPos, GameInfo.Singleton.LevelCompletionInfo.PlayerExtraInfo[i]);
                            }
                            rightPanelPos += panelWidth + panelSpacing; // Position of the panel + spacing
                        }
                    }

                    break;
                }
                case FSM.StateStep.Body:
                    _localTimer -= deltaTime * SpeedFactor;
                    if (_localTimer < 0f)
                    {
                        _fsm.ChangeState((byte)States.ApplyComboToXP);
                    }
                    break;
                case FSM.StateStep.Render: break;
                case FSM.StateStep.Exit: break;
            }
        }
        public void StateApplyComboToXP(FSM.StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case FSM.StateStep.Enter:
                    {
                        // Starting at zero means the first Body tick with a positive deltaTime
                        // goes straight on to TallyXP, so this state lasts one frame.
                        _localTimer = 0;
                        break;
                    }
                case FSM.StateStep.Body:
                    _localTimer -= deltaTime * SpeedFactor;
                    if (_localTimer < 0f)
                    {
                        _fsm.ChangeState((byte)States.TallyXP);
                    }

                    break;
                case FSM.StateStep.Render: break;
                case FSM.StateStep.Exit: break;
            }
        }
        public void StateTallyXP(FSM.StateStep stateStep, float deltaTime)
        {
            // True with no stage data, on the last level, when the mission was failed, or in Story
            // mode. A cleared stage that is not the last, outside Story mode, skips the panel
            // tally. A null LevelCompletionInfo makes the failed check false.
            bool doArcade = GameInfo.Singleton.CurrentStageData == null || GameInfo.Singleton.CurrentStageData.IsLastLevel ||
                                GameInfo.Singleton.LevelCompletionInfo?.MissionClear == false ||
                            GameInfo.Singleton.GameMode == GameMode.Story;


            switch (stateStep)
            {
                case FSM.StateStep.Enter:
                    {
                        foreach (EndResultPlayerPanel p in _resultPanels)
                        {
                            if (doArcade)
                            {
                                // Panels start tallying only when doArcade holds, but a pending
                                // speed-up is applied to them either way.
                                p.StartTallyXP();
                            }
                            if (_speedUp)
                            {
                                p.SpeedUp();
                            }
                        }
                        break;
                    }
                case FSM.StateStep.Body:
                    {
                        // With doArcade false no panel is ticked and allDone stays true, so a
                        // cleared mission goes to Done on the first Body tick.
                        bool allDone = true;
                        if (doArcade)
                        {
                            foreach (EndResultPlayerPanel p in _resultPanels)
                            {
                                p.Tick(deltaTime);

                                if (!p.IsTallyDone)
                                {
                                    allDone = false;
                                }
                            }
                        }

                        // A failed mission never leaves from here; it waits for Accept to move it
                        // to GameOver once all tallies are done.
                        if (allDone && GameInfo.Singleton.LevelCompletionInfo?.MissionClear == true)
                        {
                            _fsm.ChangeState((byte)States.Done);
                        }

                        break;
                    }
                case FSM.StateStep.Render:
                    {
                        break;
                    }
                case FSM.StateStep.Exit: break;
            }
        }
        public void StateShowAwards(FSM.StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case FSM.StateStep.Enter: break;
                case FSM.StateStep.Body: break;
                case FSM.StateStep.Render: break;
                case FSM.StateStep.Exit: break;
            }
        }
        public void StateDone(FSM.StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case FSM.StateStep.Enter: break;
                case FSM.StateStep.Body:
                    {
                        // Panels keep receiving Tick while the screen waits in Done.
                        foreach (EndResultPlayerPanel p in _resultPanels)
                        {
                            p.Tick(deltaTime);
                        }
                        break;
                    }
                case FSM.StateStep.Render: break;
                case FSM.StateStep.Exit: break;
            }
        }

        public void StateContinue(FSM.StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case FSM.StateStep.Enter:
                    {
                        // Hides the counted lines and the clear title, shows the game over title,
                        // and gives the continue list focus.
                        _resultsEnemiesDefeated.Visible = false;
                        _resultsTotalTime.Visible = false;
                        _missionClear.Visible = false;
                        _gameOver.Visible = true;
                        _continueSelection.Visible = true;

                        _continueSelection.RefreshPositioning();
                        _endResultMenu.Focus = _continueSelection;
                        break;
                    }
                case FSM.StateStep.Body: break;
                case FSM.StateStep.Render: break;
                case FSM.StateStep.Exit: 
                    {
                        // Exit drops focus and hides the list, so the next state sets focus
                        // itself.
                        _endResultMenu.Focus = null;
                        _continueSelection.Visible = false;
                    }
                    break;
            }
        }
        public void StateGameOver(FSM.StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case FSM.StateStep.Enter:
                    {
                        // Clears the counting layout and the panels, then shows the game over list
                        // with focus and its selection reset to the first entry.
                        _continueSelection.Visible = false;

                        _resultsEnemiesDefeated.Visible = false;
                        _resultsTotalTime.Visible = false;
                        _missionClear.Visible = false;
                        _gameOver.Visible = true;

                        _gameOverSelection.Visible = true;
                        _endResultMenu.Focus = _gameOverSelection;

                        _gameOverSelection.Selection = 0;
                        _gameOverSelection.RefreshPositioning();

                        foreach(EndResultPlayerPanel p in _resultPanels)
                        {
                            p.Visible = false;
                        }
                        break;
                    }
                case FSM.StateStep.Body: break;
                case FSM.StateStep.Render: break;
                case FSM.StateStep.Exit: 
                    {
                        // Focus is released on leaving, for example when Confirm starts Disappear.
                        _endResultMenu.Focus = null;
                        break;
                    }
            }
        }
        public void StateDisappear(FSM.StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case FSM.StateStep.Enter: 
                    {
                        // Clears the on-screen button prompts; Exit clears them again.
                        _localTimer = 0;
                        Scene2d.Active.HUD.ButtonDisplay.ActiveButtons = 0;
                        break;
                    }
                case FSM.StateStep.Body:
                    {
                        // Uses raw deltaTime, so Skip does not speed up the hiding.
                        _localTimer += deltaTime;
                        if (_localTimer > ANIM_DISAPPEAR_TIME)
                        {
                            // Hides one layer per ANIM_DISAPPEAR_TIME, panels first, with panel
                            // 0's visibility standing for all of them. Once nothing is left, the
                            // root is hidden and the machine returns to Idle. Coming from
                            // GameOver, where panels and lines are already hidden, this takes a
                            // single 0.3 s wait.
                            if (_resultPanels[0].Visible)
                            {
                                foreach (EndResultPlayerPanel p in _resultPanels)
                                {
                                    p.Visible = false;
                                }
                                _localTimer = 0;
                            }
                            else if (_resultsEnemiesDefeated.Visible)
                            {
                                _resultsEnemiesDefeated.Visible = false;
                                _localTimer = 0;
                            }
                            else if (_resultsTotalTime.Visible)
                            {
                                _resultsTotalTime.Visible = false;
                                _localTimer = 0;
                            }
                            else
                            {
                                _endResult.Visible = false;
                                _fsm.ChangeState((byte)States.Idle);
                            }
                        }
                        break;
                    }
                case FSM.StateStep.Render: break;
                case FSM.StateStep.MenuGoBack: break;
                case FSM.StateStep.Exit:
                    Scene2d.Active.HUD.ButtonDisplay.ActiveButtons = 0;
                    break;
            }
        }


        #endregion
    }
}
