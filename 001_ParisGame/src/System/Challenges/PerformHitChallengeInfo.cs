/*
 * Challenge that counts attack instances of the listed attacks that damage an enemy. Where
 * Character is set, the hit must come from the local player playing that hero, with projectiles
 * credited to their owner. Each valid hit lowers RemainingCount by one unless its AttackID equals
 * the last counted one. An empty Attacks list never matches.
 */
using Paris.Engine;
using Paris.Engine.Localisation;
using Paris.Engine.Messaging;
using Paris.Game.Actor;
using Paris.Game.Combat;
using Paris.Game.Data;
using System.Collections.Generic;

namespace Paris.Game.System.Challenges
{
    public class PerformHitChallengeInfo : ChallengeInfo
    {
        public List<CharacterAttackInfo> Attacks { get; set; } = new List<CharacterAttackInfo>();

        public LocID AttackName { get; set; } = new LocID();

        public CharacterID Character { get; set; } = new CharacterID();

        /// <summary>
        /// AttackID of the last counted hit; -1 after Reset.
        /// </summary>
        private int _lastDmgID = -1;

        protected override string ChallengeDetailID
        {
            get { return "PerformHit"; }
        }

        public override void Reset()
        {
            base.Reset();
            _lastDmgID = -1;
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
                // Without a configured character, this fixed text fills the character slot of the
                // title.
                args.Add("missing character");
            }
            return args;
        }

        protected override void InternalProcessMessage(ParisObject sender, int messageType, MessageExtraInfo param)
        {
            base.InternalProcessMessage(sender, messageType, param);
            if (messageType == (int)MessageType.HitResult || messageType == (int)MessageType.CounterAttackResult)
            {
                AttackResultEx result = (AttackResultEx)((AttackResultExtraInfo)param).Result;
                // Hits that did no damage are skipped, as are further hits from the instance just
                // counted and hits whose AttackID equals int.MinValue + 1. Only one ID is
                // remembered, so instances 5, 6, 5 count three times.
                if (result.DidDamage == false || result.DamageInfo.AttackID == _lastDmgID || result.DamageInfo.AttackID == int.MinValue + 1) return;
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
                // Only attacks in the list count; with an empty list nothing does.
                foreach (CharacterAttackInfo attack in Attacks)
                {
                    if (result.DamageInfoEx.Attack.ID == attack.AttackID.ID)
                        isValid = true;
                }
                if (isValid)
                {
                    // The ID is stored only for counted hits, so a rejected hit does not block a
                    // later valid hit from the same instance.
                    _lastDmgID = result.DamageInfo.AttackID;
                    RemainingCount--;
                }
            }
        }
    }
}
