using Paris.Engine.BinaryContent;
using Paris.Engine.Graphics.Animations;
using Paris.Game.Actor;
using System.IO;

namespace ParisSerializer
{
	/// <summary>
	/// Handles RotatingTurret, layered on TurretReadWriter. The stream holds the Breakable data,
	/// then the Turret data, then the rotate animation.
	/// </summary>
	public class RotatingTurretReadWriter : TurretReadWriter
	{
		#region BinaryReadWriter Members

		public override string LinkedClass()
		{
			return typeof(Paris.Game.Actor.RotatingTurret).AssemblyQualifiedName;
		}
		public override int VERSION
		{
			get
			{
				return 1139151477 ;
			}
		}

		public override void Read(BinaryReader reader, ref object obj)
		{
			if (null == obj)
			{
				obj = new Paris.Game.Actor.RotatingTurret();
			}

			// call the base class on the object. This will read every properties inside the base class
			base.Read(reader,ref obj);

			Paris.Game.Actor.RotatingTurret rotatingturret = (Paris.Game.Actor.RotatingTurret)obj;

			// Only the rotate animation follows the Turret block, so this must stay the last read.
			rotatingturret.RotateAnim = (AnimationID)BinaryContentManager.Singleton.Read(reader);

		}

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			// call the base class serialization code. This will serialize all properties inside the base class
			// and write the serialized value into the binary writer.
			base.Write(writer, obj,writeType);

			Paris.Game.Actor.RotatingTurret rotatingturret = (Paris.Game.Actor.RotatingTurret)obj;
			
			BinaryContentManager.Singleton.Save(writer, rotatingturret.RotateAnim);
		}

		public override System.Collections.Generic.List<string> GetDependencies(object obj)
		{
			Paris.Game.Actor.RotatingTurret rotatingturret = (Paris.Game.Actor.RotatingTurret)obj;
			System.Collections.Generic.List<string> dependencies = base.GetDependencies(obj);
			// The dependency list accumulates up the chain, so it includes TurretReadWriter's
			// entry before this one.
			dependencies.Add(typeof(RotatingTurretReadWriter).AssemblyQualifiedName);
			return dependencies;
		}

		#endregion

	}
}
