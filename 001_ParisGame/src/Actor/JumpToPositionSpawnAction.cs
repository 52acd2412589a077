/*
 * Launches the enemy in a jump at configurable vertical and horizontal angles and speed. The spawn
 * sequence then waits until the jump peaks or lands. Start hands the impulse to the enemy and sets
 * SpawnActionIgnoreReplicatedPosition; Stop clears it. Read and Write store the four settings in a
 * fixed order. RenderEditor previews the arc by stepping the enemy's own speed and gravity values
 * over the playfield heightmap.
 */
using Microsoft.Xna.Framework;
using Paris.Engine.Graphics;
using Paris.Engine.Helper;
using Paris.Engine.Physic;
using Paris.Engine.Types;
using System.ComponentModel;

namespace Paris.Game.Actor
{
    [DisplayName("Jump to Position")]
    public class JumpToPositionSpawnAction : SpawnAction
    {
        [Category("Specific")]
        [Description("The angle, in degrees, at which the speed impulse is applied, vertically. 0 is straight in front, with 90 being directly up.")]
        public float AngleVertical { get; set; } = 45;

        [Category("Specific")]
        [Description("The speed applied to the enemy at the angle specified in AngleVertical & AngleHorizontal.")]
        public float Speed { get; set; } = 250;

        [Category("Specific")]
        [Description("The angle, in degrees, at which the speed impulse is applied, horizontally. 0 is straight in front (X axis), 90 is only in Y, straight down.")]
        public float AngleHorizontal { get; set; }

        [Category("Specific")]
        [Description("Should skip to next action at the peak of the jump?.")]
        public bool EndAtPeak { get; set; }

        public override string UIDisplay
        {
            get
            {
                return "Jump to Position";
            }
        }

        public override void Start(Enemy owner)
        {
            owner.DoSpawnSequenceJumpToPosition(AngleVertical, AngleHorizontal, Speed);
            owner.SpawnActionIgnoreReplicatedPosition = true;
        }

        public override void Stop(Enemy owner)
        {
            owner.SpawnActionIgnoreReplicatedPosition = false;
        }

        public override bool IsDone(SpawnSequencePlayer player)
        {
            // At the peak, vertical speed stops being positive, so the action ends as soon as Z
            // speed reaches zero or below.
            if (EndAtPeak)
                return player.Owner.BodyComponent.Displacement.Speed.Z <= 0;

            return player.Owner.IsDoneJumpFall;
        }

        /// <summary>
        /// The field order here must match Write exactly: AngleVertical, AngleHorizontal, Speed,
        /// EndAtPeak.
        /// </summary>
        public override void Read(global::System.IO.BinaryReader reader)
        {
            AngleVertical = reader.ReadSingle();
            AngleHorizontal = reader.ReadSingle();
            Speed = reader.ReadSingle();
            EndAtPeak = reader.ReadBoolean();
        }

        public override void Write(global::System.IO.BinaryWriter writer)
        {
            writer.Write(AngleVertical);
            writer.Write(AngleHorizontal);
            writer.Write(Speed);
            writer.Write(EndAtPeak);
        }

        /// <summary>
        /// Falls back to the base preview when there is no scene, the speed is zero, or the start
        /// lies off the heightmap. It returns the incoming position unchanged.
        /// </summary>
        public override Vector3 RenderEditor(Enemy owner, Vector3 currentPosition)
        {
            if (owner == null || owner.Scene == null || Speed == 0)
                return base.RenderEditor(owner, currentPosition);

            Vector3 origin = currentPosition;
            HeightmapInfo heightInfo = owner.Scene.Playfield.GetHeightAtPos(origin.ToVector2());
            if (heightInfo == null)
                return base.RenderEditor(owner, currentPosition);

            Vector3 heightPos = origin.WithZ((float)heightInfo.Height);
            // A light yellow line drops from the start to the ground below it.
            Renderer.Singleton.DrawLine(currentPosition.To2D(), heightPos.To2D(), Color.LightYellow);

            Vector3 point = origin;
            Vector3 spd = owner.GetJumpToPositionSpeed(AngleVertical, AngleHorizontal, Speed);
            float gravity = owner.GravityAcceleration;
            Vector3 maxDec = owner.GetJumpToPositionMaxSpeed(spd);
            // Simulates the arc in fixed steps of 0.0166 seconds, about one frame at 60 Hz, and
            // draws each segment in yellow. The loop ends when a step leaves the heightmap or
            // falls to or below the ground height there.
            while(true)
            {
                spd = new Vector3(
                    Vector3Displacement.UpdateSpeed(0.0166f, spd.X, gravity, gravity, maxDec.X),
                    Vector3Displacement.UpdateSpeed(0.0166f, spd.Y, gravity, gravity, maxDec.Y),
                    Vector3Displacement.UpdateSpeed(0.0166f, spd.Z, gravity, gravity, maxDec.Z));
                Vector3 step = spd * 0.0166f;
                Vector3 nextPoint = origin + step;

                heightInfo = owner.Scene.Playfield.GetHeightAtPos(nextPoint.ToVector2());
                if (heightInfo == null)
                    break;

                if(nextPoint.Z <= heightInfo.Height)
                {
                    // The landing point is clamped onto the ground. If the arc left the heightmap
                    // instead, point keeps the start position.
                    point = nextPoint.WithZ((float)heightInfo.Height);
                    Renderer.Singleton.DrawLine(origin.To2D(), point.To2D(), Color.Yellow);
                    break;
                }
                else
                    Renderer.Singleton.DrawLine(origin.To2D(), nextPoint.To2D(), Color.Yellow);

                origin = nextPoint;
            }

            // Joins the ground under the start to the landing point, which shows the horizontal
            // distance covered.
            Renderer.Singleton.DrawLine(heightPos.To2D(), point.To2D(), Color.LightYellow);
            return currentPosition;
        }
    }
}
