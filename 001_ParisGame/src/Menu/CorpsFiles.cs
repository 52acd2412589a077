/*
 * Lists the configured corps files in a selection control and, whenever the selection changes,
 * clears and rebuilds an info panel for the chosen file: a locked notice, a character animation
 * with biography and labelled facts, or a music preview with an image and description. Description
 * text is word-wrapped by measured width into one text control per line; these controls are pooled
 * between an active and an inactive list and stacked downward from the info group's position. Tick
 * reacts to selection changes, keeps the shown file's animation playing, toggles music preview on
 * the start button and scrolls overflowing text upward in a loop. Render draws the visible lines
 * under the foreground and, while a preview plays, a progress bar. Init must run before Tick or
 * Render, since it resolves every control they use.
 */
using Microsoft.Xna.Framework;
using NLog;
using Paris.Engine;
using Paris.Engine.Audio;
using Paris.Engine.Context;
using Paris.Engine.Data;
using Paris.Engine.Graphics;
using Paris.Engine.Graphics.Font;
using Paris.Engine.Helper;
using Paris.Engine.Localisation;
using Paris.Game.Data;
using Paris.Game.Menu.Control;
using System.Collections.Generic;
using System.Linq;
using Paris.Engine.Menu;
using Paris.Engine.Menu.Control;

namespace Paris.Game.Menu
{
	/// <summary>
	/// Corps files menu page.
	/// </summary>
	public class CorpsFiles : MenuContext
	{
		#region Static fields and constants
		/// <summary>
		/// The same fonts are used to measure text in InsertLineBreaks and to draw it, so wrapping
		/// widths match what is displayed.
		/// </summary>
		private static readonly FontID DESCRIPTION_SECTION_TITLE_FONT = new FontID("PommeTilt");
		private static readonly FontID DESCRIPTION_SECTION_TEXT_FONT = new FontID("PommeTiltThin");
		/// <summary>
		/// Seconds the text stays still before scrolling begins; only ShowCharacterInfo resets this
		/// delay, so music files scroll with whatever time remains.
		/// </summary>
		private static readonly float TIME_BEFORE_SCROLL = 1.2f;
		#endregion

		#region Private fields
		private SelectionMenuControl _corpsFilesSelection = null;
		private MenuTextControl _descriptionTitle = null;
		private MenuTextControl _descriptionNumber = null;
		private GroupControl _infoGroup = null;
		private AnimatedObjectControl _lock = null;
		private AnimatedObjectControl _musicPlayer = null;
		private AnimatedObjectControl _levelImage = null;
		private AnimatedObjectControl _menuImage = null;
		private ButtonControl _startMusicButton = null;
		private AnimatedObjectControl _playIcon = null;
		private AnimatedObjectControl _pauseIcon = null;
		private AnimatedObjectControl _foreground = null;
		private AnimatedObjectControl _arrowTop = null;
		private AnimatedObjectControl _arrowBottom = null;
		/// <summary>
		/// Track currently being previewed; null means no preview, which Tick and Render both
		/// check.
		/// </summary>
		private MusicID _currentMusic = null;

		/// <summary>
		/// Animation ID the visible image control should be playing; empty makes ShowFileAnimation
		/// do nothing.
		/// </summary>
		private string _currentAnimation = string.Empty;
		private AnimatedObjectControl _character = null;
		private DialogControl _characterBio = null;
		/// <summary>
		/// Lines currently shown, in top-to-bottom order; ClearInfo moves them all to
		/// _inactiveTextControls, which GetDescriptionMenuTextControl reuses before creating new
		/// controls.
		/// </summary>
		private List<MenuTextControl> _activeTextControls = new List<MenuTextControl>();
		private List<MenuTextControl> _inactiveTextControls = new List<MenuTextControl>();
		/// <summary>
		/// True when at least one line was placed below the panel and started hidden.
		/// </summary>
		private bool _doScroll = false;
		/// <summary>
		/// Height of the stacked lines, used as the distance a line jumps down when it scrolls off
		/// the top.
		/// </summary>
		private float _totalSizeOfActiveTextControls = 0.0f;
		private bool _isShowingLockedFile = false;
		private float _timeUntilTextScroll = 0.0f;
		#endregion

