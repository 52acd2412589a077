/*
 * Challenge that cannot fail and counts distinct enemies that match its filters in IsEnemy
 * messages. A hit must name an Enemy victim and an attack. If Character is set, the attacker, or a
 * projectile's owner, must be the local player playing that hero. The attack must also be in
 * Attacks, or Attacks must be empty, and the victim must be in IncludedTargets, or that list must
 * be empty. Each enemy lowers RemainingCount once until Reset.
 */
using Paris.Engine;
using Paris.Engine.Localisation;
using Paris.Engine.Messaging;
using Paris.Game.Actor;
using Paris.Game.Attacks;
using Paris.Game.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Paris.Game.System.Challenges
{
    public class DefeatEnemiesChallengeInfo : ChallengeInfo
    {
        public List<CharacterAttackInfo> Attacks { get; set; } = new List<CharacterAttackInfo>();

        public LocID AttackName { get; set; } = new LocID();

        public CharacterID Character { get; set; } = new CharacterID();

        [Category("Targets"), Description("If empty, all enemies are tracked. Use enemy's name in level.")]
        public List<string> IncludedTargets { get; set; } = new List<string>();

        private List<Guid> _enemiesDefeated = new List<Guid>();

        public override bool CanFail
        {
            get { return false; }
        }

        protected override string ChallengeDetailID
        {
            get
            {
                // The detail text mentions the character only when one is configured.
                if (!Character.IsEmpty)
                    return "DefeatEnemiesUsingAttackForCharacter";
                return "DefeatEnemiesUsingAttack";
            }
        }

        public override void Reset()
        {
            base.Reset();
            _enemiesDefeated.Clear();
        }

        protected override List<object> GetChallengeTitleParams()
        {
            List<object> args = base.GetChallengeTitleParams();
            args.Add(AttackName.GetString());
            // An empty string stands in for the character name, so the title always gets both
            // extra parameters in the same order.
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
            if (messageType == (int)MessageType.IsEnemy)
            {
                // The IsEnemy message is assumed to carry a ChallengeAttackMessageExtraInfo.
                ChallengeAttackMessageExtraInfo extraInfo = (ChallengeAttackMessageExtraInfo)param;
                Character victim = extraInfo.Victim as Character;
                AttackStats attack = extraInfo.Attack;
                if (victim == null || attack == null || !(victim is Enemy))
                    return;

                if (!Character.IsEmpty)
                {
                    int id = Character.GetCharacterIndex();
                    // A projectile's hit is credited to its owner before the hero check.
                    GameObject2d owner = extraInfo.Attacker;
                    var projectile = owner as Projectile;
                    if (projectile != null)
                        owner = projectile.Owner;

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
                        // If a character is required and the attacker is not a Player, the hit is
                        // ignored.
                        return;
                    }
                }

                // Victims are recorded only when counted, so a victim rejected by the filters can
                // still count later from a valid hit.
                if (_enemiesDefeated.Contains(victim.Id))
                    return;

                // With no attacks listed, any attack is valid.
                bool isValid = Attacks.Count == 0;
                foreach (CharacterAttackInfo cAttack in Attacks)
                {
                    if (attack.ID == cAttack.AttackID.ID)
                        isValid = true;
                }

                // The target-name filter can overrule an attack match.
                if (IncludedTargets.Count > 0 && !IncludedTargets.Contains(victim.Name))
                    isValid = false;

                if (isValid)
                {
                    _enemiesDefeated.Add(victim.Id);
                    RemainingCount--;
                }
            }
        }
    }
}
