 /*
  * Serializes GameStageData after the StageData fields handled by the base class. It adds a
  * count-prefixed list of ChallengeInfo objects and then a CosmicCubeID, and both are passed
  * through BinaryContentManager so their read-writers encode them. GetDependencies adds this
  * read-writer's type name to the base list.
  */
 using System;
 using System.IO;
 using System.Collections.Generic;

namespace ParisSerializer
{
    using Paris.Engine.BinaryContent;
	using Paris.Game.Data;
	using System.Collections.Generic;
    using Paris.Game;



    public class GameStageDataReadWriter : StageDataReadWriter
    {
	
        public override string LinkedClass()
        {
            return typeof(Paris.Game.GameStageData).AssemblyQualifiedName;
        }

        public override int VERSION 
        {
            get { return 2024757333; }
            
        }

        public override void Read(BinaryReader reader,ref object obj) 
        {
            if(obj == null)
            {
                obj = new Paris.Game.GameStageData();
            }
            // The StageData portion sits first in the stream, so it must be read before the
            // challenges.
            base.Read(reader, ref obj);
            Paris.Game.GameStageData data_obj = (Paris.Game.GameStageData)obj;

            {
                // A 32-bit count comes before the challenges; each item is appended to Challenges,
                // which is not cleared first.
                int count = reader.ReadInt32();
                for (int i = 0; i < count; i++) 
            {
                Paris.Game.ChallengeInfo item = (Paris.Game.ChallengeInfo)BinaryContentManager.Singleton.Read(reader);
                data_obj.Challenges.Add(item);
            }
                    
};
            // The CosmicCubeID follows the last challenge, matching the order used in Write.
            data_obj.CosmicCubeID = (Paris.Game.Data.CosmicCubeID)BinaryContentManager.Singleton.Read(reader);
        }



        public override void Write(BinaryWriter writer, object obj, bool writeType)
        {
            base.Write(writer,(object)obj,writeType);
            Paris.Game.GameStageData data_obj = (Paris.Game.GameStageData)obj;

            
        writer.Write(data_obj.Challenges.Count);
        for(int i = 0; i < data_obj.Challenges.Count; i++)
        {
            BinaryContentManager.Singleton.Save(writer, data_obj.Challenges[i], null);
        }
        // Writing the ID after the list keeps the layout in step with Read.
        BinaryContentManager.Singleton.Save(writer, data_obj.CosmicCubeID, null);
        }

        public override List<string> GetDependencies(object obj)
        {
            Paris.Game.GameStageData data_obj = (Paris.Game.GameStageData)obj;
            List<string> dependencies = base.GetDependencies(obj);
            dependencies.Add(typeof(GameStageDataReadWriter).AssemblyQualifiedName);
            return dependencies;
        }
    }
}
