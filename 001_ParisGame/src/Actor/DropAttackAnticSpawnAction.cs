/*
 * Sets up an enemy's drop attack as a spawn-sequence action. Start picks the first active player
 * inside a TargetArea rectangle centered on the enemy (or the enemy's own spot if none), moves the
 * enemy over that point, lifts it above the screen through Z, and spawns a ground FX at the
 * terrain height there that lives FXDuration seconds. IsDone waits Duration seconds, so the FX can
 * outlast the wait. RenderEditor draws the target area.
 */
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Attributes;
using Paris.Engine.Data;
using Paris.Engine.Effects;
using Paris.Engine.Graphics;
using Paris.Engine.Helper;
using Paris.Engine.Physic;
using Paris.Engine.Scene;
using System.ComponentModel;
using System.IO;

namespace Paris.Game.Actor
{
    [DisplayName("Drop Attack Antic")]
    public class DropAttackAnticSpawnAction : SpawnAction
    {
        private FX _fx;

        private Vector2 _targetArea;
        private float _duration;
        private float _fxDuration;
        private string _groundFX;

        [Category("Specific")]
        [Description("Area in which drop can target a player")]
        public Vector2 TargetArea
        {
            get
            {
                return _targetArea;
            }
            set
            {
                _targetArea = value;
                updateUIDisplay();
            }
        }
        
        [Category("Specific")]
        [Description("Wait time duration before next action")]
        public float Duration
        {
            get
            {
                return _duration;
            }
            set
            {
                _duration = value;
                updateUIDisplay();
            }
        }

        [Category("Specific")]
        [Description("Duration of the FX (can be longer than wait time)")]
        public float FXDuration
        {
            get
            {
                return _fxDuration;
            }
            set
            {
                _fxDuration = value;
            }
        }

        [ActorPath("FX", typeof(FX))]
        [Category("Specific")]
        [Description("ParticleFX path to show target position on the ground")]
        public string GroundFX
        {
            get
            {
                return _groundFX;
            }
            set
            {
                _groundFX = value;
                updateUIDisplay();
            } }

        public override string UIDisplay => $"Wait for Drop for {Duration}s with a target area of ({TargetArea.X},{TargetArea.Y}) with {GroundFX} FX lasting {FXDuration}s";

        public override void Start(Enemy owner)
        {
            // Only X and Y are moved to the target; Z is kept until the next step.
            Vector2 correctPos = TestPlayerAreaPosition(owner);
            if (owner.Position2D != correctPos)
            {
                owner.Position = new Vector3(correctPos.X, correctPos.Y, owner.Position.Z);
            }

            // Z becomes the game resolution height plus 20, placing the enemy above the view while
            // it keeps the target's X and Y.
            owner.Position = GetOffscreenPosition(owner);

            // Height is sampled at the target point so the FX sits on the ground below where the
            // drop lands.
            HeightmapInfo hm = owner.Scene.Playfield.GetHeightAtPos(correctPos);
            _fx = (FX)GameObjectPoolManager.Singleton.SpawnObject(
                        GroundFX,
                        new Vector3(correctPos.X, correctPos.Y, hm.Height),
                        false,
                        false,
                        true);
            // The FX is ended by its time limit rather than its animation, so its life is
            // FXDuration regardless of Duration.
            _fx.CurrentTimeLimit = FXDuration;
            _fx.OverrideDieOnAnimationFinish = false;
            _fx.DieOnTimeLimit = true;
        }

        public override bool IsDone(SpawnSequencePlayer player)
        {
            return player.Timer >= Duration;
        }

        public override void Read(BinaryReader reader)
        {
            TargetArea = NetworkHelper.ReadVector2(reader);
            Duration = reader.ReadSingle();
            FXDuration = reader.ReadSingle();
            GroundFX = reader.ReadString();
        }

        public override void Write(BinaryWriter writer)
        {
            NetworkHelper.Write(writer, TargetArea);
            writer.Write(Duration);
            writer.Write(FXDuration);
            writer.Write(GroundFX);
        }

        public override Vector3 RenderEditor(Enemy owner, Vector3 currentPosition)
        {
            // Same rectangle as TestPlayerAreaPosition, centered on the owner; bounds are
            // truncated to whole pixels for drawing.
            Renderer.Singleton.DrawRectangle(new Rectangle((int)(owner.Position2D.X - TargetArea.X / 2f),
                (int)(owner.Position2D.Y - TargetArea.Y / 2f), (int)TargetArea.X, (int)TargetArea.Y), Color.LightYellow, 0f, false);
            HeightmapInfo height = owner.Scene.Playfield.GetHeightAtPos(owner.Position2D);

            // Returns the given position with Z set to the ground height under the owner.
            return currentPosition.WithZ(height.Height);
        }

        /// <summary>
        /// Bounds are inclusive on every side. Example: owner at (100,50), area (40,20) accepts X
        /// 80 to 120 and Y 40 to 60. Players are checked group by group and the first active match
        /// wins; with none, the owner's own position is returned.
        /// </summary>
        public Vector2 TestPlayerAreaPosition(Enemy owner)
        {
            float localX = (owner.Position2D.X - (TargetArea.X / 2f));
            float maxX = localX + TargetArea.X;

            float localY = (owner.Position2D.Y - (TargetArea.Y / 2f));
            float maxY = localY + TargetArea.Y;

            foreach (var iPlayers in owner.Scene.Players.Values)
            {
                foreach (Player player in iPlayers)
                {
                    if (player.Active)
                    {
                        bool insideX = player.Position2D.X >= localX && player.Position2D.X <= maxX;
                        bool insideY = player.Position2D.Y >= localY && player.Position2D.Y <= maxY;
                        if (insideX && insideY)
                        {
                            return player.Position2D;
                        }
                    }
                }
            }
            return owner.Position2D;
        }

        private Vector3 GetOffscreenPosition(Enemy owner)
        {
            return owner.Position.WithZ(EngineSettings.Singleton.GameResolution.Y + 20f);
        }
    }
}
