/*
 * Challenge that cannot fail and completes when one use of a player's special attack damages at
 * least Count distinct enemies. Damaging hits on an Enemy pass through the same hero and attack
 * filters as MultiHit. Victims are grouped by the player's SpecialAttackInstanceId rather than by
 * the hit's AttackID. A new instance clears the group, and reaching Count sets RemainingCount to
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
    public class SpecialAttackChallengeInfo : ChallengeInfo
    {
        public List<CharacterAttackInfo> Attacks { get; set; } = new List<CharacterAttackInfo>();

        public LocID AttackName { get; set; } = new LocID();

        public CharacterID Character { get; set; } = new CharacterID();

        /// <summary>
        /// SpecialAttackInstanceId of the group in _enemiesHit; -1 until the first valid hit.
        /// </summary>
        private int _lastSpecialAttackInstanceID = -1;

        private HashSet<Guid> _enemiesHit = new HashSet<Guid>();

        public override bool CanFail
        {
            get { return false; }
        }

        protected override string ChallengeDetailID
        {
            // Uses the same detail text as the multi-hit challenge.
            get { return "MultiHit"; }
        }

        public override bool ShowProgressNumbers
        {
            get { return false; }
        }

        public override void Reset()
        {
            base.Reset();
            _lastSpecialAttackInstanceID = -1;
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
            // player is set inside the Character check, or from the damage owner when no character
            // is configured.
            Player player = null;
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
                    // Stored in the outer variable so the grouping step below can reuse it.
                    player = owner as Player;
                    if (player != null)
                    {
                        if (player.CurrentHeroInfo.CharacterIndex != id)
                            return;
                        if (!(player.PlayerInfo?.IsLocalPlayer ?? false))
                            return;
                    }
                    else
                    {
                        return;
                    }
                }

                bool isValid = false;
                // An empty Attacks list matches nothing, so no hit is ever valid.
                foreach (CharacterAttackInfo attack in Attacks)
                {
                    if (result.DamageInfoEx.Attack.ID == attack.AttackID.ID)
                        isValid = true;
                }
                if (isValid)
                {
                    if (player == null)
                    {
                        // Without a configured character, the player is taken from the damage
                        // owner, or a projectile's owner. Hits from any other owner are ignored.
                        GameObject2d attacker = result.DamageInfoEx.Owner;
                        var attackerProjectile = attacker as Projectile;
                        if (attackerProjectile != null)
                            attacker = attackerProjectile.Owner;
                        player = attacker as Player;
                        if (player == null)
                            return;
                    }
                    // With Count 2, special instance 4 hitting A, then instance 5 hitting B,
                    // leaves only {B}. A second hit from instance 5 on C brings the group to 2 and
                    // sets RemainingCount to 0.
                    if (_lastSpecialAttackInstanceID != player.SpecialAttackInstanceId)
                    {
                        _enemiesHit.Clear();
                    }
                    _lastSpecialAttackInstanceID = player.SpecialAttackInstanceId;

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
