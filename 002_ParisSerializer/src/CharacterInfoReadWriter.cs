/*
 * Converts a CharacterInfo game-data object to and from a binary stream. Read fills an object
 * field by field, and Write emits the same fields in the same order, so the two methods form one
 * format contract: every value written must be read back at the same position, with the same width
 * and type. Plain values such as booleans, floats, ints and strings go straight through
 * BinaryReader and BinaryWriter. Identifiers, nested settings objects and list elements go through
 * the shared BinaryContentManager.Singleton. Both methods call the base class before touching
 * CharacterInfo fields, and GetDependencies adds this reader-writer's own type and two enum types
 * to the base list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.BinaryContent;

namespace ParisSerializer
{
    /// <summary>
    /// Binds the CharacterInfo layout to the BinaryReadWriter base. All knowledge of field order
    /// lives in the matching Read and Write bodies below, so adding, removing or reordering a
    /// property means editing both methods at the same relative position. If only one side changes,
    /// every later value in the stream is read from the wrong offset.
    /// </summary>
    public class CharacterInfoReadWriter:BinaryReadWriter
    {
        /// <summary>
        /// Reports the type this reader-writer handles as an assembly-qualified name string rather
        /// than a Type object. The result is the full name including assembly identity, so it
        /// changes if CharacterInfo moves to another namespace or assembly.
        /// </summary>
        public override string LinkedClass()
        {
            return(typeof(Paris.Game.Data.CharacterInfo).AssemblyQualifiedName);
        }
    
        /// <summary>
        /// Exposes a fixed integer that this override always returns unchanged. Treat it as tied to
        /// the field layout encoded in Read and Write, and leave it alone unless that layout is
        /// deliberately changed.
        /// </summary>
        public override int VERSION
        {
            get { return 1429719722; }
        }

        /// <summary>
        /// Deserializes one CharacterInfo from the reader's current position, consuming exactly the
        /// bytes Write produced for it. The ref parameter lets a caller either pass an existing
        /// instance to populate or pass null and receive a newly constructed one.
        /// </summary>
        public override void Read(System.IO.BinaryReader reader,ref object obj)
        {
            // When no instance is supplied, a default-constructed CharacterInfo is created here,
            // before the base call, so base.Read always receives a non-null object of the concrete
            // type.
            if(obj == null)
                obj = new Paris.Game.Data.CharacterInfo();
            // The base class reads its own portion of the stream first. This mirrors base.Write
            // being the first call in Write, so the CharacterInfo fields that follow start at the
            // right offset.
            base.Read(reader,ref obj);
            
            // The cast throws InvalidCastException if a caller passes an object of another type.
            // The same reference is then used for every assignment below, so a supplied instance
            // is mutated in place.
            Paris.Game.Data.CharacterInfo target_obj = (Paris.Game.Data.CharacterInfo)obj;
            // BinaryReader.ReadBoolean consumes one byte, matching BinaryWriter.Write(bool) on the
            // writing side, where false is written as 0 and true as 1.
            target_obj.ActivateTeamOnParry = reader.ReadBoolean();
            // ReadString reads a length-prefixed string. Because Write substitutes an empty string
            // for null, a null ActorTemplate saved earlier comes back as "" and never as null.
            target_obj.ActorTemplate = reader.ReadString();
            // Identifier-typed values are read through the content manager and cast to the
            // expected type. The cast fails at runtime if the next item in the stream is not the
            // type written at the same position by Write.
            target_obj.AirAttack = ((Paris.Game.Attacks.AttackID) BinaryContentManager.Singleton.Read(reader));
            target_obj.AirAttackBounceAnimation = ((Paris.Engine.Graphics.Animations.AnimationID) BinaryContentManager.Singleton.Read(reader));
            target_obj.AirAttackCanBounceOnHit = reader.ReadBoolean();
            target_obj.AirAttackGroundImpactFXPath = reader.ReadString();
            target_obj.AirGrabAbortAnim = ((Paris.Engine.Graphics.Animations.AnimationID) BinaryContentManager.Singleton.Read(reader));
            target_obj.AirGrabAnim = ((Paris.Engine.Graphics.Animations.AnimationID) BinaryContentManager.Singleton.Read(reader));
            target_obj.AirGrabAnticAnim = ((Paris.Engine.Graphics.Animations.AnimationID) BinaryContentManager.Singleton.Read(reader));
            // Floats are 4-byte IEEE values, so this run of three ReadSingle calls consumes 12
            // bytes, in the same order as the three writes for AirGrabGravityFactor,
            // AirGrabMinimumAnimationDuration and AirGrabRecovery.
            target_obj.AirGrabGravityFactor = reader.ReadSingle();
            target_obj.AirGrabMinimumAnimationDuration = reader.ReadSingle();
            target_obj.AirGrabRecovery = reader.ReadSingle();
            target_obj.AirThrowAttack = ((Paris.Game.Attacks.AttackID) BinaryContentManager.Singleton.Read(reader));
            target_obj.AmmoDepletedSound = ((Paris.Engine.Audio.SoundID) BinaryContentManager.Singleton.Read(reader));
            target_obj.AmmoRefillSound = ((Paris.Engine.Audio.SoundID) BinaryContentManager.Singleton.Read(reader));
            target_obj.AnimationSetPath = reader.ReadString();
            // Lists are stored as an Int32 count followed by that many elements. For example, a
            // count of 2 runs the loop twice and appends two CharacterAttackInfo items. A count of
            // 0, or any negative value, skips the loop entirely and leaves the list as it was.
            int _Attack = reader.ReadInt32();
            for(int _AttackIterator=0;_AttackIterator<_Attack;_AttackIterator++)
            {
                // Each element is read through the content manager, which must consume exactly
                // what the matching Save call wrote for that element. Otherwise every field after
                // the list is misaligned.
                Paris.Game.Data.CharacterAttackInfo _AttackItem = (Paris.Game.Data.CharacterAttackInfo) BinaryContentManager.Singleton.Read(reader);
                // Items are appended with Add and the list is not cleared first. Reading into an
                // instance whose Attack list already holds entries therefore keeps those entries
                // ahead of the loaded ones.
                target_obj.Attack.Add(_AttackItem);
            }
            target_obj.AttackFinisher = ((Paris.Game.Attacks.AttackID) BinaryContentManager.Singleton.Read(reader));
            target_obj.AttackRising = ((Paris.Game.Attacks.AttackID) BinaryContentManager.Singleton.Read(reader));
            target_obj.BlockEndAnim = ((Paris.Engine.Graphics.Animations.AnimationID) BinaryContentManager.Singleton.Read(reader));
            target_obj.BlockLoopAnim = ((Paris.Engine.Graphics.Animations.AnimationID) BinaryContentManager.Singleton.Read(reader));
            target_obj.BlockStartAnim = ((Paris.Engine.Graphics.Animations.AnimationID) BinaryContentManager.Singleton.Read(reader));
            target_obj.CanAirGrab = reader.ReadBoolean();
            target_obj.CanAirThrowWhileInAir = reader.ReadBoolean();
            target_obj.CanDoubleJump = reader.ReadBoolean();
            target_obj.CanGrab = reader.ReadBoolean();
            target_obj.CanSpamPowerAttack = reader.ReadBoolean();
            // This uses the same count-then-elements layout as Attack, here for
            // CustomHeroSwapSound entries. The count must be the Int32 that Write emits just
            // before the elements.
            int _CharacterCustomSwap = reader.ReadInt32();
            for(int _CharacterCustomSwapIterator=0;_CharacterCustomSwapIterator<_CharacterCustomSwap;_CharacterCustomSwapIterator++)
            {
                Paris.Game.Data.CustomHeroSwapSound _CharacterCustomSwapItem = (Paris.Game.Data.CustomHeroSwapSound) BinaryContentManager.Singleton.Read(reader);
                target_obj.CharacterCustomSwap.Add(_CharacterCustomSwapItem);
            }
            target_obj.ChargeAttackSoundLoop = ((Paris.Engine.Audio.SoundID) BinaryContentManager.Singleton.Read(reader));
            target_obj.ChargedAttackSound = ((Paris.Engine.Audio.SoundID) BinaryContentManager.Singleton.Read(reader));
            target_obj.ComboFinisherSound = ((Paris.Engine.Audio.SoundID) BinaryContentManager.Singleton.Read(reader));
            target_obj.ComboStringReachedSound = ((Paris.Engine.Audio.SoundID) BinaryContentManager.Singleton.Read(reader));
            // A Vector3 has no single stream representation here, so its three components are read
            // as separate floats, X then Y then Z. For example, (1.5, 2, 0) occupies 12 bytes,
            // matching the three writes in Write.
            float _DefaultStatusEffectLinkOffset_X = reader.ReadSingle();
            float _DefaultStatusEffectLinkOffset_Y = reader.ReadSingle();
            float _DefaultStatusEffectLinkOffset_Z = reader.ReadSingle();
            // The components are collected into locals first and then combined into one Vector3
            // assignment, so the property is set once with all three values in place.
            target_obj.DefaultStatusEffectLinkOffset = new Vector3( _DefaultStatusEffectLinkOffset_X,_DefaultStatusEffectLinkOffset_Y,_DefaultStatusEffectLinkOffset_Z );
            // DefenseType is stored as a raw Int32 and cast back, not routed through the content
            // manager. Any integer value casts without error, including one that matches no named
            // enum member.
            target_obj.Defense = ((Paris.Game.Actor.Player.DefenseType) reader.ReadInt32());
            target_obj.Disabled = reader.ReadBoolean();
            // The DLC requirement uses the content-manager path like the other identifier fields.
            // Its position between Disabled and DodgeAnim must match the write order exactly.
            target_obj.DLCRequirement = ((Paris.Game.DLC.DLCId) BinaryContentManager.Singleton.Read(reader));
            target_obj.DodgeAnim = ((Paris.Engine.Graphics.Animations.AnimationID) BinaryContentManager.Singleton.Read(reader));
            target_obj.DodgeTackleAttack = ((Paris.Game.Attacks.AttackID) BinaryContentManager.Singleton.Read(reader));
            target_obj.DoubleJumpImpulse = reader.ReadSingle();
            target_obj.EnemyDefeatedSound = ((Paris.Engine.Audio.SoundID) BinaryContentManager.Singleton.Read(reader));
            target_obj.EnergyBarDepletedSound = ((Paris.Engine.Audio.SoundID) BinaryContentManager.Singleton.Read(reader));
            target_obj.EnergyBarFullSoundL1 = ((Paris.Engine.Audio.SoundID) BinaryContentManager.Singleton.Read(reader));
            target_obj.EnergyBarFullSoundL2 = ((Paris.Engine.Audio.SoundID) BinaryContentManager.Singleton.Read(reader));
            target_obj.EnergyBarFullSoundL3 = ((Paris.Engine.Audio.SoundID) BinaryContentManager.Singleton.Read(reader));
            target_obj.EnergyRecoverSound = ((Paris.Engine.Audio.SoundID) BinaryContentManager.Singleton.Read(reader));
            target_obj.FallInHoleSound = ((Paris.Engine.Audio.SoundID) BinaryContentManager.Singleton.Read(reader));
            target_obj.Flying = reader.ReadBoolean();
            target_obj.FullAmmoCooldown = reader.ReadSingle();

            // Localised names are stored as their ID string and rebuilt into a new LocID on read.
            // This pairs with writer.Write(FullName.ID) in Write, so only the ID survives a round
            // trip.
            target_obj.FullName = new Paris.Engine.Localisation.LocID(reader.ReadString());
            target_obj.GrabAbortAnim = ((Paris.Engine.Graphics.Animations.AnimationID) BinaryContentManager.Singleton.Read(reader));
            target_obj.GrabAnim = ((Paris.Engine.Graphics.Animations.AnimationID) BinaryContentManager.Singleton.Read(reader));
            target_obj.GrabAnticAnim = ((Paris.Engine.Graphics.Animations.AnimationID) BinaryContentManager.Singleton.Read(reader));
            // Read as a 4-byte Int32, matching the int overload chosen for GrabEneryCost in Write.
            // Use the property name exactly as it is spelled.
            target_obj.GrabEneryCost = reader.ReadInt32();
            target_obj.GrabRecovery = reader.ReadSingle();
            target_obj.HasAirAttackGroundImpact = reader.ReadBoolean();
            target_obj.HasAirThrowGroundImpact = reader.ReadBoolean();
            target_obj.HealSound = ((Paris.Engine.Audio.SoundID) BinaryContentManager.Singleton.Read(reader));
            target_obj.HeavyAttackStartChargingHoldDuration = reader.ReadSingle();
            target_obj.HeavySwingAttack = ((Paris.Game.Attacks.AttackID) BinaryContentManager.Singleton.Read(reader));
            target_obj.HeavySwingAttackFullyCharged = ((Paris.Game.Attacks.AttackID) BinaryContentManager.Singleton.Read(reader));
            target_obj.HeavySwingAutoAttackWhenCharged = reader.ReadBoolean();
            target_obj.HeavySwingFullyChargedAutoAttackReleaseDelay = reader.ReadSingle();
            target_obj.HeavySwingFullyChargedHoldDuration = reader.ReadSingle();
            target_obj.HeroSwapEnterSound = ((Paris.Engine.Audio.SoundID) BinaryContentManager.Singleton.Read(reader));
            target_obj.HeroSwapExitSound = ((Paris.Engine.Audio.SoundID) BinaryContentManager.Singleton.Read(reader));
            target_obj.HeroSwapPartnerKOSound = ((Paris.Engine.Audio.SoundID) BinaryContentManager.Singleton.Read(reader));
            target_obj.IdleAnimation = ((Paris.Engine.Graphics.Animations.AnimationID) BinaryContentManager.Singleton.Read(reader));
            // Swap-action settings are nested objects handed to the content manager, so their
            // internal layout is defined by whatever reader-writer the manager uses for
            // SwapActionSettings, not here.
            target_obj.InAirSwapAction = ((Paris.Game.Data.SwapActionSettings) BinaryContentManager.Singleton.Read(reader));
            target_obj.InfiniteEnergyEndSound = ((Paris.Engine.Audio.SoundID) BinaryContentManager.Singleton.Read(reader));
            target_obj.InfiniteEnergyLoopSound = ((Paris.Engine.Audio.SoundID) BinaryContentManager.Singleton.Read(reader));
            target_obj.InfiniteEnergyStartSound = ((Paris.Engine.Audio.SoundID) BinaryContentManager.Singleton.Read(reader));
            // InternalName follows the same null-to-empty rule as the other strings, so after a
            // round trip it is never null.
            target_obj.InternalName = reader.ReadString();
            target_obj.KnockdownSound = ((Paris.Engine.Audio.SoundID) BinaryContentManager.Singleton.Read(reader));
            target_obj.KOInactiveSound = ((Paris.Engine.Audio.SoundID) BinaryContentManager.Singleton.Read(reader));
            target_obj.KOSound = ((Paris.Engine.Audio.SoundID) BinaryContentManager.Singleton.Read(reader));
            target_obj.LandAnimation = ((Paris.Engine.Graphics.Animations.AnimationID) BinaryContentManager.Singleton.Read(reader));
            target_obj.LevelIntroSound = ((Paris.Engine.Audio.SoundID) BinaryContentManager.Singleton.Read(reader));
            // ListPriority is a single byte. The writer side's Write overload is chosen by the
            // property's static type, so if that type ever widens, both this ReadByte and the
            // stream width change.
            target_obj.ListPriority = reader.ReadByte();
            target_obj.MaxAmmo = reader.ReadInt32();
            // MoveList follows the count-then-elements layout, with each element cast to
            // MoveListInfo.
            int _MoveList = reader.ReadInt32();
            for(int _MoveListIterator=0;_MoveListIterator<_MoveList;_MoveListIterator++)
            {
                Paris.Game.Menu.MoveListInfo _MoveListItem = (Paris.Game.Menu.MoveListInfo) BinaryContentManager.Singleton.Read(reader);
                target_obj.MoveList.Add(_MoveListItem);
            }
            target_obj.OnGroundSwapAction = ((Paris.Game.Data.SwapActionSettings) BinaryContentManager.Singleton.Read(reader));
            target_obj.ParryAnim = ((Paris.Engine.Graphics.Animations.AnimationID) BinaryContentManager.Singleton.Read(reader));
            // ParryAttack reuses the CharacterAttackInfo element type of Attack but is a separate
            // list with its own count in the stream.
            int _ParryAttack = reader.ReadInt32();
            for(int _ParryAttackIterator=0;_ParryAttackIterator<_ParryAttack;_ParryAttackIterator++)
            {
                Paris.Game.Data.CharacterAttackInfo _ParryAttackItem = (Paris.Game.Data.CharacterAttackInfo) BinaryContentManager.Singleton.Read(reader);
                target_obj.ParryAttack.Add(_ParryAttackItem);
            }
            target_obj.ParryDamageType = ((Paris.Game.Attacks.DamageTypeID) BinaryContentManager.Singleton.Read(reader));
            target_obj.ParrySound = ((Paris.Engine.Audio.SoundID) BinaryContentManager.Singleton.Read(reader));
            // Vector2 is stored as two floats, X then Y, which is 8 bytes in total.
            float _PlayerIDOffset_X = reader.ReadSingle();
            float _PlayerIDOffset_Y = reader.ReadSingle();
            target_obj.PlayerIDOffset = new Vector2( _PlayerIDOffset_X,_PlayerIDOffset_Y );
            // PowerAttack is the last of the five list fields and uses the same count-prefixed
            // layout as the others.
            int _PowerAttack = reader.ReadInt32();
            for(int _PowerAttackIterator=0;_PowerAttackIterator<_PowerAttack;_PowerAttackIterator++)
            {
                Paris.Game.Data.CharacterAttackInfo _PowerAttackItem = (Paris.Game.Data.CharacterAttackInfo) BinaryContentManager.Singleton.Read(reader);
                target_obj.PowerAttack.Add(_PowerAttackItem);
            }
            target_obj.PowerAttackSound = ((Paris.Engine.Audio.SoundID) BinaryContentManager.Singleton.Read(reader));
            target_obj.PowerThrowAttack = ((Paris.Game.Attacks.AttackID) BinaryContentManager.Singleton.Read(reader));
            // The palette identifier goes through the content manager like the other ID types,
            // cast to CharacterPaletteID.
            target_obj.RankRewardPalette = ((Paris.Game.Data.CharacterPaletteID) BinaryContentManager.Singleton.Read(reader));
            target_obj.ReviveInactiveSound = ((Paris.Engine.Audio.SoundID) BinaryContentManager.Singleton.Read(reader));
            target_obj.ReviveSound = ((Paris.Engine.Audio.SoundID) BinaryContentManager.Singleton.Read(reader));
            target_obj.RunAcceleration = reader.ReadSingle();
            target_obj.RunAnimation = ((Paris.Engine.Graphics.Animations.AnimationID) BinaryContentManager.Singleton.Read(reader));
            target_obj.RunSpeed = reader.ReadSingle();
            target_obj.RunStartAnimation = ((Paris.Engine.Graphics.Animations.AnimationID) BinaryContentManager.Singleton.Read(reader));
            target_obj.SelectCharacterSound = ((Paris.Engine.Audio.SoundID) BinaryContentManager.Singleton.Read(reader));

            // ShortName follows the same ID-string-to-LocID reconstruction as FullName.
            target_obj.ShortName = new Paris.Engine.Localisation.LocID(reader.ReadString());
            target_obj.SingleAmmoCooldown = reader.ReadSingle();
            target_obj.SpawnSound = ((Paris.Engine.Audio.SoundID) BinaryContentManager.Singleton.Read(reader));
            target_obj.SpecialAttack = ((Paris.Game.Attacks.AttackID) BinaryContentManager.Singleton.Read(reader));
            target_obj.SpecialAttackMoveAcceleration = reader.ReadSingle();
            target_obj.SpecialAttackMoveSpeed = reader.ReadSingle();
            target_obj.SpecialAttackMoveSpeedOnlyOnInput = reader.ReadBoolean();
            target_obj.SpecialAttackSound = ((Paris.Engine.Audio.SoundID) BinaryContentManager.Singleton.Read(reader));
            target_obj.SprintPassiveAttack = ((Paris.Game.Attacks.AttackID) BinaryContentManager.Singleton.Read(reader));
            target_obj.SprintStopAnimation = ((Paris.Engine.Graphics.Animations.AnimationID) BinaryContentManager.Singleton.Read(reader));
            target_obj.StaggerDuration = reader.ReadSingle();
            // Stats is stored as a raw Int32 and cast to CharacterInfo.CharacterStat, the second
            // enum handled this way. It is also named in GetDependencies.
            target_obj.Stats = ((Paris.Game.Data.CharacterInfo.CharacterStat) reader.ReadInt32());
            target_obj.SwingingKickAttack = ((Paris.Game.Attacks.AttackID) BinaryContentManager.Singleton.Read(reader));
            target_obj.TackleAttack = ((Paris.Game.Attacks.AttackID) BinaryContentManager.Singleton.Read(reader));
            // These seven team-help action settings are read consecutively and must stay in the
            // same order as the seven matching Save calls in Write.
            target_obj.TeamHelpAttackAction = ((Paris.Game.Data.SwapActionSettings) BinaryContentManager.Singleton.Read(reader));
            target_obj.TeamHelpAttackInAirAction = ((Paris.Game.Data.SwapActionSettings) BinaryContentManager.Singleton.Read(reader));
            target_obj.TeamHelpDefenseAction = ((Paris.Game.Data.SwapActionSettings) BinaryContentManager.Singleton.Read(reader));
            target_obj.TeamHelpLauncherAction = ((Paris.Game.Data.SwapActionSettings) BinaryContentManager.Singleton.Read(reader));
            target_obj.TeamHelpPowerAttackAction = ((Paris.Game.Data.SwapActionSettings) BinaryContentManager.Singleton.Read(reader));
            target_obj.TeamHelpSpecialAttackAction = ((Paris.Game.Data.SwapActionSettings) BinaryContentManager.Singleton.Read(reader));
            target_obj.TeamHelpTeamSpecialAction = ((Paris.Game.Data.SwapActionSettings) BinaryContentManager.Singleton.Read(reader));
            target_obj.TeamLauncherAttack = ((Paris.Game.Attacks.AttackID) BinaryContentManager.Singleton.Read(reader));
            target_obj.TeamSpecialActivationVOSound = ((Paris.Engine.Audio.SoundID) BinaryContentManager.Singleton.Read(reader));
            target_obj.ThrowAttack = ((Paris.Game.Attacks.AttackID) BinaryContentManager.Singleton.Read(reader));
            // UnlockCondition is read as a plain string, and a null value written earlier comes
            // back as "".
            target_obj.UnlockCondition = reader.ReadString();
            target_obj.VictorySound = ((Paris.Engine.Audio.SoundID) BinaryContentManager.Singleton.Read(reader));
            target_obj.WalkAcceleration = reader.ReadSingle();
            target_obj.WalkAnimation = ((Paris.Engine.Graphics.Animations.AnimationID) BinaryContentManager.Singleton.Read(reader));
            target_obj.WalkEndAnimation = ((Paris.Engine.Graphics.Animations.AnimationID) BinaryContentManager.Singleton.Read(reader));
            target_obj.WalkSpeed = reader.ReadSingle();
            target_obj.WalkStartAnimation = ((Paris.Engine.Graphics.Animations.AnimationID) BinaryContentManager.Singleton.Read(reader));
            target_obj.WebPullGeneralHitTargetSound = ((Paris.Engine.Audio.SoundID) BinaryContentManager.Singleton.Read(reader));
            target_obj.WebPullGrabEndSound = ((Paris.Engine.Audio.SoundID) BinaryContentManager.Singleton.Read(reader));
            target_obj.WebPullGrabLoopSound = ((Paris.Engine.Audio.SoundID) BinaryContentManager.Singleton.Read(reader));
            target_obj.WebPullGrabStartSound = ((Paris.Engine.Audio.SoundID) BinaryContentManager.Singleton.Read(reader));
            target_obj.WebPullMissedSound = ((Paris.Engine.Audio.SoundID) BinaryContentManager.Singleton.Read(reader));
            target_obj.WebPullShootSound = ((Paris.Engine.Audio.SoundID) BinaryContentManager.Singleton.Read(reader));
            target_obj.WebPullTargetDeflectedSound = ((Paris.Engine.Audio.SoundID) BinaryContentManager.Singleton.Read(reader));
            target_obj.WebPullTargetGrazedSound = ((Paris.Engine.Audio.SoundID) BinaryContentManager.Singleton.Read(reader));
            target_obj.WebPullTugAnim = ((Paris.Engine.Graphics.Animations.AnimationID) BinaryContentManager.Singleton.Read(reader));
            target_obj.WebSwingAnim = ((Paris.Engine.Graphics.Animations.AnimationID) BinaryContentManager.Singleton.Read(reader));
            target_obj.WebSwingEndSound = ((Paris.Engine.Audio.SoundID) BinaryContentManager.Singleton.Read(reader));
            // WebSwinging is the last plain boolean in the layout, sitting between two sound
            // identifiers.
            target_obj.WebSwinging = reader.ReadBoolean();
            target_obj.WebSwingKickEndSound = ((Paris.Engine.Audio.SoundID) BinaryContentManager.Singleton.Read(reader));
            target_obj.WebSwingKickStartSound = ((Paris.Engine.Audio.SoundID) BinaryContentManager.Singleton.Read(reader));
            target_obj.WebSwingKickSwingLoopSound = ((Paris.Engine.Audio.SoundID) BinaryContentManager.Singleton.Read(reader));
            target_obj.WebSwingStartSound = ((Paris.Engine.Audio.SoundID) BinaryContentManager.Singleton.Read(reader));
            // This is the final value of the CharacterInfo layout. After it the reader is
            // positioned at whatever follows this object in the stream.
            target_obj.WebSwingSwingLoopSound = ((Paris.Engine.Audio.SoundID) BinaryContentManager.Singleton.Read(reader));
        }
        /// <summary>
        /// Serializes a CharacterInfo in exactly the order Read consumes. The writeType flag is
        /// only forwarded to the base class and is not used for the fields written here.
        /// </summary>
        public override void Write(System.IO.BinaryWriter writer,object obj,bool writeType)
        {
            // The base portion is written first so it precedes the CharacterInfo fields, matching
            // base.Read being called first in Read.
            base.Write(writer,obj,writeType);
            // The object must be a CharacterInfo. A null obj fails with NullReferenceException at
            // the first property access below.
            Paris.Game.Data.CharacterInfo source_obj = (Paris.Game.Data.CharacterInfo)obj;

            writer.Write(source_obj.ActivateTeamOnParry);
            // BinaryWriter.Write(string) throws on null, so null strings are replaced with "". An
            // empty string is written as a single zero length byte.
            writer.Write(source_obj.ActorTemplate == null?"":source_obj.ActorTemplate);
            // Identifier and nested values are delegated to the content manager's Save, whose
            // output the corresponding Singleton.Read call in Read must consume.
            BinaryContentManager.Singleton.Save(writer,source_obj.AirAttack);
            BinaryContentManager.Singleton.Save(writer,source_obj.AirAttackBounceAnimation);
            writer.Write(source_obj.AirAttackCanBounceOnHit);
            writer.Write(source_obj.AirAttackGroundImpactFXPath == null?"":source_obj.AirAttackGroundImpactFXPath);
            BinaryContentManager.Singleton.Save(writer,source_obj.AirGrabAbortAnim);
            BinaryContentManager.Singleton.Save(writer,source_obj.AirGrabAnim);
            BinaryContentManager.Singleton.Save(writer,source_obj.AirGrabAnticAnim);
            writer.Write(source_obj.AirGrabGravityFactor);
            writer.Write(source_obj.AirGrabMinimumAnimationDuration);
            writer.Write(source_obj.AirGrabRecovery);
            BinaryContentManager.Singleton.Save(writer,source_obj.AirThrowAttack);
            BinaryContentManager.Singleton.Save(writer,source_obj.AmmoDepletedSound);
            BinaryContentManager.Singleton.Save(writer,source_obj.AmmoRefillSound);
            writer.Write(source_obj.AnimationSetPath == null?"":source_obj.AnimationSetPath);
            // The element count goes first as an Int32 so the reader knows how many elements to
            // loop over. An empty list writes just four zero bytes.
            writer.Write(source_obj.Attack.Count);
            // Elements are saved in index order, and Read appends them in that same order, so list
            // order is preserved across a round trip.
            for(int _AttackIterator=0;_AttackIterator<source_obj.Attack.Count;_AttackIterator++)
            {
                BinaryContentManager.Singleton.Save(writer,source_obj.Attack[_AttackIterator]);
            }
            BinaryContentManager.Singleton.Save(writer,source_obj.AttackFinisher);
            BinaryContentManager.Singleton.Save(writer,source_obj.AttackRising);
            BinaryContentManager.Singleton.Save(writer,source_obj.BlockEndAnim);
            BinaryContentManager.Singleton.Save(writer,source_obj.BlockLoopAnim);
            BinaryContentManager.Singleton.Save(writer,source_obj.BlockStartAnim);
            writer.Write(source_obj.CanAirGrab);
            writer.Write(source_obj.CanAirThrowWhileInAir);
            writer.Write(source_obj.CanDoubleJump);
            writer.Write(source_obj.CanGrab);
            writer.Write(source_obj.CanSpamPowerAttack);
            writer.Write(source_obj.CharacterCustomSwap.Count);
            for(int _CharacterCustomSwapIterator=0;_CharacterCustomSwapIterator<source_obj.CharacterCustomSwap.Count;_CharacterCustomSwapIterator++)
            {
                BinaryContentManager.Singleton.Save(writer,source_obj.CharacterCustomSwap[_CharacterCustomSwapIterator]);
            }
            BinaryContentManager.Singleton.Save(writer,source_obj.ChargeAttackSoundLoop);
            BinaryContentManager.Singleton.Save(writer,source_obj.ChargedAttackSound);
            BinaryContentManager.Singleton.Save(writer,source_obj.ComboFinisherSound);
            BinaryContentManager.Singleton.Save(writer,source_obj.ComboStringReachedSound);
            // The Vector3 components are written individually, X, Y then Z, matching the three
            // ReadSingle calls that rebuild it.
            writer.Write(source_obj.DefaultStatusEffectLinkOffset.X);
            writer.Write(source_obj.DefaultStatusEffectLinkOffset.Y);
            writer.Write(source_obj.DefaultStatusEffectLinkOffset.Z);
            // The enum is cast to int so the Int32 overload is used. This must stay consistent
            // with ReadInt32 on the read side.
            writer.Write((int)source_obj.Defense);
            writer.Write(source_obj.Disabled);
            BinaryContentManager.Singleton.Save(writer,source_obj.DLCRequirement);
            BinaryContentManager.Singleton.Save(writer,source_obj.DodgeAnim);
            BinaryContentManager.Singleton.Save(writer,source_obj.DodgeTackleAttack);
            writer.Write(source_obj.DoubleJumpImpulse);
            BinaryContentManager.Singleton.Save(writer,source_obj.EnemyDefeatedSound);
            BinaryContentManager.Singleton.Save(writer,source_obj.EnergyBarDepletedSound);
            BinaryContentManager.Singleton.Save(writer,source_obj.EnergyBarFullSoundL1);
            BinaryContentManager.Singleton.Save(writer,source_obj.EnergyBarFullSoundL2);
            BinaryContentManager.Singleton.Save(writer,source_obj.EnergyBarFullSoundL3);
            BinaryContentManager.Singleton.Save(writer,source_obj.EnergyRecoverSound);
            BinaryContentManager.Singleton.Save(writer,source_obj.FallInHoleSound);
            writer.Write(source_obj.Flying);
            writer.Write(source_obj.FullAmmoCooldown);
            // Only the LocID's ID string is written. Read reconstructs the LocID from that string.
            writer.Write(source_obj.FullName.ID);
            BinaryContentManager.Singleton.Save(writer,source_obj.GrabAbortAnim);
            BinaryContentManager.Singleton.Save(writer,source_obj.GrabAnim);
            BinaryContentManager.Singleton.Save(writer,source_obj.GrabAnticAnim);
            writer.Write(source_obj.GrabEneryCost);
            writer.Write(source_obj.GrabRecovery);
            writer.Write(source_obj.HasAirAttackGroundImpact);
            writer.Write(source_obj.HasAirThrowGroundImpact);
            BinaryContentManager.Singleton.Save(writer,source_obj.HealSound);
            writer.Write(source_obj.HeavyAttackStartChargingHoldDuration);
            BinaryContentManager.Singleton.Save(writer,source_obj.HeavySwingAttack);
            BinaryContentManager.Singleton.Save(writer,source_obj.HeavySwingAttackFullyCharged);
            writer.Write(source_obj.HeavySwingAutoAttackWhenCharged);
            writer.Write(source_obj.HeavySwingFullyChargedAutoAttackReleaseDelay);
            writer.Write(source_obj.HeavySwingFullyChargedHoldDuration);
            BinaryContentManager.Singleton.Save(writer,source_obj.HeroSwapEnterSound);
            BinaryContentManager.Singleton.Save(writer,source_obj.HeroSwapExitSound);
            BinaryContentManager.Singleton.Save(writer,source_obj.HeroSwapPartnerKOSound);
            BinaryContentManager.Singleton.Save(writer,source_obj.IdleAnimation);
            BinaryContentManager.Singleton.Save(writer,source_obj.InAirSwapAction);
            BinaryContentManager.Singleton.Save(writer,source_obj.InfiniteEnergyEndSound);
            BinaryContentManager.Singleton.Save(writer,source_obj.InfiniteEnergyLoopSound);
            BinaryContentManager.Singleton.Save(writer,source_obj.InfiniteEnergyStartSound);
            writer.Write(source_obj.InternalName == null?"":source_obj.InternalName);
            BinaryContentManager.Singleton.Save(writer,source_obj.KnockdownSound);
            BinaryContentManager.Singleton.Save(writer,source_obj.KOInactiveSound);
            BinaryContentManager.Singleton.Save(writer,source_obj.KOSound);
            BinaryContentManager.Singleton.Save(writer,source_obj.LandAnimation);
            BinaryContentManager.Singleton.Save(writer,source_obj.LevelIntroSound);
            // The overload is picked from ListPriority's declared type, and it must match the
            // ReadByte call in Read.
            writer.Write(source_obj.ListPriority);
            writer.Write(source_obj.MaxAmmo);
            // MoveList uses the same count-then-elements pattern as the other lists.
            writer.Write(source_obj.MoveList.Count);
            for(int _MoveListIterator=0;_MoveListIterator<source_obj.MoveList.Count;_MoveListIterator++)
            {
                BinaryContentManager.Singleton.Save(writer,source_obj.MoveList[_MoveListIterator]);
            }
            BinaryContentManager.Singleton.Save(writer,source_obj.OnGroundSwapAction);
            BinaryContentManager.Singleton.Save(writer,source_obj.ParryAnim);
            writer.Write(source_obj.ParryAttack.Count);
            for(int _ParryAttackIterator=0;_ParryAttackIterator<source_obj.ParryAttack.Count;_ParryAttackIterator++)
            {
                BinaryContentManager.Singleton.Save(writer,source_obj.ParryAttack[_ParryAttackIterator]);
            }
            BinaryContentManager.Singleton.Save(writer,source_obj.ParryDamageType);
            BinaryContentManager.Singleton.Save(writer,source_obj.ParrySound);
            // PlayerIDOffset is written as two floats, X then Y, for the Vector2 that Read
            // rebuilds.
            writer.Write(source_obj.PlayerIDOffset.X);
            writer.Write(source_obj.PlayerIDOffset.Y);
            writer.Write(source_obj.PowerAttack.Count);
            for(int _PowerAttackIterator=0;_PowerAttackIterator<source_obj.PowerAttack.Count;_PowerAttackIterator++)
            {
                BinaryContentManager.Singleton.Save(writer,source_obj.PowerAttack[_PowerAttackIterator]);
            }
            BinaryContentManager.Singleton.Save(writer,source_obj.PowerAttackSound);
            BinaryContentManager.Singleton.Save(writer,source_obj.PowerThrowAttack);
            BinaryContentManager.Singleton.Save(writer,source_obj.RankRewardPalette);
            BinaryContentManager.Singleton.Save(writer,source_obj.ReviveInactiveSound);
            BinaryContentManager.Singleton.Save(writer,source_obj.ReviveSound);
            writer.Write(source_obj.RunAcceleration);
            BinaryContentManager.Singleton.Save(writer,source_obj.RunAnimation);
            writer.Write(source_obj.RunSpeed);
            BinaryContentManager.Singleton.Save(writer,source_obj.RunStartAnimation);
            BinaryContentManager.Singleton.Save(writer,source_obj.SelectCharacterSound);
            // ShortName is written as its ID string, like FullName.
            writer.Write(source_obj.ShortName.ID);
            writer.Write(source_obj.SingleAmmoCooldown);
            BinaryContentManager.Singleton.Save(writer,source_obj.SpawnSound);
            BinaryContentManager.Singleton.Save(writer,source_obj.SpecialAttack);
            writer.Write(source_obj.SpecialAttackMoveAcceleration);
            writer.Write(source_obj.SpecialAttackMoveSpeed);
            writer.Write(source_obj.SpecialAttackMoveSpeedOnlyOnInput);
            BinaryContentManager.Singleton.Save(writer,source_obj.SpecialAttackSound);
            BinaryContentManager.Singleton.Save(writer,source_obj.SprintPassiveAttack);
            BinaryContentManager.Singleton.Save(writer,source_obj.SprintStopAnimation);
            writer.Write(source_obj.StaggerDuration);
            // Stats is written as a raw Int32, paired with the ReadInt32 cast in Read.
            writer.Write((int)source_obj.Stats);
            BinaryContentManager.Singleton.Save(writer,source_obj.SwingingKickAttack);
            BinaryContentManager.Singleton.Save(writer,source_obj.TackleAttack);
            BinaryContentManager.Singleton.Save(writer,source_obj.TeamHelpAttackAction);
            BinaryContentManager.Singleton.Save(writer,source_obj.TeamHelpAttackInAirAction);
            BinaryContentManager.Singleton.Save(writer,source_obj.TeamHelpDefenseAction);
            BinaryContentManager.Singleton.Save(writer,source_obj.TeamHelpLauncherAction);
            BinaryContentManager.Singleton.Save(writer,source_obj.TeamHelpPowerAttackAction);
            BinaryContentManager.Singleton.Save(writer,source_obj.TeamHelpSpecialAttackAction);
            BinaryContentManager.Singleton.Save(writer,source_obj.TeamHelpTeamSpecialAction);
            BinaryContentManager.Singleton.Save(writer,source_obj.TeamLauncherAttack);
            BinaryContentManager.Singleton.Save(writer,source_obj.TeamSpecialActivationVOSound);
            BinaryContentManager.Singleton.Save(writer,source_obj.ThrowAttack);
            // UnlockCondition follows the same null-to-empty substitution as the other string
            // properties.
            writer.Write(source_obj.UnlockCondition == null?"":source_obj.UnlockCondition);
            BinaryContentManager.Singleton.Save(writer,source_obj.VictorySound);
            writer.Write(source_obj.WalkAcceleration);
            BinaryContentManager.Singleton.Save(writer,source_obj.WalkAnimation);
            BinaryContentManager.Singleton.Save(writer,source_obj.WalkEndAnimation);
            writer.Write(source_obj.WalkSpeed);
            BinaryContentManager.Singleton.Save(writer,source_obj.WalkStartAnimation);
            BinaryContentManager.Singleton.Save(writer,source_obj.WebPullGeneralHitTargetSound);
            BinaryContentManager.Singleton.Save(writer,source_obj.WebPullGrabEndSound);
            BinaryContentManager.Singleton.Save(writer,source_obj.WebPullGrabLoopSound);
            BinaryContentManager.Singleton.Save(writer,source_obj.WebPullGrabStartSound);
            BinaryContentManager.Singleton.Save(writer,source_obj.WebPullMissedSound);
            BinaryContentManager.Singleton.Save(writer,source_obj.WebPullShootSound);
            BinaryContentManager.Singleton.Save(writer,source_obj.WebPullTargetDeflectedSound);
            BinaryContentManager.Singleton.Save(writer,source_obj.WebPullTargetGrazedSound);
            BinaryContentManager.Singleton.Save(writer,source_obj.WebPullTugAnim);
            BinaryContentManager.Singleton.Save(writer,source_obj.WebSwingAnim);
            BinaryContentManager.Singleton.Save(writer,source_obj.WebSwingEndSound);
            // The WebSwinging flag is written as one byte between two sound saves, mirroring its
            // position in Read.
            writer.Write(source_obj.WebSwinging);
            BinaryContentManager.Singleton.Save(writer,source_obj.WebSwingKickEndSound);
            BinaryContentManager.Singleton.Save(writer,source_obj.WebSwingKickStartSound);
            BinaryContentManager.Singleton.Save(writer,source_obj.WebSwingKickSwingLoopSound);
            BinaryContentManager.Singleton.Save(writer,source_obj.WebSwingStartSound);
            // This is the last field written. Anything appended after this line needs a matching
            // read appended after the last line of Read.
            BinaryContentManager.Singleton.Save(writer,source_obj.WebSwingSwingLoopSound);
        }

        /// <summary>
        /// Builds the list of assembly-qualified type names this reader-writer relies on, starting
        /// from whatever the base class returns and adding to that same list.
        /// </summary>
        public override List<string> GetDependencies(object obj)
        {
            Paris.Game.Data.CharacterInfo target_obj = (Paris.Game.Data.CharacterInfo)obj;
            // The base list is extended in place and returned, so entries the base adds are kept
            // and come first.
            List<string> assembly_names = base.GetDependencies(obj);
            // This reader-writer's own type is added so the result names the code that understands
            // this layout.
            assembly_names.Add(typeof(CharacterInfoReadWriter).AssemblyQualifiedName);



            // DefenseType is added here. It is one of the two enums written as a raw Int32 instead
            // of through the content manager.
            assembly_names.Add(typeof(Paris.Game.Actor.Player.DefenseType).AssemblyQualifiedName);





            // CharacterStat is the other enum serialized as a raw Int32.
            assembly_names.Add(typeof(Paris.Game.Data.CharacterInfo.CharacterStat).AssemblyQualifiedName);

            // The returned list may contain duplicates if the base already added any of these
            // names, because nothing here checks before adding.
            return(assembly_names);
        }
    }
}
