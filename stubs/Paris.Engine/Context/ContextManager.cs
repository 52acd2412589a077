// Stand-in for the game engine: runs the game's contexts, one at a time (or stacked when added):
// it switches them, fades the screen between them, ticks and renders them, and hands them messages.
// It reads the local host's save at the first tick and writes it at each switch, ends each player's
// controller frame after each tick, and reads content saved through BinaryContentManager (LoadContent).
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using NLog;
using Paris.Engine.Audio;
using Paris.Engine.BinaryContent;
using Paris.Engine.Data;
using Paris.Engine.Graphics.FX;
using Paris.Engine.Graphics.Shaders;
using Paris.Engine.Helper;
using Paris.Engine.Messaging;
using Paris.Engine.Player;
using Paris.Engine.Save;

namespace Paris.Engine.Context
{
    public class ContextManager : ParisObject
    {
        private static Logger _log = LogManager.GetCurrentClassLogger();

        private readonly List<Context> _contexts = new List<Context>();

        private string _requestedContext;
        private bool _requestedAdd;

        private string _contextAfterFade;
        private bool _addAfterFade;
        private float _fadeInAfterSwitch;

        private float _fadeDuration;
        private float _fadeTimer;
        private bool _stayBlack;
        private bool _saveRead;

        public ContextManager(Microsoft.Xna.Framework.Game game) : this(game.Services) { }

        public ContextManager(IServiceProvider services)
        {
            Services = services;
            Singleton = this;
        }

        public static ContextManager Singleton { get; private set; }

        public IServiceProvider Services { get; private set; }

        public bool EditorMode { get; set; }

        public Context CurrentContext { get { return _contexts.Count > 0 ? _contexts[_contexts.Count - 1] : null; } }

        public FadeState Fadestate { get; private set; }

        public Color FadeColor { get; private set; } = Color.Black;

        public Shader DisplayShader { get; set; }

        public ShaderData DisplayShaderData { get; set; }

        public bool DisplayShaderEnabled { get; set; } = true;

        /// <summary>Loads the global settings and starts the audio. The program starts with no players (the game adds its own) and no receiver of messages.</summary>
        public virtual void Init()
        {
            PlayerManager.Singleton.Players.Clear();
            MessageSystem.Singleton.UnlinkEverything();
            GlobalSettings.LoadAll();
            AudioManagerBase.Singleton.Init();
        }

        /// <summary>The switch is made at the start of the next tick, so the running context ends its own tick first.</summary>
        public virtual void SwitchToContext(string newContext, bool add = false)
        {
            _requestedContext = newContext;
            _requestedAdd = add;
        }

        /// <summary>Fades out, switches once the screen is black, then fades the new context in.</summary>
        public void SwitchToContext(string newContext, float fadeDuration, Color fadeColor, bool add, bool sendToClients = false)
        {
            _contextAfterFade = newContext;
            _addAfterFade = add;
            _fadeInAfterSwitch = fadeDuration;
            RequestFadeOut(fadeDuration, fadeColor, true);
        }

        public void RequestFadeOut(float duration, Color color, bool stayBlack)
        {
            FadeColor = color;
            _stayBlack = stayBlack;
            StartFade(FadeState.FadingOut, duration);
        }

        public void RequestFadeIn(float duration)
        {
            StartFade(FadeState.FadingIn, duration);
        }

        private void StartFade(FadeState state, float duration)
        {
            Fadestate = state;
            _fadeDuration = duration;
            _fadeTimer = 0f;
        }

        public virtual void Tick(float deltaTime)
        {
            // The local host's save is read (from its file, when there is one) once the game runs: at its first tick.
            if (!_saveRead)
            {
                _saveRead = true;
                SaveSystemBase.Singleton.Load(PlayerManager.Singleton.LocalHostPlayer?.Save);
            }

            TickFade(deltaTime);

            if (Fadestate == FadeState.ScreenAlreadyBlack && _contextAfterFade != null)
            {
                string next = _contextAfterFade;
                _contextAfterFade = null;
                SwitchToContext(next, _addAfterFade);
                RequestFadeIn(_fadeInAfterSwitch);
            }

            if (_requestedContext != null)
                ApplySwitch();

            CurrentContext?.Tick(deltaTime);

            // Each player's controller ends its frame after the tick.
            foreach (PlayerInfo player in PlayerManager.Singleton.Players.ToArray())
                player.Controller?.Update();
        }

        private void TickFade(float deltaTime)
        {
            if (Fadestate != FadeState.FadingOut && Fadestate != FadeState.FadingIn)
                return;

            _fadeTimer += deltaTime;
            if (_fadeTimer < _fadeDuration)
                return;

            if (Fadestate == FadeState.FadingIn)
                Fadestate = FadeState.None;
            else if (_stayBlack)
                Fadestate = FadeState.ScreenAlreadyBlack;
            else
                RequestFadeIn(_fadeDuration);
        }

        private void ApplySwitch()
        {
            string name = _requestedContext;
            bool add = _requestedAdd;
            _requestedContext = null;

            Type type = Helpers.GetType(name);
            if (type == null)
                throw new ArgumentException("No context type named " + name, nameof(name));

            Context previous = CurrentContext;
            if (!add && previous != null)
            {
                previous.Uninit();
                _contexts.Remove(previous);
            }

            // The local host's save is written at each context switch, once the context left has ended.
            SaveSystemBase.Singleton.Save(PlayerManager.Singleton.LocalHostPlayer?.Save);

            Context context = (Context)Activator.CreateInstance(type);
            _contexts.Add(context);
            _log.Info("Context switch: {0} -> {1}", previous == null ? "(none)" : previous.GetType().FullName, type.FullName);
            context.Init();
            context.Reset();
        }

        public virtual void Render()
        {
            CurrentContext?.Render();
            RenderBehindFade();
        }

        /// <summary>Draws what lies under the fade, over the context.</summary>
        protected virtual void RenderBehindFade()
        {
        }

        public override void ProcessMessage(ParisObject sender, int messageType, MessageExtraInfo param)
        {
            CurrentContext?.ProcessMessage(sender, messageType, param);
        }

        /// <summary>Without a filter of its own, the screen is shown as it is.</summary>
        public virtual void ApplyDisplayFilter(int filterID)
        {
            DisplayShader = null;
            DisplayShaderData = null;
        }

        /// <summary>
        /// Reads the asset saved through BinaryContentManager at the path, under the program's Content folder.
        /// Content made in the editor is not here: an asset with no path, or no file there, is missing (null).
        /// </summary>
        public T LoadContent<T>(string path) where T : class
        {
            if (string.IsNullOrEmpty(path))
                return null;

            string file = Path.Combine(AppContext.BaseDirectory, "Content", path.Replace('\\', Path.DirectorySeparatorChar));
            if (!File.Exists(file))
                return null;

            using (BinaryReader reader = new BinaryReader(File.OpenRead(file)))
                return (T)BinaryContentManager.Singleton.Read(reader);
        }
    }
}
