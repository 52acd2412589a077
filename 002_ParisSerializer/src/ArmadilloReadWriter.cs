/*
 * Serializes Armadillo actors by handing all of the work to the EnemyReadWriter chain. Read makes
 * a fresh Armadillo when given null and then lets the base reader fill it. Write and
 * GetDependencies also defer to the base and add no fields of their own.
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
    public class ArmadilloReadWriter : EnemyReadWriter
    {
        public override string LinkedClass() { return typeof(Paris.Game.Actor.Armadillo).AssemblyQualifiedName; }


        public override int VERSION { get { return -210473979; } }


        /// <summary>
        /// A null obj is replaced before base.Read runs, so the inherited readers receive an
        /// Armadillo instance through the ref parameter.
        /// </summary>
        public override void Read(BinaryReader reader, ref object obj)
        {

            //obj cannot be null so create a new Armadillo
            if (obj == null)
            {
                obj = new Paris.Game.Actor.Armadillo();
            }


            //Read from parent
            base.Read(reader, ref obj);

            var armadillo = ((Paris.Game.Actor.Armadillo)obj);






        }

        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {





            base.Write(writer, obj, writeType);






            var armadillo = (Paris.Game.Actor.Armadillo)obj;



        }

        public override List<string> GetDependencies(object obj)
        {
            var armadillo = (Paris.Game.Actor.Armadillo)obj;

            List<string> dependencies = base.GetDependencies(obj);


            // This reader-writer's own type name is appended after the entries the base returns.
            dependencies.Add(typeof(ArmadilloReadWriter).AssemblyQualifiedName);

			return dependencies;
        }

    }

}