		#region Constructors and destructor
		/// <summary>
		/// Constructs the corps files menu context.
		/// </summary>
		public CorpsFiles()
			: base(MenuButtons.Cancel, "Menu\\Project\\CorpsFiles")
		{
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Init this instance.
		/// </summary>
		public override void Init()
		{
			base.Init();

			// Each "as" cast yields null if a named object is missing or of another type;
			// _character and _musicPlayer are dereferenced straight away.
			_corpsFilesSelection = _menu.GetMenuObjectByName("CorpsFilesControl") as SelectionMenuControl;
			_arrowTop = _menu.GetMenuObjectByName("ArrowTop") as AnimatedObjectControl;
			_arrowBottom = _menu.GetMenuObjectByName("ArrowBottom") as AnimatedObjectControl;
			_descriptionTitle = _menu.GetMenuObjectByName("FileName") as MenuTextControl;
			_descriptionNumber = _menu.GetMenuObjectByName("FileNumber") as MenuTextControl;
			_infoGroup = _menu.GetMenuObjectByName("InfoGroup") as GroupControl;
			_foreground = _menu.GetMenuObjectByName("InfoPanelForeground") as AnimatedObjectControl;
			_lock = _menu.GetMenuObjectByName("FileLocked") as AnimatedObjectControl;
			_character = _menu.GetMenuObjectByName("CharacterAnimation") as AnimatedObjectControl;
			_characterBio = _character.GetChildObject("CharacterBio") as DialogControl;
			_musicPlayer = _menu.GetMenuObjectByName("MusicPlayer") as AnimatedObjectControl;
			_playIcon = _musicPlayer.GetChildObject("PlayIcon") as AnimatedObjectControl;
			_pauseIcon = _musicPlayer.GetChildObject("PauseIcon") as AnimatedObjectControl;
			_levelImage = _musicPlayer.GetChildObject("LevelImage") as AnimatedObjectControl;
			_menuImage = _musicPlayer.GetChildObject("MenuImage") as AnimatedObjectControl;
			_startMusicButton = _musicPlayer.GetChildObject("ButtonControl") as ButtonControl;

			// Runs after every control is resolved, since it fills the panel and sets the arrows.
			SetupSelectionControl();

			AudioManager.Singleton.PlayMusic(MenuSettings.Singleton.VaultCorpsFilesMusic.ID, true, true);
		}

		/// <summary>
		/// Uninits this instance.
		/// </summary>
		public override void Uninit()
		{
			base.Uninit();

			ClearInfo();
		}

		/// <summary>
		/// Cancel this instance.
		/// </summary>
		public override bool Cancel()
		{
			GameInfo.Singleton.MainMenuSaveState = 5;
			ContextManager.Singleton.SwitchToContext(GameSettings.Singleton.GameContextMainMenu);
			return true;
		}
		#endregion

		#region Private methods
		private void UpdateSelectionTitle()
		{
			// Selected items of any other type leave the title unchanged.
			if (_corpsFilesSelection.SelectedItem is CorpsFileSelectionItem selectionItem)
			{
				_descriptionTitle.Text = selectionItem.GetTitle();
				// File number 7 is shown as "7.".
				_descriptionNumber.OverrideString = string.Format("{0}.", selectionItem.FileNumber);
			}
		}

		private void SetupSelectionControl()
		{
			for (int i = 0; i < GameSettings.Singleton.CorpsFiles.Count; ++i)
			{
				CorpsFileSelectionItem selectionItem = new CorpsFileSelectionItem(GameSettings.Singleton.CorpsFiles[i], i);
				_corpsFilesSelection.Items.Add(selectionItem);
			}
			_menu.Focus = _corpsFilesSelection;

			// Resetting the selection before UpdateFileInfo makes the panel match the initial
			// item.
			_corpsFilesSelection.ResetSelection();

			UpdateFileInfo();
			UpdateSelectionArrows();
		}

		private void UpdateSelectionArrows()
		{
			// Picks "new" arrow animations when a new, unlocked file lies outside the shown
			// window.
			int selectedItemIndex = _corpsFilesSelection.Items.IndexOf(_corpsFilesSelection.SelectedItem);
			int basePosition = _corpsFilesSelection.BasePosition;
			bool anyItemsAbove = false;
			bool anyItemsBelow = false;

			for (int i = 0; i < _corpsFilesSelection.Items.Count; ++i)
			{
				CorpsFileSelectionItem item = _corpsFilesSelection.Items[i] as CorpsFileSelectionItem;
				if (item.IsNew() && item.IsUnlocked())
				{
					// Indices from basePosition through basePosition + MaxShownItems count as on
					// screen; e.g. base 0 and 5 shown items treats index 6 as off screen.
					if (i < basePosition || i > (basePosition + _corpsFilesSelection.MaxShownItems))
					{
						// Each qualifying item overwrites both flags, so the last one found
						// decides both arrows.
						anyItemsAbove = i < selectedItemIndex;
						anyItemsBelow = i > selectedItemIndex;
					}
				}
			}

			_arrowTop.PlayAnimation(anyItemsAbove ? "Scrollupnew" : "Scrollup");
			_arrowBottom.PlayAnimation(anyItemsBelow ? "Scrolldownnew" : "Scrolldown");
		}

		private void ClearInfo()
		{
			// StopMusic also restores the play icon and the vault music, so it is only needed
			// while previewing.
			if (_currentMusic != null)
			{
				StopMusic();
			}

			foreach (MenuTextControl text in _activeTextControls)
			{
				// Reset lines are hidden and returned to the pool so the next file can reuse them.
				text.Reset();
				text.Visible = false;
			}
			_inactiveTextControls.AddRange(_activeTextControls);
			_activeTextControls.Clear();

			_doScroll = false;
			// An empty animation keeps ShowFileAnimation idle until the next file sets one.
			_currentAnimation = string.Empty;
		}

		private void ShowFileAnimation(AnimatedObjectControl control)
		{
			// Replays only when the control has moved to another animation, so calling it every
			// tick does not restart the current one.
			if (!string.IsNullOrEmpty(_currentAnimation) && control.Animator.CurrentAnimationName != _currentAnimation)
			{
				control.PlayAnimation(_currentAnimation);
			}
		}

		// Called whenever the selection changes.
		private void UpdateFileInfo()
		{
			if (_corpsFilesSelection.SelectedItem != null)
			{
				UpdateSelectionTitle();

				// Unlocked files whose info is neither character nor music add no lines.
				if (_corpsFilesSelection.SelectedItem is CorpsFileSelectionItem selectionItem)
				{
					_isShowingLockedFile = !selectionItem.IsUnlocked();
					if (_isShowingLockedFile)
					{
						ShowLockedInfo();
					}
					else if (selectionItem.FileInfo is CharacterCorpsFileInfo characterFile)
					{
						ShowCharacterInfo(characterFile);
					}
					else if (selectionItem.FileInfo is MusicCorpsFileInfo musicFile)
					{
						ShowMusicInfo(musicFile);
					}
				}
			}

			if (_activeTextControls.Count > 0)
			{
				// Spans the first line's top to the last line's top plus 28; e.g. lines at Y 70
				// and 140 give 98.
				_totalSizeOfActiveTextControls = _activeTextControls[_activeTextControls.Count - 1].Position.Y - _activeTextControls[0].Position.Y + 28.0f;
			}
			else
			{
				_totalSizeOfActiveTextControls = 0.0f;
			}
			// Scrolling is needed only if AddDescriptionControl hid some line for starting too
			// low.
			_doScroll = _activeTextControls.Any(c => !c.Visible);
		}

		private void ShowLockedInfo()
		{
			_character.Visible = false;
			_musicPlayer.Visible = false;
			_characterBio.Visible = false;
			_lock.Visible = true;

			_currentAnimation = string.Empty;

			// Only whether controlIndex is zero matters: it decides if the first line sits at the
			// group's position.
			AddDescriptionControl(0, new LocID("mnuCorpsLockedHeader"), true);
			AddDescriptionControl(1, new LocID("mnuCorpsLocked"), false);
		}

		private void ShowCharacterInfo(CharacterCorpsFileInfo characterFile)
		{
			_character.Visible = true;
			_musicPlayer.Visible = false;
			_characterBio.Visible = true;
			_lock.Visible = false;

			// Stored so Tick keeps reasserting this animation through ShowFileAnimation.
			_currentAnimation = characterFile.BackgroundImage.ID;
			_character.Animator.Play(_currentAnimation);

			_characterBio.Text = characterFile.Biography;
			_characterBio.Init();

			int index = 0;

			// Each section adds a header and a value only when its text is set and valid, so
			// missing sections leave no gap.
			if (!characterFile.RealName.IsEmpty && characterFile.RealName.IsValid)
			{
				AddDescriptionControl(index++, new LocID("mnuCorpsName"), true);
				AddDescriptionControl(index++, characterFile.RealName, false);
			}

			if (!characterFile.Affiliation.IsEmpty && characterFile.Affiliation.IsValid)
			{
				AddDescriptionControl(index++, new LocID("mnuCorpsAffiliation"), true);
				AddDescriptionControl(index++, characterFile.Affiliation, false);
			}

			if (!characterFile.Powers.IsEmpty && characterFile.Powers.IsValid)
			{
				AddDescriptionControl(index++, new LocID("mnuCorpsPowers"), true);
				AddDescriptionControl(index++, characterFile.Powers, false);
			}

			if (!characterFile.FirstAppearance.IsEmpty && characterFile.FirstAppearance.IsValid)
			{
				AddDescriptionControl(index++, new LocID("mnuCorpsFirstAppearance"), true);
				AddDescriptionControl(index++, characterFile.FirstAppearance, false);
			}

			_timeUntilTextScroll = TIME_BEFORE_SCROLL;
		}

		private void ShowMusicInfo(MusicCorpsFileInfo musicFile)
		{
			_musicPlayer.Visible = true;
			_character.Visible = false;
			_playIcon.Visible = true;
			_pauseIcon.Visible = false;

			_characterBio.Visible = true;
			_lock.Visible = false;

			// With no image both image controls are hidden, and _currentAnimation stays empty from
			// ClearInfo.
			if (musicFile.BackgroundImage.IsEmpty)
			{
				_levelImage.Visible = false;
				_menuImage.Visible = false;
			}
			else
			{
				_currentAnimation = musicFile.BackgroundImage.ID;
				// A case-insensitive "level" in the ID selects the level image control; any other
				// ID goes to the menu image control.
				if (_currentAnimation.ToLower().Contains("level"))
				{
					_levelImage.Animator.Play(_currentAnimation);
					_levelImage.Visible = true;
					_menuImage.Visible = false;
				}
				else
				{
					_menuImage.Animator.Play(_currentAnimation);
					_menuImage.Visible = true;
					_levelImage.Visible = false;
				}
			}

			// Music files show a single body block with no header.
			AddDescriptionControl(0, musicFile.LevelDescription, false);
		}

		/// <summary>
		/// Greedy wrap of s from startIndex at 128 pixels, measured in uppercase because lines
		/// display in capitals. On overflow the last space in the current line becomes a newline,
		/// or, with none, a newline is inserted before the overflowing character; it then recurses
		/// from just after the break, one call per line. Example: if "AB C" is too wide in "ab cd",
		/// the result is "ab\ncd".
		/// </summary>
		private string InsertLineBreaks(string s, int startIndex, bool header)
		{
			if (startIndex >= s.Length)
			{
				return s;
			}

			int currentCharIndex = startIndex;
			string lineSoFar = "";
			int lastSpaceIndex = startIndex;

			for (currentCharIndex = startIndex; currentCharIndex < s.Length; ++currentCharIndex)
			{
				char thisChar = s[currentCharIndex];
				lineSoFar += thisChar;

				if (thisChar == ' ')
				{
					lastSpaceIndex = currentCharIndex;
				}
				else if (thisChar == '\n')
				{
					// An existing line break starts a fresh measurement after it.
					return InsertLineBreaks(s, currentCharIndex + 1, header);
				}

				else if (Renderer.Singleton.MeasureString((header ? DESCRIPTION_SECTION_TITLE_FONT : DESCRIPTION_SECTION_TEXT_FONT).GetFontIndex(), lineSoFar.ToUpper()).X > 128.0f)
				{
					// A space at startIndex itself is treated like no space at all.
					if (lastSpaceIndex == startIndex)
					{
						s = s.Insert(currentCharIndex, "\n");
						return InsertLineBreaks(s, currentCharIndex + 1, header);
					}
					else
					{
						s = s.Remove(lastSpaceIndex, 1);
						s = s.Insert(lastSpaceIndex, "\n");
						return InsertLineBreaks(s, lastSpaceIndex + 1, header);
					}
				}
			}

			return s;
		}

		private MenuTextControl GetDescriptionMenuTextControl(int count)
		{
			// Callers pass the active count, so this always appends one control, taken from the
			// pool when possible.
			if (count == _activeTextControls.Count)
			{
				MenuTextControl text = _inactiveTextControls.Count > 0 ? _inactiveTextControls.PopFront() : new MenuTextControl();
				_activeTextControls.Add(text);
				_infoGroup.AddChild(text);
			}

			MenuTextControl t = _activeTextControls[count];
			t.Visible = true;
			// Styling is reapplied each time because pooled controls keep settings from earlier
			// use.
			t.TextColor.ColorWhenEmpty = Color.White;
			t.Case = TextCase.CapitalizedLetters;
			t.OutlineColor.ColorWhenEmpty = Color.Black;
			t.DropShadowColor.ColorWhenEmpty = Color.Black;
			t.DropShadowOffset = new Vector2(2, 2);

			t.MaxLinesShown = int.MaxValue;
			t.FirstLineShown = 0;

			return t;
		}

		private void AddDescriptionControl(int controlIndex, LocID body, bool isHeader)
		{
			// Initialize the text to display
			string str = body.GetString();

			// Then insert the line breaks and split
			str = InsertLineBreaks(str, 0, isHeader);
			// One control per line lets the scroll in Tick hide each line on its own.
			string[] splits = str.Split('\n');

			// Show the splits together
			Vector3 pos = _infoGroup.Position;
			for (int j = 0; j < splits.Length; ++j)
			{
				MenuTextControl text = GetDescriptionMenuTextControl(_activeTextControls.Count);
				text.TextFont = isHeader ? DESCRIPTION_SECTION_TITLE_FONT : DESCRIPTION_SECTION_TEXT_FONT;
				text.OverrideString = splits[j];

				if (controlIndex + j > 0)
				{
					// Count - 2 is the previous line, since the new control was already appended.
					Vector3 prevPos = _activeTextControls[_activeTextControls.Count - 2].Position;
					int fontSize = 8;
					// Lines sit 13 pixels below the previous one, 20 for a header's first line;
					// e.g. previous at Y 70 gives 83 or 90.
					float offset = (isHeader && j == 0) ? 12 : 5;
					pos = new Vector3(prevPos.X, prevPos.Y + fontSize + offset, pos.Z);
				}

				text.Position = pos;
				// Lines starting at or below Y 165 are hidden, which later turns on scrolling.
				text.Visible = text.Position.Y < 165.0f;
				text.Init();
			}
		}

		/// <summary>
		/// Stops the previewed music and goes back to the menu music.
		/// </summary>
		private void StopMusic()
		{
			// Clearing _currentMusic turns off Render's progress bar and lets Tick's restore check
			// pass.
			_currentMusic = null;
			_pauseIcon.Visible = false;
			_playIcon.Visible = true;
			AudioManager.Singleton.PlayMusic(MenuSettings.Singleton.VaultAchievementsMusic.ID, true, true);
		}

		/// <summary>
		/// Tick action.
		/// </summary>
		public override void Tick(float deltaTime)
		{
			base.Tick(deltaTime);

			if (_corpsFilesSelection.HasChanged)
			{
				// Clear, then rebuild, then arrows, so the arrows and panel reflect the new
				// selection.
				ClearInfo();
				UpdateFileInfo();
				UpdateSelectionArrows();
			}

			// Animate whatever we're showing
			if (_character.Visible)
			{
				// Only one image control is animated, with the character taking priority.
				ShowFileAnimation(_character);
			}
			else if (_levelImage.Visible)
			{
				ShowFileAnimation(_levelImage);
			}
			else if (_menuImage.Visible)
			{
				ShowFileAnimation(_menuImage);
			}

			// Allow the player to start or stop the music
			if (_musicPlayer.Visible)
			{
				if (_corpsFilesSelection.SelectedItem is CorpsFileSelectionItem selectionItem)
				{
					if (selectionItem.FileInfo is MusicCorpsFileInfo musicFile)
					{
						if (_menu.Controller.IsJustTriggered(_menu.Controller.GetActionIDFromMenuAction(_startMusicButton.Action)))
						{
							// The same button toggles: pressing it on the track already previewing
							// stops it; otherwise the selected track starts.
							if (musicFile.MusicID == _currentMusic)
							{
								StopMusic();
							}
							else
							{
								_currentMusic = musicFile.MusicID;
								_pauseIcon.Visible = true;
								_playIcon.Visible = false;
								AudioManager.Singleton.PlayMusic(musicFile.MusicID.ID, true, true);
							}
						}
					}
				}
			}

			// If there's no music being played and our music isn't playing, start it back up
			if (_currentMusic == null && AudioManager.Singleton.CurrentMusicName != MenuSettings.Singleton.VaultAchievementsMusic.ID)
			{
				// Checked every tick, so while nothing is previewed any other track is replaced by
				// the vault music.
				AudioManager.Singleton.PlayMusic(MenuSettings.Singleton.VaultAchievementsMusic.ID, true, true);
			}

			// Do the scrolling!
			if (!_isShowingLockedFile && _doScroll)
			{
				// After the delay, every line moves up at 10 pixels per second and is visible only
				// while it overlaps Y 65 to 168.
				_timeUntilTextScroll -= deltaTime;

				float speed = 10.0f;
				float displayTop = 65.0f;
				float displayBottom = 168.0f;
				float evaluatedSpeed = speed * deltaTime;
				for (int i = 0; i < _activeTextControls.Count; ++i)
				{
					MenuTextControl mtc = _activeTextControls[i];
					if (_timeUntilTextScroll <= 0.0f)
					{
						mtc.Position2D = mtc.Position2D.WithY(mtc.Position2D.Y - evaluatedSpeed);
					}
					Vector2 size = mtc.GetSize();
					float bottomOfControl = mtc.Position2D.Y + size.Y;
					mtc.Visible = mtc.Position2D.Y < displayBottom && bottomOfControl > displayTop;
					mtc.MaxLinesShown = int.MaxValue;
					mtc.FirstLineShown = 0;
					if (mtc.Position.Y < displayTop)
					{
						// A line whose top passes 65 jumps down by the block height so the text
						// loops; e.g. with height 98, Y 64.9 becomes 162.9.
						mtc.Position = mtc.Position.WithY(mtc.Position.Y + _totalSizeOfActiveTextControls);
                        mtc.Visible = mtc.Position2D.Y < displayBottom && bottomOfControl > displayTop;
					}
				}
			}
		}

		/// <summary>
		/// Render this instance.
		/// </summary>
		public override void Render()
		{
			base.Render();

			// The foreground is drawn after the lines, so it covers them; title, number and
			// character follow on top.
			foreach (MenuTextControl control in _activeTextControls)
			{
				if (control.Visible)
				{
					control.Render();
				}
			}
			_foreground.Render();
			_descriptionTitle.Render();
			_descriptionNumber.Render();
			_character.Render();

			if (_currentMusic != null)
			{
				// Bar length is 192 pixels times playback progress; halfway through gives 96.
				float fullBarWidth = 192 * AudioManager.Singleton.GetMusicTimelineNormalized();
				Vector2 pos = new Vector2(144, 215);
				ColorHelper.TryParseHexColorString("#FB2132", out Color transparentColor);
				Renderer.Singleton.DrawLine(pos, pos.WithX(pos.X + fullBarWidth), 4, transparentColor, 0.0f);
			}
		}
		#endregion
	}
}
