/*
 * An enemy that, during its missile barrage ranged attack, picks a live on-screen target, draws an
 * animated marker over it in the HUD and records that target's 2D position on every update. Init
 * finds the barrage attack's index among RangedAttacks, and IsInMissileBarrageAttack uses that
 * index to gate all barrage logic. StateAttackRanged picks a target on transition, tracks it on
 * update and clears it on return, then always runs the base attack logic. Only the authority
 * chooses the target; other peers get it through WritePacket and ReadPacket. The marker is hidden
 * on Reset, on leaving the barrage and on entering KO.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Paris.Engine;
using Paris.Engine.Attributes;
using Paris.Engine.Audio;
using Paris.Engine.Combat;
using Paris.Engine.Data;
using Paris.Engine.FSM;
using Paris.Engine.Graphics;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Helper;
using Paris.Engine.Input;
using Paris.Engine.Messaging;
using Paris.Engine.Physic;
using Paris.Engine.Stats;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Paris.Game.Attacks;
using Paris.Game.Damage;
using Paris.Game.Data;
using Paris.Engine.Scene;

namespace Paris.Game.Actor
{
  public class EnemySentinelHoming : Enemy
  {
    [GameObjectAttributes]
    [Category("Animation")]
    [Description("Target marker animation set path.")]
    [AnimationPath]
    public string TargetMarkerPath { get; set; } = "";

    [GameObjectAttributes]
    [Category("Animation")]
    [Description("Target marker animation name.")]
    public string TargetMarkerAnimation { get; set; } = "";

    [GameObjectAttributes]
    [Category("Animation")]
    [Description("Target marker height ratio (0 = target's feet, 1 = target's top of head).")]
    public float TargetMarkerHeightRatio { get; set; } = 0.6f;

    [GameObjectAttributes]
    [Category("Attacks")]
    [Description("ID of the Attack Setting for the barrage attack.")]
    public EnemyAttackID MissileBarrageAttack { get; set; } = new EnemyAttackID();

    /// <summary>
    /// Stays hidden when TargetMarkerPath is empty, and only ticks and renders while Visible.
    /// </summary>
    private Animator2d _targetMarker = new Animator2d();
    /// <summary>
    /// Index into RangedAttacks, -1 until Init resolves it from MissileBarrageAttack.
    /// </summary>
    private int _missileBarrageEnemyAttackIndex = -1;

    private Actor2d _missileBarrageTarget;

    /// <summary>
    /// Copy of the target's 2D position taken on each barrage update, exposed read-only;
    /// Vector2.Zero when there is no target.
    /// </summary>
    private Vector2 _lastMissileBarrageTargetPosition2D = Vector2.Zero;

    /// <summary>
    /// The target's world position; RenderHUD treats Z as height and subtracts it from screen Y.
    /// </summary>
    private Vector3 _markerPos = Vector3.Zero;

    /// <summary>
    /// Only Y is ever set, in UpdateBarrageTargetMarkerPosition; RenderHUD subtracts the whole
    /// vector.
    /// </summary>
    private Vector2 _markerOffset = Vector2.Zero;

    public Vector2 LastMissileBarrageTargetPosition2D
    {
      get
      {
        return this._lastMissileBarrageTargetPosition2D;
      }
    }

    private bool IsInMissileBarrageAttack
    {
      get
      {
        // Matches by attack ID, so any current enemy attack with the same ID as the ranged entry
        // at the resolved index counts as the barrage.
        return this.CurrentEnemyAttack != null && this.CurrentEnemyAttack.ID == this.RangedAttacks[this._missileBarrageEnemyAttackIndex].ID;
      }
    }

    public override void Init()
    {
      base.Init();
      this.MissileBarrageAttack.Source = this;
      (_, int missileBarrageEnemyAttackIndex1) = this.MissileBarrageAttack.GetIsMeleeAndIndex();
      this._missileBarrageEnemyAttackIndex = missileBarrageEnemyAttackIndex1;
      // With no path the marker is never initialised, and StateAttackRanged repeats this check, so
      // it never turns visible.
      if (string.IsNullOrEmpty(this.TargetMarkerPath))
      {
        this._targetMarker.Visible = false;
      }
      else
      {
        this._targetMarker.AnimationSetPath = this.TargetMarkerPath;
        this._targetMarker.Init();
        this._targetMarker.CurrentAnimationName = this.TargetMarkerAnimation;
      }
    }

    public override void Reset()
    {
      base.Reset();
      this._missileBarrageTarget = (Actor2d) null;
      this._targetMarker.Visible = false;
      this._lastMissileBarrageTargetPosition2D = Vector2.Zero;
    }

    public override void Tick(float deltaTime)
    {
      base.Tick(deltaTime);
      if (!this._targetMarker.Visible)
        return;
      this._targetMarker.Tick(deltaTime);
    }

    public override void RenderHUD()
    {
      base.RenderHUD();
      if (!this._targetMarker.Visible)
        return;
      // World to screen: subtract the camera position, lift by Z, then subtract the offset. For
      // example, marker (300, 200, 10), camera (100, 50) and offset Y 36 give (200, 150), then
      // (200, 140), then (200, 104).
      Vector2 position = (this._markerPos.ToVector2() - Scene2d.Active.CurrentCamera.Position2D - new Vector2(0.0f, this._markerPos.Z)) - this._markerOffset;
      this._targetMarker.SetPosition(position);
      this._targetMarker.Render();
    }

    private bool DetermineMissileBarrageTarget()
    {
      List<GameObject2d> gameObject2dList = new List<GameObject2d>();
      // Candidate kinds follow the attack box flags: NonPlayerCharacter objects if the Enemy flag
      // is set, Player objects if the Player flag is set, or both.
      CollisionFlag attackBoxDefaultType = this.GetAttackBoxDefaultType();
      if ((attackBoxDefaultType & CollisionFlag.Enemy) != CollisionFlag.None)
        gameObject2dList.AddRange((IEnumerable<GameObject2d>) this.Scene.GetGameObjectsOfType<NonPlayerCharacter>());
      if ((attackBoxDefaultType & CollisionFlag.Player) != CollisionFlag.None)
        gameObject2dList.AddRange((IEnumerable<GameObject2d>) this.Scene.GetGameObjectsOfType<Player>());
      // Drops null, inactive and off-screen objects, and characters that are dead.
      gameObject2dList.RemoveAll((Predicate<GameObject2d>) (target => target == null || !target.Active || (!target.IsVisibleOnScreen || target is Character && (target as Character).IsDead)));
      if (gameObject2dList.Count > 0)
      {
        // Picks one survivor by a random index from 0 to Count - 1.
        this._missileBarrageTarget = (Actor2d) gameObject2dList[ParisMath.GetRandom(0, gameObject2dList.Count - 1)];
        return true;
      }
      // Clears any earlier target so a failed search leaves nothing to track.
      this._missileBarrageTarget = (Actor2d) null;
      return false;
    }

    private void UpdateBarrageTargetMarkerPosition()
    {
      // Without a visible marker the position and offset are not updated at all.
      if (this._missileBarrageTarget == null || !this._targetMarker.Visible)
        return;
      this._markerPos = this._missileBarrageTarget.Position;
      Rectangle bounds = this._missileBarrageTarget.GetVulnerabilityBoxesBounds(false);
      int height = bounds.Height;
      // A zero-height bounds keeps the previous offset, though the position was already copied.
      if (height <= 0)
        return;
      // With Height 60, Bottom 0 and ratio 0.6 the offset is 36, which RenderHUD subtracts to draw
      // the marker 36 units higher.
      this._markerOffset.Y = (float) height * this.TargetMarkerHeightRatio - (float) bounds.Bottom;
    }

    private void UpdateLastBarrageTargetPosition()
    {
      // A null target yields Vector2.Zero.
      this._lastMissileBarrageTargetPosition2D = this._missileBarrageTarget?.Position2D ?? Vector2.Zero;
    }

    public override bool ReadPacket(BinaryReader packetReader, bool forGameSync)
    {
      // Reads the flag written first by WritePacket, before base data, so both sides keep the same
      // field order.
      if (packetReader.ReadBoolean())
      {
        this._missileBarrageTarget = (Actor2d) NetworkHelper.ReadGORef(packetReader);
        // Forces the barrage attack so IsInMissileBarrageAttack holds on the receiving peer.
        this.CurrentEnemyAttack = this.RangedAttacks[this._missileBarrageEnemyAttackIndex];
      }
      else
        this._missileBarrageTarget = (Actor2d) null;
      return base.ReadPacket(packetReader, forGameSync);
    }

    public override void WritePacket(BinaryWriter packetWriter, bool forGameSync)
    {
      // The target is sent only while in AttackRanged with the barrage attack; otherwise just
      // false.
      if (this._fsm.IsInState((byte) EnemyState.AttackRanged) && this.IsInMissileBarrageAttack)
      {
        packetWriter.Write(true);
        NetworkHelper.WriteGORef(packetWriter, this._missileBarrageTarget);
      }
      else
        packetWriter.Write(false);
      base.WritePacket(packetWriter, forGameSync);
    }

    protected override void StateAttackRanged(StateStep stateStep, float deltaTime)
    {
      switch (stateStep)
      {
        case StateStep.OnTransition:
          // The authority picks a fresh target; other peers go on only if a target already arrived
          // in a packet. A failed search sets the target to null, so that branch is skipped.
          if (this.IsInMissileBarrageAttack && (this.HasAuthority && this.DetermineMissileBarrageTarget() || this._missileBarrageTarget != null))
          {
            this._targetMarker.Visible = !string.IsNullOrEmpty(this.TargetMarkerPath);
            if (this._targetMarker.Visible)
              this._targetMarker.Play(this.TargetMarkerAnimation, false, 1f);
            // The marker must be made visible first, because the position update returns early
            // while it is hidden.
            this.UpdateBarrageTargetMarkerPosition();
            this.UpdateLastBarrageTargetPosition();
            break;
          }
          break;
        case StateStep.OnUpdate:
          if (this.IsInMissileBarrageAttack)
          {
            this.UpdateBarrageTargetMarkerPosition();
            this.UpdateLastBarrageTargetPosition();
            break;
          }
          break;
        case StateStep.OnReturn:
          if (this.IsInMissileBarrageAttack)
          {
            // The recorded last target position is left as it was.
            this._targetMarker.Visible = false;
            this._missileBarrageTarget = (Actor2d) null;
            break;
          }
          break;
      }
      this.BaseStateAttack(stateStep, deltaTime);
    }

    protected override void StateKO(StateStep stateStep, float deltaTime)
    {
      // Hides the marker on entering KO; the target reference is not cleared here.
      if (stateStep == StateStep.OnTransition)
        this._targetMarker.Visible = false;
      base.StateKO(stateStep, deltaTime);
    }
  }
}
