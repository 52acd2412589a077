using Microsoft.Xna.Framework;
using Paris.Engine;
using Paris.Engine.Audio;
using Paris.Engine.Context;
using Paris.Engine.Data;
using Paris.Engine.Helper;
using Paris.Engine.Input;
using Paris.Engine.Localisation;
using Paris.Engine.Menu;
using Paris.Engine.Menu.Control;
using Paris.Engine.Messaging;
using Paris.Engine.Player;
using Paris.Game.Data;
using Paris.Game.Menu.Control;
using System;
using System.Collections.Generic;

namespace Paris.Game.Menu
{
    /// <summary>
    /// Vault screen: a hexagonal grid of cubes, one per vault item plus a start cube in the middle,
    /// where cubes earned in play are spent by holding accept.
    /// </summary>
    public class CosmicVault : MenuContext
    {
        private MultiDirectionSelectionMenuControl _cubesSelection;
        private GroupControl _cubesGroup;
        private FloatTextControl _cubesOwned;

        private MenuObject _lockedVaultItem;
        private FloatTextControl _lockedID;

        private MenuObject _unlockedVaultItem;
        private MenuTextControl _unlockedHeader;
        private MenuTextControl _unlockedDesc;
        private AnimatedObjectControl _unlockedIcon;
        private FloatTextControl _unlockedID;

        private MenuObject _startVaultItem;

        /// <summary>
        /// Filled in Init with one entry per item type that has a matching icon under "Collection";
        /// types with no icon are left out and never get a counter.
        /// </summary>
        private Dictionary<CosmicVaultItem.CosmicVaultItemType, FloatTextControl> _collectionValues = new Dictionary<CosmicVaultItem.CosmicVaultItemType, FloatTextControl>();

        private bool _hasCubesToSpend;
        private float _heldTimer;

        /// <summary>
        /// Each ring of the grid is walked as six straight sides before moving out to the next
        /// ring.
        /// </summary>
        private const int HEXAGON_SIDES = 6;
        private const int CUBE_OFFSET = 16;

        private static readonly LocID UNLOCK_ACTION = new LocID("mnuUnlockVaultCube");

        /// <summary>
        /// Step taken to reach the next cube along each side, in walk order. Rows sit half an
        /// offset apart vertically, so with CUBE_OFFSET 16 a diagonal step is (16, -8).
        /// </summary>
        private static readonly Vector2[] HEXAGON_OFFSETS = new Vector2[]
        {
            new Vector2(1, -0.5f) * CUBE_OFFSET,
            new Vector2(1, 0.5f) * CUBE_OFFSET,
            new Vector2(0, 1) * CUBE_OFFSET,
            new Vector2(-1, 0.5f) * CUBE_OFFSET,
            new Vector2(-1, -0.5f) * CUBE_OFFSET,
            new Vector2(0, -1) * CUBE_OFFSET,
        };

        public CosmicVault() : base(MenuButtons.Cancel, "Menu\\Project\\CosmicVault")
        {
        }

        public override void Init()
        {
            base.Init();

            _cubesOwned = _menu.GetMenuObjectByName("CubeCollectionValue") as FloatTextControl;

            _lockedVaultItem = _menu.GetMenuObjectByName("LockedVaultItemInfo") as MenuObject;
            _lockedID = _lockedVaultItem.GetChildObject("VaultItemID") as FloatTextControl;

            _unlockedVaultItem = _menu.GetMenuObjectByName("VaultItemInfo") as MenuObject;
            _unlockedHeader = _unlockedVaultItem.GetChildObject("VaultItemHeader") as MenuTextControl;
            _unlockedDesc = _unlockedVaultItem.GetChildObject("VaultItemDesc") as MenuTextControl;
            _unlockedIcon = _unlockedVaultItem.GetChildObject("VaultItemType") as AnimatedObjectControl;
            _unlockedID = _unlockedVaultItem.GetChildObject("VaultItemID") as FloatTextControl;

            _startVaultItem = _menu.GetMenuObjectByName("StartItemInfo") as MenuObject;

            MenuObject collection = _menu.GetMenuObjectByName("Collection");
            // Each item type is looked up by its enum name, so a child object must be named
            // exactly after the enum value to show a count.
            foreach (object enumValue in Enum.GetValues(typeof(CosmicVaultItem.CosmicVaultItemType)))
            {
                GameObject2d iconObj = collection.GetChildObject(enumValue.ToString());
                if (iconObj != null)
                {
                    FloatTextControl valueObj = iconObj.GetChildObject("Value") as FloatTextControl;
                    _collectionValues.Add((CosmicVaultItem.CosmicVaultItemType)enumValue, valueObj);
                }
            }

            // Builds the grid here so _cubesSelection exists before Reset sets focus to it.
            SetupCubes();
        }

