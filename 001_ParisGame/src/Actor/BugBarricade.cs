/*
 * On reset during play, this finds every BugBarricadeTentacle in the barricade's spawn group and
 * gives it a spawnable region, along with each pooled scene instance registered for that tentacle.
 * The region runs from a top axis point to a bottom axis point, both offset by the barricade's
 * position, and spans a given width. In the editor, a selected barricade draws that region as a
 * four-sided outline. It also removes CombatSolid from its own collision type. When it receives
 * MOB_BARRICADE_RESTORED, it adds CombatSolid to the named enemy's collision mask.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Attributes;
using Paris.Engine.Combat;
using Paris.Engine.Context;
using Paris.Engine.FSM;
using Paris.Engine.Graphics;
using Paris.Engine.Graphics.Playfield;
using Paris.Engine.Helper;
using Paris.Engine.Physic;
using Paris.Engine.Scene;
using Paris.Game.Actor;
using Paris.Game.Attacks;
using Paris.Game.Damage;

#endregion

namespace Paris.Game.Actor
{
    public class BugBarricade : BreakableSpawner
    {
        /// <summary>
        /// Groups the three region properties under one category in the editor property grid.
        /// </summary>
        private const string CATEGORY_BARRICADE = "Bug Barricade";

        /// <summary>
        /// Centre of the region's top edge, relative to Position2D. With position (100,200) and top
        /// (0,-50), the world point is (100,150).
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BARRICADE)]
        [Description("")]
        public Vector2 SpawnableAxisTop { get; set; }

        [GameObjectAttributes]
        [Category(CATEGORY_BARRICADE)]
        [Description("")]
        public Vector2 SpawnableAxisBottom { get; set; }

        /// <summary>
        /// Full width of the region, split evenly around each axis point. The default 30 reaches 15
        /// to either side.
        /// </summary>
        [GameObjectAttributes]
        [Category(CATEGORY_BARRICADE)]
        [Description("")]
        public float SpawnableAxisWidth { get; set; } = 30.0f;

        public override void Reset()
        {
            base.Reset();

            // The scene lookup and pool lookups happen only in play, so in the editor no tentacle
            // receives a region.
            if (!ContextManager.Singleton.EditorMode)
            {
                // A missing group leaves every tentacle without a region. Members whose Guid does
                // not resolve in the active scene, or that are not tentacles, are skipped.
                GameObjectGroup group = SpawnGroup.GetGroup();
                if(group != null)
                {
                    Scene2d scene = Scene2d.Active;

                    foreach(KeyValuePair<Guid, GameObjectGroup.GroupMembership> object_pair in group.Members)
                    {
                        GameObjectData param = scene.GetGameObjectDataByID(object_pair.Key);
                        if(param != null)
                        {
                            BugBarricadeTentacle tentacle = param.GameObject as BugBarricadeTentacle;
                            if(tentacle != null)
                            {
                                // Passes world-space points, so a tentacle needs no reference back
                                // to the barricade. A tentacle with no pooled instances gets an
                                // empty list, and its instance loop runs zero times.
                                tentacle.SetSpawnableRegion(this.SpawnableAxisTop + base.Position2D, this.SpawnableAxisBottom + base.Position2D, this.SpawnableAxisWidth);
                                // The tentacles that spawn are this scene object's pooled instances: they get the region too.
                                foreach (BugBarricadeTentacle instance in GameObjectPoolManager.Singleton.SceneInstances.GetValueOrDefault(tentacle, new List<GameObject2d>()))
                                    instance.SetSpawnableRegion(this.SpawnableAxisTop + base.Position2D, this.SpawnableAxisBottom + base.Position2D, this.SpawnableAxisWidth);
                            }
                        }
                    }
                }
            }
            //Combat Layer
            BodyComponent.CollisionType &= ~CollisionFlag.CombatSolid;
        }

        public override void RenderEditor()
        {
            base.RenderEditor();

            if(Selected)
            {
                // Each corner is an axis point shifted by half the width along X. With top
                // (0,-50), position (100,200) and width 30, the top corners are (85,150) and
                // (115,150).
                Vector2 linetop_LeftVert = this.SpawnableAxisTop + base.Position2D - Vector2.UnitX * this.SpawnableAxisWidth * 0.5f;
                Vector2 linetop_RightVert = this.SpawnableAxisTop + base.Position2D + Vector2.UnitX * this.SpawnableAxisWidth * 0.5f;

                Vector2 linebottom_LeftVert = this.SpawnableAxisBottom + base.Position2D - Vector2.UnitX * this.SpawnableAxisWidth * 0.5f;
                Vector2 linebottom_RightVert = this.SpawnableAxisBottom + base.Position2D + Vector2.UnitX * this.SpawnableAxisWidth * 0.5f;

                // The four lines close the outline. The top and bottom axes can sit at different X
                // offsets, so the sides may slant.
                Renderer.Singleton.DrawLine(linetop_LeftVert, linetop_RightVert, Color.Fuchsia, 0.0f);

                //Right Vertical
                Renderer.Singleton.DrawLine(linetop_RightVert, linebottom_RightVert, Color.Fuchsia, 0.0f);

                Renderer.Singleton.DrawLine(linebottom_RightVert, linebottom_LeftVert, Color.Fuchsia, 0.0f);

                //Left Vertical
                Renderer.Singleton.DrawLine(linebottom_LeftVert, linetop_LeftVert, Color.Fuchsia, 0.0f);
            }
        }

        public override void ProcessMessage(ParisObject sender, Int32 messageType, Engine.Messaging.MessageExtraInfo param)
        {
            base.ProcessMessage(sender, messageType, param);

            switch ((GameObjectMessage.MessageType)messageType)
            {
                case GameObjectMessage.MessageType.MOB_BARRICADE_RESTORED:
                    {
                        // The extra info must be a GameObjectNetworkMessageExtraInfo for this
                        // cast. A target that is not an Enemy is ignored.
                        Enemy enemy = ((Engine.Messaging.GameObjectNetworkMessageExtraInfo)param).GameObject as Enemy;
                        if (enemy != null)
                        {
                            // The OR adds CombatSolid to what the enemy collides with and keeps
                            // its other mask bits.
                            enemy.BodyComponent.CollisionMask |= CollisionFlag.CombatSolid;
                        }
                        break;
                    }
            }
        }
    }
}
