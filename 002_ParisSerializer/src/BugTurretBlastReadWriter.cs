/*
 * Serializes a BugTurretBlast as the hazard base fields followed by an antic sound ID, two effect
 * names and a search duration. The sound ID is handled by the shared BinaryContentManager, while
 * the names and the float go straight through BinaryReader and BinaryWriter in the same order on
 * both sides.
 */
using Paris;
using Paris.Game.Actor;
using Paris.Engine;
using Paris.Engine.BinaryContent;
using Paris.Engine.Scene;
using Paris.Engine.Graphics.Animations;
using Paris.Game.Attacks;
using Paris.Game.Camera;
using Paris.Game.Data;
using Paris.Engine.Audio;
using Paris.Engine.Input;
using Paris.Engine.Types;
using Paris.Engine.Graphics;
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using System.IO;

namespace ParisSerializer
{
    public class BugTurretBlastReadWriter : HazardReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Game.Actor.BugTurretBlast).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get
            {
                return 129906990;
            }
        }

        /// <summary>
        /// Fills the given object, or a new one when obj is null, after the base has read the
        /// inherited fields.
        /// </summary>
        public override void Read(BinaryReader reader, ref object obj)
        {
            if (obj == null)
            {
                obj = new Paris.Game.Actor.BugTurretBlast();
            }

            base.Read(reader, ref obj);

            Paris.Game.Actor.BugTurretBlast bugTurretBlast = (Paris.Game.Actor.BugTurretBlast)obj;

            bugTurretBlast.AnticSound = (SoundID)BinaryContentManager.Singleton.Read(reader);
            // Both names come back as written, except that a name that was null when saved returns
            // as an empty string.
            bugTurretBlast.GroundFXLockedAnim = reader.ReadString();
            bugTurretBlast.WarningGroundFX = reader.ReadString();
            bugTurretBlast.WarningSearchDuration = reader.ReadSingle();
        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer, obj, writeType);

            Paris.Game.Actor.BugTurretBlast bugTurretBlast = (Paris.Game.Actor.BugTurretBlast)obj;

            BinaryContentManager.Singleton.Save(writer, bugTurretBlast.AnticSound);
            // Null names are stored as empty strings because BinaryWriter.Write(string) throws
            // ArgumentNullException on null. Each string is length-prefixed, so Read knows where
            // the next value begins.
            writer.Write(bugTurretBlast.GroundFXLockedAnim == null ? "" : bugTurretBlast.GroundFXLockedAnim);
            writer.Write(bugTurretBlast.WarningGroundFX == null ? "" : bugTurretBlast.WarningGroundFX);
            writer.Write(bugTurretBlast.WarningSearchDuration);
        }

        public override List<string> GetDependencies(object obj)
        {
            Paris.Game.Actor.BugTurretBlast bugTurretBlast = (Paris.Game.Actor.BugTurretBlast)obj;
            List<string> dependencies = base.GetDependencies(obj);
            // Adds this reader-writer's assembly-qualified name after the base entries.
            dependencies.Add(typeof(BugTurretBlastReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
