/*
 * Converts a CarouselControl to and from a binary stream on top of MenuObjectReadWriter. Read and
 * Write go through the same fixed sequence after the base class's fields. Strings are
 * length-prefixed. Animation, sound and font IDs go through BinaryContentManager. Vectors are two
 * floats, colors are four bytes R, G, B, A, and enums are raw Int32 values. Because nothing marks
 * where one field ends and the next begins, the two methods must keep exactly the same order and
 * types. GetDependencies adds the two enum types whose values are stored as plain integers.
 */
using System.Collections.Generic;
using Paris.Engine;
using Paris.Engine.BinaryContent;
using Paris.Engine.Menu.Control;

namespace ParisSerializer {
    public class CarouselControlReadWriter : MenuObjectReadWriter {
        public override string LinkedClass() {
            return typeof(Paris.Engine.Menu.Control.CarouselControl).AssemblyQualifiedName;
        }
        public override int VERSION {
            get {
                return 248593896;
            }
        }
        /// <summary>
        /// If obj is null, a new CarouselControl is created. Otherwise the given instance is filled
        /// in place and must be a CarouselControl, or the cast below throws.
        /// </summary>
        public override void Read(System.IO.BinaryReader reader, ref object obj) {
            if (obj == null) {
                obj = new Paris.Engine.Menu.Control.CarouselControl();
            }
            // The base class reads the inherited fields first, which puts the stream at the start
            // of the carousel's own block.
            base.Read(reader, ref obj);
            Paris.Engine.Menu.Control.CarouselControl realObj = (Paris.Engine.Menu.Control.CarouselControl)obj;
            // The background animation path is followed by its selected and unselected animation
            // IDs, in that order.
            realObj.BackgroundAnimPath = reader.ReadString();
            realObj.BackgroundSelectedAnim = (Paris.Engine.Graphics.Animations.AnimationID)BinaryContentManager.Singleton.Read(reader);
            realObj.BackgroundUnselectedAnim = (Paris.Engine.Graphics.Animations.AnimationID)BinaryContentManager.Singleton.Read(reader);
            // These are two 32-bit integers, followed by DistanceBetweenParts as two floats (8
            // bytes).
            realObj.CarouselItemThreshold = reader.ReadInt32();
            realObj.CarouselPartsShownMinimum = reader.ReadInt32();
            { float x = reader.ReadSingle(); float y = reader.ReadSingle(); realObj.DistanceBetweenParts = new Microsoft.Xna.Framework.Vector2(x, y); }
            // Each boolean takes one byte, and these three must stay in the same order as in
            // Write.
            realObj.DrawOverlayTextWhenUnselected = reader.ReadBoolean();
            realObj.HideOverlayBackground = reader.ReadBoolean();
            realObj.IsHorizontal = reader.ReadBoolean();
            realObj.MovementSpeed = reader.ReadSingle();
            // The move sound is stored through BinaryContentManager, like the animation IDs, and
            // cast back to SoundID.
            realObj.MoveSound = (Paris.Engine.Audio.SoundID)BinaryContentManager.Singleton.Read(reader);
            realObj.NumberOfItemsToSimulate = reader.ReadInt32();
            // After the overlay path come OverlayOffset (two floats) and four outline colors. Each
            // color is four bytes, so that stretch is 8 + 16 = 24 bytes.
            realObj.OverlayAnimPath = reader.ReadString();
            { float x = reader.ReadSingle(); float y = reader.ReadSingle(); realObj.OverlayOffset = new Microsoft.Xna.Framework.Vector2(x, y); }
            { byte r = reader.ReadByte(); byte g = reader.ReadByte(); byte b = reader.ReadByte(); byte a = reader.ReadByte(); realObj.OverlayOutlineTextColor1 = new Microsoft.Xna.Framework.Color(r, g, b, a); }
            { byte r = reader.ReadByte(); byte g = reader.ReadByte(); byte b = reader.ReadByte(); byte a = reader.ReadByte(); realObj.OverlayOutlineTextColor2 = new Microsoft.Xna.Framework.Color(r, g, b, a); }
            { byte r = reader.ReadByte(); byte g = reader.ReadByte(); byte b = reader.ReadByte(); byte a = reader.ReadByte(); realObj.OverlayOutlineTextUnselectedColor1 = new Microsoft.Xna.Framework.Color(r, g, b, a); }
            { byte r = reader.ReadByte(); byte g = reader.ReadByte(); byte b = reader.ReadByte(); byte a = reader.ReadByte(); realObj.OverlayOutlineTextUnselectedColor2 = new Microsoft.Xna.Framework.Color(r, g, b, a); }
            // The alignments and text cases are stored as Int32 and cast back. The cast does not
            // reject a number that matches no defined member.
            realObj.OverlayText1Alignement = (Paris.Engine.Graphics.Renderer.Alignment)reader.ReadInt32();
            realObj.OverlayText2Alignement = (Paris.Engine.Graphics.Renderer.Alignment)reader.ReadInt32();
            realObj.OverlayTextCase1 = (Paris.Engine.Menu.TextCase)reader.ReadInt32();
            realObj.OverlayTextCase2 = (Paris.Engine.Menu.TextCase)reader.ReadInt32();
            { byte r = reader.ReadByte(); byte g = reader.ReadByte(); byte b = reader.ReadByte(); byte a = reader.ReadByte(); realObj.OverlayTextColor1 = new Microsoft.Xna.Framework.Color(r, g, b, a); }
            { byte r = reader.ReadByte(); byte g = reader.ReadByte(); byte b = reader.ReadByte(); byte a = reader.ReadByte(); realObj.OverlayTextColor2 = new Microsoft.Xna.Framework.Color(r, g, b, a); }
            // Two font IDs are read through the manager. Then come two text offsets (16 bytes) and
            // two unselected colors (8 bytes).
            realObj.OverlayTextFont1 = (Paris.Engine.Graphics.Font.FontID)BinaryContentManager.Singleton.Read(reader);
            realObj.OverlayTextFont2 = (Paris.Engine.Graphics.Font.FontID)BinaryContentManager.Singleton.Read(reader);
            { float x = reader.ReadSingle(); float y = reader.ReadSingle(); realObj.OverlayTextOffset1 = new Microsoft.Xna.Framework.Vector2(x, y); }
            { float x = reader.ReadSingle(); float y = reader.ReadSingle(); realObj.OverlayTextOffset2 = new Microsoft.Xna.Framework.Vector2(x, y); }
            { byte r = reader.ReadByte(); byte g = reader.ReadByte(); byte b = reader.ReadByte(); byte a = reader.ReadByte(); realObj.OverlayTextUnselectedColor1 = new Microsoft.Xna.Framework.Color(r, g, b, a); }
            { byte r = reader.ReadByte(); byte g = reader.ReadByte(); byte b = reader.ReadByte(); byte a = reader.ReadByte(); realObj.OverlayTextUnselectedColor2 = new Microsoft.Xna.Framework.Color(r, g, b, a); }
            // This is the last field. Across the whole block there are eight colors (32 bytes) and
            // four vectors (32 bytes) besides the other values.
            realObj.OverlayUseAnchor = reader.ReadBoolean();
        }
        public override void Write(System.IO.BinaryWriter writer, object obj, bool writeType) {
            base.Write(writer, obj, writeType);
            Paris.Engine.Menu.Control.CarouselControl realObj = (Paris.Engine.Menu.Control.CarouselControl)obj;
            // A null path becomes "", so reading back never yields null for this property. The
            // same applies to OverlayAnimPath below.
            writer.Write(realObj.BackgroundAnimPath==null? "": realObj.BackgroundAnimPath);
            BinaryContentManager.Singleton.Save(writer, realObj.BackgroundSelectedAnim, null);
            BinaryContentManager.Singleton.Save(writer, realObj.BackgroundUnselectedAnim, null);
            writer.Write(realObj.CarouselItemThreshold);
            writer.Write(realObj.CarouselPartsShownMinimum);
            { writer.Write(realObj.DistanceBetweenParts.X); writer.Write(realObj.DistanceBetweenParts.Y); }
            writer.Write(realObj.DrawOverlayTextWhenUnselected);
            writer.Write(realObj.HideOverlayBackground);
            writer.Write(realObj.IsHorizontal);
            writer.Write(realObj.MovementSpeed);
            // The sound ID goes through the same manager call as the animations, so Read can
            // decode it with BinaryContentManager.Read.
            BinaryContentManager.Singleton.Save(writer, realObj.MoveSound, null);
            writer.Write(realObj.NumberOfItemsToSimulate);
            writer.Write(realObj.OverlayAnimPath==null? "": realObj.OverlayAnimPath);
            { writer.Write(realObj.OverlayOffset.X); writer.Write(realObj.OverlayOffset.Y); }
            { writer.Write(((Microsoft.Xna.Framework.Color)(realObj.OverlayOutlineTextColor1)).R); writer.Write(((Microsoft.Xna.Framework.Color)(realObj.OverlayOutlineTextColor1)).G); writer.Write(((Microsoft.Xna.Framework.Color)(realObj.OverlayOutlineTextColor1)).B); writer.Write(((Microsoft.Xna.Framework.Color)(realObj.OverlayOutlineTextColor1)).A); }
            { writer.Write(((Microsoft.Xna.Framework.Color)(realObj.OverlayOutlineTextColor2)).R); writer.Write(((Microsoft.Xna.Framework.Color)(realObj.OverlayOutlineTextColor2)).G); writer.Write(((Microsoft.Xna.Framework.Color)(realObj.OverlayOutlineTextColor2)).B); writer.Write(((Microsoft.Xna.Framework.Color)(realObj.OverlayOutlineTextColor2)).A); }
            { writer.Write(((Microsoft.Xna.Framework.Color)(realObj.OverlayOutlineTextUnselectedColor1)).R); writer.Write(((Microsoft.Xna.Framework.Color)(realObj.OverlayOutlineTextUnselectedColor1)).G); writer.Write(((Microsoft.Xna.Framework.Color)(realObj.OverlayOutlineTextUnselectedColor1)).B); writer.Write(((Microsoft.Xna.Framework.Color)(realObj.OverlayOutlineTextUnselectedColor1)).A); }
            { writer.Write(((Microsoft.Xna.Framework.Color)(realObj.OverlayOutlineTextUnselectedColor2)).R); writer.Write(((Microsoft.Xna.Framework.Color)(realObj.OverlayOutlineTextUnselectedColor2)).G); writer.Write(((Microsoft.Xna.Framework.Color)(realObj.OverlayOutlineTextUnselectedColor2)).B); writer.Write(((Microsoft.Xna.Framework.Color)(realObj.OverlayOutlineTextUnselectedColor2)).A); }
            // The enums are narrowed to int so that they take exactly the four bytes Read expects.
            writer.Write((int)realObj.OverlayText1Alignement);
            writer.Write((int)realObj.OverlayText2Alignement);
            writer.Write((int)realObj.OverlayTextCase1);
            writer.Write((int)realObj.OverlayTextCase2);
            { writer.Write(((Microsoft.Xna.Framework.Color)(realObj.OverlayTextColor1)).R); writer.Write(((Microsoft.Xna.Framework.Color)(realObj.OverlayTextColor1)).G); writer.Write(((Microsoft.Xna.Framework.Color)(realObj.OverlayTextColor1)).B); writer.Write(((Microsoft.Xna.Framework.Color)(realObj.OverlayTextColor1)).A); }
            { writer.Write(((Microsoft.Xna.Framework.Color)(realObj.OverlayTextColor2)).R); writer.Write(((Microsoft.Xna.Framework.Color)(realObj.OverlayTextColor2)).G); writer.Write(((Microsoft.Xna.Framework.Color)(realObj.OverlayTextColor2)).B); writer.Write(((Microsoft.Xna.Framework.Color)(realObj.OverlayTextColor2)).A); }
            // The fonts are written between the text colors and the text offsets, matching where
            // Read looks for them.
            BinaryContentManager.Singleton.Save(writer, realObj.OverlayTextFont1, null);
            BinaryContentManager.Singleton.Save(writer, realObj.OverlayTextFont2, null);
            { writer.Write(realObj.OverlayTextOffset1.X); writer.Write(realObj.OverlayTextOffset1.Y); }
            { writer.Write(realObj.OverlayTextOffset2.X); writer.Write(realObj.OverlayTextOffset2.Y); }
            { writer.Write(((Microsoft.Xna.Framework.Color)(realObj.OverlayTextUnselectedColor1)).R); writer.Write(((Microsoft.Xna.Framework.Color)(realObj.OverlayTextUnselectedColor1)).G); writer.Write(((Microsoft.Xna.Framework.Color)(realObj.OverlayTextUnselectedColor1)).B); writer.Write(((Microsoft.Xna.Framework.Color)(realObj.OverlayTextUnselectedColor1)).A); }
            { writer.Write(((Microsoft.Xna.Framework.Color)(realObj.OverlayTextUnselectedColor2)).R); writer.Write(((Microsoft.Xna.Framework.Color)(realObj.OverlayTextUnselectedColor2)).G); writer.Write(((Microsoft.Xna.Framework.Color)(realObj.OverlayTextUnselectedColor2)).B); writer.Write(((Microsoft.Xna.Framework.Color)(realObj.OverlayTextUnselectedColor2)).A); }
            // This closing boolean must stay last, because Read stops right after it.
            writer.Write(realObj.OverlayUseAnchor);
        }
        /// <summary>
        /// The list holds the base dependencies plus this reader-writer's name.
        /// </summary>
        public override List<string> GetDependencies(object obj) {
            Paris.Engine.Menu.Control.CarouselControl realObj = (Paris.Engine.Menu.Control.CarouselControl)obj;
            List<string> ret = base.GetDependencies(obj);
            ret.Add(typeof(CarouselControlReadWriter).AssemblyQualifiedName);
            // Alignment and TextCase are listed because their values are written as raw integers,
            // not through the content manager.
            ret.Add(typeof(Paris.Engine.Graphics.Renderer.Alignment).AssemblyQualifiedName);
            ret.Add(typeof(Paris.Engine.Menu.TextCase).AssemblyQualifiedName);
            return ret;
        }
    }
}
