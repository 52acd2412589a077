using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Audio;
using Paris.Engine.Context;
using Paris.Engine.Data;
using Paris.Engine.Graphics;
using Paris.Engine.Graphics.Font;
using static Paris.Engine.Graphics.Renderer;
using Paris.Engine.Helper;
using Paris.Engine.Menu;
using Paris.Game.Data;
using Paris.Engine.Menu.Control;
using Paris.Engine.Networking;
using System.IO;
using Paris.Engine.Localisation;
using System;

namespace Paris.Game.Menu
{
    /// <summary>
    /// Scrolling credits built from CreditsData.TEAM. The host may speed them up or skip them, and
    /// when they end clients are told to move on with it.
    /// </summary>
    public class CreditsMenu : MenuContext
    {
        private static readonly FontID HEADER_FONT = new FontID("Rivet");
        private static readonly FontID CREDIT_FONT = new FontID("Groundhog");

        /// <summary>
        /// Units per second while accept is held, against the computed normal speed.
        /// </summary>
        private const float CREDITS_FAST_SPEED = 480;
        private const float DELAY_CONTEXT_SWITCH = 1.0f;
        private const float CREDIT_STOP_POS = 0.0f;
        /// <summary>
        /// Length in seconds the normal scroll is sized to, so the list crosses the screen in about
        /// this time whatever its height.
        /// </summary>
        private const float CREDIT_DURATION = 626.0f;

        /// <summary>
        /// Set by the caller before showing the credits. It picks where to go next and whether the
        /// multiplayer dash stays visible.
        /// </summary>
        public static bool InGame { get; set; } = false;

        private enum CreditsContextMessage
        {
            End,
        };

        // Stuff
        private GroupControl _creditGroup;
        private float _creditLength;
        private float _switchTimer;
        private float _creditsNormalSpeed = 20.0f;
        private HoldToSkipControl _holdToSkip = new HoldToSkipControl();

        //==============================================================================

        public CreditsMenu() : base(MenuButtons.A, "Menu\\Project\\Credits")
        {
        }

        public override void Init()
        {
            base.Init();
            _creditGroup = _menu.GetMenuObjectByName("CreditGroup") as GroupControl;
            _holdToSkip.Init();
            _holdToSkip.AlwaysRender = true;
            _holdToSkip.Offset = new Vector2(10, -25);

            ButtonDisplay.SetLocID(MenuButtons.A, new LocID("mnuFastForward"));
        }

