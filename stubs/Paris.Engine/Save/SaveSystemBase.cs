// Stand-in for the game engine: the save system. A file is all the storage there is: the local host's
// save is kept in one file (EngineSettings.SaveSystemFilename) in the save folder.
using System;
using System.IO;
using Paris.Engine.Data;

namespace Paris.Engine.Save
{
    public class SaveSystemBase
    {
        public static SaveSystemBase Singleton { get; } = new SaveSystemBase();

        /// <summary>True while a save is being read.</summary>
        public bool Loading { get; protected set; }

        /// <summary>The folder the save file is kept in; a relative folder lies beside the program.</summary>
        public string SaveFolder { get; set; } = "Save";

        public string SavePath { get { return Path.Combine(AppContext.BaseDirectory, SaveFolder, EngineSettings.Singleton.SaveSystemFilename); } }

        /// <summary>Reads the save from its file, when there is one: its layout version, then its state.</summary>
        public void Load(PlayerSave save)
        {
            if (save == null || !File.Exists(SavePath))
                return;

            Loading = true;
            try
            {
                using (BinaryReader reader = new BinaryReader(File.OpenRead(SavePath)))
                    save.Read(reader, reader.ReadInt32());
            }
            finally
            {
                Loading = false;
            }
        }

        /// <summary>Writes the save to its file: its layout version, then its state.</summary>
        public void Save(PlayerSave save)
        {
            if (save == null)
                return;

            Directory.CreateDirectory(Path.GetDirectoryName(SavePath));
            using (BinaryWriter writer = new BinaryWriter(File.Create(SavePath)))
            {
                writer.Write(save.Version);
                save.Write(writer);
            }
        }
    }
}
