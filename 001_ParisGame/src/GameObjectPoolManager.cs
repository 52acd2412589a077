using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Scene;

namespace Paris.Game
{
    /// <summary>
    /// Pools of game objects made ahead of time from actor templates, so that spawning during play
    /// takes a ready object. Each pool is sized by the largest count asked for it. The templates are
    /// editor content; a pool whose template is not loaded holds no object.
    /// </summary>
    public class GameObjectPoolManager
    {
        public static GameObjectPoolManager Singleton { get; } = new GameObjectPoolManager();

        /// <summary>An object held in a pool.</summary>
        public class PooledObject
        {
            public GameObject2d GameObject { get; set; }
        }

        /// <summary>A pool: its size, whether it outlives the scene, and the objects it holds.</summary>
        public class Pool
        {
            public int Size { get; set; }
            public bool Persistent { get; set; }
            public List<PooledObject> Objects { get; } = new List<PooledObject>();
        }

        /// <summary>The pools, by actor template path.</summary>
        public Dictionary<string, Pool> Pools { get; } = new Dictionary<string, Pool>();

        /// <summary>The pools of instanced groups, by group, with the count of group instances each holds.</summary>
        public Dictionary<GroupID, int> InstancedGroupPools { get; } = new Dictionary<GroupID, int>();

        /// <summary>Asks for a pool of at least count objects made from the template.</summary>
        public void AddPool(string templatePath, int count, bool persistent = false)
        {
            if (string.IsNullOrEmpty(templatePath))
                return;

            Pool pool;
            if (!Pools.TryGetValue(templatePath, out pool))
            {
                pool = new Pool();
                Pools.Add(templatePath, pool);
            }

            pool.Size = global::System.Math.Max(pool.Size, count);
            pool.Persistent |= persistent;
        }

        /// <summary>Asks for a pool of at least count instances of the group.</summary>
        public void AddInstancedGroupPool(GroupID groupID, int count)
        {
            int size;
            InstancedGroupPools.TryGetValue(groupID, out size);
            InstancedGroupPools[groupID] = global::System.Math.Max(size, count);
        }

        /// <summary>The next object the template's pool would give, without taking it; null when it holds none.</summary>
        public PooledObject PeakObjectInPool(string templatePath)
        {
            Pool pool;
            if (templatePath == null || !Pools.TryGetValue(templatePath, out pool) || pool.Objects.Count == 0)
                return null;

            return pool.Objects[0];
        }

        /// <summary>
        /// Takes a free object from the template's pool, places it at the position and adds it to the
        /// running scene, where it is set up (its Reset decides whether it starts active); null when the pool holds none. remote and reliable also send the spawn to the
        /// peers, local keeps it on this machine (as SendMessage's flags; there are no peers here).
        /// </summary>
        public GameObject2d SpawnObject(string templatePath, Vector3 position, bool remote = false, bool reliable = false, bool local = false)
        {
            return SpawnObject(templatePath, position, Guid.Empty, remote, reliable, local);
        }

        /// <summary>As SpawnObject, the spawned object taking the given Id (so that every peer names it alike).</summary>
        public GameObject2d SpawnObject(string templatePath, Vector3 position, Guid id, bool remote = false, bool reliable = false, bool local = false)
        {
            Pool pool;
            if (templatePath == null || !Pools.TryGetValue(templatePath, out pool))
                return null;

            PooledObject pooled = pool.Objects.Find(o => o.GameObject != null && o.GameObject.Scene == null);
            if (pooled == null)
                return null;

            GameObject2d gameObject = pooled.GameObject;
            if (id != Guid.Empty)
                gameObject.Id = id;
            gameObject.Position = position;
            gameObject.InitialPosition = position;
            Scene2d.Active?.AddGameObject(gameObject);
            gameObject.Reset();
            gameObject.JustSpawned();
            return gameObject;
        }

        /// <summary>
        /// Spawns an instance of a scene object (a member of an instanced group) from its group's
        /// pool, at the object's place, set up as SpawnObject sets it up; null when the pool holds none.
        /// </summary>
        public GameObject2d SpawnSceneInstance(GameObject2d sceneObject, bool remote = false, bool reliable = false)
        {
            List<GameObject2d> instances;
            if (sceneObject == null || !SceneInstances.TryGetValue(sceneObject, out instances))
                return null;

            GameObject2d instance = instances.Find(o => o.Scene == null);
            if (instance == null)
                return null;

            instance.Position = sceneObject.InitialPosition;
            instance.InitialPosition = sceneObject.InitialPosition;
            Scene2d.Active?.AddGameObject(instance);
            instance.Reset();
            instance.JustSpawned();
            return instance;
        }

        /// <summary>The pooled instances of the instanced groups' members, by scene object.</summary>
        public Dictionary<GameObject2d, List<GameObject2d>> SceneInstances { get; } = new Dictionary<GameObject2d, List<GameObject2d>>();

        /// <summary>Spawns an instance of the group from its pool, adding its objects to the list; nothing when the pool holds none.</summary>
        public void SpawnInstancedGroup(GroupID groupID, List<GameObject2d> spawned, bool remote, bool reliable)
        {
            GameObjectGroup group = groupID?.GetGroup();
            if (group == null)
                return;

            foreach (Guid memberID in group.Members.Keys)
            {
                GameObject2d instance = SpawnSceneInstance(Scene2d.Active.Registry.Resolve(memberID), remote, reliable);
                if (instance != null)
                    spawned.Add(instance);
            }
        }
    }
}
