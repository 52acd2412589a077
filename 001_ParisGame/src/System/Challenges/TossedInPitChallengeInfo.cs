/*
 * Challenge that counts distinct enemies tossed into a pit, optionally only those thrown by the
 * local player playing a chosen hero. Each EnemyTossedInPit message from an Enemy with a non-null
 * thrower is credited to a player. A projectile counts for its owner, and an enemy thrower counts
 * for that enemy's last attacker. Each enemy lowers RemainingCount once until Reset.
 */
using Paris.Engine;
using Paris.Engine.Messaging;
using Paris.Game.Actor;
using Paris.Game.Data;
using System;
using System.Collections.Generic;

namespace Paris.Game.System.Challenges
{
    public class TossedInPitChallengeInfo : ChallengeInfo
    {
        public CharacterID Character { get; set; } = new CharacterID();

        /// <summary>
        /// Ids of enemies already counted, so repeated messages for one enemy count once.
        /// </summary>
        private List<Guid> _enemiesDefeated = new List<Guid>();
        protected override string ChallengeDetailID
        {
            get { return "TossedInPit"; }
        }

        public override void Reset()
        {
            base.Reset();
            _enemiesDefeated.Clear();
        }

        protected override List<object> GetChallengeTitleParams()
        {
            List<object> args = base.GetChallengeTitleParams();
            if (!Character.IsEmpty)
            {
                args.Add(Character.GetCharacter().FullName.GetString());
            }
            else
            {
                args.Add("");
            }
            return args;
        }

        protected override void InternalProcessMessage(ParisObject sender, int messageType, MessageExtraInfo param)
        {
            base.InternalProcessMessage(sender, messageType, param);
            if (messageType == (int)MessageType.EnemyTossedInPit)
            {
                // The message is assumed to carry a TossedInPitExtraInfo.
                TossedInPitExtraInfo extraInfo = (TossedInPitExtraInfo)param;
                if (!(sender is Enemy))
                    return;
                Enemy e = (Enemy)sender;
                // A message without a thrower is ignored, even when no character is configured.
                if (extraInfo.Thrower == null)
                    return;

                if (!Character.IsEmpty)
                {
                    int id = Character.GetCharacterIndex();
                    GameObject2d owner = extraInfo.Thrower;
                    var projectile = owner as Projectile;
                    if (projectile != null)
                        owner = projectile.Owner;
                    else
                    {
                        // An enemy that knocked this one in passes the credit to its own
                        // LastAttacker, which must then be a Player.
                        var enemy = owner as Enemy;
                        if (enemy != null)
                        {
                            owner = enemy.LastAttacker;
                        }
                    }
                    var player = owner as Player;
                    if (player != null)
                    {
                        if (player.CurrentHeroInfo.CharacterIndex != id)
                            return;
                        if (!(player.PlayerInfo?.IsLocalPlayer ?? false))
                            return;
                    }
                    else
                    {
                        // If the resolved thrower is not a Player, the toss does not count for the
                        // chosen hero.
                        return;
                    }
                }
                // The duplicate check comes after the filters, so an enemy rejected once can still
                // count on a later qualifying toss.
                if (!_enemiesDefeated.Contains(e.Id))
                {
                    _enemiesDefeated.Add(e.Id);
                    RemainingCount--;
                }
            }
        }
    }
}
