using System.Collections.Generic;
using System.IO;
using Paris.Engine.Helper;
using Paris.Engine.Save;
using Paris.Engine.Stages;
using Paris.Game.Data;

namespace Paris.Game
{
    /// <summary>
    /// A player's saved progress: one record per hero, in the order of the character list; the
    /// progress of each stage by stage name; the team's XP; the cosmic cubes found.
    /// </summary>
    public class SaveGame : StatsAchievementsSave
    {
        /// <summary>The save's layout: from version 5, each stage's progress keeps its completed challenges.</summary>
        public const int VERSION = 5;

        private readonly List<HeroInfo> _heroes = new List<HeroInfo>();

        public override int Version { get { return VERSION; } }

        /// <summary>
        /// One record per known character, in the character list's order. A character without a
        /// record yet (a new save, or characters loaded after the save was made) gets a new one,
        /// which starts unlocked (HeroInfo).
        /// </summary>
        public List<HeroInfo> Heroes
        {
            get
            {
                for (int i = _heroes.Count; i < CharacterManager.Singleton.Characters.Count; i++)
                    _heroes.Add(new HeroInfo());

                return _heroes;
            }
        }

        /// <summary>Progress per stage, by stage name; a stage never finished has none.</summary>
        public Dictionary<string, StageCompletionInfo> StageProgress { get; } = new Dictionary<string, StageCompletionInfo>();

        /// <summary>The team's XP: the sum the team ranks are reached with.</summary>
        public int TeamXP { get; set; }

        /// <summary>The names of the cosmic cubes found.</summary>
        public List<string> CosmicCubes { get; } = new List<string>();

        /// <summary>The cubes spent in the cosmic vault.</summary>
        public int CubesSpent { get; set; }

        /// <summary>The cosmic vault items unlocked with those cubes, by item ID.</summary>
        public List<global::System.Guid> VaultItemsUnlocked { get; } = new List<global::System.Guid>();

        /// <summary>Puts every hero back to the lock state the character data gives it.</summary>
        public void ResetHeroLockState()
        {
            foreach (HeroInfo hero in Heroes)
                hero.Lockstate = LockState.Default;
        }

        /// <summary>The progress of the named stage, or null when it was never finished.</summary>
        public StageCompletionInfo GetStageProgressInfo(string stageName)
        {
            StageCompletionInfo info;
            return StageProgress.TryGetValue(stageName, out info) ? info : null;
        }

        public bool IsStageCompleted(string stageName)
        {
            StageCompletionInfo info = GetStageProgressInfo(stageName);
            return info != null && info.CompletionCount > 0;
        }

        /// <summary>A stage is unlocked once it or the stage before it in the stage list was completed; the first stage always is.</summary>
        public bool IsStageUnlocked(StageData stage)
        {
            if (stage.Index <= 0 || IsStageCompleted(stage.ID))
                return true;

            StageData previous = StageList.Singleton.Items[stage.Index - 1];
            return previous != null && IsStageCompleted(previous.ID);
        }

        /// <summary>The team rank reached with TeamXP: the count of team ranks whose requirement it meets.</summary>
        public int GetTeamRank()
        {
            List<TeamRank> ranks = GameSettings.Singleton.TeamRanks;
            int rank = 0;
            while (rank < ranks.Count && TeamXP >= ranks[rank].XPRequirement)
                rank++;

            return rank;
        }

        /// <summary>How many of the team ranks reached give the reward.</summary>
        public int GetUnlockedTeamRewardCount(TeamRank.TeamRankReward reward)
        {
            List<TeamRank> ranks = GameSettings.Singleton.TeamRanks;
            int count = 0;
            for (int i = 0; i < GetTeamRank(); i++)
            {
                if (ranks[i].Reward == reward)
                    count++;
            }

            return count;
        }

        /// <summary>
        /// The palettes the hero of the given character index has unlocked: its rank reward palette
        /// once a palette rank is reached, and the palettes the team ranks reached give it.
        /// </summary>
        public List<string> GetUnlockedPalettes(int characterIndex)
        {
            List<string> palettes = new List<string>();
            if (characterIndex < 0 || characterIndex >= Heroes.Count || characterIndex >= CharacterManager.Singleton.Characters.Count)
                return palettes;

            CharacterInfo character = CharacterManager.Singleton.Characters[characterIndex];
            if (Heroes[characterIndex].GetRankRewardCount(HeroRank.RankReward.Palette) > 0 && !character.RankRewardPalette.IsEmpty)
                palettes.Add(character.RankRewardPalette.ID);

            List<TeamRank> ranks = GameSettings.Singleton.TeamRanks;
            for (int i = 0; i < GetTeamRank(); i++)
            {
                if (ranks[i].Reward == TeamRank.TeamRankReward.Palette && ranks[i].UnlockedPaletteCharacter.GetCharacterIndex() == characterIndex)
                    palettes.Add(ranks[i].UnlockedPaletteID.ID);
            }

            return palettes;
        }

        public bool IsComicCubeUnlocked(CosmicCubeID cube)
        {
            return CosmicCubes.Contains(cube.ID);
        }

        public void AddCosmicCube(CosmicCubeID cube)
        {
            if (!CosmicCubes.Contains(cube.ID))
                CosmicCubes.Add(cube.ID);
        }

        public int GetCosmicCubeUnlockedCount()
        {
            return CosmicCubes.Count;
        }

        public int GetCubesSpent()
        {
            return CubesSpent;
        }

        /// <summary>Writes the stats and achievements, each hero's record, each stage's progress, the team XP, the cubes and the vault.</summary>
        public override void Write(BinaryWriter writer)
        {
            base.Write(writer);
            writer.Write(Heroes.Count);
            foreach (HeroInfo hero in Heroes)
                hero.Write(writer);

            writer.Write(StageProgress.Count);
            foreach (KeyValuePair<string, StageCompletionInfo> stage in StageProgress)
            {
                writer.Write(stage.Key);
                stage.Value.Write(writer);
            }

            writer.Write(TeamXP);
            writer.Write(CosmicCubes.Count);
            foreach (string cube in CosmicCubes)
                writer.Write(cube);

            writer.Write(CubesSpent);
            writer.Write(VaultItemsUnlocked.Count);
            foreach (global::System.Guid item in VaultItemsUnlocked)
                NetworkHelper.Write(writer, item);
        }

        public override void Read(BinaryReader reader, int version)
        {
            base.Read(reader, version);
            _heroes.Clear();
            for (int i = reader.ReadInt32(); i > 0; i--)
            {
                HeroInfo hero = new HeroInfo();
                hero.Read(reader, version);
                _heroes.Add(hero);
            }

            StageProgress.Clear();
            for (int i = reader.ReadInt32(); i > 0; i--)
            {
                string stageName = reader.ReadString();
                StageCompletionInfo stage = new StageCompletionInfo();
                stage.Read(reader, version);
                StageProgress[stageName] = stage;
            }

            TeamXP = reader.ReadInt32();
            CosmicCubes.Clear();
            for (int i = reader.ReadInt32(); i > 0; i--)
                CosmicCubes.Add(reader.ReadString());

            CubesSpent = reader.ReadInt32();
            VaultItemsUnlocked.Clear();
            for (int i = reader.ReadInt32(); i > 0; i--)
                VaultItemsUnlocked.Add(NetworkHelper.ReadGuid(reader));
        }
    }
}
