/*
 * Runs a player-versus-AI Halma game screen around one static NewAIBoard that every instance of
 * the screen shares. Assigning the board through brd stores its first snapshot in SavedMovesList
 * and subscribes the static move and win handlers. Each later OnMove adds another snapshot, and
 * the Undo and Redo buttons load those snapshots back into the board. When the screen is
 * deactivated, an unfinished game is written to "newpve.sav". A win instead deletes that file and
 * switches to FormWin. Update and Draw pass each frame to the GUI manager and the board.
 */
using System;
using System.IO;
using SymeVik.GameLogic;
using SymeVik.UIControls;

using halmavs2015;

using Halma;
using Halma.NewAI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using PhantomEngine2D.GUI;
using PhantomEngine2D.ScreenManager;
using halmavs2015.UIControls;

namespace Halma.screens.FormGameNewAI
    {
        class FormGameNewAI : Screen
        {
            /// <summary>
            /// Shared by the static undo, redo and event handlers. It stays null until the
            /// constructor assigns brd.
            /// </summary>
            public static NewAIBoard _brd = null;
            private GuiManager gm;
            private GraphicsDevice graphicsDevice;
            private const int MarginVert = 20;
            private const int MarginHoriz = 20;

            #region skins
            private ContentButton button_menu;
            private ContentButton button_settings;
            private ContentButton button_undo;
            private ContentButton button_redo;
            #endregion
            /// <summary>
            /// Setting brd adds the new board's starting snapshot as the first undo entry, so the
            /// opening position can be restored. It also copies the global highlight option and
            /// attaches OnMove and OnWin. OnActivateScreen assigns _brd directly and does this
            /// wiring by hand, so that path records no extra snapshot.
            /// </summary>
            public static NewAIBoard brd
            {
                get { 
                    return _brd;
                }
                set
                {
                    _brd = value;
                    SavedMovesList.MaxHistory = 10;
                    SavedMovesList.AddUndo(_brd._save());
                    _brd.HighLightPossibleMoves = Commons.highlightmoves;
                    _brd.OnMove += brd_OnMove;
                    _brd.OnWin += brd_OnWin;
                }
            }

            /// <summary>
            /// Commons.whowin is copied before the screen switch, so FormWin can read the result.
            /// The save file is removed, so no finished game is left on disk.
            /// </summary>
            public static void brd_OnWin()
            {
                Commons.whowin = _brd.whowin;
                FileSystemUtils.DeleteFile("newpve.sav");
                ScreenManager.ActivateScreenByName("FormWin");
            }

            /// <summary>
            /// Does nothing when there is no history. Otherwise load rebuilds the AI and counters
            /// from the snapshot. load raises no OnMove, so undoing records no new entry.
            /// </summary>
            public static void UndoGame()
            {
                if (!SavedMovesList.CanUndo) return;
                MemoryStream ms = SavedMovesList.GetUndo();
                _brd.load(ms);
            }

            /// <summary>
            /// Mirrors UndoGame: it only loads a snapshot when SavedMovesList reports one is
            /// available.
            /// </summary>
            public static void RedoGame()
            {
                if (SavedMovesList.CanRedo)
                {
                    MemoryStream ms = SavedMovesList.GetRedo();
                    _brd.load(ms);
                }
            }

            /// <summary>
            /// The board raises OnMove only after the AI has applied its move. A human move is
            /// therefore stored only together with the AI's reply.
            /// </summary>
            public static void brd_OnMove()
            {
                if (_brd != null)
                {
                    SavedMovesList.AddUndo(_brd._save());
                }
            }

            /// <summary>
            /// Builds a 480x480 board at x 0, centred by (height − 630) / 2. For example, an
            /// 800-pixel back buffer gives y = 85. Assigning through brd wires history and events.
            /// </summary>
            public FormGameNewAI(GraphicsDevice graphicsDevice)
                : base("FormGameNewAI")
            {
                this.graphicsDevice = graphicsDevice;
                int screen_height = Commons.GraphicsDeviceManager.PreferredBackBufferHeight;
                int screen_width = Commons.GraphicsDeviceManager.PreferredBackBufferWidth;
                brd = new NewAIBoard(new Rectangle(0, (screen_height - 630) / 2, 480, 480), true, ContentData.difficulty);
            }
            /// <summary>
            /// A won game was already deleted by brd_OnWin, so only a game with no winner is saved.
            /// </summary>
            public override void OnDeactivateScreen()
            {
                base.OnDeactivateScreen();
                if (_brd.whowin == WhoWin.none)
                {
                    FileSystemUtils.Save(_brd._save(), "newpve.sav");
                }
            }
            /// <summary>
            /// ShowFSAd is false while the interstitial is preloaded and is set true again
            /// afterwards.
            /// </summary>
            public override bool OnActivateScreen()
            {
                Commons.ShowFSAd = false;
                ((Activity1)Game.Activity).PreloadInterstitialAd();
                Commons.ShowFSAd = true;
                
                // On return from settings, the position is carried over through a snapshot onto a
                // new board at the screen centre, raised by 50 px. For example, 480x800 gives (0,
                // 110). load overwrites the false size flag with the saved one and rebuilds the
                // AI. The highlight flag comes from the old board, and the old board is
                // deactivated.
                if (ScreenManager.GetPreviousScreenName() == "FormSettings")
                {
                    var sh = Commons.ScreenSize.Height;
                    var sw = Commons.ScreenSize.Width;
                    MemoryStream ms = _brd._save();
                    bool hpc = _brd.HighLightPossibleMoves;
                    _brd.IsActive = false;
                    _brd = new NewAIBoard(new Rectangle((sw - 480) / 2, (sh - 480) / 2 - 50, 480, 480), false, ContentData.difficulty);
                    _brd.OnMove += brd_OnMove;
                    _brd.OnWin += brd_OnWin;
                    _brd.load(ms);
                    _brd.HighLightPossibleMoves = hpc;
                    brd.IsActive = true;
                }

                // The GUI tree and buttons are rebuilt on every activation, so each click handler
                // is attached once per new button.
                gm = new GuiManager(Commons.ScreenSize);

                button_menu = new ContentButton()
                {
                    NormalDrawable = new TextureDrawable(ContentData.game_button_menu),
                    ClickedDrawable = new TextureDrawable(ContentData.game_button_menu_down),
                    MarginVert = MarginVert,
                    MarginHoriz = MarginHoriz,
                    VAlignment = GuiAlignment.Near,
                    HAlignment = GuiAlignment.Near,
                };
                button_menu.Click += button_menu_Click;

                button_settings = new ContentButton()
                {
                    NormalDrawable = new TextureDrawable(ContentData.game_button_setting),
                    ClickedDrawable = new TextureDrawable(ContentData.game_button_setting_down),
                    MarginVert = MarginVert,
                    MarginHoriz = MarginHoriz,
                    VAlignment = GuiAlignment.Near,
                    HAlignment = GuiAlignment.Far
                };
                button_settings.Click += button_settings_Click;

                // Undo and Redo are fixed at 100x40 in the bottom corners, 130 px above the bottom
                // edge.
                button_undo = new ContentButton()
                {
                    NormalDrawable = new TextureDrawable(ContentData.game_button_undo),
                    ClickedDrawable = new TextureDrawable(ContentData.game_button_undo_down),
                    Width = 100,
                    Height = 40,
                    MarginVert = 130,
                    MarginHoriz = MarginHoriz,
                    VAlignment = GuiAlignment.Far,
                    HAlignment = GuiAlignment.Near
                };
                button_undo.Click += button_undo_Click;

                button_redo = new ContentButton()
                {
                    NormalDrawable = new TextureDrawable(ContentData.game_button_redo),
                    ClickedDrawable = new TextureDrawable(ContentData.game_button_redo_down),
                    Width = 100,
                    Height = 40,
                    MarginVert = 130,
                    MarginHoriz = MarginHoriz,
                    VAlignment = GuiAlignment.Far,
                    HAlignment = GuiAlignment.Far
                };
                button_redo.Click += button_redo_Click;


                // The root stretches over the whole screen, so Near and Far alignment puts the
                // buttons in its corners.
                GuiContainer rootElement = new GuiContainer();
                rootElement.VAlignment = GuiAlignment.Stretch;
                rootElement.HAlignment = GuiAlignment.Stretch;

                rootElement.AddElement(button_menu);
                rootElement.AddElement(button_settings);
                rootElement.AddElement(button_redo);
                rootElement.AddElement(button_undo);

                gm.RootElement = rootElement;

                return base.OnActivateScreen();
            }
            private void button_undo_Click(object sender, EventArgs e)
            {
                UndoGame();
            }

            private void button_redo_Click(object sender, EventArgs e)
            {
                RedoGame();
            }

            private void button_settings_Click(object sender, EventArgs e)
            {
                ScreenManager.ActivateScreenByName("FormSettings");
            }

            private void button_menu_Click(object sender, EventArgs e)
            {
                ScreenManager.ActivateScreenByName("MainScreen");
            }


 
            /// <summary>
            /// The GUI is updated first, then the board, which reads mouse input and advances
            /// animation.
            /// </summary>
            public override void Update(GameTime gameTime)
            {
                gm.Update(gameTime);
                _brd.Update(gameTime);
                base.Update(gameTime);
            }

            /// <summary>
            /// Everything is drawn in one SpriteBatch pass: background, then board, then buttons on
            /// top.
            /// </summary>
            public override void Draw(GameTime gameTime)
            {
                Commons.SpriteBatch.Begin();
                Commons.SpriteBatch.Draw(ContentData.game_bg, Commons.ScreenSize, Color.White);
                _brd.Draw(gameTime, Commons.SpriteBatch);
                gm.Draw(gameTime, Commons.SpriteBatch);
                Commons.SpriteBatch.End();
                base.Draw(gameTime);
            }
        }
    }
