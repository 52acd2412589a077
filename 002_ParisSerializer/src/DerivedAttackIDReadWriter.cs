/*
 * Reads and writes a DerivedAttackID<T> for any AttackStats type T, first letting
 * AttackIDReadWriter handle its part and then storing ID as a Guid string.
 */
using Paris.Game.Attacks;
using Paris.Game.System.Attacks;
using Paris.Engine.BinaryContent;
using System.IO;
using System;
using Paris.Engine.Data;
using Paris.Engine.Localisation;
using System.Collections.Generic;
using Paris.Game.Data;
using Paris.Game.System.Challenges;
namespace ParisSerializer
{
    /// <summary>
    /// Each closed T gives a separate read-writer type, so LinkedClass and GetDependencies report
    /// names that include T.
    /// </summary>
    public class DerivedAttackIDReadWriter<T> : AttackIDReadWriter where T : AttackStats
    {
        public override string LinkedClass()
        {
            return typeof(Paris.Game.System.Attacks.DerivedAttackID<T>).AssemblyQualifiedName;
        }

        public override int VERSION
        {
            get { return 1369571371; }
        }

        public override void Read(BinaryReader reader, ref object obj)
        {
            if(obj == null)
            {
                obj = new Paris.Game.System.Attacks.DerivedAttackID<T>();
            }
            
            base.Read(reader, ref obj);


            var casted = (Paris.Game.System.Attacks.DerivedAttackID<T>)obj;
            // Reads the text Write produced with Guid.ToString(), the 36-character hyphenated
            // form; the Guid string constructor throws FormatException if the stream is out of
            // step.
            casted.ID = new Guid(reader.ReadString());
        }

        public override void Write (BinaryWriter writer, object obj,bool writeType)
        {
            base.Write(writer, obj, writeType);

            var casted = (Paris.Game.System.Attacks.DerivedAttackID<T>)obj;
            writer.Write(casted.ID.ToString());
        }

        public override List<string> GetDependencies(object obj)
        {
            var casted = (Paris.Game.System.Attacks.DerivedAttackID<T>)obj;
            List<string> temp = base.GetDependencies(obj);
            temp.Add(typeof(DerivedAttackIDReadWriter<T>).AssemblyQualifiedName);
            return temp;
        }
    }
}
