/*
 * Starts the dropper pilot in its free fall as soon as it spawns, and lets a pending hit result be
 * stored in its hit-received field.
 */
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Audio;
using Paris.Engine.FSM;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Helper;
using Paris.Engine.Messaging;
using Paris.Engine.Scene;
using Paris.Game.Combat;

namespace Paris.Game.Actor
{
    /// <summary>
    /// Pilot dropped from the Skiff.
    /// </summary>
    public partial class SkiffDropperPilot : Enemy
    {
        public override void JustSpawned()
        {
            // Base JustSpawned is not called, so this override alone sets up the spawn and always
            // enters FreeFalling.
            RecomputeVisibleAudibleOnScreen();
            _fsm.ChangeState((byte)DropperPilotState.FreeFalling);
        }
        public void SetHitResult(AttackResultEx pendingHitReceivedResult)
        {
            // Overwrites any earlier hit result without checks; passing null clears it.
            _currentHitReceivedResult = pendingHitReceivedResult;
        }
    }
}
