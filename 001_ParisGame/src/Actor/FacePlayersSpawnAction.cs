/*
 * Turns the enemy toward the players at spawn by comparing its X with the average X of every
 * active Player in the active scene. It stores no settings, so Read and Write are empty.
 */
using Microsoft.Xna.Framework;
using Paris.Engine.Player;
using Paris.Engine.Scene;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

namespace Paris.Game.Actor
{
    [DisplayName("Face players")]
    public class FacePlayersSpawnAction : SpawnAction
    {
        public override string UIDisplay
        {
            get
            {
                return "Face players";
            }
        }

        public override void Start(Enemy owner)
        {
            float totalPosX = 0;
            int total = 0;
            foreach (KeyValuePair<PlayerInfo, List<Paris.Engine.GameObject.IPlayer>> kv in Scene2d.Active.Players)
            {
                foreach (Paris.Engine.GameObject.IPlayer p in kv.Value)
                {
                    Player pl = p as Player;
                    // Entries that are not Player instances, or are inactive, are left out of the
                    // average.
                    if(pl != null && pl.Active)
                    {
                        totalPosX += pl.Position.X;
                        total++;
                    }
                }
            }

            // With no active players the facing is left unchanged, and the division by zero is
            // avoided.
            if(total > 0)
            {
                totalPosX /= total;
                // For example, players at X 100 and 300 average to 200. An enemy at 250 is
                // flipped, while one at 150 is not.
                owner.HorizontalFlipped = owner.Position.X > totalPosX;
            }
        }

        public override void Read(BinaryReader reader)
        {
        }

        public override void Write(BinaryWriter writer)
        {
        }
    }
}
