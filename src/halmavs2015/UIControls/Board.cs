/*
 * Runs an 8x8 board game screen for MonoGame or XNA, for player against computer, two players, or
 * a multiplayer mode. Board owns a GameLogicCore chosen by the game mode and rebuilds its drawable
 * counters from that core's light and dark lists after each move. Each frame, Update either
 * handles mouse clicks for the side to move or steps the piece animation; Draw then renders the
 * board, highlights and counters. A move runs in a fixed order: find the animation path, apply the
 * move to the core, rebuild the drawables, then start animating. Events tell the host before a
 * move, after it, when the animation ends and when someone wins.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SymeVik.GameLogic;
using SymeVik.UIControls;
using PhantomEngine2D.InputManagers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;


namespace halmavs2015.UIControls
{
    /// <summary>
    /// Board positions come in two bases: the core and the drawable counters use 1-based cells, and
    /// the sq grid uses 0-based cells. Code shifts by 1 whenever it crosses between them.
    /// </summary>
    public class Board
    {
        /// <summary>
        /// Turns the green highlight of the squares in ai.possibleCourses on or off in Draw.
        /// </summary>
        public bool HighLightPossibleMoves { get; set; }

        /// <summary>
        /// When false, both Update and Draw return without doing anything, so the board is frozen
        /// and hidden.
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// Game core for the chosen mode; it holds the counters, the possible moves, the clicked
        /// counter and the winner.
        /// </summary>
        GameLogicCore ai;
        public delegate void SampleEventHandler();

        /// <summary>
        /// OnPreMove fires before a clicked move is applied, and OnMove fires after it.
        /// OnEndAnimating and OnWin fire from Update when an animation finishes.
        /// </summary>
        public event SampleEventHandler OnMove;
        public event SampleEventHandler OnPreMove;
        public event SampleEventHandler OnEndAnimating;
        public event SampleEventHandler OnWin;
        /// <summary>
        /// Screen rectangle the board fills; every pixel position is offset by r.X and r.Y.
        /// </summary>
        Rectangle r;
        /// <summary>
        /// Size of one cell in pixels, r divided by 8 on each axis, used for animation positions
        /// and the growing sprite.
        /// </summary>
        Vector2 CounterSize;
        /// <summary>
        /// Cell-sized rectangle whose Width and Height set the pixel step of the square grid and of
        /// each counter.
        /// </summary>
        Rectangle klr;
        /// <summary>
        /// Drawable counters, rebuilt from the core by generate_dcl after every move or load.
        /// </summary>
        List<DrawableCounter> dcl;
        /// <summary>
        /// The 64 squares made by genfield, used for hit testing target cells and for drawing
        /// highlights.
        /// </summary>
        List<sq> sql;
        /// <summary>
        /// True once a counter of the side to move is picked; the next click on an empty square
        /// then tries a move.
        /// </summary>
        bool IsCounterSelected;
        /// <summary>
        /// While true, Update steps the animation instead of reading input, so no clicks are
        /// handled until the animation ends.
        /// </summary>
        bool IsAnimating;
        /// <summary>
        /// 1-based board position of the picked counter, also used as the start cell of the AI's
        /// last move.
        /// </summary>
        Vector2 SelectedCounter;

        /// <summary>
        /// Side to move. It flips as soon as a move is applied, before its animation ends.
        /// </summary>
        WhoMove whomove;

        /// <summary>
        /// Path of the move being animated; counterpath.poslist holds the 1-based cells from start
        /// to target.
        /// </summary>
        PathFinder pathforanimate;
        /// <summary>
        /// Index in poslist of the cell the piece is moving toward; a move starts it at 1, because
        /// index 0 is the start cell.
        /// </summary>
        int PosInPathForAnimate;
        /// <summary>
        /// 1-based start and target of the last move; tocounter also marks the red highlight and
        /// the counter hidden during animation.
        /// </summary>
        Vector2 fromcounter, tocounter;
        /// <summary>
        /// After a move, true makes Draw mark the target square red until a new counter is picked.
        /// </summary>
        bool HighlightNext;
        /// <summary>
        /// Looping animation drawn on each square listed in ai.possibleCourses.
        /// </summary>
        AnimatedSprite GreenHighlightAnimation;
        /// <summary>
        /// Mode passed to SaverLoader so a saved game records which mode it came from.
        /// </summary>
        GameMode gamemode4save;
        public GameMode CurrentGameMode;

        /// <summary>
        /// Decides which input routine Update calls; the constructor sets it from the GameMode.
        /// </summary>
        private CurGameMode gamemode = CurGameMode.PvsAI;
        /// <summary>
        /// Winner as last copied from the core; any value other than none stops Draw from showing
        /// square highlights.
        /// </summary>
        public WhoWin whowin = WhoWin.none;


        /// <summary>
        /// Loads a game into the existing core and clears the highlight state. When ai is null,
        /// nothing happens.
        /// </summary>
        public void load(List<Counter> lightCounters, List<Counter> darkCounters, WhoMove wm)
        {
            if (ai != null)
            {
                ai.load(lightCounters, darkCounters);
                // Cleared so no green highlights from the old game stay on screen.
                ai.possibleCourses.Clear();
                whomove = wm;
                HighlightNext = false;
                SelectedCounter = Vector2.Zero;



                // The drawables must be rebuilt because the core now holds different counters.
                generate_dcl();
            }
        }

        /// <summary>
        /// Writes both counter lists, the saved mode and the side to move into a new stream with
        /// SaverLoader.
        /// </summary>
        public MemoryStream Save()
        {
            SaverLoader s = new SaverLoader();

            return s._save(ai.LightCounters, ai.DarkCounters, gamemode4save, whomove);
        }
        /// <summary>
        /// Builds 64 squares column by column: i is the X cell and j the Y cell, both 0 to 7.
        /// </summary>
        void genfield()
        {
            sql = new List<sq>();
            // Integer division, so a 500-pixel board gives 62-pixel cells and leaves 4 pixels
            // uncovered at the right and bottom.
            klr = new Rectangle(0, 0, r.Width / 8, r.Height / 8);


            for (int i = 0; i < 8; i = i + 1)
            {
                for (int j = 0; j < 8; j++)
                {
                    // Pixel rectangle of cell (i, j); for example, with 62-pixel cells, cell (2,
                    // 3) starts at r.X+124, r.Y+186.
                    Rectangle rr = new Rectangle(i * klr.Width + r.X,j * klr.Height + r.Y, klr.Width, klr.Height);
                    sq s = new sq(rr, ContentData.boardframe, new Vector2(i, j));

                    sql.Add(s);

                }
            }
        }



        /// <summary>
        /// Builds the board for one mode, picks the core and sets up the grid and counters. The
        /// order matters: the core is reset before genfield and generate_dcl read it.
        /// </summary>
        public Board(Rectangle rect, GameMode gh)
        {

            HighLightPossibleMoves = true;
            IsActive = true;
            dcl = new List<DrawableCounter>();


            r = rect;
            CounterSize.X = r.Width / 8;
            CounterSize.Y = r.Height / 8;
            klr = new Rectangle(0, 0, r.Width / 8, r.Height / 8);

           
            // Easy, Normal and Hard each use a different computer player core. PvP9 and PvP16 use
            // two-player cores, and Multiplayer uses the PvP9 core with its own input mode.
            if (gh == GameMode.Easy)
            {
                ai = new PlayVSai();
                gamemode = CurGameMode.PvsAI;
            }
            if (gh == GameMode.Normal)
            {
                ai = new PlayVSaiNormal();
                gamemode = CurGameMode.PvsAI;
            }
            if (gh == GameMode.Hard)
            {
                ai = new PlayVSaiHard();
                gamemode = CurGameMode.PvsAI;
            }
            if (gh == GameMode.PvP9)
            {
                ai = new PlayPvP9();
                gamemode = CurGameMode.pvp;
            }
            if (gh == GameMode.PvP16)
            {
                ai = new PlayPvP16();
                gamemode = CurGameMode.pvp;
            }
            if (gh == GameMode.Multiplayer)
            {
                ai = new PlayPvP9();
                gamemode = CurGameMode.Multiplayer;
            }

            // Puts the core into its starting position, so generate_dcl has counters to draw.
            ai.reset();
            genfield();
            generate_dcl();
            gamemode4save = gh;
            CurrentGameMode = gh;
            // 100 is passed to AnimatedSprite as the second argument for the highlight animation.
            GreenHighlightAnimation = new AnimatedSprite(ContentData.ga, 100);


            
        }


        /// <summary>
        /// Clears dcl and makes one drawable per core counter, light ones first. Hit tests and Draw
        /// only see what this list held at its last rebuild.
        /// </summary>
        void generate_dcl()
        {
          
            
            dcl.Clear();

            foreach (Counter l in ai.LightCounters)
            {
                // A 1-based position becomes a pixel rectangle: with 62-pixel cells, position (1,
                // 1) is at r.X, r.Y, and (3, 2) is at r.X+124, r.Y+62.
                Rectangle r1 = new Rectangle(
                    (int)((l.PositionOnBoard.X-1) * klr.Width) + r.X,
                    (int)(l.PositionOnBoard.Y-1) * klr.Height + r.Y, klr.Width, klr.Height);
                // Light counters use texture kl and IsWhite true, which is what the white input
                // routines filter on.
                DrawableCounter n = new DrawableCounter(r1, ContentData.kl, l.PositionOnBoard, true);

                if (dcl != null)
                {
                    dcl.Add(n);

                }



            }

            foreach (Counter d in ai.DarkCounters)
            {
                Rectangle r2 = new Rectangle(
                    (int)((d.PositionOnBoard.X-1) * klr.Width) + r.X,
                    (int)(d.PositionOnBoard.Y-1) * klr.Height + r.Y, klr.Width, klr.Height);
                // Dark counters use texture kl2 and IsWhite false, so only the black routine can
                // pick them.
                DrawableCounter g = new DrawableCounter(r2, ContentData.kl2, d.PositionOnBoard, false);

                if (dcl != null)
                {
                    dcl.Add(g);

                }

            }
        }

        /// <summary>
        /// Runs once per frame. When idle, it sends clicks to the routine for the current mode and
        /// side. When animating, it moves the piece along pathforanimate and finishes the move at
        /// the last cell.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            if (IsActive)
            {
                if (!IsAnimating)
                {
                    // mbd is true on any frame where the input manager reports the mouse as down.
                    Boolean mbd = false;
                    if (InputManager.IsMouseDown == true)
                    {
                        mbd = true;
                    }


                    // The computer player routine runs every idle frame, even without a click,
                    // because it must play black's reply by itself.
                    if (gamemode == CurGameMode.PvsAI)
                    {
                        UpdateAIGamePlay(mbd);
                    }


                    if (gamemode == CurGameMode.Multiplayer)
                    {
                        //mp
                        UpdateMultiplayer();

                    }



                    // Two-player input is only read on a frame with the mouse down; whomove
                    // decides whose counters can be picked.
                    if (mbd)
                    {
                        if (gamemode == CurGameMode.pvp)
                        {
                            if (whomove == WhoMove.White)
                            {
                                UpdatePvPwhiteInput();

                            }
                            if (whomove == WhoMove.Black)
                            {
                                UpdatePvPblackInput();

                            }




                        }
                    }



                }
                else
                {
                    // Only paths with at least one step after the start are animated.
                    if (pathforanimate.counterpath.poslist.Count > 1)
                    {
                        // Within 16.1 pixels of the current target cell counts as arrived: the
                        // start point is reset to that cell and the next cell becomes the target.
                        if (AtDestination)
                        {
                            startposition = new Vector2 (
                                (pathforanimate.counterpath.poslist[PosInPathForAnimate].X-1) * CounterSize.X + r.X , 
                                (pathforanimate.counterpath.poslist[PosInPathForAnimate].Y-1) * CounterSize.Y + r.Y );
                            PosInPathForAnimate = PosInPathForAnimate + 1;



                        }


                        // While an unreached cell remains, the piece moves toward it; once the
                        // index passes the last cell, the move is over.
                        if (PosInPathForAnimate <= pathforanimate.counterpath.poslist.Count - 1)
                        {
                           

                            // Seconds since the last frame; movement is 240 pixels per second
                            // times this value.
                            float t = (float)gameTime.ElapsedGameTime.TotalSeconds;

                            destination = new Vector2(
                                (pathforanimate.counterpath.poslist[PosInPathForAnimate].X-1) * CounterSize.X + r.X, 
                                (pathforanimate.counterpath.poslist[PosInPathForAnimate].Y-1) * CounterSize.Y + r.Y);
                            // Checked again after the target may have advanced; it also keeps the
                            // code from normalising a near-zero direction vector.
                            if (!AtDestination)
                            {
                                // Unit vector from the current location to the target, so speed
                                // stays the same whatever the hop length.
                                direction = -(location - destination);

                                direction.Normalize();
                                location += Direction * MoveSpeed * t;

                                float allspath = 0;
                                Vector2.Distance(ref startposition, ref destination, out allspath);

                                float currentpath = 0;
                                Vector2.Distance(ref location, ref destination, out currentpath);

                                // Share of the hop still left: 1 at the start point and 0 at the
                                // target.
                                float procent = (currentpath / allspath);

                                // Size bulge for a jump: cos(3.2*p-1.6) is about -0.03 when p is 1
                                // or 0, and exactly 1 when p is 0.5, so the piece is drawn about
                                // twice its size halfway through each hop.
                                _sizefactor = Math.Cos((3.2 * procent - 1.6));
                            }
                           
                        }
                        else
                        {
                            // The move is already applied to the core, so listeners see the final
                            // board when this fires.
                            if (OnEndAnimating != null)
                            {
                                OnEndAnimating();
                            }
                                // The win event waits until the last move has finished animating.
                                if (ai.whowin != WhoWin.none)
                                {
                                    if(OnWin != null)
                                    {
                                        OnWin();
                                    }
                                   

                                }

                          // Clearing the flag lets Update read input again on the next frame.
                          IsAnimating = false;

                            
                        }


                    }
                }


                // The highlight animation advances whenever the board is active, in either branch.
                GreenHighlightAnimation.Update(gameTime);


            }
        }

        private void UpdateMultiplayer()
        {
            
        }

        /// <summary>
        /// Handles a click in two-player mode when white is to move. With no counter picked, it
        /// picks a white counter. With one picked, a click on any counter tries to repick a white
        /// one, and a click elsewhere tries to move to that square.
        /// </summary>
        private void UpdatePvPwhiteInput()
        {
            if (!IsCounterSelected)
            {
                for (int i = 0; i < dcl.Count; i++)
                {
                    if (dcl[i].IsWhite == true)
                    {
                        Rectangle r;
                        r = new Rectangle(InputManager.MousePosition.X, InputManager.MousePosition.Y, 1, 1);
                        DrawableCounter c = dcl[i];
                        // The mouse is tested as a 1x1 rectangle against each counter's pixel
                        // rectangle; the first hit wins.
                        if (c.pos.Intersects(r))
                        {
                            SelectedCounter = dcl[i].PosOnBoard;
                            // The core gets the clicked counter at PosOnBoard plus (1, 1), while
                            // GetPossibleMoveList gets PosOnBoard unchanged.
                            ai.clickedCounter = new Counter(
                                new Vector2(
                                    dcl[i].PosOnBoard.X + 1,
                                    dcl[i].PosOnBoard.Y + 1));
                            // Fills ai.possibleCourses with 1-based targets, which Draw highlights
                            // and the move branch checks against.
                            ai.GetPossibleMoveList(SelectedCounter);
                            IsCounterSelected = true;
                            HighlightNext = false;
                            break;
                        }

                    }
                }
            }
            else if (IsCounterSelected)
            {
                // IsCounterClicked matches counters of both colours. A click on a black counter
                // enters this branch but matches no white one, so the current pick stays.
                if (IsCounterClicked(InputManager.MousePosition))
                {
                    Rectangle r;
                    r = new Rectangle(InputManager.MousePosition.X, InputManager.MousePosition.Y, 1, 1);
                    for (int i = 0; i < dcl.Count; i++)
                    {
                        if (dcl[i].IsWhite == true)
                        {
                            DrawableCounter c = dcl[i];
                            if (c.pos.Intersects(r))
                            {
                                SelectedCounter = dcl[i].PosOnBoard;
                                ai.clickedCounter = new Counter(
                                    new Vector2(
                                        dcl[i].PosOnBoard.X + 1,
                                        dcl[i].PosOnBoard.Y + 1));
                                ai.GetPossibleMoveList(SelectedCounter);
                                IsCounterSelected = true;
                                break;
                            }

                        }
                    }
                }
                else
                {
                    // The click is not on a counter, so the square under it is the move target.
                    Rectangle r;
                    r = new Rectangle(InputManager.MousePosition.X, InputManager.MousePosition.Y, 1, 1);
                    for (int i = 0; i < sql.Count; i++)
                    {
                        sq c = sql[i];
                        if (c.pos.Intersects(r))
                        {
                            // Square positions are 0-based, so (1, 1) is added to compare with the
                            // 1-based possible moves; a click on any other square is ignored.
                            if (ai.possibleCourses.Contains(sql[i].PosOnBoard + new Vector2(1, 1)))
                            {
                                if (OnPreMove != null)
                                {
                                    OnPreMove();
                                }
                                // The path is found before GoWhite changes the core, so it is
                                // searched from the position before the move.
                                PathFinder path = new PathFinder();
                                path.find(ai.possibleCourses, ai.Getallcounters(), SelectedCounter, new Vector2(sql[i].PosOnBoard.X + 1, sql[i].PosOnBoard.Y + 1));
                                pathforanimate = path;
                                fromcounter = SelectedCounter;
                                tocounter = new Vector2(sql[i].PosOnBoard.X + 1, sql[i].PosOnBoard.Y + 1);
                                // The turn passes at once, though the move has not yet been
                                // animated.
                                whomove = WhoMove.Black;
                                ai.GoWhite(fromcounter, tocounter);
                                // Rebuilt after the move so the drawables match the core. During
                                // animation, Draw hides the counter already standing on tocounter.
                                generate_dcl();
                                // Animation starts at cell index 1, and PrepareToMove places the
                                // sprite at cell 0 aiming at cell 1.
                                PosInPathForAnimate = 1;
                                PrepareToMove();
                                IsCounterSelected = false;
                                HighlightNext = true;
                                // From here Update runs the animation and ignores clicks until the
                                // path is done.
                                IsAnimating = true;
                                whowin = ai.whowin;


                                if (OnMove != null)
                                {
                                    OnMove();
                                }

                                break;

                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of the white routine for black: it picks only counters with IsWhite false, moves
        /// with GoBlack and hands the turn back to white.
        /// </summary>
        private void UpdatePvPblackInput()
        {
            if (!IsCounterSelected)
            {


                for (int i = 0; i < dcl.Count; i++)
                {
                    if (dcl[i].IsWhite == false)
                    {
                        Rectangle r;
                        r = new Rectangle(InputManager.MousePosition.X, InputManager.MousePosition.Y, 1, 1);
                        DrawableCounter c = dcl[i];
                        if (c.pos.Intersects(r))
                        {
                            SelectedCounter = dcl[i].PosOnBoard;
                            ai.clickedCounter = new Counter(
                                new Vector2(
                                    dcl[i].PosOnBoard.X + 1,
                                    dcl[i].PosOnBoard.Y + 1));
                            ai.GetPossibleMoveList(SelectedCounter);
                            IsCounterSelected = true;
                            HighlightNext = false;
                            break;
                        }

                    }
                }

            }
            else if (IsCounterSelected)
            {
                if (IsCounterClicked(InputManager.MousePosition))
                {
                    Rectangle r;
                    r = new Rectangle(InputManager.MousePosition.X, InputManager.MousePosition.Y, 1, 1);
                    for (int i = 0; i < dcl.Count; i++)
                    {
                        if (dcl[i].IsWhite == false)
                        {
                            DrawableCounter c = dcl[i];
                            if (c.pos.Intersects(r))
                            {
                                SelectedCounter = dcl[i].PosOnBoard;
                                ai.clickedCounter = new Counter(
                                    new Vector2(
                                        dcl[i].PosOnBoard.X + 1,
                                        dcl[i].PosOnBoard.Y + 1));
                                ai.GetPossibleMoveList(SelectedCounter);
                                IsCounterSelected = true;
                                break;
                            }

                        }
                    }
                }
                else
                {
                    Rectangle r;
                    r = new Rectangle(InputManager.MousePosition.X, InputManager.MousePosition.Y, 1, 1);
                    for (int i = 0; i < sql.Count; i++)
                    {
                        sq c = sql[i];
                        if (c.pos.Intersects(r))
                        {
                            // Same 0-based to 1-based shift as the white routine before checking
                            // the target.
                            if (ai.possibleCourses.Contains(sql[i].PosOnBoard + new Vector2(1, 1)))
                            {
                                if (OnPreMove != null)
                                {
                                    OnPreMove();
                                }
                                PathFinder path = new PathFinder();
                                path.find(ai.possibleCourses, ai.Getallcounters(), SelectedCounter, new Vector2(sql[i].PosOnBoard.X + 1, sql[i].PosOnBoard.Y + 1));
                                pathforanimate = path;
                                fromcounter = SelectedCounter;
                                tocounter = new Vector2(sql[i].PosOnBoard.X + 1, sql[i].PosOnBoard.Y + 1);
                                // Set before GoBlack so that Draw, which picks the sprite texture
                                // from whomove, shows black's counter during the animation.
                                whomove = WhoMove.White;
                                ai.GoBlack(fromcounter, tocounter);
                                generate_dcl();
                                PosInPathForAnimate = 1;
                                PrepareToMove();
                                IsCounterSelected = false;
                                HighlightNext = true;
                                IsAnimating = true;
                                whowin = ai.whowin;
                                if (OnMove != null)
                                {
                                    OnMove();
                                }

                                break;

                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Drives a human (white) against the computer (black). Human clicks are handled only on
        /// white's turn, and black's reply is requested on any idle frame where black is to move.
        /// </summary>
        void UpdateAIGamePlay(bool mouseclicked)
        {
            // The mode and IsAnimating checks repeat what Update already checked, so this is only
            // reached on an idle PvsAI frame with a click.
            if (mouseclicked && gamemode == CurGameMode.PvsAI && whomove == WhoMove.White && !IsAnimating)
            {
                Update_PvAI_HumanInput();
                // Copied after every human click, whether or not it made a move.
                whowin = ai.whowin;
            }




            // After the human's move finishes animating, whomove is Black and IsAnimating is
            // false, so the computer plays on the next idle frame.
            if (whomove == WhoMove.Black && !IsAnimating)
            {
                try
                {
                    // GoBlack gets the human's last from and to cells and returns the computer's
                    // move as two ints, one for the start cell and one for the target.
                    int[] cA = ai.GoBlack(fromcounter, tocounter);
                    // If either value is 0, no move is set up and whomove stays Black, so the
                    // request is repeated on the next frame.
                    if (cA[0] != 0 && cA[1] != 0)
                    {
                        string from = cA[0].ToString();
                        string to = cA[1].ToString();

                        // Each int is read as decimal digits, with the second digit as X and the
                        // first as Y: 35 gives X 5, Y 3.
                        Vector2 fromv = new Vector2(int.Parse(from[1].ToString()), int.Parse((from[0].ToString())));
                        fromcounter = fromv;
                        SelectedCounter = fromv;
                        Vector2 tov = new Vector2(int.Parse(to[1].ToString()), int.Parse((to[0].ToString())));
                        tocounter = tov;
                        whomove = WhoMove.White;


                        PathFinder path = new PathFinder();

                        // Unlike human moves, the path is found after GoBlack has changed the
                        // core.
                        path.find(ai.possibleCourses, ai.Getallcounters(), SelectedCounter, tov);
                        pathforanimate = path;
                        PosInPathForAnimate = 1;
                        PrepareToMove();

                        generate_dcl();
                        IsCounterSelected = false;
                        IsAnimating = true;
                        whowin = ai.whowin;
                        // Cleared so the green highlights used for the computer move do not show
                        // on the human's turn.
                        ai.possibleCourses.Clear();

                        if (OnMove != null)
                        {
                            OnMove();
                        }



                    }
                }
                catch (FormatException)
                {
                    // A FormatException while parsing the digits, for example from a value like
                    // -12 whose first character is '-', is treated as a black win.
                    whowin = WhoWin.black;
                    if(OnWin != null)
                    {
                        OnWin();
                    }
                   
                }

            }
        }

        /// <summary>
        /// Sets the pixel start, current location and first target of a new animation from poslist
        /// cells 0 and 1. It needs at least two cells in poslist.
        /// </summary>
        void PrepareToMove()
        {
            // Cell (c-1)*CounterSize plus the board offset is the top-left pixel of the cell,
            // shifted one pixel left here.
            startposition = new Vector2(
                (pathforanimate.counterpath.poslist[0].X - 1) * CounterSize.X - 1 + r.X,
                (pathforanimate.counterpath.poslist[0].Y - 1) * CounterSize.Y + r.Y);


            location = new Vector2(
                (pathforanimate.counterpath.poslist[0].X - 1) * CounterSize.X - 1 + r.X,
                ( pathforanimate.counterpath.poslist[0].Y - 1) * CounterSize.Y + r.Y);
            destination = new Vector2(
                (pathforanimate.counterpath.poslist[1].X - 1) * CounterSize.X - 1 + r.X,
                (pathforanimate.counterpath.poslist[1].Y - 1) * CounterSize.Y + r.Y);

        }

        /// <summary>
        /// Human input in the computer game, the same as the two-player white routine, except that
        /// OnMove is not raised and whowin is not copied here. UpdateAIGamePlay copies whowin after
        /// the call.
        /// </summary>
        void Update_PvAI_HumanInput()
        {
            if (!IsCounterSelected)
            {


                for (int i = 0; i < dcl.Count; i++)
                {
                    if (dcl[i].IsWhite == true)
                    {
                        Rectangle r;
                        r = new Rectangle(InputManager.MousePosition.X, InputManager.MousePosition.Y, 1, 1);
                        DrawableCounter c = dcl[i];
                        if (c.pos.Intersects(r))
                        {
                            SelectedCounter = dcl[i].PosOnBoard;
                            ai.clickedCounter = new Counter(
                                new Vector2(
                                    dcl[i].PosOnBoard.X + 1,
                                    dcl[i].PosOnBoard.Y + 1));
                            ai.GetPossibleMoveList(SelectedCounter);
                            IsCounterSelected = true;
                            HighlightNext = false;
                            break;
                        }

                    }
                }

            }
            else if (IsCounterSelected)
            {
                if (IsCounterClicked(InputManager.MousePosition))
                {
                    Rectangle r;
                    r = new Rectangle(InputManager.MousePosition.X, InputManager.MousePosition.Y, 1, 1);
                    for (int i = 0; i < dcl.Count; i++)
                    {
                        if (dcl[i].IsWhite == true)
                        {
                            DrawableCounter c = dcl[i];
                            if (c.pos.Intersects(r))
                            {
                                SelectedCounter = dcl[i].PosOnBoard;
                                ai.clickedCounter = new Counter(
                                    new Vector2(
                                        dcl[i].PosOnBoard.X + 1,
                                        dcl[i].PosOnBoard.Y + 1));
                                ai.GetPossibleMoveList(SelectedCounter);
                                IsCounterSelected = true;
                                break;
                            }

                        }
                    }
                }
                else
                {
                    Rectangle r;
                    r = new Rectangle(InputManager.MousePosition.X, InputManager.MousePosition.Y, 1, 1);
                    for (int i = 0; i < sql.Count; i++)
                    {
                        sq c = sql[i];
                        if (c.pos.Intersects(r))
                        {
                            if (ai.possibleCourses.Contains(sql[i].PosOnBoard + new Vector2(1, 1)))
                            {
                                if (OnPreMove != null)
                                {
                                    OnPreMove();
                                }
                                PathFinder path = new PathFinder();
                                path.find(ai.possibleCourses, ai.Getallcounters(), SelectedCounter, new Vector2(sql[i].PosOnBoard.X + 1, sql[i].PosOnBoard.Y + 1));
                                pathforanimate = path;
                                fromcounter = SelectedCounter;
                                tocounter = new Vector2(sql[i].PosOnBoard.X + 1, sql[i].PosOnBoard.Y + 1);
                                // Handing the turn to black is what makes UpdateAIGamePlay ask the
                                // core for a reply once this animation ends.
                                whomove = WhoMove.Black;
                                ai.GoWhite(fromcounter, tocounter);
                                generate_dcl();
                                PosInPathForAnimate = 1;
                                PrepareToMove();
                                IsCounterSelected = false;
                                HighlightNext = true;
                                IsAnimating = true;
                                break;

                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Returns true when the point lies on any drawable counter of either colour. The input
        /// routines use it to tell a repick click from a move click.
        /// </summary>
        private bool IsCounterClicked(Point current_mouse)
        {
            for (int i = 0; i < dcl.Count; i++)
            {
                Rectangle r = new Rectangle(current_mouse.X, current_mouse.Y, 1, 1);
                DrawableCounter c = dcl[i];
                if (c.pos.Intersects(r))
                {
                    return true;
                }

            }

            return false;
        }

        int drawint;
        /// <summary>
        /// Draws everything inside one sprite batch: the board image, square highlights while
        /// nobody has won, then the counters. While animating, it also draws a moving, size-scaled
        /// sprite in place of the counter at the target.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch sb)
        {
            if (IsActive)
            {
                // Read once per frame; the core's list can be empty, which turns off the green
                // highlights.
                List<Vector2> psbl = ai.possibleCourses;
                sb.Begin(SpriteSortMode.Deferred, null, null, null, null, null);



                sb.Draw(ContentData.boardframe, r, Color.White);
                if (whowin == WhoWin.none)
                {
                    foreach (sq step in sql)
                    {
                        if (HighLightPossibleMoves == true && psbl.Count > 0)
                        {
                            foreach (Vector2 pp in psbl)
                            {
                                // Possible moves are 1-based, so each is shifted down by one to
                                // match the 0-based square.
                                if (step.PosOnBoard == new Vector2(pp.X - 1, pp.Y - 1))
                                {
                                    GreenHighlightAnimation.Draw(sb, step.pos);
                                }
                            }
                        }

                        // SelectedCounter is 1-based, so this marks the picked counter's square
                        // red, and it stays marked after the move.
                        if (step.PosOnBoard == new Vector2(SelectedCounter.X - 1, SelectedCounter.Y - 1))
                        {
                            sb.Draw(ContentData.redhightlight, step.pos, Color.White);
                        }
                        // Marks where the last move landed until a new pick clears HighlightNext.
                        if (HighlightNext == true && step.PosOnBoard == new Vector2(tocounter.X - 1, tocounter.Y - 1))
                        {
                            sb.Draw(ContentData.redhightlight, step.pos, Color.White);
                        }
                    }

                }



                // When idle, every counter is drawn in its cell, and the picked one also gets a
                // red overlay.
                if (IsAnimating == false)
                {
                    drawint = 0;
                    while (drawint < dcl.Count)
                    {


                        sb.Draw(dcl[drawint].texture, dcl[drawint].pos, Color.White);
                        if (dcl[drawint].PosOnBoard == SelectedCounter && IsCounterSelected == true)
                        {
                            sb.Draw(ContentData.redhightlight, dcl[drawint].pos, Color.White);
                        }


                        drawint++;
                    }

                }
                else
                {
                    drawint = 0;
                    while (drawint < dcl.Count)
                    {
                        // The moved counter is already at tocounter in dcl, so it is skipped to
                        // avoid drawing it twice while its sprite is still in flight.
                        if (dcl[drawint].PosOnBoard != tocounter)
                        {
                            sb.Draw(dcl[drawint].texture, dcl[drawint].pos, Color.White);
                            if (dcl[drawint].PosOnBoard == SelectedCounter && IsCounterSelected == true)
                            {
                                sb.Draw(dcl[drawint].texture, dcl[drawint].pos, Color.Green);
                            }
                        }


                        drawint++;
                    }
                    Rectangle r;
                    // Grows the sprite around the cell's centre: with 64-pixel cells and a size
                    // factor of 1, it is drawn 128 pixels wide starting 32 pixels left of the
                    // location.
                    r = new Rectangle(
                        (int)(location.X - CounterSize.X * _sizefactor / 2),
                        (int)(location.Y - CounterSize.Y * _sizefactor / 2),
                        (int)(CounterSize.X + CounterSize.X * _sizefactor),
                        (int)(CounterSize.Y + CounterSize.Y * _sizefactor));

                    // whomove has already flipped, so White here means black just moved and its
                    // dark texture kl2 is drawn.
                    if (whomove == WhoMove.White)
                    {
                        sb.Draw(ContentData.kl2, r, Color.White);
                    }
                    else
                    {
                        sb.Draw(ContentData.kl, r, Color.White);
                    }



                }


                sb.End();
            }
        }

        #region Members

        /// <summary>
        /// Sprite scale from the jump curve in Update; 0 draws the counter at cell size and 1
        /// doubles it.
        /// </summary>
        double _sizefactor;

        /// <summary>
        /// Distance in pixels at which the animation counts a cell as reached and moves on to the
        /// next one.
        /// </summary>
        private const float atDestinationLimit = 16.1f;

        protected Vector2 direction;
        private Vector2 Direction
        {
            get { return direction; }
            set { direction = value; }
        }

        protected bool moving;
        private bool Moving
        {
            get { return moving; }
            set { moving = value; }
        }

        /// <summary>
        /// Animation speed in pixels per second; at 60 frames per second that is 4 pixels a frame,
        /// well inside the 16.1-pixel arrival zone.
        /// </summary>
        private const float moveSpeed = 240;
        private static float MoveSpeed { get { return moveSpeed; } }

        private Vector2 destination;
        private Vector2 Destination { get { return destination;  } }

        private Vector2 location;
        private Vector2 Location { get { return location; } }

        private Vector2 startposition;
        private Vector2 Startposition { get { return startposition; } set { startposition = value; } }

        /// <summary>
        /// Straight-line pixel distance from the sprite to its current target cell.
        /// </summary>
        private float DistanceToDestination
        {
            get { return Vector2.Distance(location, destination); }
        }

        private bool AtDestination
        {
            get { return DistanceToDestination < atDestinationLimit; }
        }

        #endregion
    }
}
