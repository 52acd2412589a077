/*
 * Extends the breakable's idle state to spawn a group of objects. On each Update with authority it
 * prunes spawns that went inactive or changed creator. While the spawner is visible and under
 * MaxActiveSpawns, it counts _localTimer down, calls DoSpawn at zero and draws the next delay from
 * DelayBetweenSpawns. DoSpawn keeps new objects in _activeSpawns up to the cap and deactivates the
 * rest.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Paris.Engine;
using Paris.Engine.Attributes;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Scene;

namespace Paris.Game.Actor
{
    /// <summary>
    /// A breakable that, while it stands idle and is seen, brings the members of its spawn group
    /// into the scene, one batch after each delay, never more alive at once than its maximum.
    /// </summary>
    public class BreakableSpawner : Breakable
    {
        protected const string CATEGORY_SPAWNER = "Spawner";

        [GameObjectAttributes]
        [Category(CATEGORY_SPAWNER)]
        [Description("Group whose members are spawned.")]
        public GroupID SpawnGroup { get; set; } = new GroupID();

        [GameObjectAttributes]
        [Category(CATEGORY_SPAWNER)]
        [Description("Seconds between two spawns.")]
        public Range DelayBetweenSpawns { get; set; } = new Range(3f, 5f);

        [GameObjectAttributes]
        [Category(CATEGORY_SPAWNER)]
        [Description("Seconds before the first spawn.")]
        public float InitialSpawnDelay { get; set; }

        [GameObjectAttributes]
        [Category(CATEGORY_SPAWNER)]
        [Description("Most spawns alive at once; 0 for no limit.")]
        public int MaxActiveSpawns { get; set; }

        [GameObjectAttributes]
        [Category(CATEGORY_SPAWNER)]
        [Description("Spawn only while the spawner is fully on screen.")]
        public bool NeedsToBeFullyVisibleOnScreen { get; set; }

        [GameObjectAttributes]
        [Category(CATEGORY_SPAWNER)]
        [Description("Spawn the whole group once, then stop.")]
        public bool SpawnAllOnce { get; set; }

        [GameObjectAttributes]
        [Category(CATEGORY_SPAWNER)]
        public AnimationID SpawnedAnim { get; set; } = new AnimationID();

        protected readonly List<GameObject2d> _activeSpawns = new List<GameObject2d>();
        private readonly List<GameObject2d> _spawned = new List<GameObject2d>();
        /// <summary>
        /// Set by DoSpawn when SpawnAllOnce is on; it stops all further spawning until Reset clears
        /// it.
        /// </summary>
        private bool _spawnedAll;

        public override void Reset()
        {
            _activeSpawns.Clear();
            _spawnedAll = false;
            base.Reset();
            // The first countdown starts from InitialSpawnDelay; an initial delay of 0 spawns on
            // the first eligible idle update.
            _localTimer = InitialSpawnDelay;
        }

        /// <summary>
        /// Brings the spawn group's members into the scene and keeps them as active spawns.
        /// </summary>
        protected virtual void DoSpawn()
        {
            // With no group, nothing spawns, no message is sent and _spawnedAll stays unchanged,
            // so the spawner tries again after the next delay.
            if (SpawnGroup.GetGroup() == null)
            {
                return;
            }

            _spawned.Clear();
            GameObjectPoolManager.Singleton.SpawnInstancedGroup(SpawnGroup, _spawned, true, true);
            foreach (GameObject2d spawn in _spawned)
            {
                // Objects beyond the cap are deactivated right away. With MaxActiveSpawns 3, two
                // active spawns and a group of four, only the first new object is kept.
                if (MaxActiveSpawns > 0 && _activeSpawns.Count >= MaxActiveSpawns)
                {
                    spawn.Active = false;
                    continue;
                }
                // Marking the spawner as creator is what lets the pruning in StateIdle tell its
                // own spawns from ones claimed elsewhere.
                spawn.Creator = this;
                _activeSpawns.Add(spawn);
            }

            if (!SpawnedAnim.IsEmpty)
            {
                PlayAnimation(SpawnedAnim.ID, false);
            }

            SendMessageAll((int)GameMessageType.SpawnedBreakableSpawner, null);
            _spawnedAll = SpawnAllOnce;
        }

        protected override void StateIdle(StateStep stateStep, float deltaTime)
        {
            base.StateIdle(stateStep, deltaTime);

            if (stateStep != StateStep.Update || !HasAuthority || _spawnedAll)
            {
                return;
            }

            _activeSpawns.RemoveAll(spawn => !spawn.Active || spawn.Creator != this);

            bool onScreen = NeedsToBeFullyVisibleOnScreen ? Scene.CurrentCamera.GetScreenZone().Contains(GetSelectionZone()) : IsVisibleOnScreen;
            // Time hidden off screen or spent at the cap does not count toward the next spawn,
            // because the countdown below is skipped.
            if (!onScreen || (MaxActiveSpawns > 0 && _activeSpawns.Count >= MaxActiveSpawns))
            {
                return;
            }

            _localTimer -= deltaTime;
            if (_localTimer <= 0f)
            {
                DoSpawn();
                _localTimer = DelayBetweenSpawns.GetRandomFloat();
            }
        }
    }
}
