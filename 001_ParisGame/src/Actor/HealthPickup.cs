/*
 * Health pickup that heals the active hero and, when ApplyToInactivePlayer is set, the partner
 * hero. A dead hero can be revived with a smaller amount, but only while the other hero is alive.
 * CanPickup allows use when either hero is missing HP or the partner is at zero HP.
 * ApplyPickupEffect heals and plays revive sounds, and PlayPickupSounds adds an optional heal
 * voice line.
 */
using Paris.Engine.Attributes;
using Paris.Engine.Audio;
using Paris.Engine.Graphics;
using Paris.Engine.Player;
using Microsoft.Xna.Framework;
using System.ComponentModel;

namespace Paris.Game.Actor {
    public class HealthPickup : Pickup {
        [GameObjectAttributes, Category("Pickup"), Description("How much HP is received if target player is alive")]
        public int HealAmount { get; set; } = 10;

        [GameObjectAttributes, Category("Pickup"), Description("How much HP is received if target player is dead")]
        public int HealAmountIfDead { get; set; } = 6;

        [GameObjectAttributes, Category("Sound"), Description("How much HP is received if target player is dead")]
        public bool PlayHealVO { get; set; } = true;

        public override bool CanPickup(Player player) {
            if (player.IsDead) {
                return false;
            }
 
            // Either hero missing HP makes the pickup usable, the inactive one only if it can be healed.
            if (player.HP < player.MaxHP || (ApplyToInactivePlayer && player.SecondaryPlayer != null && player.SecondaryPlayer.HP < player.SecondaryPlayer.MaxHP)) {
                return true;
            }

            // With HealAmountIfDead, you can pick up a life with two characters alive and one dead.
            return HealAmountIfDead > 0 && ApplyToInactivePlayer && player.SecondaryHeroInfo?.HP == 0;
        }

        protected override void ApplyPickupEffect(Player player, Player secondaryPlayer) {
            base.ApplyPickupEffect(player, secondaryPlayer);

            // A dead active hero is healed only when a revive amount exists and the hero it swaps
            // with is alive. In that case HealAmountIfDead is used and the revive sound plays.
            if (! player.IsDead || (HealAmountIfDead > 0 && ! player.GetSwappingPlayer.IsDead)) {
                if (player.PlayerInfo.IsLocalPlayer && player.HP < player.MaxHP) {
                    bool isDead = player.IsDead; 
                    player.Heal(isDead ? HealAmountIfDead : HealAmount);

                    player.PlayHealFX();

                    if (isDead) {
                        AudioManager.Singleton.PlaySound(player.CurrentCharacterInfo.ReviveSound);
                    }
                }
            }

            if (ApplyToInactivePlayer && secondaryPlayer != null) {
                // A dead partner is revived only while the active hero is alive.
                if (! secondaryPlayer.IsDead || (HealAmountIfDead > 0 && ! player.IsDead)) {
                    if (secondaryPlayer.HP < secondaryPlayer.MaxHP) {
                        bool isDead = secondaryPlayer.IsDead; 
                        secondaryPlayer.Heal(isDead ? HealAmountIfDead : HealAmount);

                        if (isDead) {
                            // The sound is taken from the active player's character info, not the
                            // partner's.
                            AudioManager.Singleton.PlaySound(player.CurrentCharacterInfo.ReviveInactiveSound);
                        }
                       
                    }
                }
            }
        }

        protected override void PlayPickupSounds(Player player) {
            base.PlayPickupSounds(player);

            // PlayHealVO turns off only the heal voice line; the base pickup sounds still play.
            if (PlayHealVO) {
                AudioManager.Singleton.PlaySound(player.CurrentCharacterInfo.HealSound);
            }
        }
    }
}
