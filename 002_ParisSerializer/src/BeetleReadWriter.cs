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
    /// <summary>
    /// Boss layout followed by six electro-beam singles, which Read and Write must keep in the same
    /// order.
    /// </summary>
    public class BeetleReadWriter : BossReadWriter
    {
        public override string LinkedClass() { return typeof(Paris.Game.Actor.Beetle).AssemblyQualifiedName; }


        public override int VERSION { get { return -1737409711; } }


        public override void Read(BinaryReader reader, ref object obj)
        {

            //obj cannot be null so create a new Beetle
            if (obj == null)
            {
                // The instance is created here so the boss-level read fills a Beetle.
                obj = new Paris.Game.Actor.Beetle();
            }


            //Read from parent
            base.Read(reader, ref obj);

            var obj2 = ((Paris.Game.Actor.Beetle)obj);




            // The beam timings follow the boss fields, in the same order Write emits them.
            obj2.ElectroBeamDuration = reader.ReadSingle();
            obj2.ElectroBeamEnterScreenSpeed = reader.ReadSingle();
            obj2.ElectroBeamLeaveScreenAcceleration = reader.ReadSingle();
            obj2.ElectroBeamLeaveScreenSpeed = reader.ReadSingle();
            obj2.ElectroBeamMovementSpeed = reader.ReadSingle();
            obj2.ElectroBeamRerouteTime = reader.ReadSingle();


        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {





            base.Write(writer, obj, writeType);






            var obj2 = (Paris.Game.Actor.Beetle)obj;







            // Must stay in step with the order of the reads in Read.
            writer.Write(obj2.ElectroBeamDuration);
            writer.Write(obj2.ElectroBeamEnterScreenSpeed);
            writer.Write(obj2.ElectroBeamLeaveScreenAcceleration);
            writer.Write(obj2.ElectroBeamLeaveScreenSpeed);
            writer.Write(obj2.ElectroBeamMovementSpeed);
            writer.Write(obj2.ElectroBeamRerouteTime);
        }

        public override List<string> GetDependencies(object obj)
        {
            var obj2 = (Paris.Game.Actor.Beetle)obj;

            List<string> dependencies = base.GetDependencies(obj);





            // This reader-writer is added to the boss dependency list.
            dependencies.Add(typeof(BeetleReadWriter).AssemblyQualifiedName);

            return dependencies;
        }

    }

}
