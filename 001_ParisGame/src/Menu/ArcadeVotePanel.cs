/*
 * Shows one stage option on a vote screen: its name, location text and icon, plus per-player
 * markers for choosing or chosen, and plays a short win or loss animation. A four-state machine
 * drives it, and the integer state numbers used throughout are the order in which AddStates
 * registers the handlers. Callers use SetStage and Reset to prepare the panel, then call Tick
 * every frame. Won or Lost starts a 0.3 second animation that ends in the ready state, which the
 * Ready property reports.
 */
using System;
using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.FSM;
using Paris.Engine.Data;
using Paris.Engine.Helper;
using Paris.Engine.Menu;
using Paris.Engine.Menu.Control;
using Paris.Engine.Stages;

namespace Paris.Game.Menu
{
	public class ArcadeVotePanel
	{
		private enum States
		{
			Idle,
			Lost,
			Won,
			Ready
		}

		private const float WON_DURATION = 0.3f;

		private const float LOST_DURATION = 0.3f;

		private const float WON_Y = 124f;

		private int _panelIndex;

		private float _localTimer;

		private AnimatedObjectControl _base;

		private MenuObject _playerIdPanels;

		private MenuObject[] _playerSelecting;

		private MenuObject[] _playerSelection;

		private AnimatedObjectControl _flash;

		private MenuTextControl _stageName;

		private DialogControl _locationName;

		private AnimatedObjectControl _locationIcon;

		private StageData _stage;

		/// <summary>
		/// Captured in the constructor so Reset can undo the vertical move made by the won
		/// animation.
		/// </summary>
		private Vector2 _initialPosition = Vector2.Zero;

		private FSM _fsm = new FSM();

		public bool Ready => _fsm.IsInState(3);

		public MenuObject BasePanel => _base;

		public StageData Stage => _stage;

		public ArcadeVotePanel(int panelIndex, MenuObject baseMenuObject)
		{
			_panelIndex = panelIndex;
			_base = (AnimatedObjectControl)baseMenuObject;
			_stageName = (MenuTextControl)_base.GetChildObject("StageName");
			_locationName = (DialogControl)_base.GetChildObject("Location");
			_locationIcon = (AnimatedObjectControl)_base.GetChildObject("LocationIcon");
			_playerIdPanels = (MenuObject)_base.GetChildObject("Selection");
			_flash = (AnimatedObjectControl)_base.GetChildObject("Flash");
			// One marker pair per possible player, looked up by the names P1Selecting,
			// P1Selection, P2Selecting and so on.
			_playerSelecting = new MenuObject[EngineSettings.Singleton.MaxPlayers];
			_playerSelection = new MenuObject[EngineSettings.Singleton.MaxPlayers];
			for (int i = 0; i < _playerSelecting.Length; i++)
			{
				_playerSelecting[i] = (MenuObject)_base.GetChildObject($"P{i + 1}Selecting");
				_playerSelection[i] = (MenuObject)_base.GetChildObject($"P{i + 1}Selection");
			}
			_initialPosition = _base.Position2D;
			AddStates();
		}

		private void AddStates()
		{
			// Registration order fixes the indices 0 Idle, 1 Lost, 2 Won, 3 Ready that Ready, Won,
			// Lost and Reset pass to the FSM, so reordering these lines changes which handler each
			// call reaches.
			_fsm.AddState(new FSM.State(StateIdle));
			_fsm.AddState(new FSM.State(StateLost));
			_fsm.AddState(new FSM.State(StateWon));
			_fsm.AddState(new FSM.State(StateReady));
		}

		/// <summary>
		/// Restores full alpha, white tints, the start position and the player markers that the won
		/// or lost animations changed, then returns to Idle.
		/// </summary>
		public void Reset()
		{
			_base.Position2D = _initialPosition;
			_stageName.TextColor.ColorWhenEmpty = _stageName.TextColor.ColorWhenEmpty.WithAlpha(1f);
			_stageName.OutlineColor.ColorWhenEmpty = _stageName.OutlineColor.ColorWhenEmpty.WithAlpha(1f);
			_locationName.TextColor = _locationName.TextColor.WithAlpha(1f);
			_locationName.OutlineColor = _locationName.OutlineColor.WithAlpha(1f);
			_base.Animator.AnimColor = Color.White;
			_locationIcon.Animator.AnimColor = Color.White;
			_playerIdPanels.Visible = true;
			_flash.Visible = false;
			_fsm.SetState(0);
		}

