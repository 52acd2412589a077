using Microsoft.Xna.Framework;
using Paris.Engine.Data;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Types;
using Paris.Game.Actor;
using Paris.Engine.BinaryContent;
using System.Collections.Generic;
using System.IO;
using System.Linq;


namespace ParisSerializer
{
    /// <summary>
    /// Boss layout followed by five Int32 blade angles and then six single-precision blade timings.
    /// </summary>
    public class ModokReadWriter : BossReadWriter
    {
        public override string LinkedClass() { return typeof(Paris.Game.Actor.Modok).AssemblyQualifiedName; }


        public override int VERSION { get { return -964042866; } }


        public override void Read(BinaryReader reader, ref object obj)
        {

            //obj cannot be null so create a new Modok
            if (obj == null)
            {
                // The instance is created here so the boss-level read fills a Modok.
                obj = new Paris.Game.Actor.Modok();
            }


            //Read from parent
            base.Read(reader, ref obj);

            var obj2 = ((Paris.Game.Actor.Modok)obj);




            // The five angle values are Int32 and come before the six Single durations; swapping a
            // type or position shifts every later field.
            obj2.MobileBladesAngleAmplitudeBetween = reader.ReadInt32();
            obj2.MobileBladesAngleAmplitudeGroundFly = reader.ReadInt32();
            obj2.MobileBladesAnglePositionBetween = reader.ReadInt32();
            obj2.MobileBladesAnglePositionFly = reader.ReadInt32();
            obj2.MobileBladesAnglePositionGround = reader.ReadInt32();
            obj2.MobileBladesDisappearDuration = reader.ReadSingle();
            obj2.MobileBladesRecoveryDuration = reader.ReadSingle();
            obj2.MobileBladesRecoveryEnragedDuration = reader.ReadSingle();
            obj2.MobileBladesRotationPeriod = reader.ReadSingle();
            obj2.MobileBladesStaticDuration = reader.ReadSingle();
            obj2.MobileBladesStaticEnragedDuration = reader.ReadSingle();


        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {





            base.Write(writer, obj, writeType);






            var obj2 = (Paris.Game.Actor.Modok)obj;







            // The order and types must match Read exactly: five ints, then six floats.
            writer.Write(obj2.MobileBladesAngleAmplitudeBetween);
            writer.Write(obj2.MobileBladesAngleAmplitudeGroundFly);
            writer.Write(obj2.MobileBladesAnglePositionBetween);
            writer.Write(obj2.MobileBladesAnglePositionFly);
            writer.Write(obj2.MobileBladesAnglePositionGround);
            writer.Write(obj2.MobileBladesDisappearDuration);
            writer.Write(obj2.MobileBladesRecoveryDuration);
            writer.Write(obj2.MobileBladesRecoveryEnragedDuration);
            writer.Write(obj2.MobileBladesRotationPeriod);
            writer.Write(obj2.MobileBladesStaticDuration);
            writer.Write(obj2.MobileBladesStaticEnragedDuration);
        }

        public override List<string> GetDependencies(object obj)
        {
            var obj2 = (Paris.Game.Actor.Modok)obj;

            List<string> dependencies = base.GetDependencies(obj);







            // Only this reader-writer is added; every field it writes is a primitive.
            dependencies.Add(typeof(ModokReadWriter).AssemblyQualifiedName);

            return dependencies;
        }

    }

}
