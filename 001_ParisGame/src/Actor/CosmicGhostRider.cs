/*
 * Adds a playable character on top of Player with five extra behaviours: a rope ("web pull")
 * launched during the heavy swing, a held power attack, a rising attack that chains a follow-up
 * once its grenade dies, a tackle that drops a timed trail of projectiles, and a special that
 * dashes across the screen from off-screen. Control runs through FSM states registered in
 * AddStates. Each tick of the heavy swing extends the rope, and DetectWebPullHitTarget either
 * grabs an enemy into WebPull or grazes it into WebPullBack; WebPull hands off to the delivered
 * attack once the target is close. One DistortionOverlayComponent (rope body) and one Animator2d
 * (rope tip) are shared by every rope state, driven by _webPullUnrollTimer and
 * _webPullBackInitialDistance. A passive raises max ammo when a victim dies during the delivered
 * attack, and TryConsumeAmmo lowers it again as shots are spent.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

using Paris.Engine;
using Paris.Engine.Attributes;
using Paris.Engine.Audio;
using Paris.Engine.Combat;
using Paris.Engine.Context;
using Paris.Engine.Damage;
using Paris.Engine.FSM;
using Paris.Engine.Graphics;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Helper;
using Paris.Engine.Messaging;
using Paris.Engine.Physic;
using Paris.Engine.Scene;
using Paris.Engine.Types;
using Paris.Engine.Utilities;

using Paris.Game.Actor;
using Paris.Game.Attacks;
using Paris.Game.Combat;
using Paris.Game.Data;
using Paris.Game.Damage;
using Paris.Game.Effects;
using Paris.Game.System.Components;

namespace Paris.Game.Actor
{
  public class CosmicGhostRider : Player
  {
    /// <summary>
    /// State ids cast to byte for _fsm; WebPull is pinned at 41, and Count/Custom give the value at
    /// which the next enum continues numbering.
    /// </summary>
    protected enum WebUsingPlayerState
    {
      WebPull = 41,
      Count,
      Custom = Count
    }

    /// <summary>
    /// Numbering continues from WebUsingPlayerState.Count, so WebPullDeliveredAttack is 42,
    /// WebPullBack 43, PowerHoldAttack 44 and AttackRisingFollowUp 45; these bytes are passed to
    /// the same _fsm as the base PlayerState ids.
    /// </summary>
    protected enum CosmicGhostRiderState
    {
      WebPullDeliveredAttack = (int)WebUsingPlayerState.Count,
      WebPullBack,
      PowerHoldAttack,
      // AttackRising
      AttackRisingFollowUp,
      Count,
      Custom = Count
    }

    /// <summary>
    /// Position held before the special teleports the actor off screen; it is written back when the
    /// dash reaches its goal.
    /// </summary>
    private Vector3 _oldPositionSpecial = Vector3.Zero;
    /// <summary>
    /// Screen width captured in Init and truncated to a whole number; combined with CameraPosX it
    /// gives the off-screen x targets of the special.
    /// </summary>
    private float _screenSize;
    /// <summary>
    /// Baseline body collision mask. Reset and the special's Start capture it, and the rising
    /// attack's Finalize and the special write it back after the mask has been cleared.
    /// </summary>
    private CollisionFlag _collisionMask;

    /// <summary>
    /// Number of trail projectiles per tackle; StateTackleAttack divides the tackle animation's
    /// duration by this count to space them evenly.
    /// </summary>
    [GameObjectAttributes, Category("CosmicGhostRider")]
    public int TackleFireTrailCount { get; set; } = 4;

    /// <summary>
    /// Recomputed at each tackle Start from the animation duration, so the value set here is
    /// replaced before the Loop reads it.
    /// </summary>
    [GameObjectAttributes, Category("CosmicGhostRider")]
    public float TackleFireTrailDelay { get; set; } = 0.2f;

    /// <summary>
    /// Scaled by CurrentHeroInfo.EnergyCost and truncated to int before spending, e.g. 2 × 1.5
    /// gives 3.
    /// </summary>
    [GameObjectAttributes, Category("CosmicGhostRider")]
    public int TackleFireTrailEnergyCost { get; set; } = 2;

    /// <summary>
    /// Grenade fired during AttackRising; StateAttackRising polls it and switches to the follow-up
    /// once it reports IsDead.
    /// </summary>
    private ShotProjectile _grenadeProjectile;

    /// <summary>
    /// Trail projectile stats, taken from the current attack's first projectile step at tackle
    /// Start and cleared in Finalize.
    /// </summary>
    private ProjectileAttackStats _fireTrailProjectile;
    /// <summary>
    /// Trail projectiles counted so far in this tackle; compared with TackleFireTrailCount and
    /// against the timer.
    /// </summary>
    private int _fireTrailSpawnedCount;
    /// <summary>
    /// Elapsed tackle time, started half a delay below zero so the first spawn is offset from the
    /// tackle's start.
    /// </summary>
    private float _fireTrailTimer;
    private AttackID _powerHoldAttack = new AttackID(AttackTypes.CosmicGhostRiderPowerHoldAttack);
    private AttackID _attackRisingFollowUp = new AttackID(AttackTypes.CosmicGhostRiderAttackRisingFollowUp);
    /// <summary>
    /// Result of the energy spend at tackle Start; when false, the tackle Loop spawns no trail.
    /// </summary>
    private bool _fireTrailEnoughEnergy = true;

    /// <summary>
    /// Distance in pixels beyond the camera's screen edge at which the special dash starts and
    /// ends.
    /// </summary>
    [GameObjectAttributes, Category("CosmicGhostRider")]
    public int SpecialOutscreenPosOffset { get; set; } = 150;

    /// <summary>
    /// Camera targeting is dropped for the whole special because the actor is moved outside the
    /// visible screen.
    /// </summary>
    public override bool ShouldCameraTarget { get { return base.ShouldCameraTarget && !_fsm.IsInState(SpecialAttackState); } }

    #region Chain Pull
    protected const string CATEGORY_COMBAT_CHAIN_PULL = "Combat - Chain Pull";

    /// <summary>
    /// Longest rope in pixels; Init copies it into DistortionRenderer.MaxLength, and it is the
    /// default pull-back distance.
    /// </summary>
    [GameObjectAttributes, Category(CATEGORY_COMBAT_CHAIN_PULL)]
    public int WebPullMaxLength { get; set; } = 400;

    /// <summary>
    /// Retraction speed in pixels per second; pull-back duration is distance / speed, e.g. 400 /
    /// 1000 = 0.4 s.
    /// </summary>
    [GameObjectAttributes, Category(CATEGORY_COMBAT_CHAIN_PULL)]
    public int WebPullBackSpeed { get; set; } = 1000;

    [GameObjectAttributes, Category(CATEGORY_COMBAT_CHAIN_PULL)]
    [ConditionalProperty("Paris.Game.Actor.WebUsingPlayer.StaticCanWebPullFromHeavySwing", false, nameof(WebPullCapturedAttack))]
    public AttackID WebPullCapturedAttack { get; set; } = new AttackID(AttackTypes.PlayerWebPullCapturedAttack);

    [GameObjectAttributes, Category(CATEGORY_COMBAT_CHAIN_PULL)]
    [ConditionalProperty("Paris.Game.Actor.WebUsingPlayer.StaticCanWebPullFromHeavySwing", false, nameof(WebPullGrazedAttack))]
    public AttackID WebPullGrazedAttack { get; set; } = new AttackID(AttackTypes.PlayerWebPullGrazedAttack);

    [GameObjectAttributes, Category(CATEGORY_COMBAT_CHAIN_PULL)]
    [ConditionalProperty("Paris.Game.Data.CharacterInfo.StaticCanWebPullFromHeavySwing", false, nameof(WebPullRopeAnchor))]
    public string WebPullRopeAnchor { get; set; } = Actor2d.SHOOT_OFFSET;

    [GameObjectAttributes, Category(CATEGORY_COMBAT_CHAIN_PULL)]
    [ConditionalProperty("Paris.Game.Data.CharacterInfo.StaticCanWebPullFromHeavySwing", false, nameof(WebPullRopeTipIdleAnimation))]
    public AnimationID WebPullRopeTipIdleAnimation { get; set; } = new AnimationID("Webtip");

    [GameObjectAttributes, Category(CATEGORY_COMBAT_CHAIN_PULL)]
    [ConditionalProperty("Paris.Game.Data.CharacterInfo.StaticCanWebPullFromHeavySwing", false, nameof(WebPullRopeTipGrazedAnimation))]
    public AnimationID WebPullRopeTipGrazedAnimation { get; set; } = new AnimationID("Webtipend");

    /// <summary>
    /// Reads through to the tip animator and returns an empty string when none exists. The setter
    /// creates the animator on demand and re-inits it in editor mode so a changed path takes effect
    /// without an Init call.
    /// </summary>
    [GameObjectAttributes, Category(CATEGORY_COMBAT_CHAIN_PULL)]
    [ConditionalProperty("Paris.Game.Actor.WebUsingPlayer.StaticCanWebPullFromHeavySwing", false, nameof(WebPullRopeAnimationSetPath))]
    [AnimationPath]
    public string WebPullRopeAnimationSetPath
    {
      get
      {
        if (_webPullTipAnimator == null)
        {
          return "";
        }

        return _webPullTipAnimator.AnimationSetPath;
      }
      set
      {
        if (_webPullTipAnimator == null)
        {
          _webPullTipAnimator = new Animator2d();
        }

        _webPullTipAnimator.AnimationSetPath = value;

        if (ContextManager.Singleton.EditorMode)
        {
          _webPullTipAnimator.Init();
        }
      }
    }

    /// <summary>
    /// Number of distortion slices the rope can hold: MaxLength divided by SliceThickness with
    /// integer division, e.g. 400 / 4 = 100.
    /// </summary>
    public int WebPullCurrentDissolveTableLength
    {
      get
      {
        var distortionRenderer = _webPullRopeComponent.DistortionRenderer;
        return distortionRenderer.MaxLength / distortionRenderer.SliceThickness;
      }
    }

    [GameObjectAttributes, Category(CATEGORY_COMBAT_CHAIN_PULL)]
    [ConditionalProperty("Paris.Game.Actor.WebUsingPlayer.StaticCanWebPullFromHeavySwing", false, nameof(WebPullDeliveredAttack))]
    public AttackID WebPullDeliveredAttack { get; set; } = new AttackID(AttackTypes.PlayerWebPullDeliveredAttack);
    /// <summary>
    /// Rope tip sprite. It is not added as a component, so Tick, Render, Reset and Uninit drive it
    /// by hand.
    /// </summary>
    protected Animator2d _webPullTipAnimator = new Animator2d();
    /// <summary>
    /// Rope body drawn by a distortion renderer, with a small negative priority offset relative to
    /// its owner.
    /// </summary>
    protected DistortionOverlayComponent _webPullRopeComponent = new DistortionOverlayComponent() { PriorityOffset = -0.00005f };
    /// <summary>
    /// Set when the rope is launched in the heavy swing so the launch happens once per swing;
    /// ReadPacket also mirrors it from replicated rope visibility.
    /// </summary>
    protected bool _webPullExtended = false;
    /// <summary>
    /// Time since the rope began moving in the current state. It fades the rope's wave and, during
    /// extension, times out the launch.
    /// </summary>
    protected float _webPullUnrollTimer;
    /// <summary>
    /// Render priority of the tip while grabbing; null means the tip uses the actor's own priority.
    /// </summary>
    protected float? _webPullTipPriority;
    /// <summary>
    /// Rope length that a pull-back starts from; it is set from raycast hits, graze distance,
    /// replicated messages or WebPullMaxLength.
    /// </summary>
    protected int _webPullBackInitialDistance;
    /// <summary>
    /// Total pull-back time, derived from the initial distance and WebPullBackSpeed at pull-back
    /// Start.
    /// </summary>
    protected float _webPullBackDuration;
    /// <summary>
    /// Countdown before the tug animation plays during pull-back.
    /// </summary>
    protected float _webPullBackBuffer;
    protected bool _isWellPullTugPlayed = false;
    /// <summary>
    /// Raycast reused every refresh to stop the rope at the first collision along the facing
    /// direction.
    /// </summary>
    private RayCastInfo _webPullRay = new RayCastInfo(Vector2.Zero, Vector2.Zero);
    #endregion
    #region Ammo
    /// <summary>
    /// Hold time used for the power hold attack when this object is not the active player, because
    /// no button hold timer applies then.
    /// </summary>
    [GameObjectAttributes, Category("Combat")]
    public float TeamSwapPowerAttackHoldDuration { get; set; } = 1.0f;
    #endregion

    /// <summary>
    /// Attack stats resolved from the AttackID properties in SetupAttacks.
    /// </summary>
    private MeleeAttackStats _webPullCapturedAttack;
    private MeleeAttackStats _webPullGrazedAttack;
    private PlayerAttackStats _webPullDeliveredAttack;

    #region Passive Ability
    /// <summary>
    /// Ammount of extra shots added to the total number of charges after defeating an enemy with the charged attack.
    /// </summary>
    [GameObjectAttributes, Category("Passive Ability"), Description("Ammount of extra shots added to the total number of charges after defeating an enemy with the charged attack.")]
    public int PassiveExtraAmmo { get; set; } = 4;

    /// <summary>
    /// Zero until the first SetPlayerInfo, which captures MaxAmmo here; later calls use it to undo
    /// the passive boost.
    /// </summary>
    private int _regularMaxAmmo;
    /// <summary>
    /// Regular max ammo plus PassiveExtraAmmo, captured together with _regularMaxAmmo.
    /// </summary>
    private int _passiveBoostedMaxAmmo;
    #endregion

    /// <summary>
    /// State whose kills trigger the passive; WebPull transitions into it when the target is within
    /// delivered-attack range.
    /// </summary>
    protected PlayerState WebPullResultState { get { return (PlayerState)CosmicGhostRiderState.WebPullDeliveredAttack; } }

    /// <summary>
    /// Left edge used for off-screen positions in the special, read from the current camera's 2D
    /// position.
    /// </summary>
    public float CameraPosX
    {
      get
      {
        return Scene.CurrentCamera.Position2D.X;
      }
    }

    private float _oldWebPullDistance;

    #region Chain Pull Properties

    #region Hide/Show by Property Dependency

    /// <summary>
    /// Editor visibility predicate for the rope properties. A null or non-CosmicGhostRider object
    /// yields true, so dependent properties stay shown.
    /// </summary>
    public static bool StaticCanWebPullFromHeavySwing(object o)
    {
      return (o as CosmicGhostRider)?.WebPullCanActivate ?? true;
    }

    [GameObjectAttributes, Category(CATEGORY_COMBAT_CHAIN_PULL)]
    public bool WebPullCanActivate { get; set; }
    #endregion


    #endregion

    /// <summary>
    /// Preloads the rope animation set in game mode, binds tip animation IDs to the tip animator,
    /// and configures and registers the rope component, which starts hidden.
    /// </summary>
    public override void Init()
    {
      base.Init();

      if (!ContextManager.Singleton.EditorMode)
      {
        if (WebPullCanActivate)
        {
          // Preload (aka load without setting it) required animations at init
          Animator2dData.Load(WebPullRopeAnimationSetPath);
        }
      }

      // Binding both IDs to the tip animator lets GetAnimID resolve them against the tip's
      // animation set, not the body's.
      WebPullRopeTipIdleAnimation.Source = _webPullTipAnimator;
      WebPullRopeTipGrazedAnimation.Source = _webPullTipAnimator;

      _webPullRopeComponent.Visible = false;
      _webPullRopeComponent.DistortionRenderer.DistortAxis = DistortionRenderer.Axis.Y;
      // Copied once here; code shown elsewhere does not update MaxLength when WebPullMaxLength
      // changes after Init.
      _webPullRopeComponent.DistortionRenderer.MaxLength = WebPullMaxLength;
      AddComponent(_webPullRopeComponent);

      // Rope body and tip share a single animation set path, then each is initialised.
      _webPullRopeComponent.AnimationSetPath = WebPullRopeAnimationSetPath;
      _webPullTipAnimator.AnimationSetPath = WebPullRopeAnimationSetPath;

      _webPullRopeComponent.Init();
      _webPullTipAnimator.Init();

      _screenSize = (int)Renderer.Singleton.ScreenSize.X;
    }

    /// <summary>
    /// Releases the tip animator and detaches the rope component that Init added.
    /// </summary>
    public override void Uninit()
    {
      base.Uninit();

      _webPullTipAnimator.Uninit();
      RemoveComponent(_webPullRopeComponent);
    }

    /// <summary>
    /// Drops projectile references from a previous life, takes the current collision mask as the
    /// baseline and hides the rope.
    /// </summary>
    public override void Reset()
    {
      base.Reset();

      _grenadeProjectile = null;
      _fireTrailProjectile = null;

      _collisionMask = BodyComponent.CollisionMask;

      _webPullTipAnimator.Reset();
      _webPullTipAnimator.Visible = false;
      _webPullRopeComponent.Visible = false;
      _webPullUnrollTimer = 0.0f;
      _webPullExtended = false;
    }

    /// <summary>
    /// Appends rope visibility after the base data; ReadPacket must read it at the same position.
    /// </summary>
    public override void WritePacket(BinaryWriter packetWriter, bool forGameSync)
    {
      base.WritePacket(packetWriter, forGameSync);

      packetWriter.Write(_webPullRopeComponent.Visible);
    }

    /// <summary>
    /// Reads rope visibility after the base data. A hidden rope also hides the tip, and
    /// _webPullExtended follows visibility so a replica's heavy swing does not relaunch a rope that
    /// is already out.
    /// </summary>
    public override bool ReadPacket(BinaryReader packetReader, bool forGameSync)
    {
      var retVal = base.ReadPacket(packetReader, forGameSync);

      var newWebPullRopeVisible = packetReader.ReadBoolean();
      _webPullRopeComponent.Visible = newWebPullRopeVisible;


      if (newWebPullRopeVisible == false)
      {
        _webPullTipAnimator.Visible = false;
      }

      _webPullExtended = newWebPullRopeVisible;

      return retVal;
    }

    /// <summary>
    /// On the first call, records the regular and boosted max ammo, e.g. MaxAmmo 8 with
    /// PassiveExtraAmmo 4 gives 12. Later calls put CurrentHeroInfo.MaxAmmo back to the regular
    /// value.
    /// </summary>
    protected override void SetPlayerInfo(GamePlayerInfo playerInfo)
    {
      base.SetPlayerInfo(playerInfo);

      if (_regularMaxAmmo == 0)
      {
        _regularMaxAmmo = MaxAmmo;
        _passiveBoostedMaxAmmo = MaxAmmo + PassiveExtraAmmo;
      }
      else
      {
        // if the max ammo was changed by passive ability then revert it when the character is reset
        CurrentHeroInfo.MaxAmmo = _regularMaxAmmo;
      }
    }

    /// <summary>
    /// Registers the rope, delivered-attack, power-hold and rising follow-up states after the base
    /// states.
    /// </summary>
    protected override void AddStates()
    {
      base.AddStates();

      _fsm.AddState(StateWebPull);
      _fsm.AddState(StateWebPullDeliveredAttack);
      _fsm.AddState(StateWebPullBack);
      _fsm.AddState(StatePowerHoldAttack);
      _fsm.AddState(StateAttackRisingFollowUp);
    }

    /// <summary>
    /// The "ChainLaunch" animation event sets WebPullCanActivate, and the heavy swing's Loop then
    /// launches the rope on its next tick.
    /// </summary>
    public override void AnimationStringMessageReceived(Animator2d animator, string messageName)
    {
      base.AnimationStringMessageReceived(animator, messageName);

      if (messageName == "ChainLaunch")
      {
        WebPullCanActivate = true;
      }
    }

    /// <summary>
    /// Stop like nothing happened
    /// </summary>
    public override void StartKnockdownHit()
    {
      // A visible rope is hidden along with its tip, and the grab target is released before the
      // base knockdown starts.
      if (_webPullRopeComponent.Visible)
      {
        _webPullRopeComponent.Visible = false;
        _webPullTipAnimator.Visible = false;
        _webPullTipPriority = null;

        SetGrabTarget(null);
      }

      base.StartKnockdownHit();
    }


    #region Chain Pull Helper

    /// <summary>
    /// Thin hit strip, WebPullWebReach wide and 8 high, raised by WebPullWebHeightFromGround and
    /// placed relative to this actor by ParisMath.OffsetExt.
    /// </summary>
    protected Rectangle GetWebPullGrabRect()
    {
      return ParisMath.OffsetExt(new Rectangle(0, -GameSettings.Singleton.WebPullWebHeightFromGround,
        GameSettings.Singleton.WebPullWebReach, 8)
        , this);
    }

    /// <summary>
    /// Depth band from settings, shifted to the actor's Y so only enemies on a similar lane are
    /// caught.
    /// </summary>
    protected Range GetWebPullGrabDepth()
    {
      return GameSettings.Singleton.WebPullWebDepth.Offset(Position.Y);
    }

    /// <summary>
    /// Scans enemies' vulnerability boxes and returns true at the first one that qualifies. When
    /// handleHit is false it tests without side effects; without authority it returns false.
    /// </summary>
    protected bool DetectWebPullHitTarget(bool handleHit)
    {
      if (!HasAuthority)
      {
        return false;
      }

      var hitBox = GetWebPullGrabRect();
      var hitDepth = GetWebPullGrabDepth();

      var enemies = Scene.GetGameObjectsOfType<Enemy>().Cast<Enemy>();

      foreach (var enemy in enemies)
      {
        var vCount = enemy.GetVulnerabilityBoxCount();

        for (var vIndex = 0; vIndex < vCount; vIndex++)
        {
          var vBox = enemy.GetVulnerabilityBox(vIndex);
          var vBoxDepth = enemy.Get3DVulnerabilityBoxDepth(vIndex);

          // A box qualifies only if its enemy is active, alive, on screen, grounded and not opted
          // out of web pull, its owner is in front of this actor, and it overlaps both the grab
          // strip and the depth band.
          if (
                enemy.Active &&
                !enemy.IsDead &&
                enemy.IsVisibleOnScreen &&
                enemy.IsOnGround &&
                !enemy.ShouldIgnoreWebPull &&
                IsFacing(enemy.GetVulnerabilityBoxOwner(vIndex)) &&
                hitBox.Intersects(vBox) &&
                hitDepth.Intersects(vBoxDepth)
           )
          {
            if (handleHit)
            {
              int attackResult = (int)AttackResult.Hit;
              // Rope length reaches to just in front of the target, e.g. target x 300, actor x 100
              // and offset 20 give 180; the result is clamped at 0.
              var activeRopeLength = Math.Max((int)Math.Abs(enemy.GetVulnerabilityBoxOwner(vIndex).Position.X - Position.X) - GameSettings.Singleton.WebPullGrabOffsetInFrontOfTarget, 0);

              RefreshActiveWebPullRopeVisual(activeRopeLength);


              // A grabbable enemy starts a pull; any other enemy is grazed, which retracts the
              // rope and applies the grazed attack.
              if (enemy.CanCurrentlyBeGrabbed)
              {
                AudioManagerBase.Singleton.PlaySound(CurrentCharacterInfo.WebPullGrabStartSound);

                SetGrabTarget(enemy);

                // The grab target is replicated, and WebPullerStart is handled in ProcessMessage,
                // which starts the enemy's pulled behaviour.
                ReplicationPlayer.ReplicateGrabTarget = true;
                SendMessage(this, GameMessages.WebPullerStart, new GameObjectNetworkMessageExtraInfo(enemy));

                _fsm.ChangeState((byte)WebUsingPlayerState.WebPull);
              }
              else
              {
                // Flattening the rope's displacement before the retract state starts means the
                // graze pull-back starts from a straight rope.
                _webPullRopeComponent.DistortionRenderer.ApplyConstant(0);
                _webPullBackInitialDistance = (int)Math.Abs(Position2D.X - enemy.GetVulnerabilityBoxOwner(vIndex).Position2D.X);
                _fsm.ChangeState((byte)CosmicGhostRiderState.WebPullBack);

                // A null result from the direct attack is treated as no damage, so it counts as
                // deflected.
                var checkBlock = enemy.ApplyAttackDirect(enemy.Position, _webPullGrazedAttack.GenerateDamageInfo(this), vIndex);

                var wasDeflected = !(checkBlock?.DidDamage ?? false);
                AudioManagerBase.Singleton.PlaySound(wasDeflected ? CurrentCharacterInfo.WebPullTargetDeflectedSound : CurrentCharacterInfo.WebPullTargetGrazedSound);

                // A grazed attack that did no damage was deflected and counts as Blocked; one that
                // did damage counts as a Hit.
                attackResult = wasDeflected ? (int)AttackResult.Blocked : (int)AttackResult.Hit;
              }

              // Hit feedback: sound, a short freeze on both characters, shake on the target, and a
              // hit effect placed just in front of it.
              if (attackResult != (int)AttackResult.DeflectedLight)
              {
                AudioManagerBase.Singleton.PlaySound(CurrentCharacterInfo.WebPullGeneralHitTargetSound);

                StartFreeze(0.1f);

                (enemy.GetVulnerabilityBoxOwner(vIndex) as Character)?.StartFreeze(0.1f);
                (enemy.GetVulnerabilityBoxOwner(vIndex) as Character)?.StartBlockShake();

                // Hit point sits the grab offset in front of the target, on this actor's side, at
                // the grab strip's vertical centre.
                var hitPos = new Vector2(enemy.GetVulnerabilityBoxOwner(vIndex).Position.X - (IsFacingRight ? 1 : -1) * GameSettings.Singleton.WebPullGrabOffsetInFrontOfTarget, hitBox.Center.Y);

                var damageInfoEx = new DamageInfoEx(this);
                damageInfoEx.Setup(_webPullCapturedAttack);

                var attackResultEx = new AttackResultEx(enemy.GetVulnerabilityBoxOwner(vIndex), damageInfoEx)
                {
                  Result = attackResult,
                  Overlap = ParisMath.OffsetExt(new Rectangle(-8, -8, 16, 16), hitPos)
                };

                attackResultEx.SpawnHitFX();
              }
            }
            // Returns true for a qualifying box even when handleHit is false, so callers can use
            // it as a pure test.
            return true;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Places the rope at the animation anchor, applies a fading sine wave, shortens it by the
    /// anchor's forward offset, stops it at walls while nothing is grabbed, tapers the far end and
    /// positions the tip sprite.
    /// </summary>
    protected void RefreshActiveWebPullRopeVisual(int? optionalLength = null)
    {
      var webPullRopeComponent = _webPullRopeComponent.DistortionRenderer;

      var animationJointOffset = GetAnchorPoint(WebPullRopeAnchor);

      // The anchor can be absent on the current animation frame; the rope and tip are then hidden
      // and the offset cleared.
      if (animationJointOffset != null)
      {
        _webPullRopeComponent.Visible = true;
        _webPullTipAnimator.Visible = true;

        if (_webPullTipAnimator.CurrentAnimationID != WebPullRopeTipIdleAnimation.GetAnimID())
        {
          _webPullTipAnimator.CurrentAnimationID = WebPullRopeTipIdleAnimation.GetAnimID();
        }

        _webPullRopeComponent.Offset = animationJointOffset.Value;
      }
      else
      {
        _webPullTipAnimator.Visible = false;
        _webPullRopeComponent.Visible = false;
        _webPullRopeComponent.Offset = Vector3.Zero;
        return;
      }

      // Rope unroll
      var curveIntensity = 1 - ParisMath.Clamp(_webPullUnrollTimer / GameSettings.Singleton.WebPullUnrollDuration, 0, 1);
      // Cubing makes the wave die out quickly, e.g. halfway through the unroll duration 1 − 0.5 =
      // 0.5 becomes 0.125.
      curveIntensity = curveIntensity * curveIntensity * curveIntensity;
      webPullRopeComponent.ApplySine(_webPullUnrollTimer * 16, GameSettings.Singleton.WebPullUnrollCurveCycleLength, curveIntensity * GameSettings.Singleton.WebPullUnrollCurveIntensity);
      webPullRopeComponent.CanWrapPattern = true;
      webPullRopeComponent.DistortAxis = DistortionRenderer.Axis.Y;
      var length = optionalLength ?? webPullRopeComponent.MaxLength;
      // Removes the anchor's forward offset so the tip lands at the requested distance from the
      // body, e.g. length 180 with anchor X 30 facing right gives 150.
      length -= ((int)_webPullRopeComponent.Offset.X) * (IsFacingRight ? 1 : -1);
      webPullRopeComponent.CurrentLength = length;

      // Wall test runs only while no target is grabbed; a hit shortens the rope to the wall and
      // stores that length so a later pull-back starts from it.
      if (GrabTarget == null)
      {
        _webPullRay.Start = Position2D + _webPullRopeComponent.Offset.ToVector2();
        _webPullRay.End = _webPullRay.Start + (webPullRopeComponent.MaxLength * HorizontalValue * Vector2.UnitX);
        _webPullRay.TestMask = DirectionTests.All;
        _webPullRay.TestStartContainedByBody = true;
        _webPullRay.TestZ = Position.Z + _webPullRopeComponent.Offset.Z;

        Vector2 result1;

        if (Scene2d.Active.CollisionManager.RayCast(_webPullRay, out result1))
        {
          length = Math.Max((int)Math.Abs(result1.X - _webPullRay.Start.X), 0);
          _webPullBackInitialDistance = length;
        }
      }

      // Capped to MaxLength because optionalLength and the offset correction can exceed the
      // renderer's slice capacity.
      length = Math.Min(length, webPullRopeComponent.MaxLength);
      webPullRopeComponent.CurrentLength = length;

      var taperLength = GameSettings.Singleton.WebPullRoperTaperLength;

      // Scales each slice's displacement by its distance from the far end over the taper length,
      // clamped to 1. With limit 100 and taper 20, slice 90 gets 0.5, slice 99 gets 0.05 and
      // slices below 80 keep full wave.
      for (int i = 0, limit = webPullRopeComponent.CurrentLength; i < limit; i++)
      {
        var taper = (limit - i) / (float)taperLength;
        taper = ParisMath.Clamp(taper, 0, 1);
        webPullRopeComponent.Displacements[i] *= taper;
      }

      webPullRopeComponent.HorizontalFlipped = HorizontalFlipped;

      var ownerAnchor = ParisMath.To2D(Position + _webPullRopeComponent.Offset);

      // Tip x is the anchor plus rope length minus the grab offset plus 16, in the facing
      // direction.
      var webTipSpawnPos = new Vector2(ownerAnchor.X + ((_webPullRopeComponent.DistortionRenderer.CurrentLength - GameSettings.Singleton.WebPullGrabOffsetInFrontOfTarget + 16.0f) * (IsFacingRight ? 1 : -1)), ownerAnchor.Y);

      _webPullTipAnimator.HorizontalFlipped = HorizontalFlipped;
      _webPullTipAnimator.SetPosition(webTipSpawnPos);
    }

    /// <summary>
    /// Same rope setup as RefreshActiveWebPullRopeVisual, except that it shows no tip, runs the
    /// wall raycast regardless of grab target and leaves _webPullBackInitialDistance untouched.
    /// </summary>
    protected void RefreshActiveWebPullBackRopeVisual(int? optionalLength = null)
    {
      var webPullRopeComponent = _webPullRopeComponent.DistortionRenderer;

      var webMeshOrigin = GetAnchorPoint(WebPullRopeAnchor);

      if (webMeshOrigin != null)
      {
        _webPullRopeComponent.Visible = true;
        _webPullRopeComponent.Offset = webMeshOrigin.Value;
      }
      else
      {
        _webPullTipAnimator.Visible = false;
        _webPullRopeComponent.Visible = false;
        _webPullRopeComponent.Offset = Vector3.Zero;
        return;
      }

      // Rope unroll
      var curveIntensity = 1 - ParisMath.Clamp(_webPullUnrollTimer / GameSettings.Singleton.WebPullUnrollDuration, 0, 1);
      curveIntensity = curveIntensity * curveIntensity * curveIntensity;
      webPullRopeComponent.ApplySine(_webPullUnrollTimer * 16, GameSettings.Singleton.WebPullUnrollCurveCycleLength, curveIntensity * GameSettings.Singleton.WebPullUnrollCurveIntensity);
      webPullRopeComponent.CanWrapPattern = true;
      webPullRopeComponent.DistortAxis = DistortionRenderer.Axis.Y;
      var length = optionalLength ?? webPullRopeComponent.MaxLength;
      length -= ((int)_webPullRopeComponent.Offset.X) * (IsFacingRight ? 1 : -1);
      webPullRopeComponent.CurrentLength = length;

      _webPullRay.Start = Position2D + _webPullRopeComponent.Offset.ToVector2();
      _webPullRay.End = _webPullRay.Start + (webPullRopeComponent.MaxLength * HorizontalValue * Vector2.UnitX);
      _webPullRay.TestMask = DirectionTests.All;
      _webPullRay.TestStartContainedByBody = true;
      _webPullRay.TestZ = Position.Z + _webPullRopeComponent.Offset.Z;

      Vector2 result1;

      if (Scene2d.Active.CollisionManager.RayCast(_webPullRay, out result1))
      {
        length = Math.Max((int)Math.Abs(result1.X - _webPullRay.Start.X), 0);
      }

      length = Math.Min(length, webPullRopeComponent.MaxLength);
      webPullRopeComponent.CurrentLength = length;

      var taperLength = GameSettings.Singleton.WebPullRoperTaperLength;

      for (int i = 0, limit = webPullRopeComponent.CurrentLength; i < limit; i++)
      {
        var taper = (limit - i) / (float)taperLength;
        taper = ParisMath.Clamp(taper, 0, 1);
        webPullRopeComponent.Displacements[i] *= taper;
      }

      webPullRopeComponent.HorizontalFlipped = HorizontalFlipped;
    }

    /// <summary>
    /// Runs once per heavy-swing tick after launch. It returns true when the rope caught an enemy;
    /// otherwise it advances the unroll timer and switches to pull-back once WebPullExtendDuration
    /// has passed.
    /// </summary>
    protected bool UpdateWebPullExtension(float deltaTime)
    {
      if (!WebPullCanActivate)
      {
        return false;
      }

      var didHitEnemy = DetectWebPullHitTarget(true);

      if (didHitEnemy)
      {
        return true;
      }

      _webPullUnrollTimer += deltaTime;

      if (_webPullUnrollTimer >= GameSettings.Singleton.WebPullExtendDuration)
      {
        _fsm.ChangeState((byte)CosmicGhostRiderState.WebPullBack);
      }
      else
      {
        RefreshActiveWebPullRopeVisual();
      }

      return false;
    }

    #endregion

    /// <summary>
    /// The rope copies the body's palette index so it matches the current colour scheme.
    /// </summary>
    public override void Render()
    {
      _webPullRopeComponent.Animator.CurrentShaderPaletteIndex = Animator.CurrentShaderPaletteIndex;

      base.Render();

      if (_webPullTipAnimator.Visible)
      {
        var basePriority = GetRenderPriority();

        var tipPriority = _webPullTipPriority ?? basePriority; // no preference

        _webPullTipAnimator.CurrentShaderPaletteIndex = Animator.CurrentShaderPaletteIndex;
        // The tip draws just under either the grab priority or the actor's priority.
        _webPullTipAnimator.Render(tipPriority - 0.0001f);
      }
    }

    /// <summary>
    /// Hides the rope when the actor deactivates mid-pull.
    /// </summary>
    public override void Deactivate()
    {
      base.Deactivate();
      _webPullRopeComponent.Visible = false;
    }

    /// <summary>
    /// With no character info it returns early, and the three rope attack stats stay unresolved.
    /// </summary>
    protected override void SetupAttacks()
    {
      base.SetupAttacks();

      if (CurrentCharacterInfo == null)
      {
        return;
      }

      _webPullCapturedAttack = WebPullCapturedAttack.GetAttack<MeleeAttackStats>();
      _webPullGrazedAttack = WebPullGrazedAttack.GetAttack<MeleeAttackStats>();
      _webPullDeliveredAttack = WebPullDeliveredAttack.GetAttack<PlayerAttackStats>();

      // These checks run only when web pull is enabled at the moment SetupAttacks runs.
      if (WebPullCanActivate)
      {
        Assert.Throw(WebPullCapturedAttack != null, "Invalid WebPullCapturedAttack name: {0}", WebPullCapturedAttack);
        Assert.Throw(WebPullGrazedAttack != null, "Invalid WebPullGrazedAttack name: {0}", WebPullGrazedAttack);
        Assert.Throw(WebPullDeliveredAttack != null, "Invalid WebPullDeliveredAttack name: {0}", WebPullDeliveredAttack);
      }
    }

    public override void Tick(float deltaTime)
    {
      base.Tick(deltaTime);

      if (_fsm.IsInState((byte)PlayerState.AttackRising) && CurrentAttackPhase == AttackPhase.Active)
      {
        // During the rising attack's active phase the body collides with nothing. The mask is
        // restored from _collisionMask by the rising and special attacks' Finalize, and Reset captures it as
        // the baseline.
        BodyComponent.CollisionMask = CollisionFlag.None;
      }

      // The tip animator is ticked here because it is not a registered component.
      _webPullTipAnimator.Tick(deltaTime);
    }

    #region Projectile
    /// <summary>
    /// During the power hold attack each shot spends ammo. When the spend fails, the attack jumps
    /// to recovery and no projectile is fired, so callers receive null.
    /// </summary>
    protected override Projectile ShootProjectileAttack(ProjectileSpawnInfo projectileSpawnInfo)
    {
      if (_fsm.IsInState((byte)CosmicGhostRiderState.PowerHoldAttack) && !TryConsumeAmmo(((PlayerAttackStats)CurrentAttack).AmmoCost))
      {
        PlayAnimation(CurrentAttack.AnimNormal.AnimRecovery.ID);
        CurrentAttackPhase = AttackPhase.Recovery;
        return null;
      }

      var projectile = base.ShootProjectileAttack(projectileSpawnInfo);

      // The rising-attack grenade is remembered so the rising attack can chain its follow-up once
      // that grenade dies.
      if (_fsm.IsInState((byte)PlayerState.AttackRising) && projectile != null && projectile.CurrentAttack.Name == AttackTypes.CosmicGhostRiderGrenade)
      {
        _grenadeProjectile = (ShotProjectile)projectile;
      }

      return projectile;
    }
    #endregion

    /// <summary>
    /// With the passive unlocked, a kill made during the delivered attack raises max ammo to the
    /// boosted value, refills ammo, broadcasts a message and reports the passive as used.
    /// </summary>
    public override void OnAttackOutcome(AttackResult attackResult, int attackBoxIndex, int vulnerabilityBoxIndex)
    {
      base.OnAttackOutcome(attackResult, attackBoxIndex, vulnerabilityBoxIndex);

      if ((IsPassiveUnlocked) && attackResult.VictimHasJustDied)
      {
        if (_fsm.IsInState((byte)WebPullResultState))
        {
          CurrentHeroInfo.MaxAmmo = _passiveBoostedMaxAmmo;
          Ammo = MaxAmmo;
          MessageSystem.Singleton.SendMessage(null, GameMessages.PlayerChangedSoHardyMessage, new PlayerMessageExtraInfo() { PlayerInfo = this.PlayerInfo }, false);

          OnPassiveAbilityInstantlyUsed();
        }
      }
    }

    /// <summary>
    /// After a successful spend, a boosted max ammo shrinks to the current ammo until that falls to
    /// the regular value. For example, with regular 8 and ammo dropping from 12 to 11, the max
    /// becomes 11; at 7 it becomes 8.
    /// </summary>
    public override bool TryConsumeAmmo(int ammoCost)
    {
      var outcome = base.TryConsumeAmmo(ammoCost);

      if (outcome == true)
      {
        if (MaxAmmo > _regularMaxAmmo)
        {
          if (Ammo > _regularMaxAmmo)
          {
            CurrentHeroInfo.MaxAmmo = Ammo;
          }
          else
          {
            CurrentHeroInfo.MaxAmmo = _regularMaxAmmo;
          }
        }
      }

      return outcome;
    }

    /// <summary>
    /// PlayerChangeDirectionInWebPull starts a pull-back from the rope length carried in the
    /// message; WebPullerStart makes the named enemy begin being pulled toward this actor.
    /// </summary>
    public override void ProcessMessage(ParisObject sender, int messageType, MessageExtraInfo param)
    {
      base.ProcessMessage(sender, messageType, param);

      switch (messageType)
      {
        case GameMessages.PlayerChangeDirectionInWebPull:
          {
            if (param is IntNetworkMessageExtraInfo extraInfoDesyncCheck)
            {
              _webPullBackInitialDistance = extraInfoDesyncCheck.Value;
              _fsm.ChangeState((byte)CosmicGhostRiderState.WebPullBack);
            }
          }
          break;

        case GameMessages.WebPullerStart:
          {
            if (param is GameObjectNetworkMessageExtraInfo extraInfo)
            {
              if (extraInfo.GameObject is Enemy receiveEnemy)
              {
                receiveEnemy.StartWebPulled(this, receiveEnemy.Position, GameSettings.Singleton.WebPullGrabTargetMaxSpeed, GameSettings.Singleton.WebPullGrabTargetAcceleration);
              }
            }
          }
          break;
      }
    }

    /// <summary>
    /// If the power attack reaches recovery while the button is still held, or this is not the
    /// active player object, it continues into the hold attack.
    /// </summary>
    public override void StatePowerAttack(StateStep stateStep, float deltaTime)
    {
      base.StatePowerAttack(stateStep, deltaTime);

      switch (stateStep)
      {
        case StateStep.Loop:
          {
            if (CurrentAttackPhase == AttackPhase.Recovery)
            {
              if (_powerAttackButtonHoldTimer > 0 || !IsActivePlayerObject)
              {
                _fsm.ChangeState((byte)CosmicGhostRiderState.PowerHoldAttack);
              }
            }
          }
          break;
      }
    }

    #region PowerHoldAttack

    /// <summary>
    /// Start selects the hold attack and clears the timer. The Loop keeps the attack going until
    /// the button hold ends, or for a non-active player until TeamSwapPowerAttackHoldDuration, then
    /// plays recovery. A finished recovery leads to falling, sprinting or movement. BaseStateAttack
    /// runs after every step.
    /// </summary>
    public void StatePowerHoldAttack(StateStep stateStep, float deltaTime)
    {
      switch (stateStep)
      {
        case StateStep.Start:
          {
            CurrentAttack = (MeleeAttackStats)_powerHoldAttack.GetAttack();
            _localTimer = 0;
          }
          break;

        case StateStep.Loop:
          {
            // No resolved hold attack means the state has nothing to play, so it returns to
            // standing.
            if (CurrentAttack == null)
            {
              _fsm.ChangeState((byte)PlayerState.MovementStand);
              return;
            }

            _localTimer += deltaTime;

            if (!_fsm.HasChanged && CurrentAttackPhase == AttackPhase.Recovery && Animator.Finished)
            {
              if (!IsOnGround)
              {
                _fsm.ChangeState((byte)PlayerState.MovementFall);
                return;
              }

              if (!DoSprintCheck(GetDirection() != Vector2.Zero))
              {
                SelectMovementState(deltaTime, true);
              }

              return;
            }

            if (CurrentAttackPhase != AttackPhase.Recovery)
            {
              // Treated as released when the remaining hold time is within this frame's delta.
              var done = _powerAttackButtonHoldTimer <= deltaTime;

              if (!IsActivePlayerObject)
              {
                done = _localTimer >= TeamSwapPowerAttackHoldDuration;
              }

              if (done)
              {
                PlayAnimation(CurrentAttack.AnimNormal.AnimRecovery.ID);
                CurrentAttackPhase = AttackPhase.Recovery;
              }
            }
          }
          break;
      }

      BaseStateAttack(stateStep, deltaTime, false, false, true);
    }
    #endregion

    /// <summary>
    /// Start picks the rising attack, forgets any earlier grenade and launches the body. The Loop
    /// chains the follow-up once the grenade fired in this state has died. Finalize restores the
    /// collision mask that Tick cleared.
    /// </summary>
    public override void StateAttackRising(StateStep stateStep, float deltaTime)
    {
      switch (stateStep)
      {
        case StateStep.Start:
          {
            CurrentAttack = CurrentCharacterInfo.AttackRising.GetAttack<MeleeAttackStats>();

            _grenadeProjectile = null;

            var directionSign = IsFacingRight ? 1f : -1f;

            // Horizontal speed takes the facing sign, and deceleration comes from the attack
            // stats; only Z is given a max speed.
            BodyComponent.Displacement.Speed = new Vector3(directionSign * CurrentAttack.HorizontalDisplacement.Speed, 0, CurrentAttack.VerticalDisplacement.Speed);
            BodyComponent.Displacement.Acceleration = new Vector3(CurrentAttack.HorizontalDisplacement.Deceleration, 0, CurrentAttack.VerticalDisplacement.Deceleration);
            BodyComponent.Displacement.MaxSpeed = new Vector3(0, 0, GravityMaxSpeed);
          }
          break;

        case StateStep.Loop:
          if (_grenadeProjectile != null && _grenadeProjectile.IsDead)
          {
            // Skipped if another transition was already requested this tick.
            if (!_fsm.HasChanged)
            {
              _fsm.ChangeState((byte)CosmicGhostRiderState.AttackRisingFollowUp);
            }
          }

          break;

        case StateStep.Finalize:
          BodyComponent.CollisionMask = _collisionMask;
          break;
      }

      BaseStateAttack(stateStep, deltaTime, allowMovementInput: false, resetHorSpeed: false, consumeWhenFirstFramePressed: true);
    }

    #region AttackRising
    /// <summary>
    /// Launches the body like the rising attack. UpdateFall drives the animations while Z speed is
    /// negative; once in the recovery or loop animation and grounded with zero Z speed, the state
    /// switches to landing.
    /// </summary>
    public void StateAttackRisingFollowUp(StateStep stateStep, float deltaTime)
    {
      switch (stateStep)
      {
        case StateStep.Start:
          {
            CurrentAttack = _attackRisingFollowUp.GetAttack<MeleeAttackStats>();

            var directionSign = IsFacingRight ? 1f : -1f;

            BodyComponent.Displacement.Speed = new Vector3(directionSign * CurrentAttack.HorizontalDisplacement.Speed, 0, CurrentAttack.VerticalDisplacement.Speed);
            BodyComponent.Displacement.Acceleration = new Vector3(CurrentAttack.HorizontalDisplacement.Deceleration, 0, CurrentAttack.VerticalDisplacement.Deceleration);
            BodyComponent.Displacement.MaxSpeed = new Vector3(0, 0, GravityMaxSpeed);
          }
          break;

        case StateStep.Loop:
          if (BodyComponent.Displacement.Speed.Z < 0)
          {
            UpdateFall(CurrentAttack.AnimNormal.AnimRecovery.ID, CurrentAttack.AnimNormal.AnimLoop.ID, deltaTime);
          }
          else
          {
            if (Animator.CurrentAnimationName == CurrentAttack.AnimNormal.AnimRecovery.ID
             || Animator.CurrentAnimationName == CurrentAttack.AnimNormal.AnimLoop.ID
            )
            {
              if (IsOnGround && BodyComponent.Displacement.Speed.Z == 0)
              {
                _fsm.SetState((byte)PlayerState.MovementLanding);
              }
            }
          }
          break;
      }

      BaseStateAttack(stateStep, deltaTime, resetHorSpeed: true, allowMovementInput: true);
    }

    #endregion

    #region Tackle
    /// <summary>
    /// Start spends energy and spaces the trail over the animation. The Loop spawns at most one
    /// projectile per tick until the count is reached, and Finalize drops the projectile stats.
    /// </summary>
    public override void StateTackleAttack(StateStep stateStep, float deltaTime)
    {
      base.StateTackleAttack(stateStep, deltaTime);

      switch (stateStep)
      {
        case StateStep.Start:
          {
            _fireTrailEnoughEnergy = TryConsumeEnergy((int)(TackleFireTrailEnergyCost * CurrentHeroInfo.EnergyCost), false);

            // Evenly spaced spawns, e.g. a 0.8 s animation with 4 projectiles gives 0.2 s.
            TackleFireTrailDelay = Animator.CurrentAnimationDuration / TackleFireTrailCount;

            // Starting half a delay below zero puts spawns mid-interval; with 0.2 s they occur at
            // about 0.1, 0.3, 0.5 and 0.7 s.
            _fireTrailTimer = -TackleFireTrailDelay / 2;
            _fireTrailSpawnedCount = 0;

            if (CurrentAttack != null)
            {
              _fireTrailProjectile = CurrentAttack.ProjectileAttackSteps.First().ProjectileAttack;
            }
          }
          break;

        case StateStep.Loop:
          if (!_fireTrailEnoughEnergy)
          {
            break;
          }

          if (_fireTrailSpawnedCount < TackleFireTrailCount)
          {
            if (_fireTrailTimer / TackleFireTrailDelay > _fireTrailSpawnedCount)
            {
              if (_fireTrailProjectile != null)
              {
                // Only the authority spawns, but the count advances on every peer so their
                // timelines stay in step.
                if (HasAuthority)
                {
                  Projectile.Spawn(this, _fireTrailProjectile, Position);
                }
                _fireTrailSpawnedCount++;
              }
            }
          }

          _fireTrailTimer += deltaTime;
          break;

        case StateStep.Finalize:
          _fireTrailProjectile = null;
          break;
      }
    }
    #endregion

    #region HeavySwingAttack (Web)

    protected override void StateHeavySwingAttack(StateStep stateStep, float deltaTime)
    {
      base.StateHeavySwingAttack(stateStep, deltaTime);

      switch (stateStep)
      {
        // Clears launch state; WebPullCanActivate stays false until the "ChainLaunch" animation
        // event.
        case StateStep.Start:
          _webPullExtended = false;
          _webPullBackInitialDistance = WebPullMaxLength;

          WebPullCanActivate = false;
          break;

        case StateStep.Loop:
          {
            // Once launched, the rope extends each tick; a catch ends this tick's processing.
            if (_webPullExtended && _webPullRopeComponent.Visible)
            {
              if (UpdateWebPullExtension(deltaTime))
              {
                break;
              }
            }
            else if (WebPullCanActivate && !_webPullExtended)
            {
              AudioManagerBase.Singleton.PlaySound(CurrentCharacterInfo.WebPullShootSound);

              _webPullExtended = true;
              _webPullUnrollTimer = 0;
              // The rope follows the owner while it extends.
              _webPullRopeComponent.CanTrackOwner = true;

              RefreshActiveWebPullRopeVisual();

              // early out, allows early web tip to detect hits
              DetectWebPullHitTarget(true);
            }
          }
          break;

        case StateStep.Finalize:
          // If the swing ends after launch without heading into a pull or pull-back, force a full-length
          // retraction so the rope never stays out.
          if (WebPullCanActivate)
          {
            // Pull and pull-back already manage the rope, so the forced retraction applies only
            // when the next state is neither of them.
            if (_fsm.NextState != (byte)CosmicGhostRiderState.WebPullBack && _fsm.NextState != (byte)WebUsingPlayerState.WebPull)
            {
              _webPullBackInitialDistance = WebPullMaxLength;

              _fsm.SetState((byte)CosmicGhostRiderState.WebPullBack);
            }
          }
          break;
      }
    }
    #endregion

    #region WebPull
    /// <summary>
    /// Start shows the rope sized to the target and gives a one-second budget. The Loop shortens
    /// that budget when the target is lost, leaves when it runs out, hands off to pull-back if the
    /// target stopped being pulled, and moves to the delivered attack once the target is close.
    /// Finalize hides the rope and releases the target.
    /// </summary>
    public void StateWebPull(StateStep stateStep, float deltaTime)
    {
      switch (stateStep)
      {
        case StateStep.Start:
          {
            _webPullBackInitialDistance = WebPullMaxLength;

            _webPullRopeComponent.Visible = true;
            _webPullRopeComponent.DistortionRenderer.ApplySine(0, 64, 3);
            _webPullRopeComponent.DistortionRenderer.CanWrapPattern = true;
            _webPullUnrollTimer = 0;

            PlayAnimation(CurrentCharacterInfo.WebPullTugAnim.ID, false);

            if (GrabTarget != null)
            {
              // The tip takes the lower of the actor's and the target's priorities so it renders
              // relative to both.
              _webPullTipPriority = Math.Min(GetRenderPriority(), GrabTarget.GetRenderPriority());

              var activeRopeLength = Math.Max((int)Math.Abs(GrabTarget.Position.X - Position.X) - GameSettings.Singleton.WebPullGrabOffsetInFrontOfTarget, 0);

              RefreshActiveWebPullRopeVisual(activeRopeLength);
            }

            AudioManagerBase.Singleton.PlaySound(CurrentCharacterInfo.WebPullGrabStartSound);

            // Acts as a timeout for the pull in seconds, counted down in the Loop.
            _localTimer = 1;
            _oldWebPullDistance = 0;
          }
          break;

        case StateStep.Loop:
          {
            AudioManagerBase.Singleton.PlaySound(CurrentCharacterInfo.WebPullGrabLoopSound);

            if (IsFrozen)
            {
              break;
            }

            _localTimer -= deltaTime;

            if (GrabTarget == null || !GrabTarget.Active || GrabTarget.GrabInstigator != this || GrabTarget.IsDead)
            {
              // A lost or dead target caps the remaining time, e.g. 0.8 s left becomes 0.3 s.
              _localTimer = Math.Min(_localTimer, 0.3f);
            }

            if (_localTimer < 0)
            {
              _fsm.ChangeState((byte)PlayerState.MovementStand);
              break;
            }

            if (GrabTarget == null)
            {
              break;
            }

            // If the target has left the pulled state, the current rope length is sent so
            // ProcessMessage starts a pull-back from it.
            if (HasAuthority && !GrabTarget.IsInStateWebPulled)
            {
              SendMessage(this, GameMessages.PlayerChangeDirectionInWebPull, new IntNetworkMessageExtraInfo(_webPullRopeComponent.DistortionRenderer.CurrentLength));
              break;
            }

            {
              var desyncCheckActiveRopeLength = Math.Max((int)Math.Abs(GrabTarget.Position.X - Position.X) - GameSettings.Singleton.WebPullGrabOffsetInFrontOfTarget, 0);

              _webPullUnrollTimer += deltaTime;

              RefreshActiveWebPullRopeVisual(desyncCheckActiveRopeLength);

              // Within WebPullDeliveredAttackRange the pull ends and the delivered attack takes
              // over.
              if (desyncCheckActiveRopeLength < GameSettings.Singleton.WebPullDeliveredAttackRange || (_oldWebPullDistance != 0 && Math.Sign(desyncCheckActiveRopeLength) != Math.Sign(_oldWebPullDistance)))
              {
                _fsm.ChangeState((byte)WebPullResultState);
                break;
              }

              _oldWebPullDistance = desyncCheckActiveRopeLength;
            }
          }
          break;

        case StateStep.Finalize:
          {
            AudioManagerBase.Singleton.PlaySound(CurrentCharacterInfo.WebPullGrabEndSound);

            _webPullRopeComponent.Visible = false;
            _webPullTipAnimator.Visible = false;
            _webPullTipPriority = null;

            SetGrabTarget(null);
          }
          break;
      }
    }

    /// <summary>
    /// Start installs the delivered attack. The Loop lets a power attack take over first, and every
    /// other step falls through to BaseStateAttack.
    /// </summary>
    public void StateWebPullDeliveredAttack(StateStep stateStep, float deltaTime)
    {
      switch (stateStep)
      {
        case StateStep.Start:
          CurrentAttack = _webPullDeliveredAttack;
          goto default;

        case StateStep.Loop:
          if (CheckPowerAttack(false))
          {
            return;
          }
          else
          {
            goto default;
          }

        default:
          BaseStateAttack(stateStep, deltaTime, resetHorSpeed: true, allowMovementInput: true);
          break;
      }
    }
    #endregion

    #region WebPullBack
    /// <summary>
    /// Start shows a tipless rope at the initial distance and sets the duration. The Loop delays
    /// the tug animation and shortens the rope over time, and it returns to standing when time runs
    /// out. Finalize hides both rope parts.
    /// </summary>
    public void StateWebPullBack(StateStep stateStep, float deltaTime)
    {
      switch (stateStep)
      {
        #region Setup
        case StateStep.Start:
          _webPullRopeComponent.Visible = true;
          _webPullTipAnimator.Visible = false;
          _webPullTipPriority = null;
          _webPullRopeComponent.DistortionRenderer.ApplySine(0, 64, 1);
          _webPullRopeComponent.DistortionRenderer.CanWrapPattern = true;
          _webPullUnrollTimer = 0;

          _isWellPullTugPlayed = false;

          // Visible length before retracting, clamped at 0 when the distance is within the grab
          // offset.
          var window = Math.Max(_webPullBackInitialDistance - GameSettings.Singleton.WebPullGrabOffsetInFrontOfTarget, 0);

          RefreshActiveWebPullBackRopeVisual(window);

          // E.g. 400 px at 1000 px/s gives 0.4 s, which also seeds the countdown.
          _webPullBackDuration = _webPullBackInitialDistance / (float)WebPullBackSpeed;
          _localTimer = _webPullBackDuration;

          // The tug animation waits 0.15 s after the pull-back begins.
          _webPullBackBuffer = 0.15f;

          break;
        #endregion

        case StateStep.Loop:
          {
            if (!_isWellPullTugPlayed)
            {
              _webPullBackBuffer -= deltaTime;

              if (_webPullBackBuffer < 0)
              {
                _isWellPullTugPlayed = true;
                PlayAnimation(CurrentCharacterInfo.WebPullTugAnim.ID, false);
              }
            }

            if (IsFrozen)
            {
              break;
            }

            _localTimer -= deltaTime;

            if (_localTimer < 0)
            {
              _fsm.ChangeState((byte)PlayerState.MovementStand);
              break;
            }

            // Progress runs from 0 to 1, and the squared curve retracts slowly at first. With
            // distance 400 at halfway, 400 × 0.25 = 100 is pulled in, leaving 300 before the
            // offset.
            var updateT = 1 - ParisMath.Clamp(_localTimer / _webPullBackDuration, 0, 1);
            var displacement = _webPullBackInitialDistance * (updateT * updateT);

            var activeRopeLength = Math.Max((int)Math.Abs(_webPullBackInitialDistance - displacement) - GameSettings.Singleton.WebPullGrabOffsetInFrontOfTarget, 0);

            _webPullUnrollTimer += deltaTime;

            RefreshActiveWebPullBackRopeVisual(activeRopeLength);
          }
          break;

        #region Cleanup
        case StateStep.Finalize:
          AudioManagerBase.Singleton.PlaySound(CurrentCharacterInfo.WebPullGrabEndSound);

          _webPullTipAnimator.Visible = false;
          _webPullRopeComponent.Visible = false;
          break;
          #endregion
      }
    }
    #endregion

    #region Special Attack
    /// <summary>
    /// Makes the actor unhittable and plays the start animation. When the late phase finishes, the
    /// actor is teleported past the screen edge it faces, turned around and sent dashing across to
    /// the opposite off-screen edge. It is then returned to its saved position for recovery.
    /// </summary>
    protected override void StateSpecialAttack(StateStep stateStep, float deltaTime)
    {
      switch (stateStep)
      {
        case StateStep.Start:
          CanBeHurt = false;

          _collisionMask = BodyComponent.CollisionMask;

          CheckChangeDirection();

          CurrentAttack = _specialAttack;

          Animator.Play(CurrentAttack.AnimNormal.AnimStart.ID);

          _isSpecialReadyForTeamUp = true;

          RequestSpecialActivationFreeze();

          BaseStateAttack(stateStep, deltaTime, false, CurrentCharacterInfo.SpecialAttackMoveSpeed > 0);

          AudioManagerBase.Singleton.PlaySound(CurrentCharacterInfo.SpecialAttackSound);

          break;

        case StateStep.Loop:
          {
            if (HasAuthority)
            {
              if (CurrentAttackPhase == AttackPhase.Late)
              {
                if (Animator.Finished)
                {
                  // E.g. camera x 1000, screen 1280 and offset 150 facing right give 2430; facing
                  // left gives 850.
                  var posX = CameraPosX + (IsFacingRight ? _screenSize + SpecialOutscreenPosOffset : 0 - SpecialOutscreenPosOffset);

                  // Walls are ignored so the teleport and dash can pass the level's bounds.
                  BodyComponent.IgnoreWalls = true;

                  _oldPositionSpecial = Position;
                  Position = new Vector3(posX, Position.Y, Position.Z);

                  HorizontalFlipped = !HorizontalFlipped;

                  CurrentAttackPhase = AttackPhase.Active;
                  PlayAnimation(CurrentAttack.AnimNormal.AnimLoop.ID);

                  var directionSign = IsFacingRight ? 1f : -1f;

                  BodyComponent.Displacement.Speed = new Vector3(CurrentCharacterInfo.SpecialAttackMoveSpeed * directionSign, 0, 0);
                  BodyComponent.Displacement.Acceleration = new Vector3(CurrentCharacterInfo.SpecialAttackMoveAcceleration, 0, 0);
                  BodyComponent.Displacement.MaxSpeed = BodyComponent.Displacement.Speed;
                }
              }

              if (CurrentAttackPhase == AttackPhase.Active)
              {
                // Speed is topped back up whenever it drops below SpecialAttackMoveSpeed during
                // the dash.
                if (Math.Abs(BodyComponent.Displacement.Speed.X) < CurrentCharacterInfo.SpecialAttackMoveSpeed)
                {
                  var directionSign = IsFacingRight ? 1f : -1f;
                  BodyComponent.Displacement.Speed = new Vector3(CurrentCharacterInfo.SpecialAttackMoveSpeed * directionSign, 0, 0);
                }

                var isReachedSceneGoal = IsFacingRight ? (Position.X >= CameraPosX + _screenSize + SpecialOutscreenPosOffset) : (Position.X <= CameraPosX - 0 - SpecialOutscreenPosOffset);

                if (isReachedSceneGoal)
                {
                  CurrentAttackPhase = AttackPhase.Recovery;
                  BodyComponent.Displacement.ResetSpeed();
                  BodyComponent.CollisionMask = _collisionMask;
                  Position = _oldPositionSpecial;

                  HorizontalFlipped = !HorizontalFlipped;

                  BodyComponent.IgnoreWalls = false;

                  Animator.Play(CurrentAttack.AnimNormal.AnimRecovery.ID);
                }
              }

              if (CurrentAttackPhase == AttackPhase.Recovery && Animator.Finished)
              {
                _fsm.ChangeState((byte)PlayerState.MovementStand);
                break;
              }
            }
            else
            {
              // Without authority, the collision mask is written back during the active phase.
              if (CurrentAttackPhase == AttackPhase.Active)
              {
                BodyComponent.CollisionMask = _collisionMask;
              }
            }
          }
          break;

        // Whichever way the special ends, this restores collision and vulnerability and clears the
        // attack phase.
        case StateStep.Finalize:
          BodyComponent.CollisionMask = _collisionMask;
          CanBeHurt = true;
          CurrentAttackPhase = AttackPhase.None;
          break;
      }
    }
    #endregion
  }
}
