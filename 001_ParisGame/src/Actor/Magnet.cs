/*
 * This breakable, when hit while Idle, records the attacker, enters its Active state and
 * broadcasts MAGNET_INTERACT. Entering Active fires the configured shockwave attack, credited to
 * that attacker, and the magnet moves to Death once the Active animation finishes. Projectiles
 * owned by an Enemy go through normal breakable damage. Every other hit only triggers activation
 * and returns Unaffected. Receiving its own MAGNET_INTERACT also enters Active, taking the
 * instigator from the message.
 */
#region

using System;
using System.ComponentModel;
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Attributes;
using Paris.Engine.Combat;
using Paris.Engine.Damage;
using Paris.Engine.FSM;
using Paris.Engine.Helper;
using Paris.Engine.Messaging;
using Paris.Game.Attacks;
using Paris.Game.Damage;
using Paris.Game.System.Attacks;

#endregion

namespace Paris.Game.Actor
{
	public class Magnet : Breakable
	{
	    /// <summary>
	    /// Attacker credited with the shockwave; while null, the magnet itself is used. Reset and
	    /// each entry into Idle clear it.
	    /// </summary>
	    private GameObject2d _hitInstigator;
	    
        #region ENUMERATOR

        protected enum MagnetState
	    {
            /// <summary>
            /// Byte value passed to ChangeState to reach StateActive.
            /// </summary>
            Active = 10
	    }

        #endregion

        /// <summary>
        /// Resolved with GetAttack each time the shockwave fires.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BEHAVIOUR)]
        public DerivedAttackID<MeleeAttackStats> ShockwaveAttack { get; set; } = new DerivedAttackID<MeleeAttackStats>();
        
		#region ATTRIBUTES

        protected const string CATEGORY_BEHAVIOUR = "Class - Behaviour";

        [GameObjectAttributes]
        [Category(CATEGORY_BEHAVIOUR)]
        public Boolean HorizontallyFlipped
        {
            get { return base.HorizontalFlipped; }
            // Mirrors the flip onto the animator so the sprite matches the editor setting.
            set
            {
                base.HorizontalFlipped = value;
                this.Animator.HorizontalFlipped = this.HorizontalFlipped;
            }
        }


		#endregion attributes

		public override void Init()
		{
			base.Init();
		}


		protected override void AddStates()
		{
            base.AddStates();

            this._fsm.AddState(new Paris.Engine.FSM.FSM.State(this.StateActive));
		}

		public override void Reset()
		{
			base.Reset();
		    this._hitInstigator = null;
            // Forces Idle after the base reset, so any state left from a previous run is replaced.
            this._fsm.ChangeState((Byte)Breakable.BreakableState.Idle);
		}

		#region State Methods

		protected override void StateIdle(StateStep stateStep, Single deltaTime)
		{
			base.StateIdle(stateStep, deltaTime);

			switch(stateStep)
			{
				case StateStep.Activate:
					{
					    this._hitInstigator = null;
					    AnimationColor = Color.White; // to avoid the hurt pink color
					    break;
					}
			}
		}

	    public void StateActive(StateStep stateStep, Single deltaTime)
	    {
	        switch (stateStep)
	        {
	            case StateStep.Activate:
	            {
                    this.ApplyShockwaveAttack();
	                break;
	            }
	            case StateStep.Update:
	            {
	                // The Active animation plays out fully before the magnet breaks.
	                if (this.Animator.Finished)
	                {
	                    this._fsm.ChangeState((Byte)Breakable.BreakableState.Death);
	                }

	                break;
	            }
	        }
	    }

	    #endregion states


        protected override void AddMessageLinks()
	    {
	        base.AddMessageLinks();
	        // Subscribes to MAGNET_INTERACT so ProcessMessage receives it.
	        this.LinkMessage((int)GameObjectMessage.MessageType.MAGNET_INTERACT);
	    }

        public override void ProcessMessage(ParisObject sender, Int32 messageType, MessageExtraInfo param)
	    {
	        base.ProcessMessage(sender, messageType, param);

	        switch ((GameObjectMessage.MessageType) messageType)
	        {
	            case GameObjectMessage.MessageType.MAGNET_INTERACT:
	            {
	                // Only the magnet's own broadcast triggers activation; MAGNET_INTERACT from
	                // other senders is ignored.
	                if (sender == this)
	                {
	                    GameObject2d hitInstigator = ((GameObjectNetworkMessageExtraInfo) param).GameObject;
	                    this._hitInstigator = hitInstigator;
	                    this._fsm.ChangeState((Byte) MagnetState.Active);
	                }
	                break;
	            }
	        }
	    }

	    public override AttackResult ApplyAttack(GameObject2d attacker, Int32 attackBoxIndex, DamageInfo dmg, Int32 vulnerabilityBoxIndex)
	    {
	        // Projectiles whose owner is an Enemy take the normal damage path and skip activation.
	        Projectile project = attacker as Projectile;
	        if (project != null)
	        {
	            if (project != null && project.Owner is Enemy)
	            {
	                return base.ApplyAttack(attacker, attackBoxIndex, dmg, vulnerabilityBoxIndex);
	            }
            }
            // Only the first hit while Idle activates. Later hits during Active or Death change
            // nothing and still return Unaffected.
            if (this._fsm.IsInState((Byte)Breakable.BreakableState.Idle))
            {
                this._hitInstigator = attacker;
                this._fsm.ChangeState((Byte)MagnetState.Active);
                this.SendMessageAll((Int32) GameObjectMessage.MessageType.MAGNET_INTERACT, new GameObjectNetworkMessageExtraInfo(attacker), true, true);
            }

            return AttackResult.Unaffected;
        }

        public void ApplyShockwaveAttack()
        {
            this.CurrentAttack = this.ShockwaveAttack.GetAttack();
            this.StartAttack(this.CurrentAttack);
            // The shockwave's hits are credited to the recorded attacker when one exists.
            GameObject2d attacker =  this._hitInstigator ?? this;

            // With AttackRadius at zero or below, no explosion happens, whatever
            // AttackRadiusPlayer is. When AttackRadiusPlayer is positive, players and enemies use
            // separate radii, each only if AttackTargets includes them. For example, targets
            // Combatant with radius 100 and player radius 60 reach players within 60 and enemies
            // within 100.
            if (this.AttackRadius > 0.0f)
            {
                if (this.AttackRadiusPlayer > 0.0f)
                {
                    if (this.AttackTargets == AttackTargetType.Combatant ||
                        this.AttackTargets == AttackTargetType.Players)
                    {
                        Character.ExplodeOnCharacters(attacker, this.CurrentAttack, this.Position + this.AttackRadiusOffset, this.AttackRadiusPlayer, AttackTargetType.Players);
                    }

                    if (this.AttackTargets == AttackTargetType.Combatant ||
                        this.AttackTargets == AttackTargetType.Enemies)
                    {
                        Character.ExplodeOnCharacters(attacker, this.CurrentAttack, this.Position + this.AttackRadiusOffset, this.AttackRadius, AttackTargetType.Enemies);
                    }
                }
                else
                {
                    // One radius with the configured target type unchanged.
                    Character.ExplodeOnCharacters(attacker, this.CurrentAttack, this.Position + this.AttackRadiusOffset, this.AttackRadius, this.AttackTargets);
                }
            }
        }
    }
}
