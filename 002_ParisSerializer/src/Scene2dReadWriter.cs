/*
 * Converts a Scene2d to and from a binary stream, field by field. Read consumes values in exactly
 * the order Write produces them: four colour bytes, the base scene string, the camera style as an
 * int, a count-prefixed list of game object data handed to BinaryContentManager, then
 * count-prefixed groups written inline. After those come the HUD and music strings, two offset
 * floats, the playfield path and the spawner flag. The Begin/End Write/Read hooks call the base
 * hook first and then forward the same stream to the scene's own matching method.
 */
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.BinaryContent;
using Paris.Engine.Data;
using Paris.Engine.Graphics.Playfield;
using Paris.Engine.Input;
using Paris.Engine.Menu;
using Paris.Engine.Scene;
using System;
using System.Collections.Generic;
using System.IO;

namespace ParisSerializer
{
    /// <summary>
    /// This is an Auto Generated Class for reading/writing files in binary format.
    /// </summary>
    public class Scene2dReadWriter : BinaryReadWriter
    {
        /// <summary>
        /// Returns the Full Name of the class that this is meant to Serialize.
        /// </summary>
        public override string LinkedClass()
        {
            return typeof(Scene2d).AssemblyQualifiedName;
        }

        /// <summary>
        /// Version of the class that this serializes. This helps ensure that two classes that should be the same have the same version.
        /// </summary>
        public override int VERSION
        {
            get { return -1366954617; }
        }

        /// <summary>
        /// Read the object in binary format.
        /// </summary>
        public override void Read(BinaryReader reader, ref object obj)
        {
            // A new Scene2d is created only when the caller passes none; a passed-in scene is
            // filled in place, and this method appends to its lists rather than clearing them.
            if (obj == null)
                obj = new Scene2d();
            // The base class reads its part of the stream first, mirroring base.Write at the start
            // of Write, so this class's fields begin where the base data ends.
            base.Read(reader, ref obj);
            Scene2d item = (Scene2d)obj;
            // The colour is stored as one byte per channel in R, G, B, A order, matching the four
            // byte writes in Write.
            byte BackgroundColorR = reader.ReadByte();
            byte BackgroundColorG = reader.ReadByte();
            byte BackgroundColorB = reader.ReadByte();
            byte BackgroundColorA = reader.ReadByte();
            item.BackgroundColor = new Color((int)BackgroundColorR, (int)BackgroundColorG, (int)BackgroundColorB, (int)BackgroundColorA);
            item.BaseScene = reader.ReadString();
            item.CameraType = (GameCamera2d.CameraStyle)reader.ReadInt32();
            // Each entry is read back through the content manager, the counterpart of its Save
            // call in Write; a count of zero adds nothing.
            int GameObject2dListCount = reader.ReadInt32();
            for (int GameObject2dListIterator = 0; GameObject2dListIterator < GameObject2dListCount; GameObject2dListIterator++)
            {
                Paris.Engine.Graphics.Playfield.GameObjectData referenceGameObject2dList = (Paris.Engine.Graphics.Playfield.GameObjectData)BinaryContentManager.Singleton.Read(reader);
                item.GameObject2dList.Add(referenceGameObject2dList);
            }
            int GroupsCount = reader.ReadInt32();
            for (int GroupsIterator = 0; GroupsIterator < GroupsCount; GroupsIterator++)
            {
                // Groups are not routed through the content manager, so their fields are read
                // inline in the order Write emits them: difficulty, member count, member keys,
                // name, type.
                GameObjectGroup referenceGroups = new GameObjectGroup();
                referenceGroups.Difficulty = (Paris.Engine.Data.Difficulty)reader.ReadInt32();
                int MembersCount = reader.ReadInt32();
                for (int MembersIterator = 0; MembersIterator < MembersCount; MembersIterator++)
                {
                    Guid keyMembers = new Guid();
                    // Each member key is stored as Guid text and parsed back here, which throws on
                    // malformed text; the preceding empty Guid is always overwritten.
                    keyMembers = new Guid(reader.ReadString());
                    // Membership values are never written, so every member is read back with a new
                    // default GroupMembership.
                    GameObjectGroup.GroupMembership valueMembers = new GameObjectGroup.GroupMembership();
                    referenceGroups.Members.Add(keyMembers, valueMembers);
                }
                referenceGroups.Name = reader.ReadString();
                referenceGroups.Type = (Paris.Engine.Scene.GameObjectGroup.GroupType)reader.ReadInt32();
                item.Groups.Add(referenceGroups);
            }
            item.HUDType = reader.ReadString();
            item.Music = reader.ReadString();
            item.MusicIntro = reader.ReadString();
            // The offset is stored as two floats, X then Y.
            float OffsetX = reader.ReadSingle();
            float OffsetY = reader.ReadSingle();
            item.Offset = new Microsoft.Xna.Framework.Vector2(OffsetX, OffsetY);
            item.PlayfieldPath = reader.ReadString();
            item.SpawnerEnabled = reader.ReadBoolean();
        }

