/*
 * Challenge that cannot fail and completes when one attack instance damages at least Count
 * distinct enemies. Each damaging HitResult or CounterAttackResult on an Enemy is checked against
 * the optional hero filter, where projectiles are credited to their owner and only the local
 * player counts, and then against Attacks. A matching hit adds the victim to the set for the
 * current instance. A new instance clears the set first, and reaching Count sets RemainingCount to
 * zero.
 */
using Paris.Engine;
using Paris.Engine.Localisation;
using Paris.Engine.Messaging;
using Paris.Game.Actor;
using Paris.Game.Combat;
using Paris.Game.Data;
using System;
using System.Collections.Generic;

namespace Paris.Game.System.Challenges
{
    public class MultiHitChallengeInfo : ChallengeInfo
    {
        public List<CharacterAttackInfo> Attacks { get; set; } = new List<CharacterAttackInfo>();

        public LocID AttackName { get; set; } = new LocID();

        public CharacterID Character { get; set; } = new CharacterID();

        /// <summary>
        /// AttackID of the instance whose victims are in _enemiesHit; -1 until the first valid hit.
        /// </summary>
        private int _lastDmgID = -1;

        /// <summary>
        /// Distinct enemies hit by that instance; a HashSet ignores repeat hits on one enemy.
        /// </summary>
        private HashSet<Guid> _enemiesHit = new HashSet<Guid>();

        public override bool CanFail
        {
            get { return false; }
        }

        protected override string ChallengeDetailID
        {
            get { return "MultiHit"; }
        }

        public override bool ShowProgressNumbers
        {
            get { return false; }
        }

        public override void Reset()
        {
            base.Reset();
            _lastDmgID = -1;
            _enemiesHit.Clear();
        }

        protected override List<object> GetChallengeTitleParams()
        {
            List<object> args = base.GetChallengeTitleParams();
            args.Add(AttackName.GetString());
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
            if (messageType == (int)MessageType.HitResult || messageType == (int)MessageType.CounterAttackResult)
            {
                AttackResultEx result = (AttackResultEx)((AttackResultExtraInfo)param).Result;
                if (result.DidDamage == false)
                    return;
                Character victim = result.Victim as Character;
                if (victim == null || result.DamageInfoEx.Attack == null || !(victim is Enemy))
                    return;

                if (!Character.IsEmpty)
                {
                    int id = Character.GetCharacterIndex();
                    GameObject2d owner = result.DamageInfoEx.Owner;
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
                        // If a character is required and the damage owner is not a Player, the hit
                        // is ignored.
                        return;
                    }
                }

                bool isValid = false;
                // Unlike AvoidAttack, an empty Attacks list matches nothing here, so no hit is
                // ever valid.
                foreach (CharacterAttackInfo attack in Attacks)
                {
                    if (result.DamageInfoEx.Attack.ID == attack.AttackID.ID)
                        isValid = true;
                }
                if (isValid)
                {
                    // With Count 3, instance 7 hitting A and B leaves {A, B}. Instance 8 then
                    // hitting C resets the set to {C}. If instance 8 goes on to hit A and B, the
                    // set reaches 3 and RemainingCount becomes 0.
                    if (_lastDmgID != result.DamageInfo.AttackID)
                    {
                        _enemiesHit.Clear();
                    }
                    _lastDmgID = result.DamageInfo.AttackID;

                    _enemiesHit.Add(victim.Id);

                    if (_enemiesHit.Count >= Count)
                    {
                        RemainingCount = 0;
                    }
                }
            }
        }
    }
}
