// Stand-in for the game engine: a scene that holds its game objects, ticks them and finds them (by
// type, name, Id or group). Its editor content (playfield, music, camera) is not here.
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Paris.Engine.Graphics.Playfield;

namespace Paris.Engine.Scene
{
    public class Scene2d : ParisObject
    {
        /// <summary>Context messages of the scene (the first int of a scene's context message).</summary>
        public enum Scene2dMessages
        {
            ERSelectionUpdate
        }

        private readonly List<GameObject2d> _toRemove = new List<GameObject2d>();

        /// <summary>The scene that runs now.</summary>
        public static Scene2d Active { get; set; }

        public Color BackgroundColor { get; set; }

        public string BaseScene { get; set; } = "";

        public string HUDType { get; set; } = "";

        /// <summary>The scene's HUD, made from HUDType (a type name) when the scene starts; it ticks, draws and ends with the scene.</summary>
        public global::Paris.Engine.Scene.HUD.GameHUD HUD { get; set; }

        public string Music { get; set; } = "";

        public string MusicIntro { get; set; } = "";

        public Vector2 Offset { get; set; }

        public string PlayfieldPath { get; set; } = "";

        public bool SpawnerEnabled { get; set; }

        public Scene2d()
        {
            CurrentCamera = new GameCamera2d();
            Playfield = new Playfield(this);
            Registry = new GameObjectRegistry(this);
        }

        public GameCamera2d.CameraStyle CameraType { get; set; }

        public GameCamera2d CurrentCamera { get; set; }

        public Playfield Playfield { get; set; }

        public CollisionManager CollisionManager { get; } = new CollisionManager();

        public GameObjectRegistry Registry { get; }

        /// <summary>The scene has depth (objects move on X, Y and height Z).</summary>
        public bool Is3D { get; set; } = true;

        public bool AllowSpawningOverPits { get; set; }

        /// <summary>Size of the playfield, in pixels (none here: the camera's size).</summary>
        public Vector2 PlayfieldSize { get { return CurrentCamera.Size; } }

        /// <summary>Seconds the action stays frozen after a heavy hit.</summary>
        public float FreezeFrameDuration { get; set; }

        /// <summary>The objects of the scene played by each player, in the scene's order.</summary>
        public Dictionary<Player.PlayerInfo, List<GameObject.IPlayer>> Players
        {
            get
            {
                Dictionary<Player.PlayerInfo, List<GameObject.IPlayer>> players = new Dictionary<Player.PlayerInfo, List<GameObject.IPlayer>>();
                foreach (GameObject2d gameObject in GetGameObjects())
                {
                    GameObject.IPlayer player = gameObject as GameObject.IPlayer;
                    if (player == null || player.PlayerInfo == null || _toRemove.Contains(gameObject))
                        continue;
                    List<GameObject.IPlayer> list;
                    if (!players.TryGetValue(player.PlayerInfo, out list))
                        players[player.PlayerInfo] = list = new List<GameObject.IPlayer>();
                    list.Add(player);
                }
                return players;
            }
        }

        /// <summary>Colour laid over the background (e.g. to dim it).</summary>
        public Color BackgroundAmbientColor { get; set; } = Color.Transparent;

        /// <summary>The player's object that is active in the scene, or null.</summary>
        public GameObject.IPlayer GetPlayer(Player.PlayerInfo playerInfo)
        {
            List<GameObject.IPlayer> players;
            if (playerInfo == null || !Players.TryGetValue(playerInfo, out players))
                return null;
            foreach (GameObject.IPlayer player in players)
            {
                if (player is GameObject2d gameObject && gameObject.Active)
                    return player;
            }
            return null;
        }

        /// <summary>Shakes the camera; the rumble is for the controllers of the input types given (no controller rumbles here).</summary>
        public void ApplyGeneralCameraShake(Vector2 intensity, float duration, Input.RumbleLevel rumbleLevel, Input.ParisInputType inputTypes, ulong controllerMask = 0)
        {
            CurrentCamera.Shake(intensity, duration);
        }

        /// <summary>True when the zone is in the camera's view.</summary>
        public bool IsVisibleOnScreen(Rectangle zone)
        {
            return CurrentCamera.GetScreenZone().Intersects(zone);
        }

        /// <summary>The scene's entries, one per game object.</summary>
        public List<GameObjectData> GameObject2dList { get; set; } = new List<GameObjectData>();

        public List<GameObjectGroup> Groups { get; set; } = new List<GameObjectGroup>();

        /// <summary>Adds the object to the scene and starts it.</summary>
        public virtual void AddGameObject(GameObject2d gameObject)
        {
            if (gameObject == null || GetGameObjectData(gameObject) != null)
                return;
            _toRemove.Remove(gameObject);
            GameObject2dList.Add(new GameObjectData(gameObject));
            gameObject.Scene = this;
            gameObject.Init();
        }

        /// <summary>Takes the object out of the scene at the end of the current tick.</summary>
        public virtual void RemoveGameObject(GameObject2d gameObject)
        {
            if (gameObject != null && GetGameObjectData(gameObject) != null && !_toRemove.Contains(gameObject))
                _toRemove.Add(gameObject);
        }

        public virtual void Init()
        {
            foreach (GameObject2d gameObject in GetGameObjects())
            {
                gameObject.Scene = this;
                gameObject.Init();
            }
            if (HUD == null && !string.IsNullOrEmpty(HUDType))
                HUD = (global::Paris.Engine.Scene.HUD.GameHUD)Activator.CreateInstance(Helper.Helpers.GetType(HUDType));
            HUD?.Init();
        }