        private void Setup()
        {
            // Setup runs on every Reset, so earlier text controls are dropped to avoid stacking
            // copies.
            _creditGroup.Children.Clear();
            //these should all be text controls
            Vector3 startPos = new Vector3(EngineSettings.Singleton.GameResolution.X * 0.5f, 0.0f, 0.0f);

            for (int i = 0; i < CreditsData.TEAM.Length; i++)
            {
                CreditsData.CreditInfo info = CreditsData.TEAM[i];
                CreditsData.CreditInfoLegal lgl = info as CreditsData.CreditInfoLegal;

                // Legal entries are laid out as a tight block of small lines, 12 apart, with no
                // category styling.
                if (lgl != null)
                {
                    //Make it so the lines underneath don't look like they're connected with the first one or is the seperated with weird spacing
                    startPos.Y -= 24.0f;
                    foreach (string l in lgl.Legal)
                    {
                        MenuTextControl catName = new MenuTextControl();
                        catName.TextFont = CREDIT_FONT;
                        catName.OutlineColor.ColorWhenEmpty = (Color.Black);
                        catName.TextColor.ColorWhenEmpty = (Color.White);
                        catName.OverrideString = l;
                        catName.Position = startPos;
                        catName.TextAlignement = Alignment.Center;
                        catName.Init();
                        _creditGroup.AddChild(catName);

                        startPos.Y += 12;
                    }
                }
                else
                {
                    foreach (string credCategory in info.Category)
                    {
                        if (!String.IsNullOrWhiteSpace(credCategory))
                        {
                            MenuTextControl catName = new MenuTextControl();
                            catName.OutlineColor.ColorWhenEmpty = (Color.Black);
                            catName.DropShadowColor.ColorWhenEmpty = (Color.Black);

                            catName.DropShadowOffset = new Vector2(2, 2);

                            catName.TextAlignement = Alignment.Center;
                            catName.Case = TextCase.AllUpper;

                            if (ColorHelper.TryParseHexColorString("#ff846b", out Color cat))
                            {
                                catName.TextColor.ColorWhenEmpty = cat;
                            }

                            if (ColorHelper.TryParseHexColorString("#fb2d2d", out Color catGradient))
                            {
                                catName.TextGradientColor.ColorWhenEmpty = catGradient;
                            }

                            catName.Position = startPos;
                            // Section headers use the larger font, drawn 48 lower than the running
                            // position. The cursor then moves 48 + 36, plus 16 before a normal
                            // entry or 8 when another header follows.
                            if (info.SectionStart)
                            {
                                //If we could identify a next section, use the credit event spacing
                                //Otherwise, use the "Blur 2 Move" spacing
                                //There is a lot of back and forth going on, huuuuuuuh
                                CreditsData.CreditInfo nextSection = i < CreditsData.TEAM.Length - 1 ? CreditsData.TEAM[i + 1] : null;

                                catName.TextFont = HEADER_FONT;
                                startPos.Y += 48;
                                catName.Position += new Vector3(0, 48f, 0);
                                startPos.Y += 36.0f;
                                if (nextSection == null || !nextSection.SectionStart)
                                {

                                    startPos.Y += 16;
                                }
                                else
                                {
                                    startPos.Y += 8;
                                }
                            }
                            else
                            {
                                catName.TextFont = CREDIT_FONT;
                            }

                            //Roll credit spacing
                            Vector2 measure = Renderer.Singleton.MeasureString(catName.TextFont.GetFontIndex(), credCategory, false);
                            // Tall or multi-line text moves the cursor by its measured height plus
                            // 2. Anything 24 or less uses a fixed 18-unit line.
                            if (measure.Y > 24.0f)
                            {
                                startPos.Y += measure.Y + 2.0f;
                            }
                            else
                            {
                                startPos.Y += 18;
                            }

                            catName.OverrideString = credCategory;
                            catName.TextAlignement = Alignment.Center;
                            catName.Init();
                            _creditGroup.AddChild(catName);
                        }
                    }
                }

                if (info.Names != null)
                {
                    foreach (string name in info.Names)
                    {
                        MenuTextControl nameObj = new MenuTextControl();
                        nameObj.TextColor.ColorWhenEmpty = (Color.White);
                        nameObj.OutlineColor.ColorWhenEmpty = (Color.Black);
                        nameObj.DropShadowColor.ColorWhenEmpty = (Color.Black);
                        nameObj.DropShadowOffset = new Vector2(2, 2);
                        nameObj.TextAlignement = Alignment.Center;
                        nameObj.Case = TextCase.None;

                        nameObj.TextFont = CREDIT_FONT;
                        nameObj.Position = startPos;
                        // Trailing whitespace is trimmed so centring is not thrown off by
                        // invisible characters.
                        nameObj.OverrideString = name.TrimEnd();
                        nameObj.Init();
                        _creditGroup.AddChild(nameObj);
                        startPos.Y += 18;
                    }
                }
                // Gap between entries, left off after the last so _creditLength ends at the final
                // line.
                if (i < CreditsData.TEAM.Length - 1)
                {
                    startPos.Y += 24.0f;
                }
            }

            // Final cursor Y is the full height of the list. The group stops when moved up by this
            // much, minus CREDIT_STOP_POS.
            _creditLength = startPos.Y;
            //I can just use CREDIT_DURATION but what if you wanna change it without changing the VFX timing
            _creditsNormalSpeed = (_creditLength - CREDIT_STOP_POS + EngineSettings.Singleton.GameResolution.Y + 32) / (CREDIT_DURATION - 1);
        }

        public override void Uninit()
        {
            base.Uninit();
            _holdToSkip.Uninit();
            _holdToSkip.Offset = Vector2.Zero;
            AudioManagerBase.Singleton.StopMusic(0.20f);
        }

