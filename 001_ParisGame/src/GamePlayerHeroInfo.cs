using System;
using System.IO;
using NLog;
using Paris.Engine.GameObject;
using Paris.Engine.Helper;
using Paris.Engine.Messaging;
using Paris.Engine.Save;
using Paris.Game.Data;
using Paris.Game.System;

namespace Paris.Game
{
    /// <summary>
    /// Owned by GamePlayerInfo, each player can have multiple GamePlayerHeroInfo which is data for a selected hero character.
    /// </summary>
    public class GamePlayerHeroInfo
	{
        /// <summary>
        /// Should probably never changed.  Palette index represent the player's color assigned to the character.
        /// </summary>
        public const int DEFAULT_PALETTTE_INDEX = 1;

        /// <summary>
        /// Logger.
        /// </summary>
        protected static Logger _log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The owner of this info.
        /// </summary>
        public GamePlayerInfo Owner { get; }

        #region SAVED DATA

        #region PACKET EXCLUDED
        /// <summary>
        /// The color palette used by the player.  Intended to be used by characters that have multiple color passes.
        /// </summary>
        public int PaletteIndex { get; set; } = DEFAULT_PALETTTE_INDEX;

        /// <summary>
        /// The maximum HP the player can have for this hero.
        /// </summary>
        public int MaxHP { get; set; } = int.MaxValue;

        /// <summary>
        /// The maximum energy power the player can have for this hero.
        /// </summary>
        public int MaxEnergy { get; set; } = 1;

        /// <summary>
        /// Energy cost multiplier, lowered by focus upgrades.
        /// </summary>
        public float EnergyCost { get; set; } = 1f;

        /// <summary>
        /// The maximum ammo the player can have for this hero.
        /// </summary>
        public int MaxAmmo { get; set; } = 1;
        #endregion

        /// <summary>
        /// Whether this player slot is used by this hero info.  This is not really saved but determined by whether a charcter is selected.
        /// </summary>
        public bool SlotUsed => CharacterIndex >= 0 && CharacterIndex < CharacterManager.Singleton.Characters.Count;
        /// <summary>
        /// Index of the character.  -1 is no character.
        /// </summary>
        public int CharacterIndex
        {
            get
            {
                return _characterIndex;
            }
            set
            {
                _characterIndex = value;
                // Only a valid index gives character info; -1 or any out-of-range value leaves
                // MaxAmmo and HP unchanged.
                if (CharacterInfo != null)
                {
                    MaxAmmo = CharacterInfo.MaxAmmo;
                    HP = MaxHP;
                }
            }
        }
        /// <summary>
        /// Data relating to the selected character.  Null if no character was selected.
        /// </summary>
        public CharacterInfo CharacterInfo { get => CharacterManager.Singleton.Characters.ValueOrDefault(CharacterIndex); }

        /// <summary>
        /// If the player opt to not use this character.
        /// </summary>
        public bool Disabled { get; set; }
        /// <summary>
        /// Actual HP this player has.
        /// </summary>
        public int HP { get => _hp; set => _hp = ParisMath.Clamp(value, 0, MaxHP); }
        /// <summary>
        /// This HP will be added to health over time to slowly heal player if above 0.
        /// </summary>
        public int HPToRecover { get => HP == 0 ? 0 : _hpToRecover; set => _hpToRecover = ParisMath.Clamp(value, 0, MaxHP); }
        /// <summary>
        /// The timer that will determine when a charge of energy is added to this character.
        /// </summary>
        public float EnergyRegenTimer { get; set; }
        /// <summary>
        /// Amount of energy remaining for special attack.
        /// </summary>
        public int Energy
        {
            get => _energy;
            set
            {
                var eb = GameSettings.Singleton.EnergyPerBar;
                // Bar counts use integer division, so a partly filled bar counts as the bar below.
                int oldE = _energy / eb;
                // Clamping happens before the new bar count is taken, so a value above MaxEnergy
                // reports only the bars that fit.
                _energy = ParisMath.Clamp(value, 0, MaxEnergy);
                int newE = _energy / eb;
                // A notice is sent only when the number of whole bars rises, e.g. with 100 per
                // bar, going from 150 to 210 crosses from bar 1 to bar 2 and fires once; losing
                // energy never fires.
                if (newE != oldE && newE > oldE)
                    MessageSystem.Singleton.SendMessage(null
                        , MessageEvent.EnergyBarFilled, new EnergyBarFilledMessage(Owner));
            }
        }
        /// <summary>
        /// Amount of ammo left for this character.
        /// </summary>
        public int Ammo { get => _ammo; set => _ammo = ParisMath.Clamp(value, 0, MaxAmmo); }
        /// <summary>
        /// Stamina for certain character's special ammo refill ability.
        /// </summary>
        public float AmmoRefillCooldown { get; set; }
        #endregion

        /// <summary>
        /// Internal value to backup _hp when HP was dropped and not heal in full.
        /// </summary>
        private int _hpToRecover;
        /// <summary>
        /// Backing field for the HP.
        /// </summary>
        private int _hp = int.MaxValue;
        /// <summary>
        /// Backing field for energy.
        /// </summary>
        private int _energy = 1;
        /// <summary>
        /// Backing field for ammo.
        /// </summary>
        private int _ammo = 1;
        /// <summary>
        /// Backing field for character index.
        /// </summary>
        private int _characterIndex = int.MaxValue;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="owner">Hero info owner.</param>
        public GamePlayerHeroInfo(GamePlayerInfo owner)
        {
            Owner = owner;
        }

