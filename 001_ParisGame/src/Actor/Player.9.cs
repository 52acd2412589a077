using System;
using System.ComponentModel;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Paris.Engine;
using Paris.Engine.Combat;
using Paris.Engine.Controller;
using Paris.Engine.Entities;
using Paris.Engine.Gameplay;
using Paris.Engine.Gameplay.Component;
using Paris.Engine.GameObject;
using Paris.Engine.Graphics.Camera;
using Paris.Engine.Messaging;
using Paris.Engine.Physic;
using Paris.Engine.Physic.Colliders;
using Paris.Engine.Scene;
using Paris.Engine.System.Log;
using Paris.Game.Controller;
using Paris.Game.Data;
using Paris.Game.Entities;
using Paris.Game.GameObject;
using Paris.Game.Graphics;
using Paris.Game.Level;
using Paris.Game.System;
using Paris.Game.UI;


namespace Paris.Game.Actor
{
    public partial class Player : Character, IPlayer, IObjectWithBodyComponent, IGameObject, IAnimatedGameObject, IFlying, IReloadableAssetUser, ITrigger3DActivator
    {
        public partial class PlayerHealthStat : IHealthStat
        {
            /// <summary>
            /// Called once per frame. Vampire mode takes priority over both refill and the NoRefill
            /// setting, since it returns before either is checked.
            /// </summary>
            public void Tick(float deltaTime, float healthRefillDelay, int healthRefillAmount, Action onHPRecovered = null)
            {
                if (CustomGameConfig.Singleton.IsActive(CustomGameSetting.Vampire))
                {
                    // Vampire drain stops at 1 HP, so this mode can never KO the player by itself.
                    if (HP > 1)
                    {
                        _vampireConsumption += deltaTime;
                        if (_vampireConsumption >= GameSettings.Singleton.VampireHPLossTickTime)
                        {
                            // The timer resets to zero instead of subtracting the tick time, so
                            // leftover time is lost. One large frame removes at most one
                            // VampireHPLoss.
                            _vampireConsumption = 0;
                            HP = Math.Max(1, HP - GameSettings.Singleton.VampireHPLoss);
                        }
                    }
                    return;
                }

                if (CustomGameConfig.Singleton.IsActive(CustomGameSetting.NoRefill))
                    return;

                // A KO'd player never refills. Refill only happens while HP is below HPToRecover,
                // the level it climbs back toward.
                if (HP <= 0 || HPToRecover <= HP)
                    return;

                // The delay builds up only while a refill is possible. Example: with a 0.5 s delay
                // at 60 fps, about 30 frames pass between each refill step.
                _delayRefill += deltaTime;
                if (_delayRefill >= healthRefillDelay)
                {
                    int hp_before = HP;
                    _delayRefill = 0;
                    HP += healthRefillAmount;
                    // The callback runs only if HP actually went up, so a setter that clamps HP
                    // does not trigger it.
                    if (HP > hp_before && null != onHPRecovered)
                        onHPRecovered();
                }
            }
        }

        public enum PlayerState
        {
            WaitForGameToLoad = 0,
            Cutscene,
            LevelCelebration,
            Inactive,
            DelayActivation,
            Idle,
            Walk,
            Sprint,
            Jump,
            Fall,
            Land,
            Attack,
            AttackFinisher,
            AttackRising,
            Launcher,
            PowerAttack,
            SpecialAttack,
            Tackle,
            HeavySwingCharging,
            HeavySwingAttack,
            GrabAntic,
            Grab,
            GrabAbort,
            Throw,
            AirGrabAntic,
            AirGrab,
            AirGrabAbort,
            AirThrow,
            Hurt,
            Stagger,
            KnockdownFall,
            GrabReaction,
            Thrown,
            GetUp,
            Dodge,
            Block,
            Parry,
            AirAttack,
            KO,
            FallInHole,
            SwapOut,
            
            /// <summary>
            /// Count and Custom are hidden from property grids. Custom shares Count's value, so
            /// custom states begin after the last built-in state.
            /// </summary>
            [Browsable(false)]
            Count,
            [Browsable(false)]
            Custom = Count
        }
        
        public enum TeamHelp
        {
            TeamSwap,
            ComboAttack,
            PowerAttack,
            Special,
            Defense,
            Launcher,
            TeamSpecial,
            DeadHero,
            None
        }

        public enum ActionBackBuffers
        {
            Attack,
            PowerAttack,
            SpecialAttack,
            Jump,
            DodgeBlockParry,
            TeamSwap,
            MenuPause,
            RisingAttack,

            /// <summary>
            /// Custom follows Count here and is not equal to it, unlike PlayerState.
            /// </summary>
            Count,
            Custom,
        }

        public enum DefenseType
        {
            Dodge,
            BlockParry
        }

        protected enum AttackMovementType
        {
            None,
            InitiallyMoving,
            FirstTimeMoving,
            Moving,
            InitiallyNotMoving,
            FirstTimeNotMoving,
            NotMoving
        }

        private enum GrabReactionRecurringDamageResult
        {
            None,
            KO,
            EndedByPlayer
        }

        private enum ScorePopupType
        {
            Score,
            InfiniteEnergy,

            Count
        }
    }

    public class PlayerActionMessageExtraInfo : MessageExtraInfo
    {
        public string ActionName;
        
        public PlayerActionMessageExtraInfo(string actionName)
        {
            ActionName = actionName;
        }
    }

    public class PlayerReplication : CharacterReplication
    {
        public bool ReplicateGrabAbortTarget;

        /// <summary>
        /// A pending grab-abort target alone is enough to force a network update.
        /// </summary>
        public override bool ShouldUpdateNetwork => base.ShouldUpdateNetwork || ReplicateGrabAbortTarget;

        public override void Reset()
        {
            base.Reset();
            // Cleared after the base reset so the flag does not cause updates again.
            ReplicateGrabAbortTarget = false;
        }
    }
}
