/*
 * Holds a hero's progress: completion flag, total experience and lock state, plus a score and
 * per-key arcade scores that Write does not store. TotalXP is clamped on every set once
 * GameSettings exists, and rank and reward counts are derived from it through those settings.
 * Write and Read handle the completion flag, XP and lock state in a fixed order for saving, while
 * WritePacket and ReadPacket carry only XP.
 */
using Paris.Engine.Save;
using Paris.Game.Data;
using System.Collections.Generic;
using System.IO;
using Paris.Engine.Helper;

namespace Paris.Game {
    // Persistent hero record for the game.
    // Is saved to disk.
    public class HeroInfo
    {
        private int _totalXP = 0;
        public int Score { get; set; }
        public Dictionary<byte, int> ArcadeScore { get; set; } = new Dictionary<byte, int>();
        public bool GameComplete { get; set; }
        public LockState Lockstate { get; set; } = LockState.Unlocked;
        public int TotalXP
        {
            get
            {
                return _totalXP;
            }
            set
            {
                _totalXP = value;
                
                // Before GameSettings exists the value is stored unclamped; with a top rank
                // needing 5000 XP, setting 7000 stores 5000 and setting -10 stores 0.
                if (GameSettings.Singleton != null)
                {
                    _totalXP = ParisMath.Clamp(_totalXP, 0, GameSettings.Singleton.GetRankXPRequirements(GameSettings.Singleton.HeroRanks.Count -1));
                }
            }
        }

        
        public  void Reset()
        {
            GameComplete = false;
            TotalXP = 0;
            Score = 0;
            ArcadeScore.Clear();
        }
        public void ResetArcade()
        {
            ArcadeScore.Clear();
        }

        
        public int GetCurrentRank()
        {
            return GameSettings.Singleton.ConvertXPToRank(TotalXP);
        }

        public int GetRankRewardCount(HeroRank.RankReward rewardType)
        {
            int curRank = GetCurrentRank();
            GameSettings settings = GameSettings.Singleton;
            int result = 0;
            // Counts matching rewards among the first curRank ranks, so rank 3 checks indices 0 to
            // 2; Min keeps the index inside HeroRanks if the rank exceeds the list length.
            for (int i=0;i< global::System.Math.Min(curRank, settings.HeroRanks.Count); i++)
            {
                if (settings.HeroRanks[i].Reward == rewardType)
                {
                    result ++;
                }
            }
            return result;
        }
        
        public void Write(BinaryWriter writer)
        {
            writer.Write(GameComplete);
            writer.Write(TotalXP);
            writer.Write((byte)Lockstate);
        }
        public void Read(BinaryReader reader, int version)
        {
            GameComplete = reader.ReadBoolean();
            TotalXP = reader.ReadInt32();
            Lockstate = (LockState) reader.ReadByte();
        }
        
        public void WritePacket(BinaryWriter writer)
        {
            writer.Write(TotalXP);
        }
        public void ReadPacket(BinaryReader reader)
        {
            TotalXP = reader.ReadInt32();
        }
    }
}
