/*
 * Plays a stage from start to finish through the program's frame loop. Play writes a scene file
 * with the game's HUD, starts on the mission select, picks the stage and spawns the local host's
 * heroes. The tests then drive the pad and the debug menu's cheats and check the end results
 * panels, challenges, achievements, the save and the context that follows. A win is sent as a
 * GameVictory message, a loss comes from knocking out the team, and most transitions are given 90
 * frames. Play sets _manager and _hero for the tests, and Dispose resets the global state each
 * test changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.BinaryContent;
using Paris.Engine.Data;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Helper;
using Paris.Engine.Menu;
using Paris.Engine.Menu.Control;
using Paris.Engine.Messaging;
using Paris.Engine.Save;
using Paris.Engine.Scene;
using Paris.Engine.Stages;
using Paris.Game;
using Paris.Game.Actor;
using Paris.Game.Attacks;
using Paris.Game.Controller;
using Paris.Game.Data;
using Paris.Game.HUD;
using Paris.Game.Menu;
using Paris.Game.System.Challenges;
using Paris.Host;
using Xunit;

namespace Paris.Tests
{
    /// <summary>A stage's end, its challenges and the achievements, as the program plays a stage picked on the mission select.</summary>
    public class StageEndTests : IDisposable
    {
        /// <summary>
        /// Enemies, exits and pickups are placed relative to this point, so the 40 px reach of the
        /// test attacks covers them.
        /// </summary>
        private static readonly Vector3 HeroPosition = new Vector3(100, 100, 0);

        private GameContextManager _manager;

        /// <summary>
        /// The first of the two heroes AddHeroes spawns, the one in play; set by Play.
        /// </summary>
        private Player _hero;

        private static GamePlayerController Pad => (GamePlayerController)StageStart.Host.Controller;

        private static SaveGame Save => (SaveGame)StageStart.Host.Save;

        /// <summary>
        /// xUnit calls this after each test. The stage list, characters, mode, current stage,
        /// results, continues and the in-game credits flag are all global, so a stage played here
        /// would otherwise carry into the next test.
        /// </summary>
        public void Dispose()
        {
            StageList.Singleton.Items.Clear();
            CharacterManager.Singleton.Characters.Clear();
            GameInfo game = GameInfo.Singleton;
            game.GameMode = GameMode.Story;
            game.CurrentStageData = null;
            game.LevelCompletionInfo = null;
            game.ArcadeContinuesLeft = 0;
            CreditsMenu.InGame = false;
            GlobalSettings.LoadAll();
        }

        private void Run(int frames)
        {
            for (int i = 0; i < frames; i++)
                Program.Frame(_manager);
        }

        /// <summary>Holds the action for a frame, then lets it go for one.</summary>
        private void Press(int action)
        {
            // Unlike the menu tests' Press this has no hold length; SkipTheCredits holds the pad
            // itself.
            Pad.SetHeld(action, true);
            Run(1);
            Pad.SetHeld(action, false);
            Run(1);
        }

        /// <summary>
        /// The game started on the mission select, with the stage list, its scene and settings (content); the first stage
        /// is picked and its scene, whose HUD is the game's, starts: the local host's two heroes
        /// of a test character (whose combo is the attack, listed, if one is given) are spawned by the stage start at the
        /// position, the first in play (_hero). Returns the scene's HUD.
        /// </summary>
        private MainHUD Play(GameStageData stage, GameMode mode = GameMode.Story, AttackStats attack = null)
        {
            // Starting on the mission select means the stage starts the same way a player's pick
            // starts it.
            _manager = StageStart.StartNew(typeof(MissionSelect).FullName);
            string folder = Path.Combine(AppContext.BaseDirectory, "Content", "Test");
            Directory.CreateDirectory(folder);
            // The scene file is written before the stage is picked, and its path is given relative
            // to Content, the folder LoadContent reads from; its only setting is the MainHUD type.
            using (var writer = new BinaryWriter(File.Create(Path.Combine(folder, "Scene"))))
                BinaryContentManager.Singleton.Save(writer, new Scene2d { HUDType = typeof(MainHUD).FullName });
            stage.ScenePaths.Add("Test\\Scene");
            // The list is replaced, so this stage is the only entry and the one the single Accept
            // below picks.
            StageList.Singleton.Items = new List<StageData> { stage };
            GameInfo.Singleton.GameMode = mode;
            LayOutHeroRanks();
            // One frame for the map to read the list, a press of Accept, then 90 frames for the
            // fade into the stage.
            Run(1);
            Press(Pad.MenuAccept);
            Run(90);
            var context = (Stage)_manager.CurrentContext;
            // The characters so far are cleared before AddHeroes, and the attack is added to the
            // list first so the heroes' combo can resolve it.
            CharacterManager.Singleton.Characters.Clear();
            if (attack != null)
                AttackList.Singleton.Items.Add(attack);
            _hero = StageStart.AddHeroes(HeroPosition, out _, attack);
            Run(1);
            return (MainHUD)context.Scene.HUD;
        }

        /// <summary>The heroes' ranks, as the settings' content gives them, before the program's first frame.</summary>
        private static void LayOutHeroRanks()
        {
            // Four ranks, the last at 2000 XP, so a hero ending with 1250 XP sits at rank 3, below
            // the top.
            GameSettings.Singleton.HeroRanks = new List<HeroRank>
            {
                new HeroRank { XPRequirement = 100, Reward = HeroRank.RankReward.ExtraHP },
                new HeroRank { XPRequirement = 300, Reward = HeroRank.RankReward.Palette },
                new HeroRank { XPRequirement = 600, Reward = HeroRank.RankReward.ExtraHP },
                new HeroRank { XPRequirement = 2000, Reward = HeroRank.RankReward.Palette },
            };
        }

        /// <summary>The stage's content (its end, not here) declares the stage won.</summary>
        private static void StageContentDeclaresVictory()
        {
            // Sent with no sender and an int extra info of 0; the tests treat this message as
            // winning the stage.
            MessageSystem.Singleton.SendMessage(null, MessageType.GameVictory, new IntNetworkMessageExtraInfo(0));
        }

        [Fact]
        public void AWonStagesResultsTallyTheHeroesEarnedXPThatTheSaveHoldsWithTheStagesCompletionThenLeaveOnConfirm()
        {
            MainHUD hud = Play(new GameStageData { Name = "Stage0" });
            // Set after Play, so the score earned in the stage is added to 250 XP.
            Save.Heroes[0].TotalXP = 250;
            CheatManager.Singleton.Activate(AppSettings.CheatIDs.Add1000Points); // the debug menu: the hero in play scores 1000
            // About one second of play passes before the win, which the best time range checked
            // below allows for.
            Run(60);
            StageContentDeclaresVictory();
            Run(1);

            Assert.True(hud.EndResult.OnScreen);
            Assert.True(GameInfo.Singleton.LevelCompletionInfo.MissionClear);
            Assert.Equal(1250, Save.Heroes[0].TotalXP); // both slots play the one hero: it earns the score once
            StageCompletionInfo progress = Save.GetStageProgressInfo("Stage0");
            Assert.Equal((1, 1000), (progress.CompletionCount, progress.BestScore));
            Assert.InRange(progress.BestTime, 1f, 1.1f);

            var mainRank = (AnimatedObjectControl)Panel(hud, "MainLevel");
            // 200 frames into the tally, the rank shown is still the first; Accept hurries it to
            // the end, where 1250 XP has passed the 100, 300 and 600 ranks.
            Run(200);
            Assert.False(hud.EndResult.IsDone);
            Assert.Equal(0, mainRank.Animator.CurrentFrameID); // rank 1 (250 XP), still counting
            Press(Pad.MenuAccept); // speeds the tally up, through the rank-ups to rank 3
            Run(60);
            Assert.True(hud.EndResult.IsDone);
            Assert.Equal(2, mainRank.Animator.CurrentFrameID);
            // Rank 3 is below the top: a banner shows its reward.
            var banner = (MenuObject)Panel(hud, "LevelUpBanners").Children[0];
            Assert.True(banner.Visible);
            Assert.Equal("mnuRankRewardExtraHP", ((MenuTextControl)banner.GetChildObject("RankUpText")).Text.ID);
            Assert.Equal(2, ((AnimatedObjectControl)banner.GetChildObject("Rank")).Animator.CurrentFrameID);

            // One more Accept after the tally is done closes the results.
            Press(Pad.MenuAccept);
            Run(100);
            Assert.False(hud.EndResult.OnScreen);
        }

        private static MenuObject Panel(MainHUD hud, string child)
        {
            // Looks up a named child of the first player's panel in the HUD's end results.
            return (MenuObject)hud.Menu.GetMenuObjectByName("EndResults").GetChildObject("EndResultPanel0").GetChildObject(child);
        }

        [Fact]
        public void AWonArcadeStagesResultsShowThePlayersAwardInsteadOfTheXP()
        {
            MainHUD hud = Play(new GameStageData { Name = "Stage0" }, GameMode.Arcade);
            StageContentDeclaresVictory();
            // The arcade results finish within 200 frames without any press; the award replaces
            // the XP group.
            Run(200);
            Assert.True(hud.EndResult.IsDone);
            Assert.Equal("mnuAwardNameHighScore", ((DialogControl)Panel(hud, "AwardName")).Text.ID); // the top score: alone, the player has it
            Assert.True(Panel(hud, "AwardGroup").Visible);
            Assert.False(Panel(hud, "XPGroup").Visible);
        }

        [Fact]
        public void AChallengeCountsTheHitsOfAnAttackThatLandsAndAWonStageKeepsItCompletedInTheSave()
        {
            var beam = new MeleeAttackStats { Name = "Beam", Damage = 5 };
            // The challenge counts landed hits of the Beam attack, three in all, counting
            // RemainingCount down as they land.
            var challenge = new PerformHitChallengeInfo { Count = 3, Attacks = { new CharacterAttackInfo { AttackID = new AttackID(beam.ID) } } };
            Play(new GameStageData { Name = "Stage0", Challenges = { challenge } });
            AttackList.Singleton.Items.Add(beam);

            // The scene's content: an enemy, and a hazard whose beam hits again each time it touches.
            Enemy enemy = SpawnEnemy(new Vector3(300, 100, 0));
            var hazard = new Hazard { Attack = new AttackID(beam.ID), ActiveAnimation = new AnimationID("On"), IsMultihit = true };
            StageStart.AddAnimation(hazard, "On", new Rectangle(-20, -20, 40, 20), null);
            Assert.Equal(3, challenge.RemainingCount);
            // The hazard is spawned on the enemy, and IsMultihit lets each touch hit again, so two
            // frames bring the count from 3 to 1 and a third completes it.
            StageStart.Spawn(hazard, enemy.Position);
            Run(2);
            Assert.Equal((1, false), (challenge.RemainingCount, challenge.Completed));
            Run(1);
            Assert.True(challenge.Completed);

            StageContentDeclaresVictory();
            // The win writes the completed challenge's Id into the stage's saved progress with no
            // frame run after the message.
            Assert.Equal(new[] { challenge.Id }, Save.GetStageProgressInfo("Stage0").ChallengesCompleted);
        }

        /// <summary>An enemy of the scene with the HP (content: its idle and walk frames hold its body's box).</summary>
        private static Enemy SpawnEnemy(Vector3 position, int hp = 50)
        {
            // Both animations get the same 20×40 body box, 10 px to each side and 40 px up from
            // the feet, so the enemy has a body whether standing or walking.
            var enemy = new Enemy { MaxHP = hp };
            foreach (string animation in new[] { "Idle", "Walk" })
                StageStart.AddAnimation(enemy, animation, null, new Rectangle(-10, -40, 20, 40));
            return StageStart.Spawn(enemy, position);
        }

        [Fact]
        public void TwoEnemiesPunchedToKOCompleteADefeatEnemiesChallenge()
        {
            // Damage and DamagePlayer are 10 against enemies with 10 HP, so one punch knocks out
            // each of them.
            var punch = new PlayerAttackStats { Name = "Punch", Damage = 10, DamagePlayer = 10 };
            punch.AnimNormal.AnimStart = new AnimationID("Punch");
            var challenge = new DefeatEnemiesChallengeInfo { Count = 2, Attacks = { new CharacterAttackInfo { AttackID = new AttackID(punch.ID) } } };
            Play(new GameStageData { Name = "Stage0", Challenges = { challenge } }, GameMode.Story, punch);
            StageStart.AddAnimation(_hero, "Punch", new Rectangle(0, -40, 40, 40), null, 0.1f, false); // its frame reaches 40 ahead
            // From the hero at x 100, enemies 20 and 30 px ahead have bodies spanning 110–130 and
            // 120–140, both inside the punch's 100 to 140 reach.
            SpawnEnemy(HeroPosition + new Vector3(20, 0, 0), 10);
            SpawnEnemy(HeroPosition + new Vector3(30, 0, 0), 10);

            Press(Pad.AttackAction);
            // 30 frames let the punch frame land and the knockouts be counted.
            Run(30);

            Assert.True(challenge.Completed);
        }

        [Fact]
        public void ASpecialHittingTwoEnemiesCompletesASpecialAttackChallengeOfNoCharacter()
        {
            var special = new PlayerAttackStats { Name = "PlayerSpecialAttack", Damage = 5, DamagePlayer = 5 }; // the character's special, by its name
            special.AnimNormal.AnimStart = new AnimationID("Special");
            // The attack entry names no character, only the attack ID; the 50 HP enemies are hit
            // but not knocked out, giving the two hits one press.
            var challenge = new SpecialAttackChallengeInfo { Count = 2, Attacks = { new CharacterAttackInfo { AttackID = new AttackID(special.ID) } } };
            Play(new GameStageData { Name = "Stage0", Challenges = { challenge } }, GameMode.Story, special);
            StageStart.AddAnimation(_hero, "Special", new Rectangle(0, -40, 40, 40), null, 0.1f, false); // its frame reaches 40 ahead
            SpawnEnemy(HeroPosition + new Vector3(20, 0, 0));
            SpawnEnemy(HeroPosition + new Vector3(30, 0, 0));

            Press(Pad.SpecialAttackAction);
            Run(30);

            Assert.True(challenge.Completed);
        }

        /// <summary>The hero stands in the zone of the stage's exit (content) to the challenge's path; the results of the won stage then complete it.</summary>
        [Fact]
        public void LeavingThroughTheTargetExitThenFinishingTheStageCompletesAPathSelectionChallenge()
        {
            var challenge = new PathSelectionChallengeInfo { TargetScenePath = "Test\\Below" };
            MainHUD hud = Play(new GameStageData { Name = "Stage0", Challenges = { challenge } });
            // The exit's 40×40 trigger zone is centred on the hero, so the hero stands in it from
            // the first frame, and its target path matches the challenge's.
            StageStart.Spawn(new RoomExit { TriggerZone = new Rectangle(-20, -20, 40, 40), TargetScenePath = "Test\\Below" }, HeroPosition);
            Run(2);
            // Standing in the exit is not enough: the challenge completes only after the stage is
            // won.
            Assert.False(challenge.Completed);

            StageContentDeclaresVictory();
            Run(2);
            Assert.True(challenge.Completed);

            // The completion is in the saved progress once the results have been left.
            LeaveTheResults(hud);
            Assert.Equal(new[] { challenge.Id }, Save.GetStageProgressInfo("Stage0").ChallengesCompleted);
        }

        [Fact]
        public void AnAchievementUnlocksInTheSaveOnceTheStatItCountsReachesItsGoal()
        {
            Play(new GameStageData { Name = "Stage0" });
            // unlocked reads the save's lock state for the CosmicCubes achievement by its name; a
            // missing entry counts as locked.
            Func<bool> unlocked = () => Save.AchievementLockState.TryGetValue(AchievementID.CosmicCubes.ToString(), out LockState state) && state == LockState.Unlocked;
            // The cosmic cubes achievement: 16 cubes found, each where the hero stands.
            for (int i = 0; i < 16; i++)
            {
                // Checked before each pickup, so it is still locked after 15 cubes and unlocks
                // only with the 16th; each cube has a new ID, from Cube0 to Cube15.
                Assert.False(unlocked());
                StageStart.Spawn(new CosmicCubePickup { CubeID = new CosmicCubeID("Cube" + i) }, HeroPosition);
                Run(2);
            }
            Assert.True(unlocked());
        }

        /// <summary>The player presses Accept through the won stage's results until they leave the screen; then the fade to what follows.</summary>
        private void LeaveTheResults(MainHUD hud)
        {
            // At most 300 presses of two frames each, so the loop ends even if the results never
            // leave; 90 frames then cover the fade.
            for (int i = 0; i < 300 && hud.EndResult.OnScreen; i++)
                Press(Pad.MenuAccept);
            Run(90);
        }

        [Fact]
        public void AWonStoryStageReturnsToMissionSelectAndTheNextStartReadsItsCompletionAndXPFromTheSaveFile()
        {
            MainHUD hud = Play(new GameStageData { Name = "Stage0" });
            // Stage1 is added after Play, so the mission select the win returns to has a second
            // stage for the completion to open.
            StageList.Singleton.Items.Add(new GameStageData { Name = "Stage1", Index = 1 });
            CheatManager.Singleton.Activate(AppSettings.CheatIDs.Add1000Points);
            StageContentDeclaresVictory();
            LeaveTheResults(hud);
            Assert.False(((MissionSelect)_manager.CurrentContext).Items[1].Locked);

            // The program starts again on the same save folder, and the ranks are laid out again
            // before the first frame. The 1000 XP and the completion can only come from the saved
            // file, since this test sets no starting XP.
            _manager = Program.Start(typeof(MissionSelect).FullName); // the same save folder
            LayOutHeroRanks();
            Run(1);
            Assert.Equal(1000, Save.Heroes[0].TotalXP);
            Assert.Equal(1, Save.GetStageProgressInfo("Stage0").CompletionCount);
            Assert.False(((MissionSelect)_manager.CurrentContext).Items[1].Locked);
        }

        [Fact]
        public void AWonArcadeStageThatTwoStagesFollowShowsTheVoteThenPlaysTheStageVotedFor()
        {
            // NextStages names two stages separated by a comma; winning then leads to a vote
            // between them instead of straight to a stage.
            MainHUD hud = Play(new GameStageData { Name = "Stage0", NextStages = "Stage1, Stage7" }, GameMode.Arcade);
            var voted = new GameStageData { Name = "Stage7", Index = 7 };
            StageList.Singleton.Items.AddRange(new[] { new GameStageData { Name = "Stage1", Index = 1 }, voted });
            StageContentDeclaresVictory();
            LeaveTheResults(hud);
            var vote = Assert.IsType<ArcadeVote>(_manager.CurrentContext);
            Func<int, string, bool> shown = (panel, marker) => ((MenuObject)vote.Menu.GetMenuObjectByName("Panel" + panel).GetChildObject(marker)).Visible;
            // The second panel's icon is Level07, for the voted stage with index 7.
            Assert.Equal("Level07", ((AnimatedObjectControl)vote.Menu.GetMenuObjectByName("Panel1").GetChildObject("LocationIcon")).Animator.CurrentAnimationName);
            Assert.Equal(new[] { true, false, false, false }, new[] { shown(0, "P1Selecting"), shown(1, "P1Selecting"), shown(0, "P2Selecting"), shown(1, "P2Selecting") }); // no second player

            Press(Pad.GetActionIDFromMenuAction(MenuAction.Right));
            Assert.Equal(new[] { false, true }, new[] { shown(0, "P1Selecting"), shown(1, "P1Selecting") });
            Press(Pad.MenuAccept); // every player has voted: the stage won slides up, the other fades
            Run(20);
            // 20 frames after the vote, the chosen panel is at y 124 and neither selection marker
            // shows; 70 more frames start the voted stage.
            Assert.Equal(124f, vote.Menu.GetMenuObjectByName("Panel1").Position.Y);
            Assert.False(shown(0, "Selection") || shown(1, "Selection"));
            Run(70);
            Assert.Same(voted, Assert.IsType<Stage>(_manager.CurrentContext).Data);
            Assert.Same(voted, GameInfo.Singleton.CurrentStageData);
        }

        [Fact]
        public void AWonLastLevelShowsTheCreditsThenCharacterSelectInArcade()
        {
            // IsLastLevel sends the won stage to the credits, which in arcade end at character
            // select.
            MainHUD hud = Play(new GameStageData { Name = "Stage0", IsLastLevel = true }, GameMode.Arcade);
            StageContentDeclaresVictory();
            LeaveTheResults(hud);
            Assert.IsType<CreditsMenu>(_manager.CurrentContext);
            SkipTheCredits();
            Assert.IsType<CharacterSelect>(_manager.CurrentContext);

            // The credits opened from the main menu return to it.
            Press(Pad.MenuCancel);
            Run(90);
            // Down is pressed as many times as the Credits entry's value in MainMenu.Entry,
            // counting from the top entry.
            for (int i = 0; i < (int)MainMenu.Entry.Credits; i++)
                Press(Pad.GetActionIDFromMenuAction(MenuAction.Down));
            Press(Pad.MenuAccept);
            Run(90);
            SkipTheCredits();
            Assert.IsType<MainMenu>(_manager.CurrentContext);
        }

        /// <summary>The credits' hold to skip, then the fade to what follows.</summary>
        private void SkipTheCredits()
        {
            // A 62-frame hold passes the 50 frames the menu tests show are not enough; then 90
            // frames for the fade.
            Pad.SetHeld(Pad.MenuAccept, true);
            Run(62);
            Pad.SetHeld(Pad.MenuAccept, false);
            Run(90);
        }

        /// <summary>Every hero of the local host is knocked out (the debug menu's cheat): no hero is left standing.</summary>
        private static void KnockOutTheTeam()
        {
            CheatManager.Singleton.Activate(AppSettings.CheatIDs.KillPlayerAllLocal);
        }

        private static SelectionMenuControl Selection(MainHUD hud, string name)
        {
            // Looks up a named selection menu directly under the HUD's end results.
            return (SelectionMenuControl)hud.Menu.GetMenuObjectByName("EndResults").GetChildObject(name);
        }

        [Fact]
        public void ALostStoryStageOffersMissionSelectAndMainMenu()
        {
            MainHUD hud = Play(new GameStageData { Name = "Stage0" });
            KnockOutTheTeam();
            Run(200);
            Assert.False(GameInfo.Singleton.LevelCompletionInfo.MissionClear);
            // A lost stage records no progress: the save has no entry for Stage0.
            Assert.Null(Save.GetStageProgressInfo("Stage0"));
            SelectionMenuControl menu = Selection(hud, "GameOverSelection");
            // Only items 2 and 3 are shown. The first Accept, after the results, puts the
            // selection on item 2, Down moves it to 3 and Up back to 2, so the final Accept picks
            // the mission select.
            Assert.Equal(new[] { true, true, false, false }, menu.Items.Select(item => item.Hidden));

            Press(Pad.MenuAccept);
            Assert.Equal(2, menu.Selection);
            Press(Pad.GetActionIDFromMenuAction(MenuAction.Down));
            Assert.Equal(3, menu.Selection);
            Press(Pad.GetActionIDFromMenuAction(MenuAction.Up));
            Press(Pad.MenuAccept);
            Run(90);
            Assert.IsType<MissionSelect>(_manager.CurrentContext);
        }

        [Fact]
        public void ALostArcadeStageContinuesWhileContinuesAreLeftElseGoesBackToCharacterSelect()
        {
            // No continues left: the results, then character select or the main menu.
            MainHUD hud = Play(new GameStageData { Name = "Stage0" }, GameMode.Arcade);
            KnockOutTheTeam();
            Run(200);
            // In arcade with no continues, items 1 and 3 are shown, and two Accepts lead to
            // character select.
            Assert.Equal(new[] { true, false, true, false }, Selection(hud, "GameOverSelection").Items.Select(item => item.Hidden));
            Press(Pad.MenuAccept);
            Press(Pad.MenuAccept);
            Run(90);
            Assert.IsType<CharacterSelect>(_manager.CurrentContext);

            hud = Play(new GameStageData { Name = "Stage0" }, GameMode.Arcade);
            // Two continues are set after the stage has started. The knockout then shows the
            // continue menu after one frame, and accepting spends one continue and starts a new
            // Stage object rather than going on with the lost one.
            GameInfo.Singleton.ArcadeContinuesLeft = 2;
            KnockOutTheTeam();
            Run(1);
            Assert.True(Selection(hud, "ContinueSelection").Visible);
            object lostStage = _manager.CurrentContext;
            Press(Pad.MenuAccept);
            Run(90);
            Assert.Equal(1, GameInfo.Singleton.ArcadeContinuesLeft);
            Assert.IsType<Stage>(_manager.CurrentContext);
            Assert.NotSame(lostStage, _manager.CurrentContext);
        }

        [Fact]
        public void AbandoningAnArcadeContinueShowsTheResultsThenTheGameOverMenu()
        {
            MainHUD hud = Play(new GameStageData { Name = "Stage0" }, GameMode.Arcade);
            GameInfo.Singleton.ArcadeContinuesLeft = 1;
            KnockOutTheTeam();
            Run(1);
            // Down then Accept declines the continue, and the results show, total time included.
            Press(Pad.GetActionIDFromMenuAction(MenuAction.Down));
            Press(Pad.MenuAccept);
            Assert.True(hud.Menu.GetMenuObjectByName("EndResults").GetChildObject("TotalTime").Visible);
            Run(200);
            // After the results, Accept, Down and Accept pick the main menu; declining left the
            // one continue unspent.
            Press(Pad.MenuAccept);
            Press(Pad.GetActionIDFromMenuAction(MenuAction.Down));
            Press(Pad.MenuAccept);
            Run(90);
            Assert.IsType<MainMenu>(_manager.CurrentContext);
            Assert.Equal(1, GameInfo.Singleton.ArcadeContinuesLeft);
        }
    }
}
