/*
 * Saves game data with BinaryContentManager through a BinaryWriter over a memory stream and reads
 * it back, checking the type, the fields, and that saving again gives the same bytes. The tests
 * also pin the record layout: a boolean, the type's assembly-qualified name and an int version,
 * then the fields, with the base class's fields first. An unknown type, a class with no
 * read-writer, or a changed version is refused with InvalidDataException. The static constructor
 * starts the program before any test, and Read checks that each record uses up its whole stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Paris.Engine.BinaryContent;
using Paris.Engine.Cutscenes;
using Paris.Engine.Data;
using Paris.Engine.Menu;
using Paris.Engine.Menu.Control;
using Paris.Game;
using Paris.Game.Actor;
using Paris.Game.Attacks;
using Paris.Game.Data;
using Paris.Game.System.Attacks;
using Paris.Host;
using Xunit;

namespace Paris.Tests
{
    /// <summary>The game's data saved and read back through the BinaryContentManager.</summary>
    public class SerializerTests
    {
        // The manager finds the read-writers in the loaded assemblies: the started program holds the serializer.
        static SerializerTests()
        {
            Program.Start(Program.FirstContext);
        }

        private static byte[] Save(object obj)
        {
            // Returns the full bytes of one saved object so they can be read back or compared.
            var stream = new MemoryStream();
            BinaryContentManager.Singleton.Save(new BinaryWriter(stream), obj);
            return stream.ToArray();
        }

        private static object Read(byte[] bytes)
        {
            var stream = new MemoryStream(bytes);
            object obj = BinaryContentManager.Singleton.Read(new BinaryReader(stream));
            // The position check makes sure the reader consumed every byte the writer produced, so
            // a field written but not read, or read but not written, fails here.
            Assert.Equal(stream.Length, stream.Position);
            return obj;
        }

        [Fact]
        public void TheGamesDataReadsBackEqualWithEachListElementsTypeAndNullMembersNull()
        {
            Program.Start(Program.FirstContext);
            GameSettings settings = GameSettings.Singleton;
            // The finally block calls GlobalSettings.LoadAll even when an assert fails, so the
            // settings singleton is restored for the tests that follow.
            try
            {
                var saved = new GameSettings { StartingMaxHP = 7 };
                saved.HeroRanks.Add(new HeroRank { XPRequirement = 100, Reward = HeroRank.RankReward.ExtraHP });
                var info = new CharacterInfo { ActorTemplate = "Hero", AnimationSetPath = "hero/anims", CanDoubleJump = true };
                var sequence = new SpawnSequence { ID = Guid.NewGuid(), Name = "drop in" };
                sequence.Actions.Add(new SpawnInvulnerabilityAction { Duration = 2 });
                sequence.Actions.Add(new SetPositionSpawnAction { Offset = new Vector3(1, 2, 3) });
                var cutscene = new Cutscene();
                cutscene.Chapters.Add(new CutsceneChapter { Name = "intro" });
                cutscene.Chapters[0].Actions.Add(new WaitCutsceneAction { Duration = 1.5f, IsBlocking = true });
                cutscene.Chapters[0].Actions.Add(new TeleportCutsceneAction { Position = new Vector3(4, 5, 6) });
                var menu = new GameMenu();
                menu.ObjectList.Add(new ButtonControl { Name = "Play" });
                menu.ObjectList.Add(new MenuTextControl { Name = "Title", OverrideString = "Paris" });
                var boss = new Boss { Name = "Boss", Position = new Vector3(320, 0, 40) };

                var read = new List<object>();
                // Each object is saved, read back as its exact type, and saved again; equal bytes
                // show the read restored everything the writer writes.
                foreach (object obj in new object[] { saved, info, sequence, cutscene, menu, boss })
                {
                    byte[] bytes = Save(obj);
                    object back = Read(bytes);
                    Assert.IsType(obj.GetType(), back);
                    Assert.Equal(bytes, Save(back));
                    read.Add(back);
                }

                Assert.Equal(7, ((GameSettings)read[0]).StartingMaxHP);
                Assert.Equal(100, ((GameSettings)read[0]).HeroRanks[0].XPRequirement);
                Assert.Equal("hero/anims", ((CharacterInfo)read[1]).AnimationSetPath);
                var sequenceBack = (SpawnSequence)read[2];
                Assert.Equal(sequence.ID, sequenceBack.ID);
                Assert.Equal(2, ((SpawnInvulnerabilityAction)sequenceBack.Actions[0]).Duration);
                Assert.Equal(new Vector3(1, 2, 3), ((SetPositionSpawnAction)sequenceBack.Actions[1]).Offset);
                CutsceneChapter chapter = ((Cutscene)read[3]).Chapters[0];
                Assert.Equal("intro", chapter.Name);
                Assert.True(((WaitCutsceneAction)chapter.Actions[0]).IsBlocking);
                Assert.Equal(new Vector3(4, 5, 6), ((TeleportCutsceneAction)chapter.Actions[1]).Position);
                var menuBack = (GameMenu)read[4];
                // A control read back from the menu's list keeps its own class rather than the
                // list's element type.
                Assert.IsType<ButtonControl>(menuBack.ObjectList[0]);
                Assert.Equal("Paris", ((MenuTextControl)menuBack.ObjectList[1]).OverrideString);
                var bossBack = (Boss)read[5];
                Assert.Equal(boss.Position, bossBack.Position);
                // A member left null on the saved boss reads back as null.
                Assert.Null(bossBack.EnragedTriggerAttack);
            }
            finally
            {
                GlobalSettings.LoadAll();
            }
        }

        /// <summary>A menu layout saved through the manager to a file under the program's Content folder is what the started program's LoadContent reads.</summary>
        [Fact]
        public void ContentSavedToAFileIsWhatTheStartedProgramLoads()
        {
            GameContextManager manager = Program.Start(Program.FirstContext);
            // The file is written under Content/Test in the base directory, and LoadContent takes
            // the path relative to Content with a backslash; the folder is deleted afterwards even
            // on failure.
            string folder = Path.Combine(AppContext.BaseDirectory, "Content", "Test");
            Directory.CreateDirectory(folder);
            try
            {
                var menu = new GameMenu();
                menu.ObjectList.Add(new MenuTextControl { Name = "Title", OverrideString = "Paris" });
                using (var writer = new BinaryWriter(File.Create(Path.Combine(folder, "Menu"))))
                    BinaryContentManager.Singleton.Save(writer, menu);

                GameMenu loaded = manager.LoadContent<GameMenu>("Test\\Menu");
                Assert.Equal("Paris", ((MenuTextControl)loaded.ObjectList[0]).OverrideString);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ARecordOfAnUnknownClassOrWrittenWithAnotherLayoutIsRefused()
        {
            // A hand-made header with the true flag, a type name that resolves to no class, and
            // version 0; the exception must name the type.
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            writer.Write(true);
            writer.Write("Paris.Game.NoSuchData, ParisGame");
            writer.Write(0);
            var unknown = Assert.Throws<InvalidDataException>(() => Read(stream.ToArray()));
            Assert.Contains("Paris.Game.NoSuchData", unknown.Message);
            // Saving an object whose class has no read-writer, this test class itself, is refused
            // too.
            Assert.Throws<InvalidDataException>(() => Save(new SerializerTests()));

            byte[] bytes = Save(new WaitCutsceneAction { Duration = 1 });
            var header = new BinaryReader(new MemoryStream(bytes));
            header.ReadBoolean();
            header.ReadString();
            // The version is found by reading past the flag and the type name; adding one to that
            // int makes an otherwise valid record's version differ, and the read is refused.
            int versionAt = (int)header.BaseStream.Position;
            BitConverter.GetBytes(BitConverter.ToInt32(bytes, versionAt) + 1).CopyTo(bytes, versionAt);
            Assert.Throws<InvalidDataException>(() => Read(bytes));
        }

        [Fact]
        public void ADerivedReadWriterWritesItsBasesFieldsFirst()
        {
            // Cast and IsBlocking are expected before Duration: after the header come the Guid as
            // a string, the flag, then the float.
            var action = new WaitCutsceneAction { Cast = Guid.NewGuid(), IsBlocking = true, Duration = 2.5f };
            var reader = new BinaryReader(new MemoryStream(Save(action)));

            Assert.True(reader.ReadBoolean());
            Assert.Equal(typeof(WaitCutsceneAction).AssemblyQualifiedName, reader.ReadString());
            // The version int is skipped without checking its value.
            reader.ReadInt32();
            Assert.Equal(action.Cast.ToString(), reader.ReadString());
            Assert.True(reader.ReadBoolean());
            Assert.Equal(2.5f, reader.ReadSingle());
        }

        [Fact]
        public void ADerivedAttackIDReadsBackAsItsOwnClosedType()
        {
            // Each closed generic ID comes back as the same closed type with the same Guid, so the
            // assembly-qualified name in the header carries the generic argument.
            foreach (AttackID id in new AttackID[]
            {
                new DerivedAttackID<MeleeAttackStats>(), new DerivedAttackID<ProjectileAttackStats>(), new DerivedAttackID<EnemyAttackStats>(),
            })
            {
                id.ID = Guid.NewGuid();
                var back = (AttackID)Read(Save(id));
                Assert.IsType(id.GetType(), back);
                Assert.Equal(id.ID, back.ID);
            }
        }
    }
}
