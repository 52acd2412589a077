/*
 * Fills and animates one player's end-of-level result panel. The constructor caches named menu
 * children and builds hero icons and level-up banners. SetInfo loads a
 * LevelCompletedPlayerExtraInfo, sets the starting XP bars, rank frames, score and award, and sets
 * the XP targets. StartTallyXP then lets Tick move the main and secondary XP counters toward those
 * targets each frame, updating gauges and rank frames. When a counter crosses a rank below the
 * last one, Tick shows a LevelUpBanner. The expected order is construct, SetInfo, StartTallyXP,
 * then Tick every frame; SpeedUp raises the rate and Disable stops the tally and hides the panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Paris.Engine;
using Paris.Engine.Audio;
using Paris.Engine.Data;
using Paris.Engine.Helper;
using Paris.Engine.Localisation;
using Paris.Engine.Menu;
using Paris.Engine.Menu.Control;

using Paris.Game.Data;
using Paris.Game.System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Paris.Game.HUD
{
    /// <summary>
    /// Pop-up that shows a hero icon, the reached rank frame and a reward text for 2.5 seconds,
    /// fading out over the last half second; Tick must be called every frame for it to hide.
    /// </summary>
    public class LevelUpBanner
    {
        private AnimatedObjectControl _banner;
        private MenuTextControl _rankUpReward;
        private AnimatedObjectControl _rank;
        private GroupControl _heroIcon;

        public LevelUpBanner(AnimatedObjectControl banner)
        {
            _banner = banner;
            _banner.Visible = false;

            // Children are found by name and cast with "as", so a child of another type leaves the
            // field null.
            _rankUpReward = (_banner.GetChildObject("RankUpText") as MenuTextControl);
            _rank = (_banner.GetChildObject("Rank") as AnimatedObjectControl);
            _heroIcon = (_banner.GetChildObject("HeroIcon") as GroupControl);

            // Create one character icon for each character we support
            var position = _heroIcon.Children.FirstOrDefault().Position;
            // The first child's position is read before clearing because the cleared child is only
            // a layout template; the group needs at least one child or reading Position fails.
            _heroIcon.Children.Clear();

            // Icons are added in CharacterManager order, so child index i is the character index
            // that Show compares against.
            foreach (var characterInfo in CharacterManager.Singleton.Characters)
            {
                var icon = new AnimatedObjectControl();
                icon.Name = characterInfo.InternalName;
                icon.AnimationPath = "Animations\\HUD\\Players\\" + characterInfo.InternalName + "\\" + characterInfo.InternalName;
                icon.PlayAnimation("Heroidsmall");
                icon.Position = position;
                _heroIcon.Children.Add(icon);
            }
            
        }
        /// <summary>
        /// Seconds left on screen; 0 means hidden, and GetBestBannerToShow uses it to pick which
        /// banner to reuse.
        /// </summary>
        public float VisibleTimer
        {
            get;
            private set;
        }
        /// <summary>
        /// Restarts the banner even if it is already showing: the timer goes back to 2.5, alpha
        /// back to 1, and only the icon at characterIndex stays visible with the given palette.
        /// </summary>
        public void Show(int characterIndex, int rank, HeroRank herorank, int paletteId)
        {
            VisibleTimer = 2.5f;

            for (int i = 0; i < _heroIcon.Children.Count; i++)
            {
                var child = (_heroIcon.Children[i] as AnimatedObjectControl);
                child.Visible = (i == characterIndex);
                if (child.Visible)
                {
                    child.Animator.CurrentShaderPaletteIndex = paletteId;
                }
            }
            // The localisation ID is "mnuRankReward" followed by the reward enum name.
            _rankUpReward.Text.ID = "mnuRankReward" + herorank.Reward.ToString();
            
            // Rank is 1-based and animation frames are 0-based, so rank 3 shows frame 2; pausing
            // keeps the frame fixed.
            _rank.Animator.CurrentFrameID = rank - 1;
            _rank.Animator.Paused = true;
            // Full alpha is restored here because a fade from an earlier showing may have left the
            // colours partly transparent.
            SetAlpha(1f);

            _banner.Visible = true;

            AudioManagerBase.Singleton.PlaySound(Paris.Engine.Data.MenuSettings.Singleton.MenuRankUpSound);
        }

        private void SetAlpha(float value)
        {
            SetMenuObjectAlpha(_banner, value);
        }
        /// <summary>
        /// Recursively sets alpha on the whole subtree. Only AnimatedObjectControl (AnimColor) and
        /// FloatTextControl (ColorWhenEmpty) are tinted; other objects are skipped, but their
        /// children are still visited.
        /// </summary>
        private void SetMenuObjectAlpha(MenuObject obj, float alpha)
        {
            var animationControl = (obj as AnimatedObjectControl);
            if (animationControl != null)
            {
                var color = animationControl.Animator.AnimColor;
                var desaturateColor = ColorHelper.WithAlpha(color, alpha);
                animationControl.Animator.AnimColor = desaturateColor;
            }
            else
            {
                var textControl = (obj as FloatTextControl);
                if (textControl != null)
                {
                    var color = textControl.TextColor.ColorWhenEmpty;
                    var desaturateColor = ColorHelper.WithAlpha(color, alpha);
                    textControl.TextColor.ColorWhenEmpty = desaturateColor;
                }
            }

            foreach (var child in obj.Children)
                SetMenuObjectAlpha(child, alpha);
        }
        /// <summary>
        /// Counts the timer down and hides the banner at zero. Alpha stays at 1 until under 0.5 s
        /// remain, then falls in proportion, so with 0.3 s left alpha is 0.3 / 0.5 = 0.6.
        /// </summary>
        public void Tick(float deltaTime)
        {
            if (VisibleTimer > 0)
            {
                VisibleTimer -= deltaTime;
                if (VisibleTimer <= 0)
                {
                    VisibleTimer = 0f;
                    _banner.Visible = false;
                }
                else if (VisibleTimer < .5)
                {
                    float alpha = VisibleTimer / .5f;
                    SetAlpha(alpha);
                }
            }

        }
    }
  /// <summary>
  /// Per-player end-screen panel; index selects the menu child "EndResultPanel{index}". It tallies
  /// XP for a main and a secondary hero in parallel from the same earned total.
  /// </summary>
  public class EndResultPlayerPanel
    {
        /// <summary>
        /// Tally rate in XP per second. SpeedUp multiplies it by itself, giving 1600 XP per second.
        /// </summary>
        private const float POINTS_PER_SECOND = 40;

        private int _index;
        /// <summary>
        /// Set by SpeedUp and cleared by StartTallyXP.
        /// </summary>
        private bool _speedUp;
        private bool _tallyStarted;
        // Calculation destination
        private float _mainXPTarget;
        // Calculation progression
        private float _mainXPCurrent;
        // Calculation destination
        private float _secondaryXPTarget;
        // Calculation progression
        private float _secondaryXPCurrent;

        // Character id to choose the correct ranking animation
        private int _mainCharacterID;
        /// <summary>
        /// Palette indices applied to the hero icons and passed on to the level-up banner.
        /// </summary>
        private int _mainCharacterPaletteID;
        private int _secondaryCharacterID;
        private int _secondaryCharacterPaletteID;

        // Menu links
        private MenuObject _panel;
        private GroupControl _xpGroup;
        private GroupControl _mainXP;
        private GroupControl _mainXPTotal;
        private AnimatedGaugeBar _mainXPGauge;
        private GroupControl _awardGroup;
        private GroupControl _awardHeroIcon;
        private GroupControl _awardSecondaryHeroIcon;
        private DialogControl _awardName;
        private GroupControl _secondaryXP;
        private GroupControl _secondaryXPTotal;
        private AnimatedGaugeBar _secondaryXPGauge;
        private FloatTextControl _maxCombo;
        private MenuObject _scoreIcon;
        private FloatTextControl _score;
        /// <summary>
        /// Horizontal gap between the score icon and the left edge of the score text, measured once
        /// from the layout so SetInfo can keep the icon beside the text as the text's width
        /// changes.
        /// </summary>
        int _scoreSymbolOffset;
        private AnimatedObjectControl _mainRank;
        private AnimatedObjectControl _secondaryRank;
        private GroupControl _mainIconGroup;
        private GroupControl _secondaryIconGroup;
        private List<LevelUpBanner> _bannerList = new List<LevelUpBanner>();

        public EndResultPlayerPanel(int index, MenuObject menu)
        {
            _index = index;

            // The panel is looked up by name, so a menu must contain "EndResultPanel0",
            // "EndResultPanel1" and so on for each index used.
            _panel = menu.GetChildObject(string.Format("EndResultPanel{0}", _index));
            _xpGroup = (_panel.GetChildObject("XPGroup") as GroupControl);
            _mainXP = (_panel.GetChildObject("MainXPGroup") as GroupControl);
            _mainXPTotal = (_panel.GetChildObject("MainXPTotalGroup") as GroupControl);
            _mainXPGauge = (_panel.GetChildObject("MainXPGaugeBar") as AnimatedGaugeBar);

            _awardGroup = (_panel.GetChildObject("AwardGroup") as GroupControl);
            _awardName = (_panel.GetChildObject("AwardName") as DialogControl);
            _awardHeroIcon = (_panel.GetChildObject("AwardHeroIcon") as GroupControl);
            _awardSecondaryHeroIcon = (_panel.GetChildObject("AwardSecondaryIcon") as GroupControl);
            _awardGroup.Visible = false;

            _secondaryXP = (_panel.GetChildObject("SecondaryXPGroup") as GroupControl);
            _secondaryXPTotal = (_panel.GetChildObject("SecondaryXPTotalGroup") as GroupControl);
            _secondaryXPGauge = (_panel.GetChildObject("SecondaryGaugeBar") as AnimatedGaugeBar);

            _maxCombo = (_panel.GetChildObject("MaxComboValue") as FloatTextControl);
            _scoreIcon = (_panel.GetChildObject("ScoreIcon") as MenuObject);
            _score = (_panel.GetChildObject("ScoreValue") as FloatTextControl);
            // The offset is measured from the initial layout, before any score value is set.
            _scoreSymbolOffset = (int)_scoreIcon.Position.X - _score.GetSelectionZone().Left;
                    
            _mainRank = (_panel.GetChildObject("MainLevel") as AnimatedObjectControl);
            _secondaryRank = (_panel.GetChildObject("SecondaryLevel") as AnimatedObjectControl);
            _mainIconGroup = (_panel.GetChildObject("MainIcon") as GroupControl);
            // Create one character icon for each character we support
            var position = _mainIconGroup.Children.FirstOrDefault().Position;
            _secondaryIconGroup = (_panel.GetChildObject("SecondaryIcon") as GroupControl);
            var position2 = _secondaryIconGroup.Children.FirstOrDefault().Position;

            // All four template positions are read before any group is cleared, since clearing
            // removes the children they come from.
            var position3 = _awardHeroIcon.Children.FirstOrDefault().Position;
            var position4 = _awardSecondaryHeroIcon.Children.FirstOrDefault().Position;
            _mainIconGroup.Children.Clear();
            _secondaryIconGroup.Children.Clear();
            _awardHeroIcon.Children.Clear();
            _awardSecondaryHeroIcon.Children.Clear();

            // Four parallel icon sets are built in the same character order, so index i means the
            // same character in every group; SetInfo relies on this when it walks all four with
            // one loop index.
            foreach (var characterInfo in CharacterManager.Singleton.Characters)
            {
                var icon = new AnimatedObjectControl();
                var icon2 = new AnimatedObjectControl();
                var icon3 = new AnimatedObjectControl();
                var icon4 = new AnimatedObjectControl();
                icon.Name = characterInfo.InternalName;
                icon.AnimationPath = "Animations\\HUD\\Players\\" + characterInfo.InternalName + "\\" + characterInfo.InternalName;
                icon.PlayAnimation("Heroid");
                icon.Position = position;
                _mainIconGroup.Children.Add(icon);

                icon2.Name = characterInfo.InternalName;
                icon2.AnimationPath = "Animations\\HUD\\Players\\" + characterInfo.InternalName + "\\" + characterInfo.InternalName;
                icon2.PlayAnimation("Heroid");
                icon2.Position = position2;
                _secondaryIconGroup.Children.Add(icon2);

                icon3.Name = characterInfo.InternalName;
                icon3.AnimationPath = "Animations\\HUD\\Players\\" + characterInfo.InternalName + "\\" + characterInfo.InternalName;
                icon3.PlayAnimation("Heroid");
                icon3.Position = position3;
                _awardHeroIcon.Children.Add(icon3);

                icon4.Name = characterInfo.InternalName;
                icon4.AnimationPath = "Animations\\HUD\\Players\\" + characterInfo.InternalName + "\\" + characterInfo.InternalName;
                icon4.PlayAnimation("Heroid");
                icon4.Position = position4;
                _awardSecondaryHeroIcon.Children.Add(icon4);

            }
            // Only AnimatedObjectControl children of "LevelUpBanners" become banners; other
            // children are ignored. More banners let more level-ups show at once.
            var banners = (_panel.GetChildObject("LevelUpBanners") as MenuObject);
            foreach (var child in banners.Children)
            {
                var banner = child as AnimatedObjectControl;
                if (banner != null)
                {
                    _bannerList.Add(new LevelUpBanner(banner));
                }
            }
        }
        /// <summary>
        /// Exact float comparison is sound here because Tick clamps each current value with
        /// Math.Min, so it lands exactly on its target.
        /// </summary>
        public bool IsTallyDone
        {
            get
            {
                return _mainXPCurrent == _mainXPTarget && _secondaryXPCurrent == _secondaryXPTarget;
            }
        }
        public bool Visible
        {
            get
            {
                return _panel.Visible;
            }
            set
            {
                _panel.Visible = value;
            }
        }

        /// <summary>Tick the panel.
        /// </summary>
        public void Tick(float deltaTime)
        {
            // Banners keep fading even after the tally has finished or before it starts.
            foreach (var banner in _bannerList)
            {
                banner.Tick(deltaTime);
            }
            if (_tallyStarted)
            {

                // Make the tally go faster, to override timing on all panels if more than one player is present
                float val = deltaTime * POINTS_PER_SECOND;
                // With deltaTime = 1/60 the step is about 0.67 XP per frame, or about 26.7 XP once
                // sped up.
                if (_speedUp)
                    val *= POINTS_PER_SECOND;


                //Main character
                var settings = GameSettings.Singleton;
                // XP span between the last two rank requirements. It is shown as both current and
                // total at max rank, so the numbers read as a full bar.
                var rankDiff = settings.GetRankXPRequirements(settings.HeroRanks.Count - 1) -
                    settings.GetRankXPRequirements(settings.HeroRanks.Count - 2);
                if (_mainXPCurrent != _mainXPTarget)
                {
                    AudioManagerBase.Singleton.PlaySound(MenuSettings.Singleton.MenuEndScreenPlayerTallySound);

                    // Rank is computed before and after the step; a difference means this frame
                    // crossed a rank.
                    int startRank = settings.ConvertXPToRank((int)_mainXPCurrent);
                    _mainXPCurrent = global::System.Math.Min(_mainXPCurrent + val, _mainXPTarget);
                    int endRank = settings.ConvertXPToRank((int)_mainXPCurrent);

                    // Converts absolute XP into progress inside the current rank band. For
                    // example, if the band runs from 100 to 250 XP and the counter is at 160, then
                    // current = 60, target = 150 and the gauge ratio is 0.4.
                    int startRankXP = settings.GetRankXPRequirements(startRank - 1);
                    int current = ((int)_mainXPCurrent) - startRankXP;
                    int target = settings.GetRankXPRequirements(startRank) - startRankXP;

                    MenuHelper.SetupAnimatedObjectValueOnChildren(_mainXP, current, false);
                    // A zero-width band means the character is at max rank. The gauge is forced
                    // full instead of dividing by zero.
                    if (target == 0)
                    {
                        // This is the case where the character is at the max level, so we have, for example current = 0 and targetItem = 0
                        MenuHelper.SetupAnimatedObjectValueOnChildren(_mainXP, rankDiff, false);
                        MenuHelper.SetupAnimatedObjectValueOnChildren(_mainXPTotal, rankDiff, false);
                        _mainXPGauge.SetRatio(1, 0, AnimatedGaugeBar.AnimationMethod.Value);
                    }
                    else
                    {
                        _mainXPGauge.SetRatio((float)current / (float)target, 0, AnimatedGaugeBar.AnimationMethod.Value);
                    }
                    if (startRank != endRank)
                    {
                        // At or beyond the last rank, the band start is taken from two ranks back
                        // so the total shown is a real span rather than zero; the same shift is
                        // used in SetInfo.
                        if (endRank >= settings.HeroRanks.Count)
                        {
                            startRankXP = settings.GetRankXPRequirements(endRank - 2);
                        }
                        else
                        {
                            startRankXP = settings.GetRankXPRequirements(endRank - 1);
                        }
                        target = settings.GetRankXPRequirements(endRank) - startRankXP;

                        MenuHelper.SetupAnimatedObjectValueOnChildren(_mainXPTotal, target, false);
                        // Max keeps the frame at 0 when the rank is 0.
                        _mainRank.Animator.CurrentFrameID = Math.Max(endRank - 1, 0);
                        _mainRank.Animator.Paused = true;

                        // No banner is shown for reaching the last rank. HeroRanks[endRank - 1] is
                        // the entry for the rank just reached, which supplies its reward.
                        if (endRank < settings.HeroRanks.Count)
                        {
                            // Reuses the banner closest to disappearing, so several rank-ups in
                            // quick succession, from either hero, spread across the available
                            // banners.
                            var banner = GetBestBannerToShow();
                            banner.Show(_mainCharacterID, endRank, settings.HeroRanks[endRank - 1], _mainCharacterPaletteID);
                        }
                    }
                }
                //Secondary character
                if (_secondaryXPCurrent != _secondaryXPTarget)
                {
                    AudioManagerBase.Singleton.PlaySound(MenuSettings.Singleton.MenuEndScreenPlayerTallySound);

                    // Mirrors the main character block step for step, using the secondary fields;
                    // both heroes use the same step and rankDiff.
                    int startRank = settings.ConvertXPToRank((int)_secondaryXPCurrent);
                    _secondaryXPCurrent = global::System.Math.Min(_secondaryXPCurrent + val, _secondaryXPTarget);
                    int endRank = settings.ConvertXPToRank((int)_secondaryXPCurrent);

                    int startRankXP = settings.GetRankXPRequirements(startRank - 1);
                    int current = ((int)_secondaryXPCurrent) - startRankXP;
                    int target = settings.GetRankXPRequirements(startRank) - startRankXP;

                    MenuHelper.SetupAnimatedObjectValueOnChildren(_secondaryXP, current, false);
                    if (target == 0)
                    {
                        // This is the case where the character is at the max level, so we have, for example current = 0 and targetItem = 0
                        MenuHelper.SetupAnimatedObjectValueOnChildren(_secondaryXP, rankDiff, false);
                        MenuHelper.SetupAnimatedObjectValueOnChildren(_secondaryXPTotal, rankDiff, false);
                        _secondaryXPGauge.SetRatio(1, 0, AnimatedGaugeBar.AnimationMethod.Value);
                    }
                    else
                    {
                        _secondaryXPGauge.SetRatio((float)current / (float)target, 0, AnimatedGaugeBar.AnimationMethod.Value);
                    }
                    if (startRank != endRank)
                    {

                        if (endRank >= settings.HeroRanks.Count)
                        {
                            startRankXP = settings.GetRankXPRequirements(endRank - 2);
                        }
                        else
                        {
                            startRankXP = settings.GetRankXPRequirements(endRank - 1);
                        }
                        target = settings.GetRankXPRequirements(endRank) - startRankXP;

                        MenuHelper.SetupAnimatedObjectValueOnChildren(_secondaryXPTotal, target, false);
                        _secondaryRank.Animator.CurrentFrameID = Math.Max(endRank - 1, 0);
                        _secondaryRank.Animator.Paused = true;
                        if (endRank < settings.HeroRanks.Count)
                        {
                            var banner = GetBestBannerToShow();
                            banner.Show(_secondaryCharacterID, endRank, settings.HeroRanks[endRank - 1], _secondaryCharacterPaletteID);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the banner with the smallest VisibleTimer. Hidden banners (0) are chosen first,
        /// and ties go to the earliest in the list because of the strict comparison. If all banners
        /// are showing, the one nearest to fading is taken over. The result is null when the list
        /// is empty.
        /// </summary>
        private LevelUpBanner GetBestBannerToShow()
        {
            float visibleTimer = float.MaxValue;
            LevelUpBanner bestBanner = null;
            foreach (var banner in _bannerList)
            {
                if (bestBanner == null || banner.VisibleTimer < visibleTimer)
                {
                    bestBanner = banner;
                    visibleTimer = banner.VisibleTimer;
                }
            }
            return bestBanner;
        }

        /// <summary>
        /// Stays in effect until the next StartTallyXP; Tick reads it every frame.
        /// </summary>
        public void SpeedUp()
        {
            _speedUp = true;
        }

        /// <summary>
        /// Does nothing for a hidden panel, so panels of absent players never tally. It also clears
        /// any earlier speed-up.
        /// </summary>
        public void StartTallyXP()
        {
            if (_panel.Visible)
            {
                _speedUp = false;
                _tallyStarted = true;
            }
        }

        /// <summary>
        /// Stops the tally without resetting counters, so IsTallyDone reflects wherever the
        /// counters stopped.
        /// </summary>
        public void Disable()
        {
            _tallyStarted = false;
            _panel.Visible = false;
        }

        /// <summary>
        /// Shows or hides the icon at index and applies the palette only when it is shown. The hard
        /// cast throws if that child is not an AnimatedObjectControl.
        /// </summary>
        private void SetCharacterAnim(List<GameObject2d> objects, int index, bool visible, int paletteId)
        {
            var obj = (AnimatedObjectControl)objects[index];
            obj.Visible = visible;
            if (visible)
            {
                obj.Animator.CurrentShaderPaletteIndex = paletteId;
            }
        }

        /// <summary>
        /// Resets the panel for a new result. It stops any running tally, shows the panel at
        /// horizontal position pos, and loads both heroes' starting XP, targets, score and icons;
        /// StartTallyXP must follow to animate.
        /// </summary>
        public void SetInfo(float pos, LevelCompletedPlayerExtraInfo info)
        {
            _tallyStarted = false;
            _panel.Visible = true;
            _panel.Position = _panel.Position.WithX(pos);

            // No award is shown when there is no stage data, on the last level, when the mission
            // was not cleared, or in Story mode. In those cases the XP group is shown instead of
            // the award group.
            bool noAward = GameInfo.Singleton.CurrentStageData == null ||
                GameInfo.Singleton.CurrentStageData.IsLastLevel ||
                !GameInfo.Singleton.LevelCompletionInfo.MissionClear||
                GameInfo.Singleton.GameMode == GameMode.Story;
            _xpGroup.Visible = noAward;
            _awardGroup.Visible = !noAward;
            // LevelAwards.Count is used as the "no award" value, which hides the award name.
            if (info.LevelAward == LevelAwards.Count)
            {
                _awardName.Visible = false;
            }
            else
            {
                _awardName.Visible = true;
                _awardName.Text = new LocID("mnuAwardName" + info.LevelAward.ToString());
            }
         
            
            // Best combo and score are summed, and the same total is credited to both heroes.
            int totalXP = info.BestCombo + info.Score;
            var settings = GameSettings.Singleton;

            // Main Character Xp bar
            int mainStartRank = settings.ConvertXPToRank(info.MainStartXP);
            int startRankXP = settings.GetRankXPRequirements(mainStartRank - 1);
            // At or past the last rank, the band starts two requirements back, matching the shift
            // in Tick.
            if (mainStartRank >= settings.HeroRanks.Count)
            {
                startRankXP = settings.GetRankXPRequirements(mainStartRank - 2);
            }
            int mainCurrent = info.MainStartXP - startRankXP;
            // Band width for the gauge; mainCurrent / mainTarget gives the starting fill ratio.
            int mainTarget = settings.GetRankXPRequirements(mainStartRank) - startRankXP;

            MenuHelper.SetupAnimatedObjectValueOnChildren(_mainXP, mainCurrent, false);
            MenuHelper.SetupAnimatedObjectValueOnChildren(_mainXPTotal, mainTarget, false);
            _mainXPGauge.SetRatio((float)mainCurrent / (float)mainTarget, 0, AnimatedGaugeBar.AnimationMethod.Value);

            _mainXPCurrent = info.MainStartXP;
            // The target is capped at the last rank's requirement, so the tally stops at max XP
            // however much was earned.
            _mainXPTarget = global::System.Math.Min(_mainXPCurrent + totalXP, settings.GetRankXPRequirements(settings.HeroRanks.Count - 1));

            // Secondary Character Xp bar
            int secondaryStartRank = settings.ConvertXPToRank(info.SecondaryStartXP);
            int secondaryStartRankXP = settings.GetRankXPRequirements(secondaryStartRank - 1);
            if (secondaryStartRank >= settings.HeroRanks.Count)
            {
                secondaryStartRankXP = settings.GetRankXPRequirements(secondaryStartRank - 2);
            }

            int secondaryCurrent = info.SecondaryStartXP - secondaryStartRankXP;

            int secondaryTarget = settings.GetRankXPRequirements(secondaryStartRank) - secondaryStartRankXP;

            MenuHelper.SetupAnimatedObjectValueOnChildren(_secondaryXP, secondaryCurrent, false);
            MenuHelper.SetupAnimatedObjectValueOnChildren(_secondaryXPTotal, secondaryTarget, false);
            _secondaryXPGauge.SetRatio((float)secondaryCurrent / (float)secondaryTarget, 0, AnimatedGaugeBar.AnimationMethod.Value);

            _secondaryXPCurrent = info.SecondaryStartXP;
            _secondaryXPTarget = global::System.Math.Min(_secondaryXPCurrent + totalXP, settings.GetRankXPRequirements(settings.HeroRanks.Count - 1));

            _maxCombo.Value = info.BestCombo;
            _score.Value = info.Score;
            // Moves the icon so it keeps the measured gap to the score text's left edge after the
            // value changes.
            _scoreIcon.Position = _scoreIcon.Position.WithX(_score.GetSelectionZone().Left + _scoreSymbolOffset);
            // Rank frames are 0-based, so the frame is rank - 1, clamped at 0.
            _mainRank.Animator.CurrentFrameID = Math.Max(mainStartRank - 1, 0);
            _mainRank.Animator.Paused = true;
            _secondaryRank.Animator.CurrentFrameID = Math.Max(secondaryStartRank - 1, 0);
            _secondaryRank.Animator.Paused = true;

            _mainCharacterID = info.MainHeroID;
            _mainCharacterPaletteID = info.MainHeroPaletteID;
            _secondaryCharacterID = info.SecondaryHeroID;
            _secondaryCharacterPaletteID = info.SecondaryHeroPaletteID;
            // All four icon groups were built with the same count in the constructor, so one index
            // covers them. Only the icon whose index equals the hero ID stays visible.
            for (int i = 0; i < _mainIconGroup.Children.Count; i++)
            {
                SetCharacterAnim(_mainIconGroup.Children, i, i == info.MainHeroID, info.MainHeroPaletteID);
                SetCharacterAnim(_awardHeroIcon.Children, i, i == info.MainHeroID, info.MainHeroPaletteID);
                
                SetCharacterAnim(_secondaryIconGroup.Children, i, i == info.SecondaryHeroID, info.SecondaryHeroPaletteID);
                SetCharacterAnim(_awardSecondaryHeroIcon.Children, i, i == info.SecondaryHeroID, info.SecondaryHeroPaletteID);
            }
        }

    }
}
