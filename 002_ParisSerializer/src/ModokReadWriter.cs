/*
 * Reads and writes Modok boss actors by appending eleven mobile-blade settings after whatever
 * BossReadWriter serializes: five Int32 angle values followed by six Single durations and periods.
 * Read creates a Modok when obj is null, before the base fills the inherited data. GetDependencies
 * extends the base list with this type's name.
 */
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
    public class ModokReadWriter : BossReadWriter
    {
        public override string LinkedClass() { return typeof(Paris.Game.Actor.Modok).AssemblyQualifiedName; }


        public override int VERSION { get { return -964042866; } }


        /// <summary>
        /// obj is passed by ref, so a newly created Modok replaces the caller's null and is what
        /// the caller gets back.
        /// </summary>
        public override void Read(BinaryReader reader, ref object obj)
        {

            //obj cannot be null so create a new Modok
            if (obj == null)
            {
                obj = new Paris.Game.Actor.Modok();
            }


            //Read from parent
            base.Read(reader, ref obj);

            var modok = ((Paris.Game.Actor.Modok)obj);




            // The first five values are Int32 and the last six are Single. Both take four bytes,
            // so reading one as the other would not shift the stream but would misread that
            // value's bits.
            modok.MobileBladesAngleAmplitudeBetween = reader.ReadInt32();
            modok.MobileBladesAngleAmplitudeGroundFly = reader.ReadInt32();
            modok.MobileBladesAnglePositionBetween = reader.ReadInt32();
            modok.MobileBladesAnglePositionFly = reader.ReadInt32();
            modok.MobileBladesAnglePositionGround = reader.ReadInt32();
            modok.MobileBladesDisappearDuration = reader.ReadSingle();
            modok.MobileBladesRecoveryDuration = reader.ReadSingle();
            modok.MobileBladesRecoveryEnragedDuration = reader.ReadSingle();
            modok.MobileBladesRotationPeriod = reader.ReadSingle();
            modok.MobileBladesStaticDuration = reader.ReadSingle();
            modok.MobileBladesStaticEnragedDuration = reader.ReadSingle();


        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {





            base.Write(writer, obj, writeType);






            var modok = (Paris.Game.Actor.Modok)obj;







            // These are written in exactly the order Read consumes them. The int properties use
            // the Int32 overload and the float properties use the Single overload, four bytes
            // each.
            writer.Write(modok.MobileBladesAngleAmplitudeBetween);
            writer.Write(modok.MobileBladesAngleAmplitudeGroundFly);
            writer.Write(modok.MobileBladesAnglePositionBetween);
            writer.Write(modok.MobileBladesAnglePositionFly);
            writer.Write(modok.MobileBladesAnglePositionGround);
            writer.Write(modok.MobileBladesDisappearDuration);
            writer.Write(modok.MobileBladesRecoveryDuration);
            writer.Write(modok.MobileBladesRecoveryEnragedDuration);
            writer.Write(modok.MobileBladesRotationPeriod);
            writer.Write(modok.MobileBladesStaticDuration);
            writer.Write(modok.MobileBladesStaticEnragedDuration);
        }

        public override List<string> GetDependencies(object obj)
        {
            var modok = (Paris.Game.Actor.Modok)obj;

            List<string> dependencies = base.GetDependencies(obj);







            dependencies.Add(typeof(ModokReadWriter).AssemblyQualifiedName);

            return dependencies;
        }

    }

}
