// Stand-in for the game engine: an object of a menu, with its children. Drawing does nothing.
using Microsoft.Xna.Framework;

namespace Paris.Engine.Menu
{
    public class MenuObject : GameObject2d
    {
        private readonly MenuObjectChildren _children;

        public MenuObject()
        {
            _children = new MenuObjectChildren(this);
            base.Children = _children;
        }

        public new MenuObjectChildren Children
        {
            get { return _children; }
        }

        /// <summary>True for a control made for a menu layout that is not here; its children are made on first use.</summary>
        public bool IsBlank { get; internal set; }

        public void AddChild(GameObject2d child)
        {
            child.Parent = this;
            child.Scene = Scene;
            _children.Add(child);
        }

        /// <summary>The child of that name; a blank control makes it on first use, of the type the caller asks for.</summary>
        public override MenuObject GetChildObject(string name)
        {
            MenuObject child = base.GetChildObject(name) as MenuObject;
            if (child == null && IsBlank)
            {
                child = BlankMenuContent.Create(name);
                AddChild(child);
            }
            return child;
        }

        /// <summary>Starts the object again. A menu's code shows and hides its controls (often in Init, before
        /// the context's Reset), so a reset control keeps its visibility.</summary>
        public override void Reset()
        {
            bool visible = Visible;
            base.Reset();
            Visible = visible;
        }

        /// <summary>The named object among this one and all its descendants, or null.</summary>
        public MenuObject FindByName(string name)
        {
            if (Name == name)
                return this;
            foreach (MenuObject child in _children)
            {
                MenuObject found = child.FindByName(name);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>The zone the object covers on screen; with no art loaded it has no size.</summary>
        public virtual Rectangle GetSelectionZone()
        {
            return new Rectangle((int)Position2D.X, (int)Position2D.Y, 0, 0);
        }

        public virtual void PressedUp()
        {
        }

        public virtual void PressedDown()
        {
        }

        public virtual void PressedLeft()
        {
        }

        public virtual void PressedRight()
        {
        }

        public override void Render()
        {
            if (!Visible)
                return;
            foreach (MenuObject child in _children)
                child.Render();
        }
    }
}
