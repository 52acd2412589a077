// Stand-in for the game engine: a context that shows a menu. It loads the menu's layout (blank here:
// layouts are content that is not here), runs the context's state machine, and turns the
// controller's menu actions (the local host's controller, unless the layout names one) into the
// context's handlers: directions go to the object that has the focus, accept to Accept, cancel to
// Cancel.
using System.IO;
using Paris.Engine.Context;
using Paris.Engine.Menu.Control;
using Paris.Engine.Player;

namespace Paris.Engine.Menu
{
    public class MenuContext : Context.Context
    {
        protected GameMenu _menu;
        protected FSM.FSM _fsm = new FSM.FSM();

        public MenuContext()
            : this(MenuButtons.None, null)
        {
        }

        public MenuContext(MenuButtons activeButtons, string menuPath)
        {
            MenuPath = menuPath;
            ButtonDisplay.ActiveButtons = activeButtons;
        }

        /// <summary>The path of the menu's layout.</summary>
        public string MenuPath { get; }

        public GameMenu Menu { get { return _menu; } }

        public FSM.FSM StateMachine { get { return _fsm; } }

        public ButtonDisplay ButtonDisplay { get; } = new ButtonDisplay();

        /// <summary>The button prompts shown (those of ButtonDisplay).</summary>
        public MenuButtons ActiveButtons
        {
            get { return ButtonDisplay.ActiveButtons; }
            set { ButtonDisplay.ActiveButtons = value; }
        }

        /// <summary>The controller the menu reads: the one given, else the local host player's.</summary>
        public BaseController Controller
        {
            get { return _menu?.Controller ?? PlayerManager.Singleton.GetLocalHost()?.Controller; }
            set
            {
                if (_menu != null)
                    _menu.Controller = value;
            }
        }

        /// <summary>The kind of the last context message read.</summary>
        public ContextMessage CurrentMessage { get; set; }

        public override void Init()
        {
            base.Init();
            _menu = ContextManager.Singleton?.LoadContent<GameMenu>(MenuPath) ?? GameMenu.CreateBlank();
            if (_menu.Controller == null)
                _menu.Controller = PlayerManager.Singleton.GetLocalHost()?.Controller;
            _menu.Init();
            AddStates();
        }

        /// <summary>Adds the context's states to its state machine.</summary>
        protected virtual void AddStates()
        {
        }

        public override void Reset()
        {
            base.Reset();
            _menu.Reset();
        }

        public override void Uninit()
        {
            base.Uninit();
            _menu?.Uninit();
        }

        public override void Tick(float deltaTime)
        {
            base.Tick(deltaTime);

            BaseController controller = Controller;
            if (controller != null)
            {
                if (controller.IsJustTriggered(controller.GetActionIDFromMenuAction(MenuAction.Up)))
                    PressedUp();
                if (controller.IsJustTriggered(controller.GetActionIDFromMenuAction(MenuAction.Down)))
                    PressedDown();
                if (controller.IsJustTriggered(controller.GetActionIDFromMenuAction(MenuAction.Left)))
                    PressedLeft();
                if (controller.IsJustTriggered(controller.GetActionIDFromMenuAction(MenuAction.Right)))
                    PressedRight();
                if (controller.IsJustTriggered(controller.GetActionIDFromMenuAction(MenuAction.PageLeft)))
                    MenuPageLeft();
                if (controller.IsJustTriggered(controller.GetActionIDFromMenuAction(MenuAction.PageRight)))
                    MenuPageRight();
                if (controller.IsJustTriggered(controller.MenuAccept))
                    Accept(false);
                if (controller.IsJustTriggered(controller.MenuCancel))
                    Cancel();
            }

            _menu.Tick(deltaTime);
            _fsm.Tick(deltaTime);
        }

        public override void Render()
        {
            base.Render();
            _menu.Render();
            _fsm.Render();
        }

        public virtual bool Accept(bool mouseClick)
        {
            return false;
        }

        public virtual bool Cancel()
        {
            return false;
        }

        public virtual void PressedUp()
        {
            _menu.Focus?.PressedUp();
        }

        public virtual void PressedDown()
        {
            _menu.Focus?.PressedDown();
        }

        public virtual void PressedLeft()
        {
            _menu.Focus?.PressedLeft();
        }

        public virtual void PressedRight()
        {
            _menu.Focus?.PressedRight();
        }

        public virtual void MenuPageLeft()
        {
        }

        public virtual void MenuPageRight()
        {
        }

        /// <summary>Reads a context message sent by the host.</summary>
        public virtual bool ReadContextMessage(BinaryReader packetReader)
        {
            return false;
        }
    }
}