        public override void Reset()
        {
            base.Reset();
            _menu.Focus = _cubesSelection;
            _hasCubesToSpend = false;
            _heldTimer = 0.0f;
            // The grid is rebuilt on every Reset, so each visit starts from the current item list
            // and a fresh set of cubes.
            SetupCubes();
            ButtonDisplay.SetOverrideText(MenuButtons.A, UNLOCK_ACTION.GetString());
            UpdateProgress();
        }

        /// <summary>
        /// Refreshes lock state on every cube, the per-type "unlocked/total" counters and the
        /// spendable cube count from the local host's save. If there is no host or save, nothing is
        /// changed.
        /// </summary>
        private void UpdateProgress()
        {
            PlayerInfo player = PlayerManager.Singleton.GetLocalHost();
            if (player != null)
            {
                SaveGame game = player.Save as SaveGame;
                if (game != null)
                {
                    Dictionary<CosmicVaultItem.CosmicVaultItemType, int> totalCountPerType = new Dictionary<CosmicVaultItem.CosmicVaultItemType, int>();
                    Dictionary<CosmicVaultItem.CosmicVaultItemType, int> unlockedCountPerType = new Dictionary<CosmicVaultItem.CosmicVaultItemType, int>();


                    foreach (SelectionItem item in _cubesSelection.Items)
                    {
                        CosmicVaultCubeItem cube = item.Tag as CosmicVaultCubeItem;
                        // Index 0 is the start cube at the center. It has no item, so it is
                        // skipped before any ItemType lookup that would fail on it.
                        if (cube.ItemIndex == 0)
                        {
                            cube.SetLockState(true);
                            continue;
                        }

                        if (!totalCountPerType.ContainsKey(cube.Item.ItemType))
                        {
                            totalCountPerType.Add(cube.Item.ItemType, 0);
                            unlockedCountPerType.Add(cube.Item.ItemType, 0);
                        }

                        // The value is true when the cube is unlocked, even though the name says
                        // locked; it is counted as unlocked and passed on to SetLockState as is.
                        bool locked = cube.IsUnlocked(game);
                        if (locked)
                        {
                            unlockedCountPerType[cube.Item.ItemType]++;
                        }

                        totalCountPerType[cube.Item.ItemType]++;
                        cube.SetLockState(locked);
                    }

                    foreach (KeyValuePair<CosmicVaultItem.CosmicVaultItemType, FloatTextControl> kvp in _collectionValues)
                    {
                        if (totalCountPerType.ContainsKey(kvp.Key))
                        {
                            kvp.Value.Value = unlockedCountPerType[kvp.Key];
                            // Only the denominator is baked into the format, so the control shows
                            // e.g. "3/12" with 3 coming from Value.
                            kvp.Value.FormatString = "{0}/" + totalCountPerType[kvp.Key].ToString();
                        }
                    }

                    int spent = game.GetCubesSpent();
                    // Clamped at zero, so a save that records more spent than earned shows 0 and
                    // disables unlocking rather than going negative.
                    int cubesOwned = Math.Max(game.GetCosmicCubeUnlockedCount() - spent, 0);
                    _cubesOwned.Value = cubesOwned;
                    _hasCubesToSpend = cubesOwned > 0;
                }
            }
        }

        /// <summary>
        /// Cubes are built in code rather than loaded with the menu, so they are uninitialised and
        /// removed here on top of the base teardown.
        /// </summary>
        public override void Uninit()
        {
            base.Uninit();

            foreach (GameObject2d child in _cubesSelection.Children)
            {
                child.Uninit();
            }
            _cubesSelection.Children.Clear();
            _cubesSelection.Items.Clear();
        }

        //==============================================================================

        public override void ProcessMessage(ParisObject sender, int messageType, MessageExtraInfo param)
        {
            base.ProcessMessage(sender, messageType, param);

            if (messageType == (int)PkdMessageParameters.MESSAGE_PACKED)
            {
                CheatMessageExtraInfo cheatInfo = param as CheatMessageExtraInfo;
                if (cheatInfo != null)
                {
                    // A packed cheat message with ID 60 can change the save, so the counters and
                    // lock states are recomputed.
                    if (cheatInfo.ID == 60)
                    {
                        UpdateProgress();
                    }
                }
            }
        }

        //==============================================================================