        /// <summary>
        /// Reset to default.
        /// </summary>
        public void Reset()
        {
            CharacterIndex = -1;
            PaletteIndex = DEFAULT_PALETTTE_INDEX;
        }

        /// <summary>
        /// Start game.
        /// </summary>
        /// <param name="save">Save data if needed.</param>
        public void StartGame(PlayerSave save)
        {
            int covertOpsLevel = 0;
            int ramHPLevel = 0;

            SaveGame saveGame = save as SaveGame;

            // Rewards are looked up only for a saved game with an in-range character; otherwise
            // both levels stay 0 and the hero gets the base values.
            if (saveGame != null && CharacterIndex >= 0 && CharacterIndex < saveGame.Heroes.Count)
            {
                ramHPLevel = saveGame.Heroes[CharacterIndex].GetRankRewardCount(HeroRank.RankReward.ExtraHP);
                covertOpsLevel = saveGame.Heroes[CharacterIndex].GetRankRewardCount(HeroRank.RankReward.FocusUpgrade);
            }

            // Each extra HP reward adds exactly 1 to the starting maximum.
            MaxHP = GameSettings.Singleton.StartingMaxHP + ramHPLevel;
            // Each focus upgrade lowers the cost by a quarter: 2 upgrades give 0.5, and 4 give 0,
            // so the cost can reach zero and go negative beyond that.
            EnergyCost = (1f - (covertOpsLevel * .25f));
            MaxEnergy = GameSettings.Singleton.EnergyPerBar;
        }

        /// <summary>
        /// Start level.
        /// </summary>
        public void StartLevel()
        {
            // Only the local player's heroes are refilled here; remote heroes take their values
            // from packets.
            if (Owner.IsLocalPlayer)
            {
                // In arcade mode HP carries over between levels and is only cut down to a lowered
                // maximum; other modes refill it.
                if (GameInfo.Singleton.GameMode != GameMode.Arcade || HP > MaxHP)
                    HP = MaxHP;

                HPToRecover = 0;
                Energy = MaxEnergy;
                EnergyRegenTimer = 0;
                Ammo = MaxAmmo;
            }
        }

        #region Packet processings
        /// <summary>
        /// Write this info to the given writer.
        /// </summary>
        /// <param name="writer">Data writer.</param>
        /// <param name="info">Info to write.  If null, only the null flag is written.</param>
        public static void WritePacket(BinaryWriter writer, GamePlayerHeroInfo info)
        {
            long oldPos = writer.BaseStream.Position;
            int size = 0;
            // Placeholder for the block size, overwritten once the body has been written.
            writer.Write(size);

            writer.Write(info != null);
            if (info != null)
                info.WritePacketInternal(writer);

            long newPos = writer.BaseStream.Position;
            // The size counts from the start of the size field itself, so it includes its own 4
            // bytes and the null flag.
            size = (int)(newPos - oldPos);
            writer.BaseStream.Position = oldPos;
            writer.Write(size);
            // The stream is restored to the end so later writes follow this block.
            writer.BaseStream.Position = newPos;
        }

        /// <summary>
        /// Read this info from the given reader.
        /// </summary>
        /// <param name="reader">Data reader.</param>
        /// <param name="info">Info to read into.  If null while data is present, the read fails.</param>
        /// <returns>Whether the read succeeded.</returns>
        public static bool ReadPacket(BinaryReader reader, GamePlayerHeroInfo info)
        {
            long oldPos = reader.BaseStream.Position;
            int size = reader.ReadInt32();

            bool hasInfo = reader.ReadBoolean();
            bool success = true;
            if (hasInfo)
            {
                if (info == null)
                    return false;

                success = info.ReadPacketInternal(reader);
            }

            // Jumping by the stored size lets a reader skip fields it did not consume, so trailing
            // data added to the block does not break reading.
            reader.BaseStream.Position = oldPos + size;
            return success;
        }

        /// <summary>
        /// Internal write packet.
        /// </summary>
        /// <param name="writer">Data writer.</param>
        protected void WritePacketInternal(BinaryWriter writer)
        {
            // Character and palette indices go out as signed bytes, so only -128 to 127
            // round-trip; -1 for no character survives.
            writer.Write((sbyte)CharacterIndex);
            writer.Write((sbyte)PaletteIndex);
            writer.Write(HP);
            writer.Write(HPToRecover);
            writer.Write(MaxHP);
            writer.Write(Energy);
            writer.Write(MaxEnergy);
            writer.Write(EnergyRegenTimer);
            writer.Write(Ammo);
        }

        /// <summary>
        /// Internal read packet.
        /// </summary>
        /// <param name="reader">Data reader.</param>
        protected bool ReadPacketInternal(BinaryReader reader)
        {
            // Setting the character also resets MaxAmmo and refills HP, so it must be read before
            // the fields below overwrite them.
            CharacterIndex = reader.ReadSByte();
            PaletteIndex = reader.ReadSByte();
            // HP is clamped to the current MaxHP, which is read after it; if the sender's maximum
            // is higher, HP can arrive cut down.
            HP = reader.ReadInt32();
            HPToRecover = reader.ReadInt32();
            MaxHP = reader.ReadInt32();
            // Energy is clamped to the old MaxEnergy before the new one is read, and may also
            // raise a bar-filled notice on the receiving side.
            Energy = reader.ReadInt32();
            MaxEnergy = reader.ReadInt32();
            EnergyRegenTimer = reader.ReadSingle();
            // Ammo is clamped to MaxAmmo, which comes from the character info, since MaxAmmo is
            // not sent.
            Ammo = reader.ReadInt32();
            return true;
        }
        #endregion
    }
}
