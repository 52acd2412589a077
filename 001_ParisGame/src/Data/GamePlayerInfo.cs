using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Paris.Engine.Helper;
using Paris.Engine.Player;
using Paris.Engine.Stages;
using Paris.Game.Actor;

namespace Paris.Game.Data
{
    /// <summary>
    /// The game's player: its heroes (one GamePlayerHeroInfo per hero slot, the first being the main
    /// hero), the hero being played, its score and the stats of the stage being played, which the
    /// level awards compare.
    /// </summary>
    public class GamePlayerInfo : PlayerInfo
    {
        private readonly List<GamePlayerHeroInfo> _heroes = new List<GamePlayerHeroInfo>();

        public GamePlayerInfo()
        {
            Controller = new Paris.Game.Controller.GamePlayerController();
        }

        /// <summary>The hero slots, in team order: as many as the settings' hero limit per player (the slots missing are added empty).</summary>
        public List<GamePlayerHeroInfo> Heroes
        {
            get
            {
                for (int i = _heroes.Count; i < (GameSettings.Singleton?.MaxHeroLimitPerPlayer ?? 0); i++)
                    _heroes.Add(new GamePlayerHeroInfo(this));

                return _heroes;
            }
        }

        /// <summary>Index of the hero being played in Heroes.</summary>
        public int CurrentHeroIndex { get; set; }

        /// <summary>How many heroes this player plays: the slots with a character selected.</summary>
        public int HeroLimit => Heroes.Count(hero => hero.SlotUsed);

        /// <summary>Makes the hero of that slot the one being played (as a peer's packet tells).</summary>
        public void SetCurrentHeroIndex(int heroIndex)
        {
            CurrentHeroIndex = heroIndex;
        }

        /// <summary>The hero being played, or null.</summary>
        public GamePlayerHeroInfo CurrentHeroInfo => Heroes.ValueOrDefault(CurrentHeroIndex);

        /// <summary>The character data of the hero being played, or null.</summary>
        public CharacterInfo CurrentCharacterInfo => CurrentHeroInfo?.CharacterInfo;

        /// <summary>Set by a team swap that the entering hero's own swap-in effect must not repeat.</summary>
        public bool JustSwapped { get; set; }

        public int Score { get; set; }

        #region Stage stats
        public int EnemiesDefeated { get; set; }
        public int DodgesPerformed { get; set; }
        public int JumpsPerformed { get; set; }
        public float TimeSprinting { get; set; }
        public int BlocksPerformed { get; set; }
        public int ParriesPerformed { get; set; }
        public int TotalDamageTaken { get; set; }
        public int TotalPickupsCollected { get; set; }
        public int SwapsPerformed { get; set; }
        public int PowerAttacksPerformed { get; set; }
        /// <summary>The most combo points a hero of the player held at once.</summary>
        public int BestCombo { get; set; }
        #endregion

        /// <summary>The saved record of the hero in the given slot, or null without a save or a character.</summary>
        public HeroInfo GetHeroSaveInfo(int heroIndex)
        {
            SaveGame save = Save as SaveGame;
            GamePlayerHeroInfo hero = Heroes.ValueOrDefault(heroIndex);
            if (save == null || hero == null)
                return null;

            return save.Heroes.ValueOrDefault(hero.CharacterIndex);
        }

        /// <summary>
        /// Spawns the hero object of each used slot at the position through the pools, from its character's
        /// actor template (or the game's default one), and hands it this player and its slot; the hero in play
        /// then starts, the others wait inactive. A template whose pool holds no object spawns nothing.
        /// </summary>
        public void SpawnHeroes(Vector3 position)
        {
            for (int i = 0; i < Heroes.Count; i++)
            {
                if (!Heroes[i].SlotUsed)
                    continue;
                string template = Heroes[i].CharacterInfo.ActorTemplate;
                if (string.IsNullOrEmpty(template))
                    template = GameSettings.Singleton.PlayerDefaultActorTemplate;
                (GameObjectPoolManager.Singleton.SpawnObject(template, position) as Player)?.SetPlayerInfo(this, i);
            }
        }