        public override void Reset()
        {
            base.Reset();
            Setup();
            GameContextManager.Singleton.MultiDash.Visible = InGame;
            _holdToSkip.Reset();
            // Starts 32 below the bottom of the screen, so the first line scrolls in from off
            // screen. The speed formula includes this same distance.
            _creditGroup.Position = new Vector3(0, EngineSettings.Singleton.GameResolution.Y + 32, 0);
            _switchTimer = DELAY_CONTEXT_SWITCH;
            AudioManagerBase.Singleton.PlayMusic(MenuSettings.Singleton.CreditsMusic.ID, false, false, 1.0f);
        }

        public override void Render()
        {
            base.Render();
            _holdToSkip.Render();
        }

        private void GoNext()
        {
            string nextContext = GameSettings.Singleton.GameContextMainMenu;
            if (InGame)
            {
                if (GameInfo.Singleton.GameMode == GameMode.Arcade) //because it's main mode
                {
                    nextContext = typeof(CharacterSelect).AssemblyQualifiedName;
                }
                else
                {
                    nextContext = typeof(MissionSelect).AssemblyQualifiedName;
                }
            }
            else
            {
                GameInfo.Singleton.MainMenuSaveState = Game.MenuSaveState.Credits;
            }

            ContextManager.Singleton.SwitchToContext(nextContext, DELAY_CONTEXT_SWITCH, Color.Black, false, true);
        }

        /// <summary>
        /// A client receiving the carried data follows the host to the next context.
        /// </summary>
        public override bool ReadContextMessage(BinaryReader packetReader)
        {
            base.ReadContextMessage(packetReader);

            if (CurrentMessage == ContextMessage.CarryDataAlways)
            {
                GoNext();
            }

            return true;
        }

        private BinaryWriter CreateContextMessage(CreditsContextMessage message)
        {
            //Write data packet
            BinaryWriter packetWriter = new BinaryWriter(new MemoryStream());
            packetWriter.Write((int)message);
            return packetWriter;
        }

        public override void Tick(float deltaTime)
        {
            base.Tick(deltaTime);
            _holdToSkip.Tick(deltaTime);
            // Only the host sees and can use hold-to-skip. Clients wait for the host's message.
            _holdToSkip.Visible = NetworkManagerBase.Singleton.IsHost;
            _holdToSkip.AlwaysRender = NetworkManagerBase.Singleton.IsHost;

            bool goNext = _holdToSkip.Triggered;

            // Once fully scrolled, the list is held in place and DELAY_CONTEXT_SWITCH seconds
            // count down before moving on. _switchTimer is reset to that value in Reset.
            if (_creditGroup.Position.Y <= -(_creditLength - CREDIT_STOP_POS))
            {
                _creditGroup.Position = _creditGroup.Position.WithY(-(_creditLength - CREDIT_STOP_POS));

                if (_switchTimer > 0)
                {
                    _switchTimer -= deltaTime;
                    if (_switchTimer <= 0)
                    {
                        goNext = true;
                    }
                }
            }
            else
            {
                Vector3 pos = _creditGroup.Position;
                float speed = _creditsNormalSpeed;
                if (Controller != null && Controller.IsTriggered(Controller.MenuAccept))
                {
                    speed = CREDITS_FAST_SPEED;
                }

                pos.Y -= speed * deltaTime;
                // Clamped so a large frame or fast speed cannot overshoot the stop position.
                if (pos.Y < -(_creditLength - CREDIT_STOP_POS))
                {
                    pos.Y = -(_creditLength - CREDIT_STOP_POS);
                }
                _creditGroup.Position = pos;
            }

            // Only the host switches on its own; it then sends the end message so clients follow
            // in step.
            if (goNext && NetworkManagerBase.Singleton.IsHost)
            {
                GoNext();
                BinaryWriter packetWriter = CreateContextMessage(CreditsContextMessage.End);
                NetworkManagerBase.Singleton.PacketMan.Write((byte)NetworkPacketType.CarryData, packetWriter, true, null);
            }
        }
    };
}
