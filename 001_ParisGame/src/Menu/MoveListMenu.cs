/*
 * Runs a move-list screen: a row of headers picks one list, page left and right switch between
 * lists, and up and down scroll a four-entry window within the chosen list. AddMoveList adds each
 * header together with its entry list in _moves, so the header selection index picks the list
 * directly. Reset rebuilds the lists only when this screen is the current context, giving a
 * basic-moves list and then one list per character with a passive entry appended. RenderMoves runs
 * through the layout's render step control. Render aligns the headers before the base draw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Paris.Engine.Audio;
using Paris.Engine.Context;
using Paris.Engine.Data;
using Paris.Engine.Graphics;
using Paris.Engine.Graphics.Font;
using Paris.Engine.Localisation;
using Paris.Engine.Menu;
using Paris.Engine.Menu.Control;
using Paris.Game.Data;
using Paris.Game.System;
using Microsoft.Xna.Framework;

namespace Paris.Game.Menu
{
    public class MoveListMenu : MenuContext
    {
        private RenderStepControl _menuRenderStep;
        private int _currentOffsetInList = 0;
        private TextSelectionItem.TextSelectionStyle _headerStyle;
        private MenuObject _scrollArrowUp;
        private MenuObject _scrollArrowDown;
        private SelectionMenuControl _moveListSelection;
        /// <summary>
        /// Holds one entry list per header in _moveListSelection. Both are filled and cleared
        /// together so their indices stay aligned.
        /// </summary>
        private List<List<MoveListItem>> _moves = new List<List<MoveListItem>>();

        public MoveListMenu()
            : base(MenuButtons.B, "Menu\\Project\\MoveList")
        {
        }

        public override Color ClearColor
        {
            get { return Color.Transparent; }
        }

        public override void Init()
        {
            base.Init();

            _menuRenderStep = (RenderStepControl)_menu.GetMenuObjectByName("RenderStepControl");
            _menuRenderStep.RenderStepCallback = RenderMoves;
            _moveListSelection = (SelectionMenuControl)_menu.GetMenuObjectByName("MoveListSelection");
            _moveListSelection.ShowSelection = true;
            // The header row stays hidden until Reset finds more than one list.
            _moveListSelection.Visible = false;

            _scrollArrowUp = _menu.GetMenuObjectByName("ScrollArrowUp");
            _scrollArrowDown = _menu.GetMenuObjectByName("ScrollArrowDown");

            _headerStyle = new TextSelectionItem.TextSelectionStyle
            {
                Font = new FontID("NutshellNews"),
                SelectedColor = Color.White,
                UnselectedColor = new Color(180, 180, 180, 255),
                DisabledColor = new Color(180, 180, 180, 255),
                SelectedOutlineColor = Color.Black,
                UnselectedOutlineColor = Color.Black,
                DisabledOutlineColor = Color.Black,
                SelectedDropShadowOffset = new Vector2(0, 1),
                UnselectedDropShadowOffset = new Vector2(0, 1),
                DisabledDropShadowOffset = new Vector2(0, 1),
                Case = TextCase.Uppercase
            };
        }

        private List<MoveListItem> GenerateMoveList(List<MoveListInfo> moveList)
        {
            List<MoveListItem> list = new List<MoveListItem>();
            foreach (MoveListInfo move in moveList)
            {
                list.Add(new MoveListItem(move));
            }
            return list;
        }

        /// <summary>
        /// Empties both the lists and the headers. With the default argument it re-adds the basic
        /// moves, so they sit at index 0.
        /// </summary>
        public void Clear(bool addBasicMoves = true)
        {
            _moves.Clear();
            _moveListSelection.Clear();
            if (addBasicMoves)
            {
                AddMoveList(new LocID("mnuBasicMoves"), GameSettings.Singleton.BasicMoveList);
            }
        }

        public void AddMoveList(LocID header, List<MoveListInfo> moves)
        {
            _moves.Add(GenerateMoveList(moves));
            TextSelectionItem txt = new TextSelectionItem(header, _headerStyle);
            _moveListSelection.Add(txt);
        }
        private void RefreshPositioning()
        {
            // Spreads the visible headers evenly across the screen width minus the row's X margin
            // on both sides. For example, a width of 640, X of 40 and three headers give
            // (640-80)/2 = 280 between anchors. Math.Max avoids dividing by zero when only one
            // header shows.
            int visibleSelections = Math.Min(_moveListSelection.Items.Count,_moveListSelection.MaxShownItems);
            int offset = (int)((EngineSettings.Singleton.GameResolution.X - (_moveListSelection.Position.X * 2)) 
                                /  Math.Max(1, visibleSelections - 1));
            _moveListSelection.Offset = new Vector2(offset, 0);
            _moveListSelection.RefreshPositioning();
        }

        public override void Reset()
        {
            base.Reset();
            // When this menu is not the active context, the existing lists are kept and only
            // positioning and scroll state are reset.
            if (ContextManager.Singleton.CurrentContext == this)
            {
                Clear();
                for (int i = 0; i < CharacterManager.Singleton.Characters.Count; i++)
                {
                    var charData = CharacterManager.Singleton.Characters[i];
                    // Copying the list means the appended passive entry leaves the character data
                    // unchanged. The passive entry has no button, and its keys are built from the
                    // internal name.
                    List<MoveListInfo> charMoveList = charData.MoveList.ToList();
                    charMoveList.Add(new MoveListInfo(new LocID("mnuMovelist" + charData.InternalName + "Passive"), new LocID(), new LocID("mnuMovelist" + charData.InternalName + "PassiveDesc")));
                    AddMoveList(charData.ShortName, charMoveList);
                }
            }

            RefreshPositioning();
            _moveListSelection.Selection = 0;
            // With a single list, the header row stays hidden and page left and right do nothing.
            _moveListSelection.Visible = (_moves.Count > 1);
            _currentOffsetInList = 0;
        }

        public override void PressedDown()
        {
            base.PressedDown();
            // Scrolling down stops once the last four entries are in view. For example, 6 entries
            // allow offsets 0 to 2, and lists of four or fewer entries never scroll.
            if (_currentOffsetInList < _moves[_moveListSelection.Selection].Count-4)
            {
                _currentOffsetInList++;
                AudioManagerBase.Singleton.PlaySound(MenuSettings.Singleton.MenuMoveCursorSound);
            }
        }

        public override void PressedUp()
        {
            base.PressedUp();
            if (_currentOffsetInList > 0)
            {
                _currentOffsetInList--;
                AudioManagerBase.Singleton.PlaySound(MenuSettings.Singleton.MenuMoveCursorSound);
            }
        }

        public override void MenuPageLeft()
        {
            base.MenuPageLeft();
            if (_moves.Count > 1)
            {
                _moveListSelection.PressedLeft();
                // Each newly chosen list starts at its top.
                _currentOffsetInList = 0;
            }
        }

        public override void MenuPageRight()
        {
            base.MenuPageRight();
            if (_moves.Count > 1)
            {
                _moveListSelection.PressedRight();
                _currentOffsetInList = 0;
            }
        }

        private void RenderMoves()
        {
            // Draws up to four entries from the scroll offset, stacking each one below the last by
            // its own Height plus a 1-pixel gap. This lets entries of 24, 48 and 64 pixels mix.
            int MaxListRendered = 4;
            int offset = 0;
            for (int i = 0, j = _currentOffsetInList; j < _moves[_moveListSelection.Selection].Count && i < MaxListRendered; i++,j++)
            {
                MoveListItem move = _moves[_moveListSelection.Selection][j];
                move.Render(offset);
                offset += move.Height+1;
            }

            // The arrows use the same bounds as PressedUp and PressedDown.
            _scrollArrowUp.Visible = _currentOffsetInList > 0;
            _scrollArrowDown.Visible = _currentOffsetInList < _moves[_moveListSelection.Selection].Count-4;
        }
        
        public override void Render()
        {
            // Starting from BasePosition, the first visible header is aligned left, the last right
            // and the others centred, which matches the even spacing from RefreshPositioning. A
            // lone header is left-aligned because i is 0.
            int maxItems = Math.Min(_moveListSelection.MaxShownItems, _moveListSelection.Items.Count);
            for(int i = 0;i < maxItems;i++)
            {
                int j = _moveListSelection.BasePosition + i;
                if(i == 0)
                {
                    _moveListSelection.Items[j].Alignement = Renderer.Alignment.Left;
                }
                else if(i < maxItems - 1)
                {
                    _moveListSelection.Items[j].Alignement = Renderer.Alignment.Center;
                }
                else
                {
                    _moveListSelection.Items[j].Alignement = Renderer.Alignment.Right;
                }
                _moveListSelection.RefreshPositioning();

            }
            base.Render();
           
        }
    }
}
