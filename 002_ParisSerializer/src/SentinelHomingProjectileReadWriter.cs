/*
 * Copies a sentinel homing projectile to and from a binary stream, on top of the shot projectile
 * read-writer's fields. After the base, both directions handle blink timing, an opacity step
 * count, direction-adjust values, a colour and four values for the first cannon shot, in one fixed
 * order. Most fields are 4-byte floats. One int and a 4-byte colour sit among them, so their
 * position in the order matters just as much. GetDependencies adds this read-writer's type name to
 * the base list.
 */
using System;
using System.Collections.Generic;
using Paris.Game.Actor;
using System.IO;
using Paris.Engine.BinaryContent;

namespace ParisSerializer
{
    public class SentinelHomingProjectileReadWriter : ShotProjectileReadWriter
    {
        public override string LinkedClass()
        {
            return typeof(SentinelHomingProjectile).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return 31746059; }
        }
        /// <summary>
        /// Reuses a passed-in instance, or creates a sentinel homing projectile when obj is null.
        /// </summary>
        public override void Read(BinaryReader reader, ref Object obj)
        {
            //If the object's being deserialised for the first time we must create the object.
            if ( obj == null )
            {
                obj = new SentinelHomingProjectile();
            }
            
            base.Read(reader, ref obj );
            SentinelHomingProjectile data = ( SentinelHomingProjectile ) ( obj );
            // The blink fields come first: the fade-in, fade-out and hint interval floats, then
            // the step count as an int.
            data.BlinkFadeInDuration = reader.ReadSingle(); 
            data.BlinkFadeOutDuration = reader.ReadSingle(); 
            data.BlinkHintInterval = reader.ReadSingle(); 
            // BlinkOpacityStepCount is a 4-byte int, not a float, so it must be read with
            // ReadInt32 to match Write.
            data.BlinkOpacityStepCount = reader.ReadInt32();
            data.DirectionAdjustDeceleration = reader.ReadSingle(); 
            data.DirectionAdjustSlowDownSpeed = reader.ReadSingle(); 
            // The colour takes four single bytes in the order R, G, B, A.
            byte _local1 = reader.ReadByte();
            byte _local2 = reader.ReadByte();
            byte _local3 = reader.ReadByte();
            byte _local4 = reader.ReadByte();
            // Each byte is widened to int for the Color constructor. Bytes only go from 0 to 255,
            // so a colour such as (255, 0, 0, 128) comes back unchanged.
            data.HealthBlinkColor = new Microsoft.Xna.Framework.Color((int)_local1, (int)_local2, (int)_local3, (int)_local4);
            // The four first-cannon-shot floats follow the colour, in the same order as Write.
            data.InitialCannonShotDeceleration = reader.ReadSingle(); 
            data.InitialCannonShotEndingSpeed = reader.ReadSingle(); 
            data.InitialCannonShotMovementDuration = reader.ReadSingle(); 
            data.InitialCannonShotStartingSpeed = reader.ReadSingle(); 
        }

        public override void Write(BinaryWriter writer, Object obj, bool writeType)
        {
        base.Write(writer, obj, writeType);
        SentinelHomingProjectile data = ( SentinelHomingProjectile ) ( obj );
            writer.Write(data.BlinkFadeInDuration);
            writer.Write(data.BlinkFadeOutDuration);
            writer.Write(data.BlinkHintInterval);
            writer.Write(data.BlinkOpacityStepCount);
            writer.Write(data.DirectionAdjustDeceleration);
            writer.Write(data.DirectionAdjustSlowDownSpeed);
            // Writing the byte channels of the colour puts out one byte each, which is what
            // ReadByte expects in Read.
            writer.Write(data.HealthBlinkColor.R);
            writer.Write(data.HealthBlinkColor.G);
            writer.Write(data.HealthBlinkColor.B);
            writer.Write(data.HealthBlinkColor.A);
            writer.Write(data.InitialCannonShotDeceleration);
            writer.Write(data.InitialCannonShotEndingSpeed);
            writer.Write(data.InitialCannonShotMovementDuration);
            writer.Write(data.InitialCannonShotStartingSpeed);
        }

        public override List<string> GetDependencies(Object obj)
        {
            SentinelHomingProjectile data = ( SentinelHomingProjectile ) ( obj );
        List<string> dependencies = base.GetDependencies(obj);

            dependencies.Add(typeof(SentinelHomingProjectileReadWriter).AssemblyQualifiedName);
            return dependencies;
        }

    }
}
