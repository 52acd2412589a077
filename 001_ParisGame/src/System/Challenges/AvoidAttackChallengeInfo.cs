/*
 * Challenge that counts damaging hits taken by the local player from the listed attacks, and
 * reports both CanFail and FailOnCountComplete as true. Each HitResult or CounterAttackResult
 * message that damages a local Player lowers RemainingCount once per attack instance. An empty
 * Attacks list matches every attack. Reset clears the instances already counted.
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
    public class AvoidAttackChallengeInfo : ChallengeInfo
    {
        public List<CharacterAttackInfo> Attacks { get; set; } = new List<CharacterAttackInfo>();

        public LocID AttackName { get; set; } = new LocID();

        /// <summary>
        /// AttackIDs of attack instances already counted, so that several hits from one instance
        /// lower the count only once.
        /// </summary>
        private List<int> _attacksTracked = new List<int>();

        public override bool CanFail
        {
            get { return true; }
        }

        public override bool FailOnCountComplete
        {
            get { return true; }
        }

        protected override string ChallengeDetailID
        {
            get { return "AvoidAttack"; }
        }

        public override bool ShowProgressNumbers
        {
            get { return false; }
        }

        public override void Reset()
        {
            base.Reset();
            _attacksTracked.Clear();
        }

        protected override List<object> GetChallengeTitleParams()
        {
            List<object> args = base.GetChallengeTitleParams();
            // The attack's localised name is added after the base parameters.
            args.Add(AttackName.GetString());
            return args;
        }

        protected override void InternalProcessMessage(ParisObject sender, int messageType, MessageExtraInfo param)
        {
            base.InternalProcessMessage(sender, messageType, param);
            if (messageType == (int)MessageType.HitResult || messageType == (int)MessageType.CounterAttackResult)
            {
                // Both message types are assumed to carry an AttackResultExtraInfo whose Result is
                // an AttackResultEx.
                AttackResultEx result = (AttackResultEx)((AttackResultExtraInfo)param).Result;
                if (result.DidDamage == false)
                    return;
                Character victim = result.Victim as Character;
                if (victim == null || result.DamageInfoEx.Attack == null)
                    return;

                bool isValid = false;
                Player player = victim as Player;
                // Only local players count. A player with no PlayerInfo is treated as not local.
                if (player == null || !(player.PlayerInfo?.IsLocalPlayer ?? false))
                    return;

                // Deduplication uses the instance ID in DamageInfo, while the match below uses the
                // attack type's ID in DamageInfoEx.Attack. Two separate uses of the same attack
                // are both counted.
                if (_attacksTracked.Contains(result.DamageInfo.AttackID))
                    return;

                // With no attacks listed, any attack is valid; otherwise the loop must find a
                // matching ID.
                isValid = Attacks.Count == 0;
                foreach (CharacterAttackInfo attack in Attacks)
                {
                    if (result.DamageInfoEx.Attack.ID == attack.AttackID.ID)
                        isValid = true;
                }
                if (isValid)
                {
                    _attacksTracked.Add(result.DamageInfo.AttackID);
                    RemainingCount--;
                }
            }
        }
    }
}