        public virtual void Tick(float deltaTime)
        {
            CurrentCamera.Tick(deltaTime);
            List<GameObject2d> gameObjects = GetGameObjects();
            foreach (GameObject2d gameObject in gameObjects)
            {
                if (gameObject.Active && !_toRemove.Contains(gameObject))
                    gameObject.Tick(deltaTime);
            }
            foreach (GameObject2d gameObject in gameObjects)
            {
                if (gameObject.Active && !_toRemove.Contains(gameObject))
                    gameObject.PostTick(deltaTime);
            }
            ProcessHits(gameObjects);
            FlushRemoved();
            HUD?.Tick(deltaTime);
        }

        public virtual void Render()
        {
            foreach (GameObject2d gameObject in GetGameObjects())
            {
                if (gameObject.Active && gameObject.Visible)
                    gameObject.Render();
            }
            HUD?.Render();
        }

        public virtual void Uninit()
        {
            foreach (GameObject2d gameObject in GetGameObjects())
            {
                gameObject.Uninit();
                gameObject.Scene = null;
            }
            GameObject2dList.Clear();
            _toRemove.Clear();
            HUD?.Uninit();
            if (Active == this)
                Active = null;
        }

        /// <summary>
        /// The hits of the tick: each attack box of an object that deals damage against the
        /// vulnerability boxes of the other objects. Where boxes (and, in 3D, their depths) meet,
        /// the attacker then the victim may drop boxes from the list (index -1) or the victim dodge;
        /// else the victim takes the attack on the first box left, and on a hit the damage is marked
        /// landed and the attacker hears of it.
        /// </summary>
        private void ProcessHits(List<GameObject2d> gameObjects)
        {
            foreach (GameObject2d attacker in gameObjects)
            {
                for (int a = 0; a < attacker.GetAttackBoxCount(); a++)
                {
                    Damage.DamageInfo dmg = attacker.GetAttackBoxDamageInfo(a);
                    foreach (GameObject2d victim in gameObjects)
                    {
                        if (dmg == null || dmg.IsNullified || !attacker.Active || victim == attacker || !victim.Active || _toRemove.Contains(victim))
                            continue;
                        List<int> boxes = new List<int>();
                        for (int v = 0; v < victim.GetVulnerabilityBoxCount(); v++)
                        {
                            if (attacker.GetAttackBox(a).Intersects(victim.GetVulnerabilityBox(v)) && (!Is3D || attacker.Get3DAttackBoxDepth(a).Intersects(victim.Get3DVulnerabilityBoxDepth(v))))
                                boxes.Add(v);
                        }
                        if (boxes.Count == 0)
                            continue;
                        attacker.ProcessAttackBoxCollisionsDetected(victim, boxes);
                        bool dodged;
                        victim.ProcessVulnerabilityBoxCollisionsDetected(dmg, boxes, out dodged);
                        int box = boxes.Find(index => index >= 0);
                        if (dodged)
                            victim.DodgeAttack(attacker, a, dmg, box);
                        else if (boxes.Exists(index => index >= 0))
                        {
                            Damage.AttackResult result = victim.ApplyAttack(attacker, a, dmg, box);
                            if (result != null && result.Result != Damage.AttackResult.NoHitValue)
                            {
                                dmg.HasHit = true;
                                attacker.OnAttackOutcome(result, a, box);
                            }
                        }
                    }
                }
            }
        }

        private void FlushRemoved()
        {
            foreach (GameObject2d gameObject in _toRemove)
            {
                GameObject2dList.Remove(GetGameObjectData(gameObject));
                gameObject.Uninit();
                gameObject.Scene = null;
            }
            _toRemove.Clear();
        }

        /// <summary>The scene's game objects, in order, as a new list.</summary>
        private List<GameObject2d> GetGameObjects()
        {
            List<GameObject2d> gameObjects = new List<GameObject2d>();
            foreach (GameObjectData data in GameObject2dList)
            {
                if (data.GameObject != null)
                    gameObjects.Add(data.GameObject);
            }
            return gameObjects;
        }

        private GameObjectData GetGameObjectData(GameObject2d gameObject)
        {
            foreach (GameObjectData data in GameObject2dList)
            {
                if (data.GameObject == gameObject)
                    return data;
            }
            return null;
        }

        public GameObjectData GetGameObjectDataByID(Guid id)
        {
            foreach (GameObjectData data in GameObject2dList)
            {
                if (data.GameObject != null && data.GameObject.Id == id)
                    return data;
            }
            return null;
        }

        public GameObject2d GetGameObject2dByID(Guid id)
        {
            return GetGameObjectDataByID(id)?.GameObject;
        }

        public List<T> GetGameObjectsOfType<T>() where T : class
        {
            List<T> found = new List<T>();
            foreach (GameObject2d gameObject in GetGameObjectsOfType(typeof(T)))
                found.Add(gameObject as T);
            return found;
        }

        public List<GameObject2d> GetGameObjectsOfType(Type type)
        {
            List<GameObject2d> found = new List<GameObject2d>();
            foreach (GameObject2d gameObject in GetGameObjects())
            {
                if (type.IsInstanceOfType(gameObject) && !_toRemove.Contains(gameObject))
                    found.Add(gameObject);
            }
            return found;
        }

        public GameObject2d GetGameObject2dByName(string name)
        {
            foreach (GameObject2d gameObject in GetGameObjects())
            {
                if (gameObject.Name == name)
                    return gameObject;
            }
            return null;
        }

        public GameObjectGroup GetGroup(GroupID id)
        {
            foreach (GameObjectGroup group in Groups)
            {
                if (group.Name == id.ID)
                    return group;
            }
            return null;
        }

        /// <summary>Starts a context message of the scene: the message kind first.</summary>
        public BinaryWriter CreateContextMessage(Scene2dMessages message)
        {
            BinaryWriter writer = new BinaryWriter(new MemoryStream());
            writer.Write((int)message);
            return writer;
        }
    }
}
