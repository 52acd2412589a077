/*
 * Registers EnableAllHeroesCutsceneAction with the binary content system. It stores no fields of
 * its own, so its data is exactly what CutsceneActionReadWriter reads and writes.
 */
using System.Collections.Generic;
using System.IO;
using Paris.Engine.BinaryContent;
using Paris.Game;



namespace ParisSerializer
{
	public class EnableAllHeroesCutsceneActionReadWriter : CutsceneActionReadWriter
	{
		#region BinaryReadWriter Implementation

		public override string LinkedClass()
		{
			return typeof(EnableAllHeroesCutsceneAction).AssemblyQualifiedName;
		}

		public override int VERSION
		{
			get { return 338634067; }
		}

		/// <summary>
		/// Creating the concrete action when obj is null means base.Read receives a non-null
		/// EnableAllHeroesCutsceneAction to fill.
		/// </summary>
		public override void Read(BinaryReader reader,ref object obj)
		{
			if (obj == null) 
			{
				obj = new EnableAllHeroesCutsceneAction();
			}

			base.Read(reader,ref obj);
			EnableAllHeroesCutsceneAction write_obj = ((EnableAllHeroesCutsceneAction)obj);
			
		}

		/// <summary>
		/// Nothing follows the base data for this action.
		/// </summary>
		public override void Write(BinaryWriter writer,object obj,bool writeType)
		{
			base.Write(writer,obj,writeType);
			EnableAllHeroesCutsceneAction write_obj = ((EnableAllHeroesCutsceneAction)obj);
			
		}

		/// <summary>
		/// Returns the CutsceneAction dependencies plus this read-writer's name.
		/// </summary>
		public override List<string> GetDependencies(object obj)
		{
			EnableAllHeroesCutsceneAction read_obj = (EnableAllHeroesCutsceneAction)obj;
			List<string> dependencies = base.GetDependencies(obj); // Parent Class Dependencies
			dependencies.Add(typeof(EnableAllHeroesCutsceneActionReadWriter).AssemblyQualifiedName);
			
			return dependencies;
		}

		

		#endregion
	}
}
