/*
 * Energy pickup that adds a fixed amount of energy to the active hero, and optionally to the
 * partner hero. It can also grant a timed infinite-energy status. CanPickup allows use only when
 * someone needs energy, ApplyPickupEffect hands it out, and PlayPickupSounds adds a recovery sound
 * only for plain energy pickups.
 */
using Paris.Engine.Attributes;
using Paris.Engine.Audio;
using Paris.Engine.Graphics;
using Paris.Engine.Player;
using Paris.Game.Combat;
using System.ComponentModel;

namespace Paris.Game.Actor {
    public class EnergyPickup : Pickup {
        [GameObjectAttributes, Category("Pickup"), Description("How much energy is received")]
        public int EnergyAmount { get; set; } = 10;

        [GameObjectAttributes, Category("Pickup"), Description("Duration of the infinite energy powerup. 0 if not infinite")]
        public float InfiniteEnergyDuration { get; set; } = 0;

        public override bool CanPickup(Player player) {
            // Allowed when the active hero, or the partner hero it can give energy to, is below
            // max energy, as long as the active one is alive.
            return ! player.IsDead && (player.Energy < player.MaxEnergy || (ApplyToInactivePlayer && player.SecondaryPlayer != null && player.SecondaryPlayer.Energy < player.SecondaryPlayer.MaxEnergy));
        }

        protected override void ApplyPickupEffect(Player player, Player secondaryPlayer = null) {
            base.ApplyPickupEffect(player, secondaryPlayer);

            if (!player.IsDead) {
                if (player.PlayerInfo.IsLocalPlayer) {
                    // Only the local player's copy gains energy; the infinite-energy status below
                    // is added for any living player.
                    player.Energy += EnergyAmount;
                }

                if (InfiniteEnergyDuration > 0) {
                    player.StatusEffectList.AddStatusEffect(StatusEffectType.InfiniteEnergy, InfiniteEnergyDuration);
                }
            }

            if (ApplyToInactivePlayer) {
                // Read from secondaryPlayer, so that argument must not be null whenever
                // ApplyToInactivePlayer is set.
                GamePlayerHeroInfo inactiveHero = secondaryPlayer.SecondaryHeroInfo;

                // We don't revive with energy.
                if (inactiveHero.HP > 0) {
                    inactiveHero.Energy += EnergyAmount;
                }
            }
        }

        protected override void PlayPickupSounds(Player player) {
            base.PlayPickupSounds(player);

            // A nonzero duration marks an infinite-energy pickup, which skips the recovery sound.
            if (InfiniteEnergyDuration == 0) {
                AudioManager.Singleton.PlaySound(player.CurrentCharacterInfo.EnergyRecoverSound);
            }
        }
    }
}
