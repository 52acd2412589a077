// Stand-in for the game engine: a menu layout, made in the editor: its objects, the one that has the
// focus, and the controller it reads. A layout that is not here is blank: an object looked up by name
// is made on first use, of the type the caller asks for. A menu of the layout shown or hidden is a menu change,
// which it tells of (UIMenuChange).
using System.Collections.Generic;
using Paris.Engine.Menu.Control;

namespace Paris.Engine.Menu
{
    public class GameMenu : ParisObject
    {
        public List<MenuObject> ObjectList { get; } = new List<MenuObject>();

        /// <summary>The object that receives the menu's directions.</summary>
        public MenuObject Focus { get; set; }

        public BaseController Controller { get; set; }

        /// <summary>True for a layout that is not here.</summary>
        public bool IsBlank { get; private set; }

        /// <summary>The menu for a layout that is not here.</summary>
        public static GameMenu CreateBlank()
        {
            return new GameMenu { IsBlank = true };
        }

        public MenuObject GetMenuObjectByName(string name)
        {
            foreach (MenuObject obj in ObjectList)
            {
                MenuObject found = obj.FindByName(name);
                if (found != null)
                    return found;
            }

            if (!IsBlank)
                return null;

            MenuObject blank = BlankMenuContent.Create(name);
            ObjectList.Add(blank);
            return blank;
        }

        public void Init()
        {
            foreach (MenuObject obj in ObjectList.ToArray())
                obj.Init();
        }

        public void Reset()
        {
            foreach (MenuObject obj in ObjectList.ToArray())
                obj.Reset();
        }

        public void Uninit()
        {
            foreach (MenuObject obj in ObjectList.ToArray())
                obj.Uninit();
        }

        public void Tick(float deltaTime)
        {
            foreach (MenuObject obj in ObjectList.ToArray())
            {
                if (obj.Active)
                    obj.Tick(deltaTime);
            }
            CheckMenuChange();
        }

        /// <summary>The menus of the layout (its top objects) shown at the last tick; null before the first.</summary>
        private List<MenuObject> _shownMenus;

        /// <summary>A menu of the layout shown or hidden since the last tick is a menu change: the layout tells of it (UIMenuChange).</summary>
        private void CheckMenuChange()
        {
            List<MenuObject> shown = ObjectList.FindAll(obj => obj.Visible);
            bool changed = _shownMenus != null && (shown.Count != _shownMenus.Count || !shown.TrueForAll(_shownMenus.Contains));
            _shownMenus = shown;
            if (changed)
                SendMessageAll(Messaging.MessageType.UIMenuChange);
        }

        public void Render()
        {
            foreach (MenuObject obj in ObjectList.ToArray())
                obj.Render();
        }
    }
}
