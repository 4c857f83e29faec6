/*
 * Draws and runs an 8x8 Halma board where the human moves the light counters (IsWhite) and NewAI
 * moves the dark ones. The NewAI instance holds the position. sql holds the 64 square rectangles,
 * and dcl holds the counter sprites, rebuilt from the AI after every move or load. Update reads
 * clicks to select, reselect or move a counter. On Black's turn it instead asks the AI for a move.
 * Either way the move is applied to the AI at once, and the counter is then animated along a
 * PathFinder route. The winner is checked only when that animation ends. _save and load turn the
 * position into a byte stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using PhantomEngine2D.InputManagers;
using PhantomEngine2D.ScreenManager;

using halmavs2015;

using Halma.NewAI;
using SymeVik.GameLogic;
using SymeVik.UIControls;
using halmavs2015.UIControls;


namespace Halma.screens.FormGameNewAI
{
    public class NewAIBoard
    {
        private Rectangle rectangle;

        /// <summary>
        /// Passed to NewAI; load replaces it with the saved value.
        /// </summary>
        private bool is9X9;
        /// <summary>
        /// Search setting handed to every NewAI this board creates, including the one load creates.
        /// </summary>
        private int depth;
        
        private Halma.NewAI.NewAI ai;
        /// <summary>
        /// Pixel size of one cell, using integer division of the board rectangle: 480 / 8 = 60.
        /// </summary>
        private Vector2 CounterSize;
        
        /// <summary>
        /// Only its width and height are used, as the cell size for square and counter rectangles.
        /// </summary>
        private Rectangle klr;
        private List<DrawableCounter> dcl;
        /// <summary>
        /// Filled x-major, so the square (x, y) sits at index x*8+y.
        /// </summary>
        private List<sq> sql;
        /// <summary>
        /// Target squares of the selected counter. They are highlighted, and a click is accepted as
        /// a move only on one of them.
        /// </summary>
        private List<Point> PossibleMoveList = new List<Point>();


        private bool IsCounterSelected = false;
        /// <summary>
        /// While true, input and the AI's turn are skipped and Update advances the moving counter
        /// instead.
        /// </summary>
        private bool IsAnimating = false;
        /// <summary>
        /// A board coordinate, not pixels. Draw outlines the square at this coordinate in red.
        /// </summary>
        private Vector2 SelectedCounter;

        /// <summary>
        /// Flipped to the other side as soon as a move is applied, before its animation starts.
        /// </summary>
        private WhoMove whomove;
        private PathFinder pathforanimate;

        /// <summary>
        /// Index of the path waypoint the moving counter is heading for.
        /// </summary>
        private int PosInPathForAnimate;
        private Vector2 fromcounter;
        /// <summary>
        /// Destination of the last move. Draw hides the counter at this square while animating and
        /// may outline it in red.
        /// </summary>
        private Vector2 tocounter;
        /// <summary>
        /// Set after a human move and cleared on the next selection or load. It stays true through
        /// the AI's reply, so the AI's destination is marked too.
        /// </summary>
        private bool HighlightNext = false;

        public event SampleEventHandler OnMove;
        public event SampleEventHandler OnPreMove;
        public event SampleEventHandler OnEndAnimating;
        public event SampleEventHandler OnWin;

        private AnimatedSprite GreenHighlightAnimation;

        private GameMode gamemode4save;

        /// <summary>
        /// Extra size of the moving counter, relative to the cell size. Update sets it from the leg
        /// progress.
        /// </summary>
        private double _sizefactor;
        public GameMode CurrentGameMode;

        /// <summary>
        /// The only value ever set is PvsAI, which enables human input.
        /// </summary>
        private CurGameMode gamemode = CurGameMode.PvsAI;

        public bool HighLightPossibleMoves { get; set; }
        public bool IsActive { get; set; }

        public WhoWin whowin = WhoWin.none;

        int drawint;
        

        public delegate void SampleEventHandler();
        /// <summary>
        /// The AI must exist before generate_dcl, which reads its counters. The order in which the
        /// squares and counters are built also sets the pixel rectangles that click tests use.
        /// </summary>
        public NewAIBoard(Rectangle rectangle, bool is9x9, int depth)
        {
            this.rectangle = rectangle;
            this.is9X9 = is9x9;
            this.depth = depth;
            HighLightPossibleMoves = true;
            IsActive = true;
            dcl = new List<DrawableCounter>();

            CounterSize.X = this.rectangle.Width / 8;
            CounterSize.Y = this.rectangle.Height / 8;
            klr = new Rectangle(0, 0, this.rectangle.Width / 8, this.rectangle.Height / 8);
            ai = new Halma.NewAI.NewAI(is9x9, depth);
            genfield();
            generate_dcl();
            GreenHighlightAnimation = new AnimatedSprite(ContentData.ga, 100);
        }


        /// <summary>
        /// A waypoint counts as reached within 16.1 px. At 240 px/s and 60 updates per second, a
        /// frame moves 4 px, so the counter switches legs before landing exactly.
        /// </summary>
        const float atDestinationLimit = 16.1f;
        protected Vector2 direction;
        protected bool moving = false;
        
        /// <summary>
        /// Pixels per second along the path.
        /// </summary>
        const float moveSpeed = 240;

        Vector2 destination;
        Vector2 location;
        Vector2 startposition;

        /// <summary>
        /// Layout: Int32 difficulty, Boolean size flag, then 64 Int32 values in x-major order,
        /// matching load. Closing the BinaryWriter also closes the stream under it, so the bytes
        /// are copied to a fresh stream first. That copy is left positioned at its end, and load
        /// rewinds it.
        /// </summary>
        public MemoryStream _save()
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write(ContentData.difficulty);
            writer.Write(is9X9);
            int[,] sd = ai.Save();
            for (int x = 0; x < 8; x++)
            {
                for (int y = 0; y < 8; y++)
                {
                    writer.Write(sd[x, y]);
                }
            }
            writer.Flush();
            var stream2 = new MemoryStream();
            stream.WriteTo(stream2);
            writer.Close();
            return stream2;
        }

        /// <summary>
        /// Does nothing if ai is null. The difficulty read back goes into ContentData.difficulty,
        /// not into depth. The selection and highlights are cleared, but whomove and IsAnimating
        /// keep their values.
        /// </summary>
        public void load(MemoryStream data)
        {
            if (ai != null)
            {
                BinaryReader reader = new BinaryReader(data);
                // Rewinds before the first read, so a stream returned by _save, positioned at its
                // end, still loads.
                data.Position = 0;
                ContentData.difficulty = reader.ReadInt32();
                is9X9 = reader.ReadBoolean();
                int[,] sd = new int[8, 8];
                
                for (int x = 0; x < 8; x++)
                {
                    for (int y = 0; y < 8; y++)
                    {
                        sd[x, y] = reader.ReadInt32();
                    }
                }
                // The AI is made anew for the loaded size, so it plays and judges by its camps.
                ai = new Halma.NewAI.NewAI(is9X9, depth);
                ai.Load(sd);
                PossibleMoveList.Clear();
                HighlightNext = false;
                SelectedCounter = Vector2.Zero;
                generate_dcl();
                ai.RandomizeMove = true;
            }
        }
        /// <summary>
        /// Square (x, y) covers (x*cell + rect.X, y*cell + rect.Y). For example, cell 60 and board
        /// at (0, 85) put (2, 3) at (120, 265, 60, 60).
        /// </summary>
        private void genfield()
        {
            sql = new List<sq>();

            klr = new Rectangle(0, 0, rectangle.Width / 8, rectangle.Height / 8);

            for (int x = 0; x < 8; x++)
            {
                for (int y = 0; y < 8; y++)
                {
                    Rectangle kle = new Rectangle(x * klr.Width + rectangle.X, y * klr.Height + rectangle.Y, klr.Width, klr.Height);
                    sq tsq = new sq(kle, ContentData.boardframe, new Vector2(x, y));
                    sql.Add(tsq);
                }
            }
        }
        /// <summary>
        /// Counters use the same pixel formula as squares, so counter and square hit-tests line up.
        /// Light counters get kl and IsWhite true; dark ones get kl2.
        /// </summary>
        private void generate_dcl()
        {
            dcl.Clear();
            foreach (Point p in ai.LightCounters)
            {
                Rectangle kle = new Rectangle(p.X * klr.Width + rectangle.X, p.Y * klr.Height + rectangle.Y, klr.Width, klr.Height);
                DrawableCounter dc = new DrawableCounter(kle, ContentData.kl,p.ToVector2(),true);
                if (dcl != null)
                {
                    dcl.Add(dc);
                }
            }
            foreach (Point p in ai.DarkCounters)
            {
                Rectangle kle = new Rectangle(p.X * klr.Width + rectangle.X, p.Y * klr.Height + rectangle.Y, klr.Width, klr.Height);
                DrawableCounter dc = new DrawableCounter(kle, ContentData.kl2, p.ToVector2(),false);
                if (dcl != null)
                {
                    dcl.Add(dc);
                }
            }
        }

        /// <summary>
        /// An inactive board updates nothing, not even the highlight animation. The mouse button is
        /// sampled only when no animation is running.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            if (IsActive)
            {
                if (!IsAnimating)
                {
                    bool mouseclicked = false;
                    if (PhantomEngine2D.InputManagers.InputManager.IsMouseDown)
                    {
                        mouseclicked = true;
                    }
                    
                    UpdateAIGamePlay(mouseclicked);
                }
                else
                {
                    // The animation runs only while the path has more than one waypoint.
                    if (pathforanimate.counterpath.poslist.Count > 1)
                    {
                        // On reaching the current target, that waypoint becomes the start of the
                        // next leg and the index moves on. location is not snapped to the
                        // waypoint.
                        if (AtDestination)
                        {
                            Startposition = new Vector2(pathforanimate.counterpath.poslist[PosInPathForAnimate].X * CounterSize.X + rectangle.X,
                                                        pathforanimate.counterpath.poslist[PosInPathForAnimate].Y * CounterSize.Y + rectangle.Y);
                            PosInPathForAnimate++;
                        }
                        // While a waypoint is left, the counter heads for it; once past the last
                        // one, the animation ends.
                        if (PosInPathForAnimate <= pathforanimate.counterpath.poslist.Count - 1)
                        {
                            var elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;
                            destination = new Vector2(
                                pathforanimate.counterpath.poslist[PosInPathForAnimate].X * CounterSize.X + rectangle.X,
                                pathforanimate.counterpath.poslist[PosInPathForAnimate].Y * CounterSize.Y + rectangle.Y);
                            if (!AtDestination)
                            {
                                // Calculate the direction of travel
                                direction = -(location - destination);
                                direction.Normalize();
                                // Move the location towards the destination taking into account the amount of time that has passed since the last frame
                                location += Direction * MoveSpeed * elapsedTime;
                                float fulldist = 0;
                                float olddist = 0;
                                Vector2.Distance(ref startposition, ref destination, out fulldist);
                                Vector2.Distance(ref location, ref destination, out olddist);
                                float procent = (olddist / fulldist);
                                // p is the share of the leg still to go. Worked values: p = 1
                                // gives cos(1.6) ≈ −0.03, p = 0.5 gives cos(0) = 1, and p = 0
                                // gives ≈ −0.03. The counter swells to about double size mid-leg
                                // and shrinks back at each waypoint, like a hop.
                                _sizefactor = Math.Cos(3.2f * procent - 1.6f);
                            }
                        }
                        else
                        {
                            // The winner is checked only after the animation, so the last move is
                            // shown before OnWin fires. Draw also reads whowin to stop drawing
                            // highlights.
                            if (OnEndAnimating != null) OnEndAnimating();

                            whowin = ai.whowin();
                            if (whowin != WhoWin.none)
                            {
                                if (OnWin != null)
                                {
                                    OnWin();
                                }
                            }
                            IsAnimating = false;
                        }
                    }
                }
                GreenHighlightAnimation.Update(gameTime);
            }
        }

        /// <summary>
        /// Human input is read only on a click during White's turn. A human move sets IsAnimating,
        /// so the AI's reply starts on a later frame, after that animation ends.
        /// </summary>
        private void UpdateAIGamePlay(bool mouseclicked)
        {
            if (mouseclicked && gamemode == CurGameMode.PvsAI)
            {
                if (whomove == WhoMove.White)
                {
                    if (IsAnimating == false)
                    {
                        Update_PvAI_HumanInput();
                    }
                }
            }
            
            if (whomove == WhoMove.Black)
            {
               
                if (IsAnimating == false)
                {
                    // The path is found before ai.Move, while the counter still stands on its
                    // start square. OnMove fires after the move is applied, so the listener's
                    // snapshot includes it.
                    PossibleMoveList.Clear();
                    MoveInfo move = ai.GetBestMove();
                    Point frompt = move.Startpos;
                    fromcounter = new Vector2(frompt.X, frompt.Y);
                    SelectedCounter = fromcounter;
                    Vector2 topt = new Vector2(move.Endpos.X, move.Endpos.Y);

                    tocounter = topt;
                    whomove = WhoMove.White;


                    pathforanimate = new PathFinder();
                    pathforanimate.find(ai.GetPossibleMoveList(SelectedCounter), ai.GetAllCounters(), SelectedCounter, topt);
                    PosInPathForAnimate = 0;
                    ai.Move(move.Startpos, move.Endpos);
                    PrepareToMove();
                    generate_dcl();
                    IsCounterSelected = false;
                    IsAnimating = true;
                    if (OnMove != null) OnMove();
                }
            }
        }
        /// <summary>
        /// Needs at least two waypoints. It puts the counter at waypoint 0, with start equal to
        /// location, and aims it at waypoint 1.
        /// </summary>
        private void PrepareToMove()
        {
                     Startposition = new Vector2(pathforanimate.counterpath.poslist[0].X * CounterSize.X + rectangle.X,
                                          pathforanimate.counterpath.poslist[0].Y * CounterSize.Y + rectangle.Y);
                     location = new Vector2(pathforanimate.counterpath.poslist[0].X * CounterSize.X + rectangle.X,
                     pathforanimate.counterpath.poslist[0].Y * CounterSize.Y + rectangle.Y);
                     destination = new Vector2(pathforanimate.counterpath.poslist[1].X * CounterSize.X + rectangle.X,
                     pathforanimate.counterpath.poslist[1].Y * CounterSize.Y + rectangle.Y);
        }
        /// <summary>
        /// Three states. With nothing selected, a click on a light counter selects it. With a
        /// counter selected, a click on any counter reselects only if that counter is light. Any
        /// other click makes a move only when it lands on a listed target square; other clicks are
        /// ignored and keep the selection.
        /// </summary>
        private void Update_PvAI_HumanInput()
        {
            #region do_select_counter
            if (IsCounterSelected == false)
            {
                for (int i = 0; i < dcl.Count; i++)
                {
                    if (dcl[i].IsWhite == true)
                    {
                        Rectangle r = new Rectangle(InputManager.MousePosition.X, InputManager.MousePosition.Y, 1, 1);
                        DrawableCounter dc = dcl[i];
                        if (dc.pos.Intersects(r))
                        {
                            SelectedCounter = dcl[i].PosOnBoard;
                            PossibleMoveList = ai.GetPossibleMoveList(SelectedCounter);

                            IsCounterSelected = true;
                            HighlightNext = false;
                            return;
                        }
                    }
                }
            }
            else
            {
                #region do_reselect
                if (IsCounterClicked(InputManager.MousePosition))
                {
                    Rectangle r = new Rectangle(InputManager.MousePosition.X, InputManager.MousePosition.Y, 1, 1);
                    for (int i = 0; i < dcl.Count; i++)
                    {
                        if (dcl[i].IsWhite == true)
                        {
                            DrawableCounter dc = dcl[i];
                            if (dc.pos.Intersects(r))
                            {
                                SelectedCounter = dcl[i].PosOnBoard;
                                PossibleMoveList = ai.GetPossibleMoveList(SelectedCounter);
                                IsCounterSelected = true;
                                return;
                            }
                        }
                    }
                }
                else
                {
                    #region do_move
                    Rectangle r = new Rectangle(InputManager.MousePosition.X, InputManager.MousePosition.Y, 1, 1);
                    for (int i = 0; i < sql.Count; i++)
                    {
                        sq lis = sql[i];
                        if (lis.pos.Intersects(r))
                        {
                            // Only squares the AI listed for the selected counter are accepted as
                            // moves.
                            if (PossibleMoveList.Contains(lis.PosOnBoard.ToPoint()))
                            {
                                // Fires before the AI position changes.
                                if (OnPreMove != null) OnPreMove();

                                pathforanimate = new PathFinder();
                                pathforanimate.find(ai.GetPossibleMoveList(SelectedCounter),
                                                    ai.GetAllCounters(),
                                                    SelectedCounter,
                                                    sql[i].PosOnBoard);
                                fromcounter = SelectedCounter;
                                tocounter = sql[i].PosOnBoard;
                                // Black's turn is set now, but the AI moves only after this
                                // animation. This path raises no OnMove.
                                whomove = WhoMove.Black;


                                ai.Move(fromcounter.ToPoint(), tocounter.ToPoint());
                                generate_dcl();

                                PosInPathForAnimate = 0;
                                PrepareToMove();
                                IsCounterSelected = false;
                                HighlightNext = true;
                                IsAnimating = true;
                                return;
                            }

                        }
                    }
                    #endregion
                }

                #endregion
            }
            #endregion
        }

        /// <summary>
        /// Hit-tests counters of both colours, using a 1x1 rectangle at the mouse.
        /// </summary>
        private bool IsCounterClicked(Point current_mouse)
        {
            for (int i = 0; i < dcl.Count; i++)
            {
                Rectangle r = new Rectangle(current_mouse.X, current_mouse.Y, 1, 1);
                DrawableCounter dcm = dcl[i];
                if (dcm.pos.Intersects(r))
                {
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// An inactive board draws nothing. Once there is a winner, no square highlights are drawn.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch sb)
        {
            if (IsActive)
            {
                List<Point> visual_possible_move_list = PossibleMoveList;
                #region Draw_Field
                sb.Draw(ContentData.boardframe, rectangle, Color.White);

                if (whowin == WhoWin.none)
                foreach (sq c in sql)
                {
                    #region draw_possible_moves
                    if (HighLightPossibleMoves)
                    {
                        if (visual_possible_move_list.Count > 0)
                        {
                            foreach (Point p in visual_possible_move_list)
                            {
                                if (c.PosOnBoard == new Vector2(p.X, p.Y))
                                {
                                    GreenHighlightAnimation.Draw(sb, c.pos);
                                }
                            }
                        }
                    }

                    if (c.PosOnBoard == SelectedCounter)
                    {
                        sb.Draw(ContentData.redhightlight, c.pos, Color.White);
                    }
                    if (HighlightNext == true)
                    {
                        if (c.PosOnBoard == tocounter)
                        {
                            sb.Draw(ContentData.redhightlight, c.pos, Color.White);
                        }
                    }
                    
                    #endregion
                }

                
                // At rest, every counter is drawn, with a red overlay on the selected one.
                if (IsAnimating == false)
                {
                    drawint = 0;
                    while (drawint<dcl.Count)
                    {
                        sb.Draw(dcl[drawint].texture, dcl[drawint].pos, Color.White);
                        if (dcl[drawint].PosOnBoard == SelectedCounter)
                        {
                            if (IsCounterSelected == true)
                            {
                                sb.Draw(ContentData.redhightlight, dcl[drawint].pos, Color.White);
                            }
                        }
                        drawint++;
                    }
                }
                else
                {
                    // dcl already holds the counter on its destination, because ai.Move ran first.
                    // It is skipped, and the moving sprite is drawn instead.
                    drawint = 0;
                    while (drawint < dcl.Count)
                    {
                        if (dcl[drawint].PosOnBoard != tocounter)
                        {
                            sb.Draw(dcl[drawint].texture, dcl[drawint].pos, Color.White);
                            if (dcl[drawint].PosOnBoard == SelectedCounter)
                            {
                                if (IsCounterSelected == true)
                                {
                                    sb.Draw(dcl[drawint].texture, dcl[drawint].pos, Color.Green);
                                }
                            }
                        }
                        drawint++;
                    }
                    // location is the top-left of a cell-sized counter. The sprite widens by
                    // CounterSize*f and shifts by half of that, so it stays centred. For example,
                    // f = 1 and a 60 px cell give 120 px wide, starting 30 px left.
                    Rectangle pos = new Rectangle(
                                                (int)(location.X - CounterSize.X*_sizefactor/2),
                                                (int)(location.Y - CounterSize.Y*_sizefactor/2),
                                                (int)(CounterSize.X + CounterSize.X * _sizefactor),
                                                (int)(CounterSize.Y + CounterSize.Y * _sizefactor));
                    // whomove has already flipped. White means Black just moved, so the moving
                    // sprite uses the dark texture.
                    if (whomove == WhoMove.White)
                    {
                        sb.Draw(ContentData.kl2, pos, Color.White);
                    }
                    else
                    {
                        sb.Draw(ContentData.kl, pos, Color.White);
                    }
                }
                #endregion
            }
        }

          #region MovableTraits
        protected Vector2 Direction
        {
            get { return direction; }
            set { direction = value; }
        }
        protected bool Moving
        {
            get { return moving; }
            set { moving = value; }
        }
        static protected float MoveSpeed
        {
            get { return moveSpeed; }
        }
        protected Vector2 Destination
        {
            get { return destination; }
        }
        protected Vector2 Location
        {
            get { return location; }
        }
        protected Vector2 Startposition
        {
            get { return startposition; }
            set { startposition = value; }
        }
        protected float DistanceToDestination
        {
            get { return Vector2.Distance(location, destination); }
        }
        /// <summary>
        /// Compares the distance to the current target with the 16.1 px limit.
        /// </summary>
        protected bool AtDestination
        {
            get { return DistanceToDestination < atDestinationLimit; }
        }
        #endregion
    }
}
