/*
 * Plays a fixed sequence of splash logos, each shown for a set time or until a key skips it, and
 * then hands off to the opening video. Tick runs a small state machine driven by the context
 * manager's fade state. While no fade is running it starts the logo's sound, counts down the timer
 * and, on timeout or skip, fades out. Once the screen is black it advances the index, loads the
 * next entry and fades back in. Render draws either the animator or a static texture, and HD
 * entries get a temporary full-resolution projection that is undone afterwards.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using NLog;
using Paris.Engine.Audio;
using Paris.Engine.Context;
using Paris.Engine.Cutscenes;
using Paris.Engine.Data;
using Paris.Engine.Graphics;
using Paris.Engine.Graphics.Animations;
using Paris.Engine.Graphics.Font;
using Paris.Engine.Input;
using Paris.Engine.Save;
using Paris.Game.Data;
using System;

namespace Paris.Game.Menu
{
    public class LogoScreen : Context
    {
        private static Logger _log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Static description of one splash entry. Animated entries play Path through the
        /// Animator2d, while the others load Path as a texture. ClearColor is both the background
        /// and the fade color.
        /// </summary>
        private struct LogoInfo
        {
            public String Path;
            public bool HD;
            public Single Scale;
            public bool Animated;
            public SoundID SFX;
            public Vector2 Position;
            public Single Duration;
            public Color ClearColor;
            public String[] Copyright;
            public Boolean CanSkip;

            /// <summary>
            /// Only the first six arguments are required. The sound name is always wrapped in a
            /// SoundID, even when it is empty.
            /// </summary>
            public LogoInfo(String path, bool animated, String sfx, Vector2 pos, Single duration, Color clearColor, Boolean hd = false, Single scale = 1f, String[] copyright = null, Boolean canSkip = true)
            {
                this.Path = path;
                this.Animated = animated;
                this.Position = pos;
                this.Duration = duration;
                this.ClearColor = clearColor;
                this.SFX = new SoundID(sfx);
                this.HD = hd;
                this.Scale = scale;
                this.Copyright = copyright;
                this.CanSkip = canSkip;
            }
        }

        /// <summary>
        /// Array order is display order, and Tick treats the last entry as the one that switches to
        /// the video. The last entry is static, HD, black-cleared and has CanSkip false, so a key
        /// press cannot shorten its 2 seconds.
        /// </summary>
        private static LogoInfo[] LOGOS = new LogoInfo[]
        {
            new LogoInfo("Animations\\Global\\Tribute\\Tribute",
                                          true,
                                          "LogoScreen/TributeLogoSFX",
                                          new Vector2(112, 95),
                                          5.0f,
                                          Color.White),
                                      new LogoInfo("Animations\\Global\\Galvefen\\Galvefen",
                                          true,
                                          "LogoScreen/GalvefenLogoSFX",
                                          new Vector2(145, 23),
                                          5.0f,
                                          Color.White),
                                      new LogoInfo("Global\\Logos\\fmod-logo",
                                          false,
                                          "",
                                          new Vector2(0, 0),
                                          2.0f,
                                          Color.Black,
                                          true,
                                          1f,
                                          null,
                                          false),

        };

        public static readonly FontID COPYRIGHT_FONT = new FontID( "AverageJoe" );

        public const Single COPYRIGHT_BOTTOM_MOST_POS = 262;
        public const Single COPYRIGHT_LINE_OFFSET = 10;

        private const Single LOGOSCREEN_SFX_VOLUME = 0.8f;

        /// <summary>
        /// Stays null for animated entries, and Render skips the texture draw in that case.
        /// </summary>
        private Texture2D _currentLogo;
        private int _currentLogoID;
        /// <summary>
        /// Seconds left for the current logo. It can end slightly below zero because the countdown
        /// is not clamped.
        /// </summary>
        private Single _logoTimer;
        /// <summary>
        /// Makes the logo's sound start once, on the first tick after the fade-in ends.
        /// LoadNextLogo resets it.
        /// </summary>
        private Boolean _startedSFX;
        private Vector2 _logoPos = Vector2.Zero;
        private Animator2d _animatedLogo = new Animator2d();
        /// <summary>
        /// Set when a key ended the logo, so the fade-out and the next fade-in use the shorter
        /// times.
        /// </summary>
        private bool _skippedLast = false;

        public LogoScreen()
            : base()
        {
        }

        /// <summary>
        /// With three entries this is true only for ids 0 and 1.
        /// </summary>
        bool HasNextLogo { get { return this._currentLogoID < LOGOS.Length-1; } }

        /// <summary>
        /// Follows the current entry, so the background changes together with the logo it belongs
        /// to.
        /// </summary>
        public override Color ClearColor
        {
            get
            {
                return this.CurrentLogo.ClearColor;
            }
        }

        LogoInfo CurrentLogo
        {
            get { return LOGOS[_currentLogoID]; }
        }

        public override Boolean HasCustomRenderPass
        {
            get
            {
                return CurrentLogo.HD;
            }
        }

        /// <summary>
        /// Restarts from the first entry, so re-entering the context replays every logo. The
        /// display shader stays off until Uninit turns it back on.
        /// </summary>
        public override void Init()
        {
            base.Init();

            ContextManager.Singleton.DisplayShaderEnabled = false;

            this._currentLogoID = 0;
            this._skippedLast = false;

            this.LoadNextLogo();

            ContextManager.Singleton.RequestFadeIn(1.0f);
        }

        public override void Uninit()
        {
            base.Uninit();

            ContextManager.Singleton.DisplayShaderEnabled = true;
        }

        public override void Tick(Single deltaTime)
        {
            base.Tick(deltaTime);

            var contextManager = GameContextManager.Singleton;

            // Timing and input are handled only while no fade is in progress. The timer therefore
            // pauses during fades, and a press cannot start a second fade mid-transition.
            if (contextManager.Fadestate == Paris.Engine.Graphics.FX.FadeState.None)
            {
                if (!this._startedSFX)
                {
                    AudioManagerBase.Singleton.PlaySound(CurrentLogo.SFX, -1);
                    this._startedSFX = true;
                }

                this._animatedLogo.Tick(deltaTime);

                if (this._logoTimer > 0)
                {
                    this._logoTimer -= (Single)deltaTime;
                }

                UInt64 buttonLocation = 0;
                // Input is counted only when the current entry allows skipping.
                Boolean holdingAnyKey = this.CurrentLogo.CanSkip && InputManagerBase.Singleton.SomeonePressedSomething(true, false, ref buttonLocation) != ParisInputType.None;

                // A key skip is ignored while the save system is loading, but a timeout still ends
                // the logo.
                if (this._logoTimer <= 0 || (!SaveSystemBase.Singleton.Loading && holdingAnyKey))
                {
                    AudioManagerBase.Singleton.StopSound(CurrentLogo.SFX, true);

                    this._skippedLast = holdingAnyKey;

                    // Only the fade-out happens here. The switch to the next logo waits for the
                    // ScreenAlreadyBlack state, so the swap is never visible.
                    if (this.HasNextLogo)
                    {
                        contextManager.RequestFadeOut(this._skippedLast ? 0.1f : 0.5f, ClearColor, true);
                    }
                    else
                    {
                        // The video context reads these settings, so they must be set before the
                        // switch. The main menu becomes the context after the video.
                        VideoContext.VideoPath = GameSettings.Singleton.OpeningVideoPath;
                        VideoContext.NextContext = GameSettings.Singleton.GameContextMainMenu;
                        contextManager.SwitchToContext(typeof(VideoContext).AssemblyQualifiedName, this._skippedLast ? 0.1f : 0.5f, ClearColor, false);
                    }
                }
            }
            else if (contextManager.Fadestate == Paris.Engine.Graphics.FX.FadeState.ScreenAlreadyBlack)
            {
                // The screen is fully black here. The fade-in takes 0.3 seconds after a skip and
                // 0.5 otherwise, and the skip flag is cleared so it does not carry over to the
                // next logo.
                this._currentLogoID++;
                this.LoadNextLogo();
                contextManager.RequestFadeIn(this._skippedLast ? 0.3f : 0.5f);
                this._skippedLast = false;
            }
        }

        public override void Render()
        {
            var renderer = Renderer.Singleton;
            var backupScale = renderer.GameScale;  // Some logo will be rendered in HD resolution (not the same as the game).
            Single additionalScale = 1.0f;

            base.Render();

            if (this._animatedLogo.Visible)
            {
                this._animatedLogo.Render();
            }
            else
            {
                var backupProj = renderer.CurrentProjection;

                // HD art is drawn in device pixels instead of game units. The batch is restarted
                // at scale 1 over a viewport sized to the game resolution times GameScale.
                // additionalScale then fits 1920-wide art to that width, e.g. a 1280-pixel width
                // gives about 0.667.
                if (CurrentLogo.HD)
                {
                    renderer.End();
                    Vector2 resolution = EngineSettings.Singleton.GameResolution * renderer.GameScale;
                    renderer.GameScale = 1.0f;
                    Viewport newViewport = new Viewport(0, 0, (Int32)resolution.X, (Int32)resolution.Y);
                    Matrix newViewportMatrix = renderer.GetViewportProjection(newViewport);
                    renderer.CurrentProjection = newViewportMatrix;
                    renderer.Begin(false, Vector2.Zero, newViewport);
                    additionalScale = (Single)resolution.X / 1920;
                }

                if (this._currentLogo != null)
                {
                    // The logo's offset from the viewport center is shifted by half the gap
                    // between the device and viewport widths, then scaled with the art.
                    var midPos = _logoPos + (Vector2.UnitX * ((renderer.DeviceResolution.X - renderer.CurrentViewport.Width) * 0.5f));
                    var logoSize = new Vector2(_currentLogo.Width, _currentLogo.Height);
                    midPos *= additionalScale;
                    // The origin is the texture's center, so the final position is where the
                    // logo's middle lands.
                    renderer.DrawTexture(this._currentLogo, Vector2.Zero, Vector2.Zero, ( ( new Vector2( renderer.CurrentViewport.Width, renderer.CurrentViewport.Height ) ) * 0.5f ) + midPos, logoSize * additionalScale * CurrentLogo.Scale, 0.0f, logoSize * 0.5f, SpriteEffects.None, Color.White, 1.0f);
                }

                if (CurrentLogo.HD)
                {
                    renderer.End();
                    renderer.Begin(false, Vector2.Zero);
                }
            }

            if ( CurrentLogo.Copyright != null )
            {
                Vector2 currCopyrightPos = new Vector2( EngineSettings.Singleton.GameResolution.X * 0.5f, COPYRIGHT_BOTTOM_MOST_POS );

                // Iterating from the last line upward keeps the array's first line on top.
                for ( int i = CurrentLogo.Copyright.Length - 1; i >= 0; i-- )
                {
                    Renderer.Singleton.DrawTextAligned( COPYRIGHT_FONT.GetFontIndex(), currCopyrightPos, CurrentLogo.Copyright[i], Color.White, Color.Black, Renderer.Alignment.Center, int.MaxValue, 0 );
                    currCopyrightPos.Y -= COPYRIGHT_LINE_OFFSET;
                }
            }

            // Restores the saved GameScale and viewport after an HD frame, so other contexts are
            // not drawn at scale 1.
            if (this.CurrentLogo.HD)
            {
                renderer.GameScale = backupScale;
                renderer.SetViewport();
                renderer.End();
                renderer.Begin(false, Vector2.Zero);
            }
        }

        /// <summary>
        /// Clears the texture first, so an out-of-range index leaves nothing static to draw.
        /// Animated entries point the animator at their path, starting from animation 0, while
        /// static entries load the texture and hide the animator. Both kinds reset the sound flag
        /// and restart the timer from Duration.
        /// </summary>
        public void LoadNextLogo()
        {
            this._currentLogo = null;

            if (this._currentLogoID < LOGOS.Length)
            {
                var contextManager = ContextManager.Singleton;

                this._logoPos = LOGOS[this._currentLogoID].Position;

                if (LOGOS[this._currentLogoID].Animated)
                {
                    this._animatedLogo.AnimationSetPath = LOGOS[this._currentLogoID].Path;
                    this._animatedLogo.CurrentAnimationID = 0;
                    this._animatedLogo.SetPosition(LOGOS[this._currentLogoID].Position);
                }
                else
                {
                    this._currentLogo = contextManager.LoadContent<Texture2D>(LOGOS[this._currentLogoID].Path);
                    this._animatedLogo.Visible = false;
                }

                this._startedSFX = false;
                this._logoTimer = LOGOS[this._currentLogoID].Duration;
            }
        }
    }

}