        private void SetupCubes()
        {
            _cubesSelection = _menu.GetMenuObjectByName("CubeSelectionMenu") as MultiDirectionSelectionMenuControl;
            // Limits how far a single directional move may jump to reach a neighbour; 24 is
            // between the 16 step and the next ring out.
            _cubesSelection.MaxMoveDistance = 24;
            _cubesGroup = _menu.GetMenuObjectByName("CubesGroup") as GroupControl;

            GameSettings settings = GameSettings.Singleton;

            // Clear our existing items
            _cubesSelection.Items.Clear();
            _cubesGroup.Children.Clear();
            Vector2 centerPos = _cubesSelection.Position2D;


            // Center cube, with no item, takes index 0. Every later cube's item is
            // CosmicVaultItems[index - 1].
            AddCube(centerPos, null);

            // Ring n has n cubes per side, so it holds 6n cubes: ring 1 has 6, ring 2 has 12. The
            // walk starts each ring at the corner (-16n, -8n), and its first step already lands on
            // a grid cell.
            int nbCubeOnSide = 1;
            int side = 0;
            int nbCurrSide = 0;
            Vector2 curPos = new Vector2(-CUBE_OFFSET * nbCubeOnSide, -CUBE_OFFSET * nbCubeOnSide * 0.5f);

            // One cube per item plus the center. The loop may stop part way round a ring, which
            // leaves the outer ring incomplete when the item count is not a full hexagon.
            while (_cubesSelection.Items.Count < GameSettings.Singleton.CosmicVaultItems.Count + 1)
            {
                curPos += HEXAGON_OFFSETS[side];
                // Items.Count still excludes the cube about to be added, so Count - 1 is the index
                // of the next unfilled item.
                AddCube(centerPos + curPos, settings.CosmicVaultItems[_cubesSelection.Items.Count - 1]);

                nbCurrSide++;
                int nbMaxSide = nbCubeOnSide;
                if (nbCurrSide >= nbMaxSide)
                {
                    nbCurrSide = 0;
                    side++;
                    if (side >= HEXAGON_SIDES)
                    {
                        nbCubeOnSide++;
                        curPos = new Vector2(-CUBE_OFFSET * nbCubeOnSide, -CUBE_OFFSET * nbCubeOnSide * 0.5f);
                        side = 0;
                    }
                }
            }
        }

        private void AddCube(Vector2 pos, CosmicVaultItem itm)
        {
            // The cube's index is its position in Items, and the info panels show it as the item
            // ID.
            CosmicVaultCubeItem newItem = new CosmicVaultCubeItem(itm, _cubesSelection.Items.Count);
            newItem.Position = pos.ToVector3();
            newItem.Init();

            SelectionItem sel = new SelectionItem();
            sel.Position2D = pos;
            sel.Tag = newItem;

            _cubesGroup.AddChild(newItem);
            _cubesSelection.Items.Add(sel);
        }

        //==============================================================================

        public override bool Cancel()
        {
            // Records the vault as the return point, so the main menu can come back to this entry.
            GameInfo.Singleton.MainMenuSaveState = MenuSaveState.CosmicVault;
            ContextManager.Singleton.SwitchToContext(GameSettings.Singleton.GameContextMainMenu, 1.0f, Color.Black, false, false);
            return true;
        }

