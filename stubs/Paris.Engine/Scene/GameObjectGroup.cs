// Stand-in for the game engine: a named group of game objects of a scene, by their Ids.
using System;
using System.Collections.Generic;
using Paris.Engine.Data;

namespace Paris.Engine.Scene
{
    public class GameObjectGroup
    {
        /// <summary>What a member's place in the group holds (nothing more is kept here).</summary>
        public class GroupMembership
        {
        }

        public enum GroupType
        {
            Normal
        }

        public string Name { get; set; } = "";

        public GroupType Type { get; set; }

        public Difficulty Difficulty { get; set; }

        public Dictionary<Guid, GroupMembership> Members { get; set; } = new Dictionary<Guid, GroupMembership>();

        /// <summary>The members whose object is in the active scene.</summary>
        public int GetValidMemberCount()
        {
            int count = 0;
            foreach (Guid id in Members.Keys)
            {
                if (Scene2d.Active?.GetGameObjectDataByID(id) != null)
                    count++;
            }
            return count;
        }
    }
}
