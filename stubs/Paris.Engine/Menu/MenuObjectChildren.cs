// Stand-in for the game engine: the children of a menu object. They are menu objects. The children
// of a blank control (one made for a missing menu layout) are made blank on first use, like the
// controls of the layout.
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Paris.Engine.Menu
{
    public class MenuObjectChildren : List<GameObject2d>
    {
        private readonly MenuObject _owner;

        public MenuObjectChildren(MenuObject owner)
        {
            _owner = owner;
        }

        public new GameObject2d this[int index]
        {
            get
            {
                while (_owner.IsBlank && index >= Count && index >= 0)
                    _owner.AddChild(BlankMenuContent.Create(""));
                return base[index];
            }
            set { base[index] = value; }
        }

        /// <summary>The first child; a blank control's first child is made on first use.</summary>
        public GameObject2d FirstOrDefault()
        {
            if (Count == 0 && _owner.IsBlank)
                _owner.AddChild(BlankMenuContent.Create(""));
            return Count > 0 ? base[0] : null;
        }

        /// <summary>The children, in order; for a loop of the game's that casts them to a type of control, a blank control's first child is made on first use, of that type.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public new IEnumerator<MenuObject> GetEnumerator()
        {
            if (Count == 0 && _owner.IsBlank && new StackFrame(1).GetMethod()?.DeclaringType?.Assembly != typeof(MenuObject).Assembly)
            {
                MenuObject child = BlankMenuContent.Create("");
                if (child.GetType() != typeof(MenuObject))
                    _owner.AddChild(child);
            }
            return Enumerate();
        }

        private IEnumerator<MenuObject> Enumerate()
        {
            for (int i = 0; i < Count; i++)
                yield return (MenuObject)base[i];
        }
    }
}
