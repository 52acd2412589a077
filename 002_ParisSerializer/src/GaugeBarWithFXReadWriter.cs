/*
 * Extends the gauge bar serialization for GaugeBarWithFX. GaugeBarReadWriter handles the inherited
 * fields, and then this class handles five color-and-duration pairs. Each pair is a four-byte R,
 * G, B, A color followed by a four-byte float, so the block after the base is 5 × 8 = 40 bytes.
 * Read and Write list the pairs in the same order (flash on fill, gain, gain flash, loss, loss
 * flash), and any new field has to be put at the same position in both.
 */
using System.Collections.Generic;
using Paris.Engine;
using Paris.Engine.BinaryContent;
using Paris.Engine.Menu.Control;

namespace ParisSerializer {
    public class GaugeBarWithFXReadWriter : GaugeBarReadWriter {
        public override string LinkedClass() {
            return typeof(Paris.Engine.Menu.Control.GaugeBarWithFX).AssemblyQualifiedName;
        }
        public override int VERSION {
            get {
                return -1070597248;
            }
        }
        /// <summary>
        /// If obj is null, a new GaugeBarWithFX is created. Otherwise the given instance is filled
        /// in place and must be of that type.
        /// </summary>
        public override void Read(System.IO.BinaryReader reader, ref object obj) {
            if (obj == null) {
                obj = new Paris.Engine.Menu.Control.GaugeBarWithFX();
            }
            // The base gauge bar fields come first in the stream, so they must be read before the
            // effect colors.
            base.Read(reader, ref obj);
            Paris.Engine.Menu.Control.GaugeBarWithFX realObj = (Paris.Engine.Menu.Control.GaugeBarWithFX)obj;
            { byte r = reader.ReadByte(); byte g = reader.ReadByte(); byte b = reader.ReadByte(); byte a = reader.ReadByte(); realObj.FlashOnFill = new Microsoft.Xna.Framework.Color(r, g, b, a); }
            // The float after each color is that color's duration. The five pairs alternate color,
            // duration.
            realObj.FlashOnFillDuration = reader.ReadSingle();
            { byte r = reader.ReadByte(); byte g = reader.ReadByte(); byte b = reader.ReadByte(); byte a = reader.ReadByte(); realObj.GainColor = new Microsoft.Xna.Framework.Color(r, g, b, a); }
            realObj.GainDuration = reader.ReadSingle();
            { byte r = reader.ReadByte(); byte g = reader.ReadByte(); byte b = reader.ReadByte(); byte a = reader.ReadByte(); realObj.GainFlashColor = new Microsoft.Xna.Framework.Color(r, g, b, a); }
            realObj.GainFlashDuration = reader.ReadSingle();
            { byte r = reader.ReadByte(); byte g = reader.ReadByte(); byte b = reader.ReadByte(); byte a = reader.ReadByte(); realObj.LossColor = new Microsoft.Xna.Framework.Color(r, g, b, a); }
            // The loss pair mirrors the gain pair: a color, then its float duration.
            realObj.LossDuration = reader.ReadSingle();
            { byte r = reader.ReadByte(); byte g = reader.ReadByte(); byte b = reader.ReadByte(); byte a = reader.ReadByte(); realObj.LossFlashColor = new Microsoft.Xna.Framework.Color(r, g, b, a); }
            realObj.LossFlashDuration = reader.ReadSingle();
        }
        public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType) {
            // The base fields are written first so their bytes come before the 40-byte effect
            // block.
            base.Write(writer, obj, writeType);
            Paris.Engine.Menu.Control.GaugeBarWithFX realObj = (Paris.Engine.Menu.Control.GaugeBarWithFX)obj;
            { writer.Write(((Microsoft.Xna.Framework.Color)(realObj.FlashOnFill)).R); writer.Write(((Microsoft.Xna.Framework.Color)(realObj.FlashOnFill)).G); writer.Write(((Microsoft.Xna.Framework.Color)(realObj.FlashOnFill)).B); writer.Write(((Microsoft.Xna.Framework.Color)(realObj.FlashOnFill)).A); }
            // Each duration is written right after its color as a 32-bit float.
            writer.Write(realObj.FlashOnFillDuration);
            { writer.Write(((Microsoft.Xna.Framework.Color)(realObj.GainColor)).R); writer.Write(((Microsoft.Xna.Framework.Color)(realObj.GainColor)).G); writer.Write(((Microsoft.Xna.Framework.Color)(realObj.GainColor)).B); writer.Write(((Microsoft.Xna.Framework.Color)(realObj.GainColor)).A); }
            writer.Write(realObj.GainDuration);
            { writer.Write(((Microsoft.Xna.Framework.Color)(realObj.GainFlashColor)).R); writer.Write(((Microsoft.Xna.Framework.Color)(realObj.GainFlashColor)).G); writer.Write(((Microsoft.Xna.Framework.Color)(realObj.GainFlashColor)).B); writer.Write(((Microsoft.Xna.Framework.Color)(realObj.GainFlashColor)).A); }
            writer.Write(realObj.GainFlashDuration);
            { writer.Write(((Microsoft.Xna.Framework.Color)(realObj.LossColor)).R); writer.Write(((Microsoft.Xna.Framework.Color)(realObj.LossColor)).G); writer.Write(((Microsoft.Xna.Framework.Color)(realObj.LossColor)).B); writer.Write(((Microsoft.Xna.Framework.Color)(realObj.LossColor)).A); }
            writer.Write(realObj.LossDuration);
            { writer.Write(((Microsoft.Xna.Framework.Color)(realObj.LossFlashColor)).R); writer.Write(((Microsoft.Xna.Framework.Color)(realObj.LossFlashColor)).G); writer.Write(((Microsoft.Xna.Framework.Color)(realObj.LossFlashColor)).B); writer.Write(((Microsoft.Xna.Framework.Color)(realObj.LossFlashColor)).A); }
            // The last duration closes the block. Read consumes exactly these 40 bytes after the
            // base.
            writer.Write(realObj.LossFlashDuration);
        }
        public override List<string> GetDependencies(object obj) {
            Paris.Engine.Menu.Control.GaugeBarWithFX realObj = (Paris.Engine.Menu.Control.GaugeBarWithFX)obj;
            // The base dependencies are extended with this reader-writer's name.
            List<string> ret = base.GetDependencies(obj);
            ret.Add(typeof(GaugeBarWithFXReadWriter).AssemblyQualifiedName);
            return ret;
        }
    }
}
