/*
 * Sets up and drives the game-wide context: Init registers the local player, achievement names and
 * the stat hook, then loads four shaders and, outside the editor, the multiplayer dash. Tick,
 * RenderBehindFade and ProcessMessage pass through to the base and then to the dash. On a switch
 * to the logo or main menu it can reload the language packs once. Display filter IDs for CRT and
 * CRTWarp are mapped onto one shared CRT shader.
 */
using System;
using System.Runtime.CompilerServices;
using Paris.Engine;
using Paris.Engine.Achievements;
using Paris.Engine.AssetPacks;
using Paris.Engine.Audio;
using Paris.Engine.Graphics.Shaders;
using Paris.Engine.Helper;
using Paris.Engine.Localisation;
using Paris.Engine.Menu.Control;
using Paris.Engine.Messaging;
using Paris.Engine.Player;
using Paris.Engine.Stats;
using Paris.Game.Data;
using Paris.Game.Menu;
using Paris.Game.System.Audio;

namespace Paris.Game
{
    public class GameContextManager : Engine.Context.ContextManager
	{
		private const string TINTED_FLASH_SHADER_PATH = "Shaders\\TintedFlashEffect";
		private const string INDEXED_TINTED_FLASH_SHADER_PATH = "Shaders\\IndexedTintedFlashEffect";
		private const string OUTLINE_SHADER_PATH = "Shaders\\OutlineEffect";
		private const string CRT_SHADER_PATH = "Shaders\\CRTFilterEffect";

		private TintedFlashShader _tintedFlashShader;
		private IndexedTintedFlashShader _indexedTintedFlashShader;
		private OutlineShader _outlineShader;
		private CRTShader _crtShader;
		private CRTShaderData _crtShaderData;

		private MultiplayerDash _multiDash;

		private bool _initializedSoundProperties = false;

		public GameContextManager(Microsoft.Xna.Framework.Game game) : base(game) { }
		public GameContextManager(IServiceProvider services) : base(services) { }

		/// <summary>
		/// The cast assumes the base singleton was created as a GameContextManager; any other type
		/// makes this getter throw InvalidCastException.
		/// </summary>
		public static new GameContextManager Singleton { get { return (GameContextManager)Engine.Context.ContextManager.Singleton; } }

		public TintedFlashShader StandardTintedFlashShader { get { return _tintedFlashShader; } }
		public IndexedTintedFlashShader IndexedTintedFlashShader { get { return _indexedTintedFlashShader; } }
		public OutlineShader OutlineShader { get { return _outlineShader; } }
		public CRTShader CRTShader { get { return _crtShader; } }
		public MultiplayerDash MultiDash { get { return _multiDash; } }

		public override void Init()
		{
			// Have to set this before base.Init is called because the AudioManager is created there.
			((AudioManager)AudioManager.Singleton).SoundEventType = typeof(GameSoundEventInstance);
			
			base.Init();
			CharacterManager.Singleton.Load();

			// The local host player, with its controller and its save (read from the save file at the first tick).
			PlayerManager.Singleton.Players.Add(new GamePlayerInfo { IsLocalPlayer = true, Save = new SaveGame() });

			// The achievements, numbered as the game's AchievementID numbers them; a save's achievements are checked when one of its stats counts.
			AchievementManagerBase.Singleton.AchievementIDs.Clear();
			// The list is cleared first, so each name lands at the index equal to its enum value,
			// e.g. AchievementID 0 at index 0, up to but not including Count.
			for (AchievementID id = 0; id < AchievementID.Count; id++)
				AchievementManagerBase.Singleton.AchievementIDs.Add(id.ToString());
			StatsManagerBase.Singleton.StatCounted = AchievementData.CheckAchievements;

			_tintedFlashShader = new TintedFlashShader(TINTED_FLASH_SHADER_PATH);
			_tintedFlashShader.Load();

			_indexedTintedFlashShader = new IndexedTintedFlashShader(INDEXED_TINTED_FLASH_SHADER_PATH);
			_indexedTintedFlashShader.Load();

			_outlineShader = new OutlineShader(OUTLINE_SHADER_PATH);
			_outlineShader.Load();

			_crtShader = new CRTShader(CRT_SHADER_PATH);
			_crtShader.Load();
			// One data object is created here and reused by both CRT filters, so changing
			// WarpEnabled affects whichever filter is active.
			_crtShaderData = (CRTShaderData) _crtShader.CreateData();

			// In editor mode _multiDash stays null, which is why Tick and RenderBehindFade check
			// EditorMode and ProcessMessage checks for null.
			if(!EditorMode)
			{
				_multiDash = new MultiplayerDash();
				_multiDash.Init();
				_multiDash.Reset();
			}
		}

