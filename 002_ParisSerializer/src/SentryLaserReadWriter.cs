/*
 * Serializes a SentryLaser trap on top of the animated game object read-writer, including a
 * variable-length list of path nodes. Write stores each field after the base data in a fixed
 * order, and Read consumes them in that same order, so the two methods must change in step.
 * Identifiers such as animations and the projectile attack pass through the shared
 * BinaryContentManager. Numbers, vectors and the sentry ID string are written raw. The path list
 * is the only part whose size varies, and it is stored as a count followed by its points.
 */
using Paris.Engine.BinaryContent;
using Paris.Engine.Graphics.Animations;
using Paris.Game.Actor;
using System.IO;

namespace ParisSerializer
{
	public class SentryLaserReadWriter : BasicAnimatedGameObjectReadWriter
	{
		#region BinaryReadWriter Members

		public override string LinkedClass()
		{
			return typeof(Paris.Game.Actor.Trap.SentryLaser).AssemblyQualifiedName;
		}
		public override int VERSION
		{
			get
			{
				return -295418110 ;
			}
		}

		public override void Read(BinaryReader reader, ref object obj)
		{
			if (null == obj)
			{
				// A new instance is made only for a null obj; a supplied object is filled in
				// place.
				obj = new Paris.Game.Actor.Trap.SentryLaser();
			}

			// call the base class on the object. This will read every properties inside the base class
			base.Read(reader,ref obj);

			Paris.Game.Actor.Trap.SentryLaser sentrylaser = (Paris.Game.Actor.Trap.SentryLaser)obj;

			sentrylaser.FollowPathAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			sentrylaser.FollowPathSpeed = reader.ReadSingle();
			sentrylaser.FollowTargetAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			sentrylaser.FollowTargetSpeed = reader.ReadSingle();
			sentrylaser.FollowTargetTime = reader.ReadSingle();
			sentrylaser.GotoPathAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);
			sentrylaser.GotoPathSpeed = reader.ReadSingle();
			// The node count is an Int32 prefix. With a count of 3, the loop reads 3 X/Y float
			// pairs, for 4 + 3 × 8 = 28 bytes in all. A count of zero or less reads no nodes.
			int nb_sentrylaser_PathNodes = reader.ReadInt32();
			for(int sentrylaser_PathNodes_i = 0; sentrylaser_PathNodes_i<nb_sentrylaser_PathNodes; sentrylaser_PathNodes_i++)
			{
				Paris.Engine.Types.PropertyVector2 tmp = new Paris.Engine.Types.PropertyVector2();
				tmp.X = reader.ReadSingle();
				tmp.Y = reader.ReadSingle();
				// Nodes are appended to the existing PathNodes list rather than replacing it, so
				// any entries the object already holds stay in front of the ones read.
				sentrylaser.PathNodes.Add(tmp);
			}
			sentrylaser.ProjectileAttack = (Paris.Game.Attacks.AttackID)BinaryContentManager.Singleton.Read(reader);
			// ProjectileSpawnOffset and StatuePosition are each three floats in X, Y, Z order, 12
			// bytes apiece.
			float tmpsentrylaser_ProjectileSpawnOffset1 = reader.ReadSingle();
			float tmpsentrylaser_ProjectileSpawnOffset2 = reader.ReadSingle();
			float tmpsentrylaser_ProjectileSpawnOffset3 = reader.ReadSingle();
			sentrylaser.ProjectileSpawnOffset = new Microsoft.Xna.Framework.Vector3(tmpsentrylaser_ProjectileSpawnOffset1, tmpsentrylaser_ProjectileSpawnOffset2, tmpsentrylaser_ProjectileSpawnOffset3);
			float tmpsentrylaser_StatuePosition1 = reader.ReadSingle();
			float tmpsentrylaser_StatuePosition2 = reader.ReadSingle();
			float tmpsentrylaser_StatuePosition3 = reader.ReadSingle();
			sentrylaser.StatuePosition = new Microsoft.Xna.Framework.Vector3(tmpsentrylaser_StatuePosition1, tmpsentrylaser_StatuePosition2, tmpsentrylaser_StatuePosition3);
			// A StatueSentryID that was null when written reads back as an empty string.
			sentrylaser.StatueSentryID = reader.ReadString();
			sentrylaser.StatueTriggerDelay = reader.ReadSingle();
			sentrylaser.TargetReach = reader.ReadSingle();
			sentrylaser.TriggerAnimation = (AnimationID)BinaryContentManager.Singleton.Read(reader);

		}

		public override void Write(BinaryWriter writer, object obj, bool writeType)
		{
			// call the base class serialization code. This will serialize all properties inside the base class
			// and write the serialized value into the binary writer.
			base.Write(writer, obj,writeType);

			Paris.Game.Actor.Trap.SentryLaser sentrylaser = (Paris.Game.Actor.Trap.SentryLaser)obj;
			
			BinaryContentManager.Singleton.Save(writer, sentrylaser.FollowPathAnimation);
			writer.Write(sentrylaser.FollowPathSpeed);
			BinaryContentManager.Singleton.Save(writer, sentrylaser.FollowTargetAnimation);
			writer.Write(sentrylaser.FollowTargetSpeed);
			writer.Write(sentrylaser.FollowTargetTime);
			BinaryContentManager.Singleton.Save(writer, sentrylaser.GotoPathAnimation);
			writer.Write(sentrylaser.GotoPathSpeed);
			// The count is written before the nodes so Read knows how many pairs follow.
			writer.Write(sentrylaser.PathNodes.Count);
			for(int pathnodes_i = 0; pathnodes_i < sentrylaser.PathNodes.Count; pathnodes_i++)
			{
				writer.Write(sentrylaser.PathNodes[pathnodes_i].X);
				writer.Write(sentrylaser.PathNodes[pathnodes_i].Y);
			}
			BinaryContentManager.Singleton.Save(writer, sentrylaser.ProjectileAttack);
			writer.Write(sentrylaser.ProjectileSpawnOffset.X);
			writer.Write(sentrylaser.ProjectileSpawnOffset.Y);
			writer.Write(sentrylaser.ProjectileSpawnOffset.Z);
			writer.Write(sentrylaser.StatuePosition.X);
			writer.Write(sentrylaser.StatuePosition.Y);
			writer.Write(sentrylaser.StatuePosition.Z);
			// BinaryWriter cannot write a null string, so null is stored as an empty string.
			writer.Write(sentrylaser.StatueSentryID == null ? "" : sentrylaser.StatueSentryID);
			writer.Write(sentrylaser.StatueTriggerDelay);
			writer.Write(sentrylaser.TargetReach);
			BinaryContentManager.Singleton.Save(writer, sentrylaser.TriggerAnimation);
		}

		public override System.Collections.Generic.List<string> GetDependencies(object obj)
		{
			Paris.Game.Actor.Trap.SentryLaser sentrylaser = (Paris.Game.Actor.Trap.SentryLaser)obj;
			System.Collections.Generic.List<string> dependencies = base.GetDependencies(obj);
			// Appends this writer's own type name to the list built by the base chain.
			dependencies.Add(typeof(SentryLaserReadWriter).AssemblyQualifiedName);
			return dependencies;
		}

		#endregion

	}
}
