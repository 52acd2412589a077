/*
 * Reads and writes Beetle boss actors. After the BossReadWriter base has handled the inherited
 * part of the stream, six Single electro-beam values follow in a fixed order. Read creates a
 * Beetle when handed null, so callers may pass an empty reference. Write must emit exactly the
 * values Read consumes, in the same sequence.
 */
using Microsoft.Xna.Framework;
using Paris.Engine.Data;
using Paris.Engine.Graphics.Animations;
using Paris.Game.Actor;
using Paris.Engine.BinaryContent;
using System.Collections.Generic;
using System.IO;
using System.Linq;


namespace ParisSerializer
{
    public class BeetleReadWriter : BossReadWriter
    {
        public override string LinkedClass() { return typeof(Paris.Game.Actor.Beetle).AssemblyQualifiedName; }


        public override int VERSION { get { return -1737409711; } }


        public override void Read(BinaryReader reader, ref object obj)
        {

            //obj cannot be null so create a new Beetle
            if (obj == null)
            {
                obj = new Paris.Game.Actor.Beetle();
            }


            //Read from parent
            base.Read(reader, ref obj);

            var beetle = ((Paris.Game.Actor.Beetle)obj);




            // These six ReadSingle calls must follow the same order as the writes in Write. All of
            // them are four-byte floats, so swapping two would still read cleanly but would load
            // one beam setting into another.
            beetle.ElectroBeamDuration = reader.ReadSingle();
            beetle.ElectroBeamEnterScreenSpeed = reader.ReadSingle();
            beetle.ElectroBeamLeaveScreenAcceleration = reader.ReadSingle();
            beetle.ElectroBeamLeaveScreenSpeed = reader.ReadSingle();
            beetle.ElectroBeamMovementSpeed = reader.ReadSingle();
            beetle.ElectroBeamRerouteTime = reader.ReadSingle();


        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {





            base.Write(writer, obj, writeType);






            var beetle = (Paris.Game.Actor.Beetle)obj;







            writer.Write(beetle.ElectroBeamDuration);
            writer.Write(beetle.ElectroBeamEnterScreenSpeed);
            writer.Write(beetle.ElectroBeamLeaveScreenAcceleration);
            writer.Write(beetle.ElectroBeamLeaveScreenSpeed);
            writer.Write(beetle.ElectroBeamMovementSpeed);
            writer.Write(beetle.ElectroBeamRerouteTime);
        }

        public override List<string> GetDependencies(object obj)
        {
            var beetle = (Paris.Game.Actor.Beetle)obj;

            List<string> dependencies = base.GetDependencies(obj);





            // The result holds the inherited dependencies plus this type's name, appended at the
            // end.
            dependencies.Add(typeof(BeetleReadWriter).AssemblyQualifiedName);

            return dependencies;
        }

    }

}