		public override void SwitchToContext(string newContext, bool add = false)
		{
			if(!EditorMode)
			{
				Type type = Helpers.GetType(newContext);

				if(GameInfo.Singleton.ReloadAssetPacksOnReturnToTitle == true)
				{
					// Packs are reloaded only when the target is the logo screen or main menu; a
					// request made elsewhere waits for the next such switch.
					if(type == typeof(LogoScreen) || type == typeof(MainMenu))
					{
						// Active language packs are disabled before enabling, so the old and new
						// language are never both active. Text uses Force and voice uses
						// ForceAudio, and the two languages may differ.
						AssetPackManager.Singleton.DisableActiveLanguagePacks();

						// Find and enable the text and voice packs
						AssetPackManager.Singleton.EnablePack(AssetPackManager.Singleton.FindPackByLanguage(LocManager.Singleton.LanguageCodeName), AssetPackEnableFlags.Default | AssetPackEnableFlags.Force);
						AssetPackManager.Singleton.EnablePack(AssetPackManager.Singleton.FindPackByLanguage(LocManager.Singleton.VoiceOverLanguageName), AssetPackEnableFlags.Default | AssetPackEnableFlags.ForceAudio);
						
						// Clearing the flag limits the reload to once per request.
						GameInfo.Singleton.ReloadAssetPacksOnReturnToTitle = false;
					}
				}
			}

			base.SwitchToContext(newContext, add);
		}

		public override void Tick(float deltaTime)
		{
			base.Tick(deltaTime);

			if(!EditorMode)
			{
				_multiDash.Tick(deltaTime);
			}

			// The flag makes this run once, on the first tick after audio reports initialized,
			// since SFX names are not readable before then.
			if(AudioManager.Singleton.IsInitialized && !_initializedSoundProperties)
				InitializeSoundProperties();
		}

		public void InitializeSoundProperties()
		{
			AudioManager audio = (AudioManager)AudioManager.Singleton;
			for(int i = 0; i < audio.GetSFXCount(); i++)
			{
				// A case-sensitive substring match, so any SFX name containing "VOBubble" anywhere
				// is marked.
				if(audio.GetSFXName(i).Contains("VOBubble"))
				{
					audio.SetSFXPausedOnStart(i, true);
				}
			}

			_initializedSoundProperties = true;
		}

		protected override void RenderBehindFade()
		{
			base.RenderBehindFade();

			if(!EditorMode)
			{
				_multiDash.Render();
			}
		}

		public override void ProcessMessage(ParisObject sender, int messageType, MessageExtraInfo param)
		{
			base.ProcessMessage(sender, messageType, param);
			
			if(_multiDash != null)
			{
				_multiDash.ProcessMessage(sender, messageType, param);
			}

			if(messageType == MessageType.CheatManagerActivated)
			{
				CheatMessageExtraInfo cheatMessage = param as CheatMessageExtraInfo;
				int cheatID = cheatMessage.ID;

				switch(cheatID)
				{
					// Cheat ID 53 resets the hero lock state in the local host player's save;
					// other cheat IDs are ignored here.
					case 53:
					{
						SaveGame save = (SaveGame) PlayerManager.Singleton.LocalHostPlayer.Save;
						save.ResetHeroLockState();
						break;
					}
				}
			}
		}

        public override void ApplyDisplayFilter(int filterID)
        {
            switch(filterID)
            {
                // CRT and CRTWarp differ only in WarpEnabled. If the shader is not loaded yet,
                // neither case falls back to the base, so the current display shader is kept.
                case (int) DisplayFilter.CRT:
                    if(_crtShader != null)
                    {
                        DisplayShader = _crtShader;
                        DisplayShaderData = _crtShaderData;

                        _crtShaderData.WarpEnabled = false;
                    }
                    break;
                case (int) DisplayFilter.CRTWarp:
                    if(_crtShader != null)
                    {
                        DisplayShader = _crtShader;
                        DisplayShaderData = _crtShaderData;

                        _crtShaderData.WarpEnabled = true;
                    }
                    break;
                default:
                    base.ApplyDisplayFilter(filterID);
                    break;
            }
        }
    }
}
