// Stand-in for the game engine: parts on a carousel, one selected, turned with the controller while
// the control has the menu's focus. Hidden or disabled parts are skipped. A change of selection is
// seen (SelectionChanged) for one tick: the control's next tick.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Paris.Engine.Graphics.Animations;

namespace Paris.Engine.Menu.Control
{
    public class CarouselControl : MenuObject
    {
        /// <summary>One part of the carousel, drawn with its selected or unselected animation.</summary>
        public class CarouselPart
        {
            public CarouselPart(CarouselControl carousel, string animationPath)
            {
                Carousel = carousel;
                AnimationPath = animationPath;
            }

            public CarouselControl Carousel { get; }

            public string AnimationPath { get; set; }

            public AnimationID SelectedAnimID { get; set; } = new AnimationID();

            public AnimationID UnselectedAnimID { get; set; } = new AnimationID();

            public bool Disabled { get; set; }

            public bool Hidden { get; set; }
        }

        private int _selectedIndex;
        private bool _changePending;

        public List<CarouselPart> Parts { get; } = new List<CarouselPart>();

        /// <summary>The colour of a part by its distance from the selected one.</summary>
        public List<Color> RenderColorFromSelection { get; } = new List<Color>();

        public string BackgroundAnimPath { get; set; }

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                if (_selectedIndex != value)
                    _changePending = true;
                _selectedIndex = value;
            }
        }

        /// <summary>True for the tick after the selection changed.</summary>
        public bool SelectionChanged { get; private set; }

        public void Add(CarouselPart part)
        {
            Parts.Add(part);
        }

        public override void PressedLeft()
        {
            Turn(-1);
        }

        public override void PressedRight()
        {
            Turn(1);
        }

        public override void PressedUp()
        {
            Turn(-1);
        }

        public override void PressedDown()
        {
            Turn(1);
        }

        /// <summary>Selects the next part that is neither hidden nor disabled, going round.</summary>
        private void Turn(int step)
        {
            for (int n = 1; n < Parts.Count; n++)
            {
                int i = (((_selectedIndex + step * n) % Parts.Count) + Parts.Count) % Parts.Count;
                if (!Parts[i].Hidden && !Parts[i].Disabled)
                {
                    SelectedIndex = i;
                    return;
                }
            }
        }

        public override void Tick(float deltaTime)
        {
            base.Tick(deltaTime);
            SelectionChanged = _changePending;
            _changePending = false;
        }

        public Paris.Engine.Graphics.Animations.AnimationID BackgroundSelectedAnim { get; set; }

        public Paris.Engine.Graphics.Animations.AnimationID BackgroundUnselectedAnim { get; set; }

        public int CarouselItemThreshold { get; set; }

        public int CarouselPartsShownMinimum { get; set; }

        public Vector2 DistanceBetweenParts { get; set; }

        public bool DrawOverlayTextWhenUnselected { get; set; }

        public bool HideOverlayBackground { get; set; }

        public bool IsHorizontal { get; set; }

        public float MovementSpeed { get; set; }

        public Paris.Engine.Audio.SoundID MoveSound { get; set; }

        public int NumberOfItemsToSimulate { get; set; }

        public string OverlayAnimPath { get; set; } = "";

        public Vector2 OverlayOffset { get; set; }

        public Color OverlayOutlineTextColor1 { get; set; }

        public Color OverlayOutlineTextColor2 { get; set; }

        public Color OverlayOutlineTextUnselectedColor1 { get; set; }

        public Color OverlayOutlineTextUnselectedColor2 { get; set; }

        public Paris.Engine.Graphics.Renderer.Alignment OverlayText1Alignement { get; set; }

        public Paris.Engine.Graphics.Renderer.Alignment OverlayText2Alignement { get; set; }

        public Paris.Engine.Menu.TextCase OverlayTextCase1 { get; set; }

        public Paris.Engine.Menu.TextCase OverlayTextCase2 { get; set; }

        public Color OverlayTextColor1 { get; set; }

        public Color OverlayTextColor2 { get; set; }

        public Paris.Engine.Graphics.Font.FontID OverlayTextFont1 { get; set; }

        public Paris.Engine.Graphics.Font.FontID OverlayTextFont2 { get; set; }

        public Vector2 OverlayTextOffset1 { get; set; }

        public Vector2 OverlayTextOffset2 { get; set; }

        public Color OverlayTextUnselectedColor1 { get; set; }

        public Color OverlayTextUnselectedColor2 { get; set; }

        public bool OverlayUseAnchor { get; set; }
    }
}