        /// <summary>
        /// Ends the level: this player's results (score, best combo, award, its main and secondary heroes with the XP
        /// they start with). Each hero's record in the save earns the XP the results tally: best combo plus score. A won
        /// stage is marked completed in the save, with its best score and time and its completed challenges.
        /// </summary>
        public LevelCompletedPlayerExtraInfo EndLevel(StageData stage, bool missionClear, float time)
        {
            var results = new LevelCompletedPlayerExtraInfo { Score = Score, BestCombo = BestCombo, LevelAward = LevelAwardHelper.FindPlayerAward(this) };
            GamePlayerHeroInfo main = Heroes.ValueOrDefault(0), secondary = Heroes.ValueOrDefault(1);
            if (main != null && main.SlotUsed)
            {
                results.MainHeroID = main.CharacterIndex;
                results.MainHeroPaletteID = main.PaletteIndex;
                results.MainStartXP = GetHeroSaveInfo(0)?.TotalXP ?? 0;
            }
            if (secondary != null && secondary.SlotUsed)
            {
                results.SecondaryHeroID = secondary.CharacterIndex;
                results.SecondaryHeroPaletteID = secondary.PaletteIndex;
                results.SecondaryStartXP = GetHeroSaveInfo(1)?.TotalXP ?? 0;
            }

            // A hero played in two slots earns once.
            foreach (HeroInfo record in Enumerable.Range(0, Heroes.Count).Select(GetHeroSaveInfo).Where(record => record != null).Distinct())
                record.TotalXP += results.BestCombo + results.Score;

            SaveGame save = Save as SaveGame;
            if (missionClear && save != null && stage != null)
            {
                StageCompletionInfo progress = save.GetStageProgressInfo(stage.ID) ?? (save.StageProgress[stage.ID] = new StageCompletionInfo());
                progress.CompletionCount++;
                progress.BestScore = global::System.Math.Max(progress.BestScore, Score);
                if (progress.BestTime <= 0f || time < progress.BestTime)
                    progress.BestTime = time;
                SaveCompletedChallenges(stage);
            }
            return results;
        }

        /// <summary>The stage's challenges completed so far are kept completed in the save's progress of the stage (a won stage has one).</summary>
        public void SaveCompletedChallenges(StageData stage)
        {
            StageCompletionInfo progress = (Save as SaveGame)?.GetStageProgressInfo(stage.ID);
            foreach (ChallengeInfo challenge in (stage as GameStageData)?.Challenges ?? new List<ChallengeInfo>())
            {
                if (progress != null && challenge.Completed && !progress.ChallengesCompleted.Contains(challenge.Id))
                    progress.ChallengesCompleted.Add(challenge.Id);
            }
        }

        /// <summary>Starts a new game: the score is cleared, each hero takes its values from its save record, then the first level starts.</summary>
        public override void StartGame()
        {
            base.StartGame();
            Score = 0;
            foreach (GamePlayerHeroInfo hero in Heroes)
                hero.StartGame(Save);

            StartLevel();
        }

        /// <summary>Starts a level: the stage stats are cleared, the main hero plays, and each hero is refilled.</summary>
        public override void StartLevel()
        {
            base.StartLevel();
            EnemiesDefeated = 0;
            DodgesPerformed = 0;
            JumpsPerformed = 0;
            TimeSprinting = 0;
            BlocksPerformed = 0;
            ParriesPerformed = 0;
            TotalDamageTaken = 0;
            TotalPickupsCollected = 0;
            SwapsPerformed = 0;
            PowerAttacksPerformed = 0;
            BestCombo = 0;
            CurrentHeroIndex = 0;
            JustSwapped = false;

            foreach (GamePlayerHeroInfo hero in Heroes)
                hero.StartLevel();
        }
    }
}
