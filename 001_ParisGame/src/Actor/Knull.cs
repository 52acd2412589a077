/*
 * Runs a boss that stays shielded while a set of spawned spires is alive, and adds two projectile
 * attacks and a trail effect. The authoritative peer counts down a respawn timer and spawns spires
 * from a scene group. When the last spire dies, it makes the boss vulnerable, broadcasts that
 * change and stuns him. CheckSpiresReady restores the shield once every spire is active again.
 * Proxies register spires from ActorSpawned messages or from a game-sync packet resolved in
 * DoneGameSync. Tick advances the symbiosis trail and tint timers on every peer, and Render draws
 * them through a tinted flash shader.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Paris.Engine;
using Paris.Engine.Attributes;
using Paris.Engine.Combat;
using Paris.Engine.Damage;
using Paris.Engine.FSM;
using Paris.Engine.Graphics;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Graphics.Shaders;
using Paris.Engine.Helper;
using Paris.Engine.Messaging;
using Paris.Engine.Physic;
using Paris.Engine.Player;
using Paris.Engine.Scene;
using Paris.Game.Attacks;
using Paris.Game.Controller;
using Paris.Game.Damage;
using Paris.Game.Effects;
using Paris.Game.HUD;
using Microsoft.Xna.Framework;
using System.IO;
using Paris.Engine.Effects;
using System.ComponentModel;
using Paris.Engine.Types;
using Paris.Game.Combat;

namespace Paris.Game.Actor
{
    /// <summary>
    /// Hooks into the Boss state machine, damage and network overrides; most of the spire
    /// bookkeeping lives in the private fields below.
    /// </summary>
    public class Knull : Boss
    {
        // PROPERTIES BEGIN

        [GameObjectAttributes(GameObjectAttributes.PropertyScope.Scene)]
        [Category(CATEGORY_BOSS_KNULL)]
        public GroupID PlayfieldSpires { get; set; } = new GroupID();
        /// <summary>
        /// Target spire count when fewer than three players are registered; with three or more,
        /// SpireCountPlayer3Or4 is used instead. The choice is recomputed in Init, Reset and every
        /// SpawnSpires call.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_KNULL)]
        public int SpireCountPlayer1Or2 { get; set; } = 2;
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_KNULL)]
        public int SpireCountPlayer3Or4 { get; set; } = 4;
        /// <summary>
        /// Seconds the authority counts down in Tick before refilling missing spires; it restarts
        /// on every spire death and every vulnerability message.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_KNULL)]
        public float SpireRespawnTime { get; set; } = 10f;
        /// <summary>
        /// Seconds spent in StateStunned, which is entered when the last spire dies.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_KNULL)]
        public float StunnedDuration { get; set; } = 1f;
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_KNULL)]
        [Description("Time in seconds where he is regaining his Unvulnerability (after spires respawn)")]
        public float UnvulnerabilityBackDuration { get; set; } = 0.1f;
        /// <summary>
        /// Min and Max bound the tendril count; LaunchSymbioteTendrils moves from Min toward Max as
        /// HP falls and uses Max when enraged.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_KNULL)]
        [Description("Range for the number of Tendrils in SymbioteTendrils")]
        public Range TendrilsCount { get; set; } = new Range(3f, 9f);
        /// <summary>
        /// Also divides the distance to the far attack edge to get the number of wave projectiles.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_KNULL)]
        [Description("X offset between tendrils in SymbioteWave")]
        public float SymbioteWaveOffsetPosX { get; set; } = 80f;
        /// <summary>
        /// The wave spawns projectile n once the elapsed wave time reaches n times this delay.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_KNULL)]
        [Description("Delay in seconds between tendrils in SymbioteWave")]
        public float SymbioteWaveTimeDelay { get; set; } = 0.15f;
        /// <summary>
        /// Number of trail copies drawn at once; Init builds _fxTrailItems with this many entries,
        /// and each copy is phase-shifted by SymbiosisFXLoopDuration / SymbiosisFXCount.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_KNULL)]
        [Description("Number of Symbiosis FX overlaping together")]
        public int SymbiosisFXCount { get; set; } = 2;
        /// <summary>
        /// With 0.75 and two copies, the second copy runs 0.375 s behind the first.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_KNULL)]
        [Description("Duration of a Symbiosis FX Loop")]
        public float SymbiosisFXLoopDuration { get; set; } = 0.75f;
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_KNULL)]
        [Description("Color of the Symbiosis FX trail")]
        public Color SymbiosisFXColor { get; set; } = Color.Black;
        /// <summary>
        /// Over one loop a trail copy grows linearly from Scale to Scale times this value.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_KNULL)]
        [Description("Max scale of the Symbiosis FX trail")]
        public float SymbiosisFXColorMaxScale { get; set; } = 1.3f;
        /// <summary>
        /// Alpha of each copy eases from 1 to 0 over one loop with this easing.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_KNULL)]
        [Description("Easing for the fade of Symbiosis FX trail")]
        public EasingType SymbiosisFXTrailFadeEasing { get; set; } = EasingType.Back;
        /// <summary>
        /// When the shield returns, the body tint lerps from SymbiosisStartFXColor to white over
        /// this many seconds.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_KNULL)]
        [Description("Duration of Symbiosis start FX")]
        public float SymbiosisStartFXDuration { get; set; } = 0.5f;
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_KNULL)]
        [Description("Color of the Symbiosis start FX")]
        public Color SymbiosisStartFXColor { get; set; } = Color.Black;
        /// <summary>
        /// When the boss becomes vulnerable, the body tint lerps from SymbiosisEndFXColor to white
        /// over this many seconds.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_KNULL)]
        [Description("Duration of Symbiosis end FX")]
        public float SymbiosisEndFXDuration { get; set; } = 0.5f;
        [GameObjectAttributes]
        [Category(CATEGORY_BOSS_KNULL)]
        [Description("Color of the Symbiosis end FX")]
        public Color SymbiosisEndFXColor { get; set; } = Color.Black;

        // PROPERTIES END

        protected const string CATEGORY_BOSS_KNULL = "Boss - Knull";

        /// <summary>
        /// Spire target for the current player count; _shouldRespawnSpire and CheckSpiresReady
        /// compare the active list against it.
        /// </summary>
        private int _spireCount;
        /// <summary>
        /// Spires currently bound to this boss; entries are added on spawn, spawn message or sync,
        /// and removed in NotifySpireDeath.
        /// </summary>
        private List<KnullSpire> _activeSpires = new List<KnullSpire>();
        /// <summary>
        /// True while the shield is up; drives the trail FX and is sent in game-sync packets.
        /// </summary>
        private bool _areSpiresActive;
        /// <summary>
        /// Counted down only on the authority; spires are refilled when it is no longer above zero.
        /// </summary>
        private float _spireRespawnTimer;
        private float _stunnedTimer;
        /// <summary>
        /// Wave state is set in StateSymbioteWave and consumed by LaunchSymbioteWave on later
        /// ticks, so the wave keeps spawning after the state's animation ends.
        /// </summary>
        private int _symbioteWaveCount;
        /// <summary>
        /// +1 sends the wave toward higher X, -1 toward lower X.
        /// </summary>
        private int _symbioteWaveDirection = 1;
        private int _symbioteWaveCounter;
        private float _symbioteWaveTimer;
        private Vector3 _symbioteWavePos;
        private ProjectileAttackStats _symbioteWaveProjAttack;
        private bool _doLaunchSymbioteWave;
        /// <summary>
        /// True during the first loop after the shield returns, so copies whose phase offset has
        /// not been reached yet are not drawn with empty snapshots.
        /// </summary>
        private bool _symbiosisFXStart = true;
        /// <summary>
        /// Loop timer in [0, SymbiosisFXLoopDuration); Tick subtracts the loop length on wrap
        /// instead of zeroing it, so leftover time is kept.
        /// </summary>
        private float _symbiosisFXTimer;
        /// <summary>
        /// -1 means the fade is idle; UpdateVulnerability sets one of these two timers to 0 to
        /// start its fade.
        /// </summary>
        private float _symbiosisStartFXTimer = -1f;
        private float _symbiosisEndFXTimer = -1f;
        /// <summary>
        /// Shader and per-instance data are only created outside editor mode, so Render skips the
        /// trail there.
        /// </summary>
        private TintedFlashShader _shader;
        private TintedFlashShaderData _shaderData;
        /// <summary>
        /// One pose snapshot per trail copy, taken by UpdateTrailItem and drawn by Render.
        /// </summary>
        private List<MotionTrailItem> _fxTrailItems;

        /// <summary>
        /// Spire ids read from a game-sync packet; they are resolved to objects in DoneGameSync
        /// rather than while the packet is read.
        /// </summary>
        List<Guid> _spiresToResolveAfterGameSync = new List<Guid>();

        /// <summary>
        /// True while fewer spires are bound than the current target.
        /// </summary>
        private bool _shouldRespawnSpire
        {
            get
            {
                return _activeSpires.Count < _spireCount;
            }
        }

        /// <summary>
        /// False while shielded; changed by vulnerability messages, NotifySpireDeath,
        /// CheckSpiresReady, Kill and the grab state.
        /// </summary>
        public bool IsVulnerable { get; set; }

        public float SymbiosisFXTimer
        {
            get { return _symbiosisFXTimer; }
        }

        #region Engine methods

        /// <summary>
        /// The trail list is filled before UpdateTrailItem(0), because that call writes into it by
        /// index.
        /// </summary>
        public override void Init()
        {
            base.Init();

            _fxTrailItems = new List<MotionTrailItem>();

            for (int i = 0; i < SymbiosisFXCount; i++)
                _fxTrailItems.Add(new MotionTrailItem());

            if (!GameContextManager.Singleton.EditorMode)
            {
                _shader = GameContextManager.Singleton.StandardTintedFlashShader;
                _shaderData = _shader.CreateData();

                UpdateTrailItem(0);
            }

            // Players.Count of 3 or more picks the larger count; for example, two players with the
            // default properties gives 2.
            _spireCount = (PlayerManager.Singleton.Players.Count >= 3 ? SpireCountPlayer3Or4 : SpireCountPlayer1Or2);
            _areSpiresActive = true;
            _symbiosisStartFXTimer = -1f;
            _symbiosisEndFXTimer = -1f;

            IsVulnerable = false;
            _symbiosisFXStart = true;
            // With IsVulnerable false, this restarts the loop, sets the start fade timer from -1
            // to 0 and selects texture 2, so the shielded tint fades in right after Init.
            UpdateVulnerability();

            if (!GameContextManager.Singleton.EditorMode && PlayfieldSpires.GetGroup() != null)
            {
                // The pool is sized to the larger of the two counts, so either player-count case
                // fits.
                GameObjectPoolManager.Singleton.AddInstancedGroupPool(PlayfieldSpires, Math.Max(SpireCountPlayer3Or4, SpireCountPlayer1Or2));
            }
        }

        public override void Uninit()
        {
            _shader = null;
            _shaderData = null;

            base.Uninit();
        }

        /// <summary>
        /// Returns the boss to the shielded state and restarts the respawn timer.
        /// </summary>
        public override void Reset()
        {
            base.Reset();

            if (!GameContextManager.Singleton.EditorMode)
            {
                UpdateTrailItem(0);
            }

            _spireCount = (PlayerManager.Singleton.Players.Count >= 3 ? SpireCountPlayer3Or4 : SpireCountPlayer1Or2);
            _areSpiresActive = true;

            _symbioteWavePos = Position;
            _doLaunchSymbioteWave = false;

            _symbiosisStartFXTimer = -1f;
            _symbiosisEndFXTimer = -1f;

            IsVulnerable = false;
            _symbiosisFXStart = true;
            UpdateVulnerability();

            _spireRespawnTimer = SpireRespawnTime;

            // A new list replaces the old one; previously bound spires are dropped without being
            // notified.
            _activeSpires = new List<KnullSpire>();
            GameObjectGroup group = PlayfieldSpires.GetGroup();
            if (group != null)
            {
                foreach (var mem in group.Members)
                {
                    // The group members act as templates for SpawnSpires, so they are made
                    // inactive and kept from starting active; only spawned instances take part in
                    // the fight.
                    GameObject2d go = Scene2d.Active.Registry.Resolve(mem.Key);
                    if (go != null)
                    {
                        go.StartActive = false;
                        go.Active = false;
                    }
                }
            }
        }

        public override void PostReset()
        {
            base.PostReset();
        }

        /// <summary>
        /// Registers the two message types handled in ProcessMessage.
        /// </summary>
        protected override void AddMessageLinks()
        {
            base.AddMessageLinks();
            LinkMessage((int)GameNetworkMessageType.ActorSpawned);        // MESSAGE_ID_ACTOR_SPAWNED
            LinkMessage((int)GameNetworkMessageType.VulnerabilityUpdated);       // MESSAGE_ID_BOSS_VULNERABILITY_STATE_CHANGE
        }

        /// <summary>
        /// Adds the three Knull states below; ChangeState reaches them through the KnullState
        /// values.
        /// </summary>
        protected override void AddStates()
        {
            base.AddStates();

            _fsm.AddState(new State(StateStunned));
            _fsm.AddState(new State(StateSymbioteTendrils));
            _fsm.AddState(new State(StateSymbioteWave));
        }

        /// <summary>
        /// Sync layout is the spire count, one Guid per active spire, then the shield flag;
        /// ReadPacket must read it in this order.
        /// </summary>
        public override void WritePacket(BinaryWriter packetWriter, bool forGameSync)
        {
            base.WritePacket(packetWriter, forGameSync);

            if (forGameSync)
            {
                packetWriter.Write(_activeSpires.Count);
                foreach (KnullSpire spire in _activeSpires)
                {
                    NetworkHelper.Write(packetWriter, spire.Id);
                }
                packetWriter.Write(_areSpiresActive);
            }
        }

        /// <summary>
        /// Reads the layout written by WritePacket. Spire ids are queued, not resolved here.
        /// </summary>
        public override bool ReadPacket(BinaryReader packetReader, bool forGameSync)
        {
            bool retVal = base.ReadPacket(packetReader, forGameSync);

            if (forGameSync)
            {
                int n_act_spires = packetReader.ReadInt32();
                for (int i = 0; i < n_act_spires; i++)
                {
                    Guid id_spire = NetworkHelper.ReadGuid(packetReader);
                    _spiresToResolveAfterGameSync.Add(id_spire);
                }

                _areSpiresActive = packetReader.ReadBoolean();
                // A packet saying spires are inactive makes a shielded proxy vulnerable; an active
                // flag leaves IsVulnerable as it was.
                if (!IsVulnerable && !_areSpiresActive)
                    IsVulnerable = true;
                // Called after every sync read, so the FX timers and texture are reset to match
                // IsVulnerable.
                UpdateVulnerability();
            }
            return retVal;
        }

        /// <summary>
        /// Binds each queued spire to this boss. Ids whose object is gone, objects that are not
        /// KnullSpire, and spires already in the list are skipped.
        /// </summary>
        public override void DoneGameSync()
        {
            base.DoneGameSync();

            // resolve every spire received during the sync
            // make sure that the spire hasn't died between the packet sending and waking here...
            foreach (var spireID in _spiresToResolveAfterGameSync)
            {
                GameObject2d go = Scene2d.Active.Registry.Resolve(spireID);
                if (go != null)
                {
                    KnullSpire spire = go as KnullSpire;
                    if (spire != null && !_activeSpires.Contains(spire))
                    {
                        spire.Knull = this;
                        _activeSpires.Add(spire);
                    }
                }
            }
        }

        /// <summary>
        /// Spawning and wave projectiles run only on the authority; FX timers run on every peer so
        /// all of them animate.
        /// </summary>
        public override void Tick(float deltaTime)
        {
            if (HasAuthority)
            {
                if (_spireRespawnTimer > 0f)
                {
                    _spireRespawnTimer -= deltaTime;
                }
                else if (_shouldRespawnSpire && !IsKO)
                {
                    SpawnSpires();
                }

                if (_doLaunchSymbioteWave)
                    LaunchSymbioteWave(deltaTime);
            }

            if (_areSpiresActive)
            {
                // The loop timer only advances while shielded, so the trail freezes when the boss
                // is vulnerable.
                _symbiosisFXTimer += deltaTime;

                for (int i = 0; i < SymbiosisFXCount; i++)
                {
                    // Copy i has a phase offset of i * L / N. It is snapshotted on the tick its
                    // local time crosses zero. With L 0.75, N 2 and a 0.02 s tick, copy 1
                    // snapshots when the timer moves from 0.37 to 0.39: t is 0.015 and t - 0.02 is
                    // below zero.
                    float t = _symbiosisFXTimer - i * SymbiosisFXLoopDuration / (float)SymbiosisFXCount;
                    if (t >= 0f && t - deltaTime < 0f)
                    {
                        UpdateTrailItem(i);
                    }
                }

                // On wrap, copy 0 is refreshed here and each bound spire refreshes its own trail,
                // keeping them in step with the boss loop.
                if (_symbiosisFXTimer >= SymbiosisFXLoopDuration)
                {
                    _symbiosisFXTimer -= SymbiosisFXLoopDuration;
                    _symbiosisFXStart = false;

                    UpdateTrailItem(0);
                    _activeSpires.ForEach(delegate (KnullSpire spire)
                    {
                        spire.UpdateTrailItem();
                    });
                }

                // The fade advances until it passes its duration, then stops there; a value of -1
                // means it never started.
                if (_symbiosisStartFXTimer >= 0f && _symbiosisStartFXTimer <= SymbiosisStartFXDuration)
                    _symbiosisStartFXTimer += deltaTime;
            }
            else
            {
                // The end fade only advances while unshielded, which is the state
                // UpdateVulnerability starts it in.
                if (_symbiosisEndFXTimer >= 0f && _symbiosisEndFXTimer <= SymbiosisEndFXDuration)
                    _symbiosisEndFXTimer += deltaTime;
            }

            base.Tick(deltaTime);
        }

        /// <summary>
        /// Trail copies are drawn under the pushed shader and popped before base.Render draws the
        /// body; the tint fades are applied to AnimColor before that draw.
        /// </summary>
        public override void Render()
        {
            Renderer renderer = Renderer.Singleton;

            if (_areSpiresActive && !GameContextManager.Singleton.EditorMode)
            {
                _shaderData.FlashColor = SymbiosisFXColor;
                _shaderData.FlashMode = TintedFlashMode.FadeToWhite;

                Animator.GetCurrentFrameRect();
                var rect = Animator.CurrentFrame;
                var position = rect.Pos;

                // Pushes a render state equal to the current one except for the tinted flash
                // shader and its data.
                renderer.Push(false, renderer.CurrentPos, renderer.CurrentViewport,
                                        renderer.CurrentScale, renderer.CurrentDepthEnabled,
                                        renderer.CurrentRenderTarget, renderer.CurrentProjection, _shader, _shaderData);

                for (int i = 0; i < SymbiosisFXCount; i++)
                {
                    // Wraps each copy's phase into one loop. With the timer at 0.1, L 0.75 and
                    // copy 1's offset 0.375: 0.1 - 0.375 + 0.75 = 0.475, a ratio of about 0.63.
                    // That gives a scale of 1 + 0.63 * 0.3 ≈ 1.19 with the default max, and a
                    // partly faded alpha.
                    float fxTimer = _symbiosisFXTimer - i * SymbiosisFXLoopDuration / (float)SymbiosisFXCount;
                    if (fxTimer < 0f)
                        fxTimer += SymbiosisFXLoopDuration;

                    float ratio = fxTimer / SymbiosisFXLoopDuration;

                    float scaleDiff = ratio * (SymbiosisFXColorMaxScale - 1f);
                    float alpha = (float)Easing.EaseIn(1, 0, ratio, SymbiosisFXTrailFadeEasing);

                    // In the first loop, a copy is skipped until the timer passes its offset,
                    // because its snapshot has not been taken yet.
                    if (!_symbiosisFXStart || _symbiosisFXTimer > i * SymbiosisFXLoopDuration / (float)SymbiosisFXCount)
                    {
                        Animator.AnimationData.Render(_fxTrailItems[i].Position2D, _fxTrailItems[i].AnimationID,
                                    _fxTrailItems[i].FrameID, Animator.CurrentAnimationTextureID,
                                    Animator.CurrentShaderPaletteIndex, _fxTrailItems[i].HorizontalFlipped, Animator.VerticalFlipped,
                                    _fxTrailItems[i].Rotation, GetRenderPriority(), Scale * (1f + scaleDiff),
                                    SymbiosisFXColor.WithAlpha(alpha), sourceOverride: Animator.OverrideTexture);
                    }
                }
                renderer.Pop();
            }

            // Once past its duration, the timer stays above it, so white is kept until
            // UpdateVulnerability starts a fade again.
            if (_symbiosisStartFXTimer >= 0f)
            {
                if (_symbiosisStartFXTimer <= SymbiosisStartFXDuration)
                {
                    float ratio = ParisMath.Clamp(_symbiosisStartFXTimer / SymbiosisStartFXDuration, 0f, 1f);
                    Animator.AnimColor = ParisMath.Lerp(SymbiosisStartFXColor, Color.White, ratio);
                }
                else
                {
                    if (Animator.AnimColor != Color.White)
                        Animator.AnimColor = Color.White;
                }
            }

            if (_symbiosisEndFXTimer >= 0f)
            {
                if (_symbiosisEndFXTimer <= SymbiosisEndFXDuration)
                {
                    float ratio = ParisMath.Clamp(_symbiosisEndFXTimer / SymbiosisEndFXDuration, 0f, 1f);
                    Animator.AnimColor = ParisMath.Lerp(SymbiosisEndFXColor, Color.White, ratio);
                }
                else
                {
                    if (Animator.AnimColor != Color.White)
                        Animator.AnimColor = Color.White;
                }
            }

            base.Render();
        }

        /// <summary>
        /// Copies the animator's current pose into one trail slot; indices at or past
        /// SymbiosisFXCount are ignored.
        /// </summary>
        private void UpdateTrailItem(int index)
        {
            if (index >= SymbiosisFXCount)
                return;

            _fxTrailItems[index] = new MotionTrailItem()
            {
                Visible = Animator.Visible,
                Position2D = Animator.Position2D,
                AnimationID = Animator.CurrentAnimationID,
                FrameID = Animator.CurrentFrameID,
                HorizontalFlipped = Animator.HorizontalFlipped,
                Rotation = Animator.Rotation,
            };
        }

        public override void ProcessMessage(ParisObject sender, int messageType, MessageExtraInfo param)
        {
            base.ProcessMessage(sender, messageType, param);

            switch (messageType)
            {
                // Registers a spire spawned by the authority. Unknown ids, actors that are not
                // spires and spires already bound are ignored.
                case (int)GameNetworkMessageType.ActorSpawned:        // MESSAGE_ID_ACTOR_SPAWNED
                    Guid id = Guid.Empty;
                    if (RemoteRole == NetworkRole.Authority)    // Le SPAWN a eu lieu ailleurs (le titre doit être proxy)
                    {
                        id = (param as ActorSpawnedExtraInfo).ID;
                        GameObject2d go = Scene2d.Active.Registry.Resolve(id);
                        if (go != null)
                        {
                            KnullSpire spire = go as KnullSpire;
                            if (spire != null && !_activeSpires.Contains(spire))
                            {
                                spire.Knull = this;
                                _activeSpires.Add(spire);
                            }
                        }
                    }
                    break;
                // A value of 1 means vulnerable, and the shield flag is set to its inverse. The
                // respawn timer always restarts, but the FX are only reset when vulnerability
                // actually changes, so repeated messages do not restart the fade.
                case (int)GameNetworkMessageType.VulnerabilityUpdated:       // MESSAGE_ID_BOSS_VULNERABILITY_STATE_CHANGE
                    IntNetworkMessageExtraInfo vulnerabilityParam = (IntNetworkMessageExtraInfo)param;
                    var oldVulnerability = IsVulnerable;
                    IsVulnerable = (vulnerabilityParam.Value == 1);
                    _areSpiresActive = !IsVulnerable;
                    _spireRespawnTimer = SpireRespawnTime;

                    if (oldVulnerability != IsVulnerable)
                        UpdateVulnerability();
                    break;
            }
        }

        /// <summary>
        /// Lets the base class treat both Knull attacks as attack states.
        /// </summary>
        protected override bool IsStateAttackState(EnemyState state)
        {
            switch (state)
            {
                case (EnemyState)KnullState.SymbioteTendrils:
                case (EnemyState)KnullState.SymbioteWave:
                    return true;
            }

            return base.IsStateAttackState(state);
        }

        public override List<string> GetAttackStateNames()
        {
            var states = base.GetAttackStateNames();
            GetAttackStateNamesAddStates(states, typeof(KnullAttackState));
            return states;
        }

        /// <summary>
        /// For the wave, the boss moves to the attack-area edge on its own side of the target, at
        /// the target's Y. From there StateSymbioteWave sends the projectiles toward the other
        /// edge.
        /// </summary>
        protected override Vector2? GetMoveToStartActionDestination(byte state)
        {
            if (state == (byte)KnullState.SymbioteWave)
            {
                float x = (Position.X < Target.Position.X) ? AttackPositionBottomLeft.X : AttackPositionBottomRight.X;
                float y = Target.Position.Y;
                return new Vector2(x, y);
            }
            return base.GetMoveToStartActionDestination(state);
        }

        /// <summary>
        /// Maps attack ids 9 and 10 to state ids 35 and 36.
        /// </summary>
        protected override byte GetStateByEnemyAttackState(byte state)
        {
            switch ((KnullAttackState)state)
            {
                case KnullAttackState.SymbioteTendrils: return (byte)KnullState.SymbioteTendrils;
                case KnullAttackState.SymbioteWave: return (byte)KnullState.SymbioteWave;
            }

            return base.GetStateByEnemyAttackState(state);
        }

        /// <summary>
        /// While shielded, a hit is processed and reported to network and local listeners as
        /// RecentlyHitWithForceBehind, so the hit reaction plays, but no damage is applied.
        /// </summary>
        public override AttackResult ApplyAttack(GameObject2d attacker, int attackBoxIndex, DamageInfo dmg, int vulnerabilityBoxIndex)
        {
            if (!IsVulnerable)
            {
                if (ShouldIgnoreAttack(dmg))
                    return AttackResult.Unaffected;

                DamageInfoEx dmgEx = dmg as DamageInfoEx;

                PaletteOffsetBox vulnBox = GetVulnerabilityBox(vulnerabilityBoxIndex);
                var result = CreateDefaultAttackResult(attacker, attackBoxIndex, dmgEx, vulnerabilityBoxIndex);

                this.AddHitToProcessed(dmg);

                result.Result = AttackResultEx.Type.RecentlyHitWithForceBehind;
                base.SendMessage(this, (int)GameNetworkMessageType.CharacterAttacked, new AttackResultExtraInfo(result, HP, 0, IsDead, Position, HorizontalFlipped, 0), true, true);
                base.SendMessageAll((int)GameMessageType.CharacterAttacked, new AttackResultExtraInfo(result, HP, 0, IsDead, Position, HorizontalFlipped, 0), false, false);


                return AttackResult.Unaffected;
            }

            return base.ApplyAttack(attacker, attackBoxIndex, dmg, vulnerabilityBoxIndex);
        }

        /// <summary>
        /// Direct damage is ignored while shielded unless the boss is KO.
        /// </summary>
        public override AttackResult ApplyAttackDirect(Vector3 origin, DamageInfo dmg, int vulnerabilityBoxIndex = -1)
        {
            if (!IsVulnerable && !IsKO)
                return AttackResult.Unaffected;

            return base.ApplyAttackDirect(origin, dmg, vulnerabilityBoxIndex);
        }

        /// <summary>
        /// The authority exposes the boss and broadcasts that before base.Kill, so proxies also
        /// drop the shield.
        /// </summary>
        public override void Kill()
        {
            if (HasAuthority)
            {
                var oldVulnerability = IsVulnerable;
                IsVulnerable = true;
                SendMessage(this, (int)GameNetworkMessageType.VulnerabilityUpdated, new IntNetworkMessageExtraInfo((IsVulnerable ? 1 : 0)), true, true);

                if (oldVulnerability != IsVulnerable)
                    UpdateVulnerability();
            }

            base.Kill();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Texture 1 is the vulnerable look and texture 2 the shielded look. Becoming vulnerable
        /// starts the end fade and cancels the start fade. Becoming shielded restarts the trail
        /// loop from a fresh snapshot and starts the start fade.
        /// </summary>
        public void UpdateVulnerability()
        {
            if (IsVulnerable)
            {
                Animator.CurrentAnimationTextureID = 1;
                _symbiosisEndFXTimer = 0f;
                _symbiosisStartFXTimer = -1f;
            }
            else
            {
                _symbiosisFXStart = true;
                _symbiosisFXTimer = 0f;
                _symbiosisStartFXTimer = 0f;
                _symbiosisEndFXTimer = -1f;
                UpdateTrailItem(0);
                Animator.CurrentAnimationTextureID = 2;
            }
        }

        /// <summary>
        /// The count is recomputed because the player count can change mid-fight. Candidates are
        /// group members whose InitialPosition no active spire already holds. They are shuffled,
        /// and the first numSpiresToSpawn are spawned as pooled instances. For example, a target of
        /// 4 with 1 active spawns 3 at random free positions.
        /// </summary>
        protected void SpawnSpires()
        {
            _spireCount = (PlayerManager.Singleton.Players.Count >= 3 ? SpireCountPlayer3Or4 : SpireCountPlayer1Or2);

            GameObjectGroup group = PlayfieldSpires.GetGroup();
            if (group != null)
            {
                int numSpiresToSpawn = _spireCount - _activeSpires.Count;
                // _tempGameObjectList is shared scratch space from the base class, so it is
                // cleared before reuse.
                _tempGameObjectList.Clear();

                foreach (var mem in group.Members)
                {
                    GameObject2d go = Scene2d.Active.Registry.Resolve(mem.Key);
                    if (go != null && _activeSpires.Where(x => x.InitialPosition == go.InitialPosition).Count() == 0)
                        _tempGameObjectList.Add(go);
                }

                _tempGameObjectList.Shuffle(ParisMath.DefaultRandomizer);

                for (int i = 0; i < numSpiresToSpawn; i++)
                {
                    var go = GameObjectPoolManager.Singleton.SpawnSceneInstance(_tempGameObjectList[i]);
                    go.Creator = this;

                    // Spawned spires are tracked as summons, and each spawn is broadcast so
                    // proxies can bind it in ProcessMessage.
                    _activeSummons.Add(go);

                    KnullSpire spire = go as KnullSpire;
                    if (spire != null)
                    {
                        spire.Knull = this;
                        _activeSpires.Add(spire);
                    }

                    SendMessage(this, (int)GameNetworkMessageType.ActorSpawned, new ActorSpawnedExtraInfo(go.Id, go.Position, Vector3.Zero, 0), true, true);
                }
            }
        }

        /// <summary>
        /// Restores the shield only on the authority, only when the full target count is bound and
        /// every spire is active, and only from the vulnerable, unshielded state. The change is
        /// then broadcast with value 0.
        /// </summary>
        public void CheckSpiresReady()
        {
            if (!HasAuthority)
                return;

            if (_activeSpires.Count < _spireCount)
                return;

            foreach (var spire in _activeSpires)
            {
                if (!spire.IsActive)
                    return;
            }

            if (IsVulnerable && _activeSpires.Count > 0 && !_areSpiresActive)
            {
                IsVulnerable = false;
                _areSpiresActive = true;
                UpdateVulnerability();
                SendMessage(this, (int)GameNetworkMessageType.VulnerabilityUpdated, new IntNetworkMessageExtraInfo(0), true, true);
            }
        }

        /// <summary>
        /// Runs on every peer to unbind the spire and restart the respawn timer. Only the
        /// authority, when no spire is left and the boss is not KO, exposes and stuns him.
        /// </summary>
        public void NotifySpireDeath(KnullSpire spire)
        {
            _activeSpires.Remove(spire);
            _spireRespawnTimer = SpireRespawnTime;

            if (HasAuthority && _activeSpires.Count == 0 && !IsKO)
            {
                _areSpiresActive = false;
                IsVulnerable = true;
                UpdateVulnerability();
                SendMessage(this, (int)GameNetworkMessageType.VulnerabilityUpdated, new IntNetworkMessageExtraInfo(1), true, true);

                _fsm.ChangeState((byte)KnullState.Stunned);
            }
        }

        /// <summary>
        /// Worked example with Min 3, Max 9, EnragedHPRatio 0.5 and HPRatio 0.75: 3 + (int)(6 * (1
        /// - 0.25 / 0.5)) = 6 tendrils. Each tendril lands at a random point in the attack
        /// rectangle at the heightmap height there.
        /// </summary>
        public void LaunchSymbioteTendrils()
        {
            var nAttacks = 0;

            if (IsEnraged)
                nAttacks = (int)TendrilsCount.Max;
            else
                nAttacks = (int)TendrilsCount.Min + (int)((TendrilsCount.Max - TendrilsCount.Min) * (1f - (HPRatio - EnragedHPRatio) / (1f - EnragedHPRatio)));

            for (int i = 0; i < nAttacks; i++)
            {
                int xPos = ParisMath.GetRandom((int)AttackPositionBottomLeft.X, (int)AttackPositionBottomRight.X);
                int yPos = ParisMath.GetRandom((int)AttackPositionTopLeft.Y, (int)AttackPositionBottomLeft.Y);

                HeightmapInfo hmInfo = Scene.Playfield.GetHeightAtPos(new Vector2(xPos, yPos));

                Vector3 launchPos = new Vector3(xPos, yPos, hmInfo.Height);

                var projAttack = CurrentAttack.ProjectileAttackSteps.First().ProjectileAttack;
                var proj = Projectile.Spawn(this, projAttack, launchPos, Vector3.Zero) as ShotProjectile;
            }
        }

        /// <summary>
        /// Called every authority tick while the wave flag is set, and spawns at most one
        /// projectile per tick. With a delay of 0.15, projectile 1 spawns at once, 80 units out;
        /// projectile 2 spawns once 0.15 s has elapsed, 160 out. The counter is incremented before
        /// use, so the first projectile is one offset away from the start.
        /// </summary>
        public void LaunchSymbioteWave(float deltaTime)
        {
            if (_symbioteWaveTimer / SymbioteWaveTimeDelay >= _symbioteWaveCounter)
            {
                _symbioteWaveCounter++;

                Vector3 launchPos = _symbioteWavePos + _symbioteWaveDirection * new Vector3(SymbioteWaveOffsetPosX * _symbioteWaveCounter, 0f, 0f);

                var proj = Projectile.Spawn(this, _symbioteWaveProjAttack, launchPos, Vector3.Zero) as ShotProjectile;
            }
            _symbioteWaveTimer += deltaTime;

            // Since the check comes after a spawn, a wave count of 0 still produces one
            // projectile.
            if (_symbioteWaveCounter >= _symbioteWaveCount)
                _doLaunchSymbioteWave = false;
        }

        #region States

        /// <summary>
        /// The first set of spires is spawned by the authority as the spawning state begins.
        /// </summary>
        protected override void StateSpawning(StateStep stateStep, float deltaTime)
        {
            base.StateSpawning(stateStep, deltaTime);

            switch (stateStep)
            {
                case StateStep.Begin:
                    if (HasAuthority)
                        SpawnSpires();
                    break;
            }
        }

        /// <summary>
        /// Stops movement but keeps downward gravity, and loops the stagger animation until the
        /// timer runs out. While frozen, the timer does not advance. When it expires, the hurt
        /// state finishes and the boss returns to Standby.
        /// </summary>
        protected void StateStunned(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Begin:
                    BodyComponent.Displacement.Speed = Vector3.Zero;
                    BodyComponent.Displacement.MaxSpeed = new Vector3(0f, 0f, GravityMaxSpeed);
                    PlayAnimation(StaggerAnim.ID, false, 1f);

                    PlayStaggerFX();

                    _stunnedTimer = StunnedDuration;
                    break;
                case StateStep.Tick:
                    if (IsFrozen)
                        break;

                    _stunnedTimer -= deltaTime;

                    if (_stunnedTimer <= 0f)
                    {
                        FinishHurt();
                        _fsm.ChangeState((byte)EnemyState.Standby);
                    }

                    if (Animator.Finished && _stunnedTimer > 0f)
                        PlayAnimation(StaggerAnim.ID, false, 1f);
                    break;
                case StateStep.End:
                    _stunnedTimer = 0f;
                    break;
            }
        }

        /// <summary>
        /// The boss is open to damage during a grab, and is shielded again at the end only if
        /// spires are active. Only the flag changes here; the texture and fades are left as they
        /// are.
        /// </summary>
        protected override void StateGrab(StateStep stateStep, float deltaTime)
        {
            base.StateGrab(stateStep, deltaTime);

            switch (stateStep)
            {
                case StateStep.Begin:
                    IsVulnerable = true;
                    break;
                case StateStep.End:
                    if (_areSpiresActive)
                        IsVulnerable = false;
                    break;
            }
        }

        /// <summary>
        /// The grab attack heals by its damage value at the start and again on each later hit.
        /// </summary>
        protected override void StartGrabMultiHitAttack(MeleeAttackStats grabMultiHitAttack)
        {
            base.StartGrabMultiHitAttack(grabMultiHitAttack);
            Heal((int)CurrentAttack.Damage);
        }

        /// <summary>
        /// Replaces the base update. Each _grabHitDuration interval counts one hit. With
        /// MultiHitCount 3, hits 1 and 2 replay the start animation and heal, and hit 3 plays
        /// recovery and returns to Attacking, for three heals in total including the start.
        /// </summary>
        protected override void UpdateGrabMultiHitAttack(float deltaTime)
        {
            _localTimer += deltaTime;
            if (_localTimer < _grabHitDuration)
                return;

            _localTimer = 0f;

            _grabHitCount++;

            if (_grabHitCount >= CurrentAttack.MultiHitCount)
            {
                AnimationID nextAnim = CurrentAttack.AnimNormal.AnimRecovery;
                PlayAnimation(nextAnim.ID, false, 1f);

                _fsm.ChangeState((byte)EnemyState.Attacking);

                return;
            }

            AnimationID attackAnim = CurrentAttack.AnimNormal.AnimStart;
            PlayAnimation(attackAnim.ID, false, 1f);

            Heal((int)CurrentAttack.Damage);
            SendUpdateBossHPMessage = true;
        }

        /// <summary>
        /// When the attack reaches its middle phase, it switches to End at once, so the tendrils
        /// launch only once. The boss returns to Standby after the animation finishes.
        /// </summary>
        protected void StateSymbioteTendrils(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Begin:
                    StartAttack(CurrentAttack, false, HomingDataType.Normal, true, AttackPhase.Start);
                    break;
                case StateStep.Tick:
                    if (CurrentAttackPhase == AttackPhase.Middle)
                    {
                        CurrentAttackPhase = AttackPhase.End;

                        if (HasAuthority)
                            LaunchSymbioteTendrils();
                    }

                    if (Animator.Finished && CurrentAttackPhase == AttackPhase.End)
                    {
                        FinishAttack();
                        _fsm.ChangeState((byte)EnemyState.Standby);
                    }
                    break;
            }

            BaseStateAttack(stateStep, deltaTime);
        }

        /// <summary>
        /// A boss left of the center sends the wave rightward. For example, X 200 with the right
        /// edge at 840 and an offset of 80 gives (840 - 200) / 80 = 8 projectiles. Only the setup
        /// happens here; Tick spawns the projectiles over the following frames.
        /// </summary>
        protected void StateSymbioteWave(StateStep stateStep, float deltaTime)
        {
            switch (stateStep)
            {
                case StateStep.Begin:
                    StartAttack(CurrentAttack, false, HomingDataType.Normal, true, AttackPhase.Start);
                    break;
                case StateStep.Tick:
                    if (CurrentAttackPhase == AttackPhase.Middle)
                    {
                        CurrentAttackPhase = AttackPhase.End;

                        if (HasAuthority)
                        {
                            bool goLeft = Position.X < AttackPositionCenter.X;
                            _symbioteWaveDirection = goLeft ? 1 : -1;

                            if (goLeft)
                                _symbioteWaveCount = (int)((-Position.X + AttackPositionBottomRight.X) / SymbioteWaveOffsetPosX);
                            else
                                _symbioteWaveCount = (int)((Position.X - AttackPositionBottomLeft.X) / SymbioteWaveOffsetPosX);

                            _symbioteWaveCounter = 0;
                            _symbioteWaveTimer = 0f;
                            _symbioteWavePos = Position;

                            _symbioteWaveProjAttack = CurrentAttack.ProjectileAttackSteps.First().ProjectileAttack;
                            _doLaunchSymbioteWave = true;
                        }
                    }

                    if (Animator.Finished && CurrentAttackPhase == AttackPhase.End)
                    {
                        FinishAttack();
                    }
                    break;
            }

            BaseStateAttack(stateStep, deltaTime);
        }
        #endregion

        #endregion

        /// <summary>
        /// These values are the attack ids translated by GetStateByEnemyAttackState.
        /// </summary>
        protected enum KnullAttackState
        {
            SymbioteTendrils = 9,
            SymbioteWave = 10,
        }

        /// <summary>
        /// Custom takes the same value as Count, 37.
        /// </summary>
        protected enum KnullState
        {
            Stunned = 34,
            SymbioteTendrils = 35,
            SymbioteWave = 36,
            Count,
            Custom = Count
        }

    }
}
