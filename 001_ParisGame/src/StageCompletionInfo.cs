/*
 * Holds per-stage results: completion count, best score, best time and the GUIDs of completed
 * challenges. Write always emits all four parts, with the challenge list as a count followed by
 * each GUID; Read takes a save-format version and reads the challenge list only when that version
 * is 5 or higher.
 */
using Paris.Engine.Helper;
using Paris.Game.Data;
using System.Collections.Generic;
using System.IO;

namespace Paris.Game
{
    // Persistent stage info for each level.
    // Is saved to disk.
    public class StageCompletionInfo
    {
        public int BestScore { get; set; }

        public float BestTime { get; set; }
        
        public List<global::System.Guid> ChallengesCompleted = new List<global::System.Guid>();

        public int CompletionCount { get; set; }

        public void Write(BinaryWriter writer)
        {
            writer.Write(CompletionCount);
            writer.Write(BestScore);
            writer.Write(BestTime);

            writer.Write(ChallengesCompleted.Count);
            foreach (global::System.Guid guid in ChallengesCompleted)
            {
                NetworkHelper.Write(writer, guid);
            }
        }
        public void Read(BinaryReader reader, int version)
        {
            CompletionCount = reader.ReadInt32();
            BestScore = reader.ReadInt32();
            BestTime = reader.ReadSingle();

            // Data with a lower version ends after BestTime, so the list is left untouched for it;
            // newer data replaces the list rather than appending.
            if (version >= 5)
            {
                ChallengesCompleted.Clear();
                int challengesCompletedCount = reader.ReadInt32();

                for (int i = 0; i < challengesCompletedCount; ++i)
                {
                    global::System.Guid guid = NetworkHelper.ReadGuid(reader);
                    ChallengesCompleted.Add(guid);
                }
            }
        }
    }
}