		public void Tick(float deltaTime)
		{
			_fsm.Tick(deltaTime);
		}

		public void SetStage(StageData stage)
		{
			_stage = stage;
			_stageName.Text.ID = _stage.LocationName.ID;
			_locationName.Text = _stage.StageName;
			string newAnimation = "LevelPrologue";
			// Index 0 or below uses the prologue animation, and otherwise the index is zero-padded
			// to two digits, so index 3 gives "Level03".
			if (_stage.Index > 0)
			{
				newAnimation = $"Level{_stage.Index:00}";
			}
			_locationIcon.Animator.CurrentAnimationName = newAnimation;
			_base.Visible = true;
		}

		public void Won()
		{
			_fsm.ChangeState(2);
		}

		public void Lost()
		{
			_fsm.ChangeState(1);
		}

		/// <summary>
		/// A state of byte.MaxValue hides both of the player's markers. Otherwise values 0 and 1
		/// mean still choosing, and the parity of the value picks which panel index shows the
		/// marker. For example, state 3 on panel 1 shows the chosen marker, while state 2 on panel
		/// 1 shows nothing.
		/// </summary>
		public void SetState(int playerId, byte state)
		{
			if (state == byte.MaxValue)
			{
				_playerSelecting[playerId].Visible = false;
				_playerSelection[playerId].Visible = false;
				return;
			}
			bool selecting = state < 2;
			bool visible = state % 2 == _panelIndex;
			_playerSelecting[playerId].Visible = selecting && visible;
			_playerSelection[playerId].Visible = !selecting && visible;
		}

		public void StateIdle(FSM.StateStep stateStep, float deltaTime)
		{
			switch (stateStep)
			{
			}
		}

		public void StateLost(FSM.StateStep stateStep, float deltaTime)
		{
			switch (stateStep)
			{
			case FSM.StateStep.Tick:
				_localTimer -= deltaTime;
				break;
			// Enter only sets the timer and hides the markers, and the fade starts on the first
			// Tick.
			case FSM.StateStep.Enter:
				_localTimer = 0.3f;
				_playerIdPanels.Visible = false;
				return;
			default:
				return;
			}
			// t falls from 1 to 0 over the duration and is clamped so that overshoot never goes
			// negative. For example, 0.15 seconds after entry t is 0.5, and that value becomes the
			// alpha of every tint below.
			float t = Math.Max(0f, _localTimer / 0.3f);
			Color color = Color.Transparent.WithAlpha(t);
			_base.Animator.AnimColor = color;
			_locationIcon.Animator.AnimColor = color;
			_stageName.TextColor.ColorWhenEmpty = _stageName.TextColor.ColorWhenEmpty.WithAlpha(t);
			_stageName.OutlineColor.ColorWhenEmpty = _stageName.OutlineColor.ColorWhenEmpty.WithAlpha(t);
			_locationName.TextColor = _locationName.TextColor.WithAlpha(t);
			_locationName.OutlineColor = _locationName.OutlineColor.WithAlpha(t);
			if (_localTimer <= 0f)
			{
				_fsm.ChangeState(3);
			}
		}

		public void StateWon(FSM.StateStep stateStep, float deltaTime)
		{
			switch (stateStep)
			{
			case FSM.StateStep.Tick:
				_localTimer -= deltaTime;
				break;
			case FSM.StateStep.Enter:
				_flash.Visible = true;
				_localTimer = 0.3f;
				_playerIdPanels.Visible = false;
				return;
			default:
				return;
			}
			float t = Math.Max(0f, _localTimer / 0.3f);
			Color color = Color.White.WithAlpha(t);
			_flash.Animator.AnimColor = color;
			// Progress 1 - t eases the panel from its start Y to 124 while the flash fades out.
			_base.Position = _base.Position.WithY(Easing.EaseOut((double)_initialPosition.Y, 124.0, (double)(1f - t), EasingType.Sine));
			if (_localTimer <= 0f)
			{
				_fsm.ChangeState(3);
			}
		}

		/// <summary>
		/// Performs no work on entry or tick. Being in this state is what makes Ready return true.
		/// </summary>
		public void StateReady(FSM.StateStep stateStep, float deltaTime)
		{
			switch (stateStep)
			{
			case FSM.StateStep.Tick:
				break;
			case FSM.StateStep.Enter:
				break;
			}
		}
	}
}
