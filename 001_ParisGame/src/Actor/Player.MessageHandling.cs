/*
 * Handles the hero's debug drawing, its reaction to game and network messages, and its sprite and
 * overlay rendering. ProcessMessage runs the base handler first, then switches on the message type
 * to hide players during cutscenes, play sounds, apply cheats, run team swaps and help, track room
 * exits and network projectiles, and toggle passive effects. Team specials go through several
 * messages in turn. PlayerSpecialActivated adds the sender's ID to _specialTeamUpWaitingIDs, and
 * the local host object broadcasts that pool. PlayerSpecialExecute makes the host broadcast
 * PlayerSpecialTeamUp, and each receiver then starts its special if its ID is listed.
 * RenderOverlay reads timers and HUD visibility that the message handlers change.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using NLog;
using Paris.Engine;
using Paris.Engine.Audio;
using Paris.Engine.Combat;
using Paris.Engine.Data;
using Paris.Engine.Effects;
using Paris.Engine.GameObject;
using Paris.Engine.Graphics;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Helper;
using Paris.Engine.Input;
using Paris.Engine.Menu;
using Paris.Engine.Menu.Control;
using Paris.Engine.Messaging;
using Paris.Engine.Messaging.MessageQueue;
using Paris.Engine.Networking;
using Paris.Engine.Physic;
using Paris.Engine.Player;
using Paris.Engine.Scene;
using Paris.Engine.Stages;
using Paris.Game.Controller;
using Paris.Game.Data;
using Paris.Game.System;
using System;
using System.Collections.Generic;
using Paris.Engine.Gameplay;
using Paris.Engine.Cutscenes;

namespace Paris.Game.Actor
{
   public partial class Player : Character, IPlayer, ITrigger3DActivator
   {
      #region Abstract Implementations

      /// <summary>
      /// Draws in layers: the ring's under part comes before the base debug output, attack info
      /// after it, and the ring's over part last so it sits on top of everything.
      /// </summary>
      public override void RenderDebug()
      {
         if (DebugSettings.Singleton.GameObject.DebugInfo.ShowCombatRing && Active)
         {
            // Combat ring
            CombatRing.RenderDebugUnder();
         }

         base.RenderDebug();

         if (DebugSettings.Singleton.GameObject.DebugInfo.ShowAttackInfo)
         {
            // Shows the attack name and its phase, or "(none)" when no attack is running.
            Renderer.Singleton.DrawText(Renderer.Singleton.DebugFontID, DebugTextPosition, "Attack:" + (CurrentAttack != null ? $"{CurrentAttack?.Name} ({CurrentAttackPhase})" : "(none)"), Color.White, Color.Black);
            // Advances the shared debug text cursor by one 8-unit line so later debug text starts
            // below this line.
            DebugTextPosition.Y += 8;
         }

         // The over-layer ring is drawn only while left shift is held and the player is active.
         if (InputManagerBase.Singleton.IsKeyPressed(Microsoft.Xna.Framework.Input.Keys.LeftShift, false) && Active)
         {
            // Combat ring
            CombatRing.RenderDebugOver();
         }

      }

      /// <summary>
      /// Adds player lines to the base multiplayer debug block. drawPosition is passed by ref, so
      /// every 8-unit step here also moves the caller's cursor. When PlayerInfo or NetInfo is
      /// missing, it prints a placeholder and stops before any line that reads them.
      /// </summary>
      protected override void RenderDebugMultiplayer(ref Vector2 drawPosition)
      {
         base.RenderDebugMultiplayer(ref drawPosition);

         if (PlayerInfo == null)
         {
            Renderer.Singleton.DrawText(Renderer.Singleton.DebugFontID, drawPosition, "No PlayerInfo", Color.Yellow, Color.Black);
            return;
         }

         // debug info player input
         Renderer.Singleton.DrawText(Renderer.Singleton.DebugFontID, drawPosition, "Input: " + ((BaseController)PlayerInfo.Controller).GetControllerType(), Color.Yellow, Color.Black);
         // One 8-unit step per line keeps the entries stacked.
         drawPosition.Y += 8;

         // debug info playerID
         Renderer.Singleton.DrawText(Renderer.Singleton.DebugFontID, drawPosition, "PlayerID: " + PlayerInfo.PlayerID, Color.Yellow, Color.Black);
         drawPosition.Y += 8;

         if (PlayerInfo.NetInfo == null)
         {
            Renderer.Singleton.DrawText(Renderer.Singleton.DebugFontID, drawPosition, "No NetInfo", Color.Yellow, Color.Black);
            return;
         }

         // network info
         Renderer.Singleton.DrawText(Renderer.Singleton.DebugFontID, drawPosition, $"NetInfo: DisplayName={PlayerInfo.NetInfo.DisplayName}"
            + $" IsLocal={PlayerInfo.NetInfo.IsLocal}"
            + $" LastPlayerUpdate={PlayerInfo.NetInfo.LastPlayerUpdate}", Color.Yellow, Color.Black);
      }

      /// <summary>
      /// The base handler runs before the switch. Nothing follows the switch, so a return inside a
      /// case ends handling just as break does.
      /// </summary>
      public override void ProcessMessage(ParisObject sender, int messageType, MessageExtraInfo param)
      {
         base.ProcessMessage(sender, messageType, param);
         switch (messageType)
         {
            // Both messages use the same handling. Only the authoritative copy checks for a
            // cutscene lock, but every copy decides whether to hide itself.
            case MessageType.CutsceneStarted:
            case MessageType.GameVictory:
               if (HasAuthority)
                  DetectCutsceneLock();

               // With no parameter, _cutsceneHidden keeps its previous value and visibility is not
               // touched.
               if (param == null)
                  break;

               // The parameter is expected to be an IntNetworkMessageExtraInfo whose positive
               // Value asks for dead players to be hidden.
               var valInfo = param as IntNetworkMessageExtraInfo;

               // Example: a visible dead player with Value 1 gets true and is hidden. A living
               // player, or Value 0, gets false and stays as it is. The flag records that this
               // code did the hiding, so UIHideHealthBar restores only those players.
               _cutsceneHidden = Visible && IsDead && valInfo.Value > 0;
               if (!_cutsceneHidden)
                  break;
               Visible = false;
               break;
            #region Level Events

            case MessageType.LevelIntro:
               // Plays the intro line set on the current hero's character info.
               AudioManagerBase.Singleton.PlaySound(CurrentCharacterInfo.LevelIntroSound);
               break;

            case MessageType.CharacterSound:
               // Plays the named effect only if some player's current hero has the given internal
               // name and HP above 0. The first match plays it and returns, so it is heard at most
               // once per call. With no match, or a negative SFX ID, nothing plays.
               var soundInfo = param as CharacterSoundMessageExtraInfo;
               foreach (var player in PlayerManager.Singleton.Players)
               {
                  // Match the player index to the sender
                  var castedPlayer = player as GamePlayerInfo;
                  if (castedPlayer != null)
                  {
                     // CharacterInfo is read with ?. so a hero without character info compares as
                     // null and doesn't match.
                     if (castedPlayer.CurrentHeroInfo.CharacterInfo?.InternalName == soundInfo.CharacterName
                         && castedPlayer.CurrentHeroInfo.HP > 0)
                     {
                        var nSoundID = AudioManagerBase.Singleton.GetSFXIDByName(soundInfo.SoundName);
                        if (nSoundID >= 0)
                           AudioManagerBase.Singleton.PlaySound(nSoundID);
                        return;
                     }
                  }
               }
               break;
            case MessageType.UIHideDamageCounter:
               // RenderOverlay shows the spawn ID only while this timer is above 0, so zeroing it
               // hides the label at once.
               _spawnIDShowTimer = 0;
               break;
            case MessageType.UIHideHealthBar:
               // Unhides the player only if the cutscene code hid it; players hidden for other
               // reasons stay hidden.
               _currentCutscene = null;
               if (!_cutsceneHidden)
                  break;
               Visible = true;
               _cutsceneHidden = false;
               break;
            #endregion

            case MessageType.CheatManagerActivated:
               // Cheats are applied only by players in the active scene. A parameter that is not a
               // CheatMessageExtraInfo is ignored.
               if (Scene != Scene2d.Active)
                  return;
               var pCheat = param as CheatMessageExtraInfo;
               if (pCheat != null)
               {
                  var cheatID = pCheat.ID;
                  switch (cheatID)
                  {
                     case AppSettings.CheatIDs.MinHPPlayer:
                        if (!HasAuthority)
                           break;
                        // Sets MinHP to 1 while the cheat is active and back to 0 when it is off.
                        MinHP = CheatManager.Singleton.IsActive(cheatID) ? 1 : 0;
                        break;
                     case AppSettings.CheatIDs.KillPlayer:
                        if (!HasAuthority || IsDead || !IsActivePlayerObject)
                           break;

                        // HP drops to 0 first. If the MinHP cheat is active, Kill is skipped and
                        // the player is left at 0 HP without dying.
                        HP = 0;
                        if (CheatManager.Singleton.IsActive(AppSettings.CheatIDs.MinHPPlayer))
                           break;

                        Kill();
                        break;
                     case AppSettings.CheatIDs.PlayerLoseHP:
                        if (!HasAuthority || IsDead)
                           break;
                        HurtDirect(1);
                        break;
                     case AppSettings.CheatIDs.KillPlayerAllLocal:
                        // Only the player whose PlayerInfo is the local host player takes part;
                        // other players ignore this cheat.
                        if (!HasAuthority || IsDead || PlayerManager.Singleton.LocalHostPlayer != PlayerInfo)
                           break;

                        HP = 0;
                        if (CheatManager.Singleton.IsActive(AppSettings.CheatIDs.MinHPPlayer))
                           break;

                        Kill();
                        break;
                     case AppSettings.CheatIDs.PlayerLoseHPAllLocal:
                        if (!HasAuthority || IsDead || PlayerManager.Singleton.LocalHostPlayer != PlayerInfo)
                           break;
                        HurtDirect(1);
                        break;
                     case AppSettings.CheatIDs.KillEnemies:
                     case AppSettings.CheatIDs.InstaGibEnemies:
                        // Every active, cheat-killable enemy that is still alive is handled. With
                        // MinHP 0 it is killed, or set to 1 HP if MenuPause is triggered at that
                        // moment. With a MinHP above 0 its HP drops to that floor instead. This
                        // branch is not gated on authority.
                        var enemies = Scene.GetGameObjectsOfType<Enemy>();
                        foreach (var e in enemies)
                        {
                           if (e == null || !e.Active || !e.CanBeCheatKilled || e.IsDead || e.HP <= 0)
                              continue;
                           if (e.MinHP == 0)
                           {
                              if (IsTriggered(Controller.MenuPause))
                                 e.HP = 1;
                              else
                                 e.Kill();
                           }
                           else
                              e.HP = e.MinHP;
                        }
                        break;
                     case AppSettings.CheatIDs.KillEnemiesNoES:
                        // Only enemies with reinforced armor are affected; each takes armor damage
                        // equal to its full ReinforcedArmorMaxHP.
                        var renforcedEnemies = Scene.GetGameObjectsOfType<Enemy>();
                        foreach (var e in renforcedEnemies)
                        {
                           if (e == null || !e.Active || !e.CanBeCheatKilled || e.IsDead || e.HP <= 0 || e.ReinforcedArmorMaxHP <= 0)
                              continue;
                           e.HurtReinforcedArmor(e.ReinforcedArmorMaxHP);
                        }
                        break;
                     case AppSettings.CheatIDs.KillEnemy:
                        if (!HasAuthority)
                           break;
                        // Kill the nearest enemy
                        float distance = float.MaxValue;
                        Enemy near = null;
                        foreach (var enemy in Scene.GetGameObjectsOfType<Enemy>())
                        {
                           if (!enemy.Active || !enemy.CanBeCheatKilled || enemy.IsDead || enemy.HP <= 0)
                              continue;
                           // Squared distance keeps the same order as real distance without a
                           // square root. Example: enemies at squared distances 400 and 90 pick
                           // the one at 90.
                           var distToEnemy = Vector3.DistanceSquared(Position, enemy.Position);
                           if (distToEnemy < distance)
                           {
                              distance = distToEnemy;
                              near = enemy;
                           }
                        }
                        // With no eligible enemy, the cheat does nothing.
                        if (near == null)
                           break;
                        if (near.MinHP == 0)
                           near.Kill();
                        else
                           near.HP = near.MinHP;
                        break;
                     case AppSettings.CheatIDs.KillEnemy10Armo:
                        var monarmoKillVal = 10;
                        var monarmoEnemies = Scene.GetGameObjectsOfType<Enemy>();
                        foreach (var e in monarmoEnemies)
                        {
                           // Enemies already at or below their MinHP are skipped.
                           if (!e.Active || !e.CanBeCheatKilled || e.IsDead || e.HP <= e.MinHP)
                              continue;
                           // Removes 10 HP without going below MinHP + 1 or above MaxHP. Example:
                           // HP 25 with MinHP 0 gives 15, and HP 8 with MinHP 0 clamps from -2 up
                           // to 1, so this cheat never kills.
                           e.HP = ParisMath.Clamp(e.HP - monarmoKillVal, e.MinHP + 1, e.MaxHP);
                        }
                        break;
                     case AppSettings.CheatIDs.MinHPEnemies:
                        // The cheat's stored value becomes the new MinHP of every living,
                        // cheat-killable enemy.
                        var minVal = CheatManager.Singleton.GetValue(cheatID);
                        var minHPEnemies = Scene.GetGameObjectsOfType<Enemy>();
                        foreach (var e in minHPEnemies)
                        {
                           if (e == null || !e.Active || !e.CanBeCheatKilled || e.IsDead || e.HP <= 0)
                              continue;
                           e.MinHP = minVal;
                        }
                        break;
                     case AppSettings.CheatIDs.AddZeroEnergy:
                        // Adds one bar of maximum energy, capped at the bar count times the bar
                        // size. Example: EnergyPerBar 100, 3 bars and MaxEnergy 250 give min(350,
                        // 300) = 300.
                        CurrentHeroInfo.MaxEnergy =
                           Math.Min(CurrentHeroInfo.MaxEnergy + GameSettings.Singleton.EnergyPerBar,
                              GameSettings.Singleton.MaxEnergyBarCount * GameSettings.Singleton.EnergyPerBar);
                        break;
                     case AppSettings.CheatIDs.RemoveZeroEnergy:
                        CurrentHeroInfo.MaxEnergy =
                           Math.Max(CurrentHeroInfo.MaxEnergy - GameSettings.Singleton.EnergyPerBar, 0);
                        break;
                     case AppSettings.CheatIDs.AddFullEnergy:
                        // Adds one bar of energy; no cap is applied here.
                        CurrentHeroInfo.Energy +=
                           GameSettings.Singleton.EnergyPerBar;
                        break;
                     case AppSettings.CheatIDs.RemoveAllEnergy:
                        CurrentHeroInfo.Energy = 0;
                        break;
                     case AppSettings.CheatIDs.AddComboPoint:
                        // Score and XP cheats act only on the player object whose PlayerIndex
                        // matches the current hero index, so each is applied once per player.
                        if (PlayerInfo.CurrentHeroIndex != PlayerIndex)
                           break;
                        IncrementScore(50, true);
                        break;
                     case AppSettings.CheatIDs.Add1000Points:
                        if (PlayerInfo.CurrentHeroIndex != PlayerIndex)
                           break;
                        IncrementScore(1000, true);
                        break;
                     case AppSettings.CheatIDs.SwapPalettePlayer:
                        // Palette cycling needs an indexed shader; without one, the cheat does
                        // nothing.
                        if (!Animator.AnimationData.HasIndexedShader)
                           break;
                        ++Animator.CurrentShaderPaletteIndex;
                        break;
                     case AppSettings.CheatIDs.LevelUpXP:
                        if (PlayerInfo.CurrentHeroIndex != PlayerIndex)
                           break;
                        var heroRank = PlayerInfo.GetHeroSaveInfo(PlayerInfo.CurrentHeroIndex);
                        var currentHeroLevel = heroRank.GetCurrentRank();
                        // TotalXP is set to the requirement for the rank read just before. The
                        // rank is then read again, and the hero's name and new rank are appended
                        // to the cheat's activation message.
                        heroRank.TotalXP = GameSettings.Singleton.GetRankXPRequirements(currentHeroLevel);
                        var newHeroLevel = heroRank.GetCurrentRank();
                        CheatManager.Singleton.AddActivationMessageSuffix($" {CurrentCharacterInfo.InternalName} {newHeroLevel}");
                        break;
                     case AppSettings.CheatIDs.ResetPlayerXP:
                        if (PlayerInfo.CurrentHeroIndex != PlayerIndex)
                           break;
                        // Zeroes the current hero's saved XP and adds the hero's name to the
                        // activation message.
                        PlayerInfo.GetHeroSaveInfo(PlayerInfo.CurrentHeroIndex).TotalXP = 0;
                        CheatManager.Singleton.AddActivationMessageSuffix($" {CurrentCharacterInfo.InternalName}");
                        break;
                  }
               }
               break;

            #region New Game Plus

            case MessageType.KOCountIncreased:
               // The host ignores this message; every other machine adds a combo point.
               if (((NetworkManagerBase) NetworkManagerBase.Singleton).IsHost)
                  break;
               ++ComboPoints;
               break;
#endregion
            #region Multiplayer Actions

            case MessageType.NetPacketLeaveGame:
               IsLeavingGame = false;
               break;
            case MessageType.PlayerLeave:
               // Casts directly, so the parameter must be a PlayerMessageExtraInfo. Players other
               // than the one leaving ignore the message.
               if (((PlayerMessageExtraInfo)param).PlayerInfo != PlayerInfo)
                  break;
               // Only the host flags the player as leaving; NetPacketLeaveGame clears the flag
               // again.
               if (Engine.Networking.NetworkManagerBase.Singleton.IsHost)
                  IsLeavingGame = true;
               // Unless the state machine already changed, or this is the host's authoritative
               // copy, an attack in progress is cut off by forcing idle.
               if (!_fsm.HasChanged && !(HasAuthority && Engine.Networking.NetworkManagerBase.Singleton.IsHost))
               {
                  if (CurrentAttackPhase != AttackPhase.Invalid)
                     ForceIdle();
               }
               break;
            case MessageType.PlayerSwap:
               // Only copies that are not remote-controlled act. The Value is the index of the
               // hero to switch to.
               if (Role == NetworkRole.RemoteControlled)
                  return;
               var swap = param as IntNetworkMessageExtraInfo;
               SwitchHero(swap.Value, true, TeamHelp.TeamSwap);
               break;
            case MessageType.PlayerDoubleJump:
               if (Role == NetworkRole.RemoteControlled)
                  break;
               // A double jump is allowed only while jumping or falling, and only for characters
               // that can double jump.
               if ((_fsm.IsInState(StateIDs.Jumping) || _fsm.IsInState(StateIDs.Falling))
                   && CurrentCharacterInfo.CanDoubleJump)
                  DoDoubleJump();
                  
               break;
            case MessageType.PlayerHelp:
               if (Role == NetworkRole.RemoteControlled)
                  return;
               if (!HasControl)
                  return;
               // The Value carries the TeamHelp kind.
               var type = (TeamHelp)(param as IntNetworkMessageExtraInfo).Value;

               // An existing swap target is kept; only when there is none is the enemy in front
               // used.
               if (TeamSwapTarget == null)
                  TeamSwapTarget = FindEnemyInFront();

               var swapActionSettings = SecondaryPlayer.GetSwapAction(type, TeamSwapTarget);
               // Actions that need a target are dropped when none was found. A TeamSpecial help
               // also starts a special, passing true.
               if (TeamSwapTarget == null && swapActionSettings.RequiresTarget)
                  return;
               DoTeamHelp(type);
               if (type == TeamHelp.TeamSpecial)
                  StartSpecial(true);
               break;
            #region Team Special Strike
            case MessageType.PlayerSpecialActivated:
               // Any player's activation adds its ID to this object's pool once, even when the
               // sender is another player.
               var playerID = sender as Player;
               if (playerID == null)
                  return;

               // Register this player as being in the team special pool
               var specialID = playerID.PlayerInfo.PlayerID;
               if (!_specialTeamUpWaitingIDs.Contains(specialID))
                  _specialTeamUpWaitingIDs.Add(specialID);

               // Determine whether this player belongs to our local host
               bool isLocalHostPlayer;
               // Decides whether this object belongs to the local host. Offline, it compares with
               // the local host player. Online, a network player compares its NetInfo unique ID
               // with the host's, and any other player counts as not local.
               if (!Engine.Networking.NetworkManagerBase.Singleton.IsConnected)
                  isLocalHostPlayer = PlayerInfo == PlayerManager.Singleton.GetLocalHost();
               else if (PlayerInfo.IsNetworkPlayer)
                  isLocalHostPlayer = PlayerInfo.NetInfo?.GetUniqueID() == Engine.Networking.NetworkManagerBase.Singleton.Host.GetUniqueID();
               else
                  isLocalHostPlayer = false;

               // Only the player that sent the activation marks its special as held.
               if (playerID == this) // player starts team up
                  _specialIsHeld = true;

               // Only the local host object broadcasts the pool, so every machine ends up with the
               // host's list.
               if (isLocalHostPlayer == false)
                  break;

               // If we are the host, this has authority in who has the final say
               SendMessageAll(MessageType.PlayerSpecialRefreshPool,
                  new PlayerIDListExtraInfo(_specialTeamUpWaitingIDs),
                  true, true
               );

               break;
            case MessageType.PlayerSpecialRefreshPool:
               var refreshPlayerList = param as PlayerIDListExtraInfo;
               // Clearing before AddRange makes the local pool an exact copy of the host's, with
               // no stale IDs.
               _specialTeamUpWaitingIDs.Clear();
               _specialTeamUpWaitingIDs.AddRange(refreshPlayerList.Values);
               break;

            case MessageType.PlayerSpecialDeactivated:
               // Any sender clears this object's special buffer, marks the special as released and
               // not ready for team-up, and drops the sender's ID from the pool. Only the sender
               // also clears its held flag.
               var playerDeactID = sender as Player;
               if (playerDeactID == null)
                  return;
               // Clear back buffer for hold requirement
               ClearBackBuffer(ActionBackBuffers.SpecialAttack);
               _specialWasAlreadyReleased = true;
               _isSpecialReadyForTeamUp = false;
               _specialTeamUpWaitingIDs.Remove(playerDeactID.PlayerInfo.PlayerID);
               if (playerDeactID == this)
               {
                  _specialIsHeld = false;
               }
               break;
            case MessageType.PlayerSpecialExecute:
               // If we are not the host, the host is the only player that has the authority in who will trigger the team special
               // So we are expecting the host to send a message listing the exact list of player IDs
               if (sender is Player == false)
                  return;

               // Only the local host object, and only while active, can trigger the team-up. A
               // connected player that is not a network player must also match the host's unique
               // ID. The message carries the pool and one random int, so every receiver works from
               // the same values.
               if (!(Engine.Networking.NetworkManagerBase.Singleton.IsConnected && !PlayerInfo.IsNetworkPlayer
                        ? PlayerInfo.NetInfo.GetUniqueID() == Engine.Networking.NetworkManagerBase.Singleton.Host.GetUniqueID()
                          && PlayerInfo == PlayerManager.Singleton.GetLocalHost()
                        : PlayerInfo == PlayerManager.Singleton.GetLocalHost()) || !Active)
                  return;
               SendMessageAll(MessageType.PlayerSpecialTeamUp,
                  new TeamSpecialExecuteExtraInfo(_specialTeamUpWaitingIDs, ParisMath.GetRandomInt())
                  , true, true);
               break;
            case MessageType.PlayerSpecialTeamUp:
               if (sender is Player == false)
                  return;
               // The pool is emptied and the host's list of activated IDs replaces the local copy.
               var specialPlayer = sender as Player;
               _specialTeamUpWaitingIDs.Clear();
               var teamPlayerList = param as TeamSpecialExecuteExtraInfo;
               _specialTeamUpActivatedIDs.Clear();
               _specialTeamUpActivatedIDs.AddRange(teamPlayerList.Values);

               // The team-up is accepted only from the host's player: by unique ID when connected
               // and the sender is a network player, otherwise by comparing with the local host.
               if (!(Engine.Networking.NetworkManagerBase.Singleton.IsConnected && specialPlayer.PlayerInfo.IsNetworkPlayer
                        ? specialPlayer.PlayerInfo.NetInfo.GetUniqueID() == Engine.Networking.NetworkManagerBase.Singleton.Host.GetUniqueID()
                        : specialPlayer.PlayerInfo == PlayerManager.Singleton.GetLocalHost()))
                  return;

               // A special already released is not started a second time.
               if (_specialWasAlreadyReleased)
                  break;

               ClearBackBuffer(ActionBackBuffers.SpecialAttack);
               _specialWasAlreadyReleased = true;
               // Check whether the team up list contains this player
               if (_isSpecialReadyForTeamUp && IsKO == false && _specialTeamUpActivatedIDs.Contains(PlayerInfo.PlayerID))
               {
                  var teamUp = _specialTeamUpActivatedIDs.Count > 1;
                  if (StartSpecial(teamUp))
                  {
                     if (teamUp)
                     {
                        if (specialPlayer == this)
                        {
                           AudioManagerBase.Singleton.PlaySound(MenuSettings.Singleton.PlayerTeamSpecialActivationSound);

                           // Turns the shared random value into a starting index. Example:
                           // RandomValue at half of Int32.MaxValue and 3 IDs give 1.5, clamped to
                           // 0–2 and cast to 1. All receivers get the same value, so all pick the
                           // same index.
                           int puppetMaster = (int) ParisMath.Clamp(teamPlayerList.RandomValue / (double)Int32.MaxValue * _specialTeamUpActivatedIDs.Count, 0,
                              _specialTeamUpActivatedIDs.Count - 1);
                           int index = puppetMaster;

                           // Cycle through the players until a suitable character is found
                           do
                           {
                              var tag = PlayerManager.Singleton.GetPlayerByID(_specialTeamUpActivatedIDs[index]);
                              var currentCharacter =
                                 tag is GamePlayerInfo
                                    ? (tag as GamePlayerInfo)?.CurrentCharacterInfo
                                    : null;
                              if (currentCharacter != null && currentCharacter.TeamSpecialActivationVOSound.GetIndex() >= 0)
                              {
                                 AudioManagerBase.Singleton.PlaySound(currentCharacter.TeamSpecialActivationVOSound);
                                 break;
                              }

                              // Moves to the next ID, wrapping to 0, and stops after one full
                              // cycle. The first character with a valid VO sound is heard; if none
                              // has one, no VO plays.
                              index = (index + 1) % _specialTeamUpActivatedIDs.Count;
                           } while (index != puppetMaster);
                        }
                     }

                     // The ready flag is cleared only after a successful start.
                     _isSpecialReadyForTeamUp = false;
                     break;
                  }

                  // If the special fails to start, or this player was not eligible, the special
                  // hold is stopped.
                  StopSpecialHold(false);
                  break;
               }

               StopSpecialHold(false);
               break;
            #endregion
            #endregion
            #region Stage Messages

            case MessageType.StageRoomExit:
               // Only RoomExit senders count, and exits with no positive delay are ignored.
               if (sender is RoomExit == false)
                  return;
               var roomExit = sender as RoomExit;
               var roomExitParams = param as RoomExitExtraInfo;

               if (roomExit.RoomExitDelay <= 0)
                  break;
               // The start delay goes from 0.5 to 0.7 by the player's clamped entry in
               // PlayerDelays, indexed by PlayerID modulo MaxPlayers; with no delays it stays 0.5.
               // Example: an entry of 0.5 gives 0.6.
               var roomExitFactor = roomExitParams.PlayerDelays != null ? (float)ParisMath.Lerp(0.5, 0.7f, ParisMath.Clamp(roomExitParams.PlayerDelays[PlayerInfo.PlayerID % EngineSettings.Singleton.MaxPlayers], 0, 1)) : 0.5f;
               _roomExitStartTimer = roomExitFactor;
               _currentRoomExit = roomExit;
               _roomExitStep = 0;
               SetupRoomExitStep();
               // The exit starts at step 0. Turning off X boundary collision lets the player move
               // past the room's horizontal boundary.
               BodyComponent.CollideWithBoundaryX = false;
               break;
            case MessageType.StageGameVictory:
               OnLevelCompleted(param as LevelCompletedExtraInfo);
               break;
            #endregion
            #region Gameplay Messages

            case MessageType.PlayerProjectileSpawned:
               // Only non-authoritative copies build the projectile from network data, so the
               // authoritative one doesn't spawn it twice.
               if (HasAuthority)
                  break;
               var spawnInfo = (ProjectileSpawnedExtraInfo)param;
               var spawnedProjectile = Projectile.PlayerAuthoritativeSpawnFromNetwork(this, spawnInfo);
               OnProjectileSpawnedFromNetwork(spawnedProjectile);
               break;
            case MessageType.PlayerProjectileSpawnedEx:
               if (HasAuthority)
                  break;
               var spawnInfoEx = (ProjectileSpawnedExExtraInfo)param;
               var spawnedProjectileEx = Projectile.PlayerAuthoritativeSpawnFromNetwork(this, spawnInfoEx);
               OnProjectileSpawnedFromNetwork(spawnedProjectileEx);
               break;
            case MessageType.PlayerAirAttackBounce:
               // Plays the character's air-attack bounce animation.
               Animator.CurrentAnimationID = CurrentCharacterInfo.AirAttackBounceAnimation.GetAnimID();
               break;
            case MessageType.VampireHeal:
               // Applies only with the Vampire setting on. A positive Value heals by the boss-hit
               // amount; otherwise it heals by the enemy-defeat amount.
               if (!CustomGameConfig.Singleton.IsActive(CustomGameSetting.Vampire))
                  break;
               if (((IntNetworkMessageExtraInfo)param).Value > 0)
                  Heal(GameSettings.Singleton.VampireBossHitHealAmount);
               else
                  Heal(GameSettings.Singleton.VampireEnemyDefeatHealAmount);
               break;
            case MessageType.PassiveAbilityStart:
               // Passive effect messages act only when RemoteRole is RemoteControlled. For Stop, a
               // Value of 1 ends the effect immediately.
               if (RemoteRole != NetworkRole.RemoteControlled)
                  break;
               StartPassiveAbilityEffect();
               break;
            case MessageType.PassiveAbilityStop:
               if (RemoteRole != NetworkRole.RemoteControlled)
                  break;
               var stopImmediately = ((IntNetworkMessageExtraInfo)param).Value == 1;
               StopPassiveAbilityEffect(stopImmediately);
               break;
            case MessageType.PassiveAbilityInstant:
               if (RemoteRole == NetworkRole.RemoteControlled)
                  PlayInstantPassiveAbilityEffect();
               break;
            #endregion
         }
      }

      public override void Render()
      {
         // A RenderSprites cheat value of 3 or more skips drawing this player entirely.
         if (CheatManager.Singleton.GetValue(AppSettings.CheatIDs.RenderSprites) >= 3)
            return;

         var anim = this.GetRenderPriority();
         // Swap effects behind the hero are drawn before the sprite, and the swap-in effect after
         // it, at its own priority.
         RenderHeroSwapFX(false, anim);
         base.Render();
         
         _swapInFX.Render(_swapInRenderPriority);
      }

      public override void RenderOverlay()
      {
         var objectPosition = ParisMath.To2D(Position);

         base.RenderOverlay();


         // Player Spawn ID 
         if (HasControl && _spawnIDShowTimer > 0f
                        && _spawnIDShowTimer <= 2f && HasAuthority
                        && CurrentCharacterInfo != null)
         {
            // Alpha is the timer's distance from 2 divided by the fade duration, clamped to 0–1.
            // Example: with a 0.5 fade duration, a timer of 1.75 gives alpha 0.5, and a timer of 2
            // gives 0.
            var timerColor = ParisMath.Clamp(Math.Abs(_spawnIDShowTimer - 2f) / PLAYER_SPAWN_ID_FADE_DURATION, 0f, 1f);
            // The label offset is mirrored by facing. It moves 10 units down while the special HUD
            // is visible, and the special HUD moves 6 up while the label shows, so the two don't
            // overlap.
            _playerSpawnIDAnim.SetPosition(objectPosition + ParisMath.InvertFacing(CurrentPlayerSpawnIDOffset, IsFacingRight) + new Vector2(0, _specialHUDAnimator.Visible ? 10 : 0));
            _playerSpawnIDAnim.AnimColor = ColorHelper.WithAlpha(Color.White, timerColor);
            _playerSpawnIDAnim.Render();
         }

         if (_specialHUDAnimator.Visible)
         {
            _specialHUDAnimator.SetPosition(ParisMath.To2D(Position) + ParisMath.InvertFacing(CurrentPlayerSpawnIDOffset, IsFacingRight) + new Vector2(0, _spawnIDShowTimer > 0f ? -6 : 0));
            _specialHUDAnimator.Render();
         }

         // The grab prompt shows only for the active hero in a grab reaction when the next hero,
         // wrapping by HeroLimit, is ready. Example: with HeroLimit 2 and current index 1, hero 0
         // is checked.
         if (IsActivePlayerObject && IsInStateGrabReaction && HeroReadyForTeamSwapOrHelp((byte)((PlayerInfo.CurrentHeroIndex + 1) % PlayerInfo.HeroLimit)))
         {
            var grabInstigatorAsEnemy = GrabInstigator as Enemy;
            // A grabber that is not an Enemy counts as false through the ?? default.
            if (grabInstigatorAsEnemy?.GrabAllowsButtonReaction ?? false)
            {
               var gameSettings = GameSettings.Singleton;

               // The prompt is placed above the top of the vulnerability bounds, plus the offset
               // from the settings.
               _grabReactionHUD.ObjectList[0].Position2D = ParisMath.To2D(Position) + gameSettings.GrabHUDOffset + Vector2.UnitY * GetVulnerabilityBoxesBounds(false).Top;
               // Flashing is on for the second half of each period of twice the interval. Example:
               // with interval 10, timer values 0–9 are off and 10–19 are on. It is reset to false
               // after drawing so other button renders don't flash.
               Renderer.Singleton.ButtonRender.ForceButtonFlashRendering = _grabReactionButtonTimer % (gameSettings.GrabHUDFlashInterval * 2) >=
                                                                      gameSettings.GrabHUDFlashInterval;
               _grabReactionHUD.Render();
               Renderer.Singleton.ButtonRender.ForceButtonFlashRendering = false;
            }
         }
      }

      #endregion
   }
}