        /// <summary>
        /// Call this at the very beginning of the Write-operation on any child classes
        /// </summary>
        public override void BeginWrite(BinaryWriter writer, object obj)
        {
            // The base hook runs first, then the scene receives the same writer for its own
            // BeginWrite step.
            base.BeginWrite(writer, obj);
            Scene2d item = (Scene2d)obj;
            item.BeginWrite(writer);
        }

        /// <summary>
        /// Call this at the very end of the Write-operation on any child classes
        /// </summary>		
        public override void EndWrite(BinaryWriter writer, object obj)
        {
            base.EndWrite(writer, obj);
            Scene2d item = (Scene2d)obj;
            item.EndWrite(writer);
        }

        /// <summary>
        /// Call this at the beginning of the Read-operation on any child classes
        /// </summary>
        public override void BeginRead(BinaryReader reader, ref object obj)
        {
            // Same order as BeginWrite: the base hook first, then the scene's own BeginRead on the
            // same reader.
            base.BeginRead(reader, ref obj);
            Scene2d item = (Scene2d)obj;
            item.BeginRead(reader);
        }

        /// <summary>
        /// Call this at the end of the Read-operation on any child classes
        /// </summary>		
        public override void EndRead(BinaryReader reader, ref object obj)
        {
            base.EndRead(reader, ref obj);
            Scene2d item = (Scene2d)obj;
            item.EndRead(reader);
        }

        /// <summary>
        /// Write the Object in Binary format.
        /// </summary>
        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);
            Scene2d item = (Scene2d)obj;
            // Each Color channel is written as a single byte, for example (255, 128, 0, 255) takes
            // four bytes.
            writer.Write(item.BackgroundColor.R);
            writer.Write(item.BackgroundColor.G);
            writer.Write(item.BackgroundColor.B);
            writer.Write(item.BackgroundColor.A);
            writer.Write(item.BaseScene == null ? "" : item.BaseScene);
            writer.Write((int)item.CameraType);
            // The count is written before the entries because Read uses it as its loop bound.
            writer.Write(item.GameObject2dList.Count);
            for (int GameObject2dListIterator = 0; GameObject2dListIterator < item.GameObject2dList.Count; GameObject2dListIterator++)
            {
                BinaryContentManager.Singleton.Save(writer, item.GameObject2dList[GameObject2dListIterator], null);
            }
            writer.Write(item.Groups.Count);
            for (int GroupsIterator = 0; GroupsIterator < item.Groups.Count; GroupsIterator++)
            {
                writer.Write((int)item.Groups[GroupsIterator].Difficulty);
                writer.Write(item.Groups[GroupsIterator].Members.Count);
                // Only the Guid keys are written, in the dictionary's enumeration order; Read
                // re-adds them in that same order.
                foreach (KeyValuePair<Guid, Paris.Engine.Scene.GameObjectGroup.GroupMembership> keyAndValueMembers in item.Groups[GroupsIterator].Members)
                {
                    // Guid.ToString() uses the default hyphenated format, which new Guid(string)
                    // accepts on the read side.
                    writer.Write(((Guid)keyAndValueMembers.Key).ToString());
                }
                writer.Write(item.Groups[GroupsIterator].Name == null ? "" : item.Groups[GroupsIterator].Name);
                writer.Write((int)item.Groups[GroupsIterator].Type);
            }
            writer.Write(item.HUDType == null ? "" : item.HUDType);
            writer.Write(item.Music == null ? "" : item.Music);
            writer.Write(item.MusicIntro == null ? "" : item.MusicIntro);
            writer.Write(item.Offset.X);
            writer.Write(item.Offset.Y);
            writer.Write(item.PlayfieldPath == null ? "" : item.PlayfieldPath);
            writer.Write(item.SpawnerEnabled);
        }

        /// <summary>
        /// Get the list of type names this class depends on.
        /// </summary>
        public override List<string> GetDependencies(object obj)
        {
            Scene2d item = (Scene2d)obj;
            List<string> Files = base.GetDependencies(obj);
            Files.Add(typeof(Scene2dReadWriter).AssemblyQualifiedName);
            // These enum types are listed because their values are stored as raw ints: CameraStyle
            // for CameraType, Difficulty and GroupType for each group.
            Files.Add(typeof(GameCamera2d.CameraStyle).AssemblyQualifiedName);
            Files.Add(typeof(Difficulty).AssemblyQualifiedName);
            Files.Add(typeof(GameObjectGroup.GroupType).AssemblyQualifiedName);
            return Files;
        }
    }
}