        public override void Tick(float deltaTime)
        {
            base.Tick(deltaTime);

            // Restarts the vault music whenever something else is playing, e.g. after another
            // track took over.
            if (AudioManagerBase.Singleton.CurrentMusicName != MenuSettings.Singleton.VaultCosmicMatrixMusic.ID)
            {
                AudioManagerBase.Singleton.PlayMusic(MenuSettings.Singleton.VaultCosmicMatrixMusic.ID, true, true, 1.0f);
            }

            if (_cubesSelection.HasChanged)
            {
                // A is only offered on a locked cube while cubes remain, so it is cleared on every
                // selection change and may be added back below.
                ActiveButtons = MenuButtons.Cancel;
                if (_cubesSelection.SelectedItem != null)
                {
                    AudioManagerBase.Singleton.PlaySound(MenuSettings.Singleton.MenuMoveCursorSound, -1);

                    CosmicVaultCubeItem cubeItem = _cubesSelection.SelectedItem.Tag as CosmicVaultCubeItem;
                    UpdateSelectionDescription();

                    if (cubeItem.Item != null)
                    {
                        PlayerInfo player = PlayerManager.Singleton.GetLocalHost();
                        if (player != null)
                        {
                            SaveGame game = player.Save as SaveGame;
                            if (!cubeItem.IsUnlocked(game) && _hasCubesToSpend)
                            {
                                _heldTimer = 0.0f;

                                UpdateProgress();

                                // A is made a hold action, which fits the one-second hold needed
                                // below.
                                ActiveButtons = ActiveButtons | MenuButtons.A;
                                ButtonDisplay.HeldActionButtons = MenuButtons.A;
                            }
                        }
                    }

                }
            }




            // Holding accept builds up _heldTimer, and releasing it resets the timer. The
            // unlocking sound is requested every frame of the hold.
            if (Controller != null && Controller.IsTriggered(Controller.MenuAccept) && (ActiveButtons & MenuButtons.A) == MenuButtons.A && _hasCubesToSpend)
            {
                _heldTimer += deltaTime;
                AudioManagerBase.Singleton.PlaySound(MenuSettings.Singleton.MenuVaultUnlockingSound, -1);
                // The unlock fires after more than one second of continuous hold, summed from
                // frame deltas.
                if (_heldTimer > 1.0f)
                {
                    if (_cubesSelection.SelectedItem != null)
                    {
                        CosmicVaultCubeItem cubeItem = _cubesSelection.SelectedItem.Tag as CosmicVaultCubeItem;
                        if (cubeItem != null)
                        {
                            SaveGame game = PlayerManager.Singleton.LocalHostPlayer?.Save as SaveGame;
                            cubeItem.DoUnlock(game);
                            UpdateSelectionDescription();
                            UpdateProgress();
                            _heldTimer = 0.0f;

                            // The cube just unlocked no longer needs A, so only Cancel stays
                            // active until the selection changes.
                            ActiveButtons = MenuButtons.Cancel;

                            AudioManagerBase.Singleton.StopSound(MenuSettings.Singleton.MenuVaultUnlockingSound, true);
                            AudioManagerBase.Singleton.PlaySound(MenuSettings.Singleton.MenuVaultUnlockSound, -1);
                        }
                    }
                }
            }
            else
            {
                if (AudioManagerBase.Singleton.IsSoundPlaying(MenuSettings.Singleton.MenuVaultUnlockingSound))
                {
                    AudioManagerBase.Singleton.StopSound(MenuSettings.Singleton.MenuVaultUnlockingSound, true);
                }
                _heldTimer = 0.0f;
            }
        }

        /// <summary>
        /// Shows exactly one of three panels: start info for the center cube, locked info with the
        /// ID, or full details for an unlocked item. Nothing is shown if there is no local host.
        /// </summary>
        private void UpdateSelectionDescription()
        {
            CosmicVaultCubeItem cubeItem = _cubesSelection.SelectedItem.Tag as CosmicVaultCubeItem;
            _unlockedVaultItem.Visible = false;
            _lockedVaultItem.Visible = false;
            _startVaultItem.Visible = false;

            if (cubeItem.Item != null)
            {
                PlayerInfo player = PlayerManager.Singleton.GetLocalHost();
                if (player != null)
                {
                    SaveGame game = player.Save as SaveGame;
                    if (!cubeItem.IsUnlocked(game))
                    {
                        _lockedVaultItem.Visible = true;
                        _lockedID.Value = cubeItem.ItemIndex;
                    }
                    else
                    {
                        _unlockedVaultItem.Visible = true;
                        _unlockedHeader.Text = cubeItem.GetTitle(game);
                        _unlockedDesc.Text.ID = cubeItem.GetDescription(game).ID;
                        _unlockedID.Value = cubeItem.ItemIndex;
                        // Item types not listed here keep whatever icon animation was set before.
                        switch (cubeItem.Item.ItemType)
                        {
                            case CosmicVaultItem.CosmicVaultItemType.MusicTrack:
                                _unlockedIcon.Animator.CurrentAnimationName = "Iconmusic";
                                break;
                            case CosmicVaultItem.CosmicVaultItemType.ArcadeModeModifier:
                                _unlockedIcon.Animator.CurrentAnimationName = "Iconmodifier";
                                break;
                            case CosmicVaultItem.CosmicVaultItemType.CharacterPalette:
                                _unlockedIcon.Animator.CurrentAnimationName = "Iconpalette";
                                break;
                            case CosmicVaultItem.CosmicVaultItemType.CharacterData:
                                _unlockedIcon.Animator.CurrentAnimationName = "Iconfile";
                                break;
                        }
                        
                    }
                }
            }
            else
            {
                _startVaultItem.Visible = true;
            }
        }


        public override void Render()
        {
            base.Render();
        }
    }
}
