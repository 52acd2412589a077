/*
 * Serializes the Storm actor. After the player record it writes a float duration, a bool flag, the
 * SpecialAreaEffect rectangle as four Int32 values, a projectile ID and a float interval. The
 * rectangle is not handed to the content manager: it is split into X, Y, Width and Height and
 * rebuilt on read. The projectile ID does go through the BinaryContentManager singleton.
 */
using System.Collections.Generic;
using System.IO;
using Paris.Engine;
using Paris.Engine.BinaryContent;

namespace ParisSerializer
{
	public class StormReadWriter : PlayerReadWriter 
	{
		public override string LinkedClass()
		{
			return typeof(Paris.Game.Actor.Storm).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get
			{
				return 1951338571;
			}
		}
		
		public override void Read(BinaryReader reader, ref object obj)
		{
		    if (obj == null) 
		    {
		        obj = new Paris.Game.Actor.Storm();
		    }
		    base.Read(reader, ref obj);
			Paris.Game.Actor.Storm t = (Paris.Game.Actor.Storm)obj;
			t.ChargedUpDuration = reader.ReadSingle();
			t.ConvertDodgedProjectilesToChargedUp = reader.ReadBoolean();
		    // The rectangle is four Int32 values in X, Y, Width, Height order. Stored values 10,
		    // 20, 64, 32 rebuild a 64 by 32 rectangle at (10, 20).
		    int rectangleX = reader.ReadInt32();
			int rectangleY  = reader.ReadInt32();
			int rectangleWidth  = reader.ReadInt32();
			int rectangleHeight  = reader.ReadInt32();
			t.SpecialAreaEffect = new Microsoft.Xna.Framework.Rectangle(rectangleX,rectangleY,rectangleWidth,rectangleHeight);
			// The projectile ID is read by the manager in the slot where Write saved it, between
			// the rectangle and the interval.
			t.SpecialProjectile = (Paris.Game.System.Attacks.DerivedAttackID<Paris.Game.Attacks.ProjectileAttackStats>)Paris.Engine.BinaryContent.BinaryContentManager.Singleton.Read(reader);
			t.SpecialProjectileShootTimeInterval = reader.ReadSingle();
		}
		
		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			 base.Write(writer, obj, writeType);
			Paris.Game.Actor.Storm t = (Paris.Game.Actor.Storm)obj;
			writer.Write(t.ChargedUpDuration);
			writer.Write(t.ConvertDodgedProjectilesToChargedUp);
			// These use the same X, Y, Width, Height order as the four reads in Read.
			writer.Write(t.SpecialAreaEffect.X);
			writer.Write(t.SpecialAreaEffect.Y);
			writer.Write(t.SpecialAreaEffect.Width);
			writer.Write(t.SpecialAreaEffect.Height);
			BinaryContentManager.Singleton.Save(writer, t.SpecialProjectile);
			writer.Write(t.SpecialProjectileShootTimeInterval);
		}
		
		public override List<string> GetDependencies(object obj)
		{
			Paris.Game.Actor.Storm t = (Paris.Game.Actor.Storm)obj;
		    List<string> dependencies = base.GetDependencies(obj);
			// Adds this read-writer's name after the names the base chain collected.
			dependencies.Add(typeof(StormReadWriter).AssemblyQualifiedName);
		    return dependencies;
		}
	}
}
