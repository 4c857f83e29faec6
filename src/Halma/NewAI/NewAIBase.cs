/*
 * Plays Halma as the Black side on an 8-by-8 integer board, with either a 9-counter or a
 * 16-counter starting layout chosen in the constructor. The board lives in field and is read or
 * changed through Load, Save, Move and the counter-listing properties. GetBestMove tries every
 * move of every Black counter and scores each with the weight4Black table plus a depth-limited
 * minimax search in GetBestMoveRecursive, then returns the highest score. Moves come from
 * GetPossibleMoveList, which collects single orthogonal steps and chains of jumps over any
 * occupied cell. CheckWin and whowin test whether a side fills the other side's starting corner.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Threading.Tasks;

using Microsoft.Xna.Framework;
using SymeVik.GameLogic;

namespace Halma.NewAI
{
    public class NewAIBase
    {
        /// <summary>
        /// Builds the list fresh from field on each call, with all White positions first and then
        /// all Black ones, each group in row-major order.
        /// </summary>
        public List<Point> GetAllCounters()
        {
            List<Point> pal = GetWhitePoses(field);           
            pal.AddRange(GetBlackPoses(field));
            return pal;
        }
        /// <summary>
        /// All scans and bounds checks use this one size for both axes, so any board passed in
        /// through the constructor or Load must be at least 8 by 8.
        /// </summary>
        private const int fieldSize = 8;
        /// <summary>
        /// A cell is 0 when empty, or the Player.White or Player.Black value cast to int;
        /// IsOccupied treats any positive value as a counter.
        /// </summary>
        public int[,] field;
        /// <summary>
        /// Rescans the board on every read, so the result is a new list that always matches the
        /// current field; the empty setter discards any assignment.
        /// </summary>
        public List<Point> LightCounters
        {
            get { return GetWhitePoses(this.field); }
            private set { }
        }
        public List<Point> DarkCounters
        {
            get { return GetBlackPoses(this.field); }
            private set { }
        }
                
        /// <summary>
        /// Runs the two-argument constructor first, which builds a starting board, and then
        /// replaces it with f; the reference is stored, not copied, so Move changes the caller's
        /// array.
        /// </summary>
        public NewAIBase(bool is9x9, int depth, int [,] f):this(is9x9, depth)
        {
            field = f;
        }
        protected bool is9X9;
        protected int maxdepth;

        /// <summary>
        /// Indexed as [X, Y]; GetBestMoveRecursive uses the difference between target and source
        /// cells, negated, as the score of a White move.
        /// </summary>
        public readonly int[,] weight4White = new int[,] {  { 0, 100, 200, 300, 400,  300,  200,  100 }
                                                    ,{ 100, 1000,1100, 1200, 1100, 500, 300, 100 }
                                                    ,{ 500, 2100, 1900, 1800, 1700, 500, 400, 300 }
                                                    ,{ 2600, 2500, 2400, 2400, 2200, 1700, 1100, 400 }
                                                    ,{ 3000, 2900, 2800, 2700, 2300, 1800, 1200, 400 }
                                                    ,{ 3300, 3200, 3100, 2800, 2400, 1900, 1000, 300 }
                                                    ,{ 3500, 3400, 3200, 2900, 2500, 2100, 900, 200 }
                                                    ,{ 3600, 3500, 3300, 3000, 2600, 500, 100, 0 } };
        /// <summary>
        /// Assigned only in the constructor, with one table for each starting layout; Black moves
        /// score the target cell minus the source cell.
        /// </summary>
        public readonly int[,] weight4Black;
        
   
        /// <summary>
        /// A depth below 1 is raised to 1, so depth 0 or -3 both search one ply; with maxdepth 1
        /// the recursive search returns 0 at once, and moves are ranked only by their own weight
        /// change.
        /// </summary>
        public NewAIBase(bool is9x9, int depth)
        {
            is9X9 = is9x9;
            maxdepth = depth;
            if (maxdepth < 1)
            {
                maxdepth = 1;
            }
            if (is9x9)
            {
                weight4Black = new int[,] {
                            { -3100,   -200, 3000, 3700, 3750, 7900, 8100, 8300 }
                   ,{ -3100,   -300, 2900, 3650, 3800, 7700, 8000, 8100 }
                   ,{ -3100,   -500, 2800, 3600, 3900, 7500, 7700, 7900 }
                   ,{ -3100,   -750, 2300, 3150, 3700, 3900, 3800, 3750 }
                   ,{ -3100,   -700, 2100, 2700, 3150, 3600, 3650, 3700 }
                   ,{ -3100,  -1000, -500, 2100, 2300, 2800, 2900, 3000 }
                   ,{ -4300,  -2500, -1000, -700,  -750,  -500, -300, -200 }
                   ,{ -6000,  -4300, -3100, -3100, -3100, -3100, -3100, -3100 } };
                Gen9x9Field();
            }
            else
            {
                    weight4Black = new int[,] {
                          { -200, 2250, 3450, 5400, 40700, 40900, 41100, 41300 }
                   ,{ -250, 2200, 3450, 5450, 40500, 40700, 40900, 41100 }
                   ,{ -300, 2050, 3400, 5500, 40300, 40500, 40700, 40900 }
                   ,{ -1200, 2000, 5000, 6000, 40100, 40300, 40500, 40700 }
                   ,{ -2100, -1500, -1000, -500, 6000, 5500, 5450, 5400 }
                   ,{ -2500, -2000, -1500, -1000, 5000, 3400, 3450, 3450 }
                   ,{ -3000, -2500, -2000, -1500, 2000, 2050, 2200, 2250 }
                   ,{ -3900, -3000, -2500, -2100, -1200, -300, -250, -200 } };
                Gen16x16Field();
            }
        }
        /// <summary>
        /// Stores a copy, so later changes to the caller's array do not reach this board.
        /// </summary>
        internal void Load(int[,] f)
        {
            field = (int[,])f.Clone();
        }
		/// <summary>
		/// Returns a copy, so the caller cannot change the live board through it.
		/// </summary>
		internal int[,] Save()
        {
            return (int[,])field.Clone();
        }

        /// <summary>
        /// Places 9 White counters in rows 0–2, columns 5–7, and 9 Black counters in rows 5–7,
        /// columns 0–2; all other cells stay 0.
        /// </summary>
        private void Gen9x9Field()
        {
            // WHITE PLAYER
            field = new int[fieldSize, fieldSize];
            for (int i = 0; i < 3; i++)
                for (int j = 5; j < 8; j++)
                    field[i, j] = (int)Player.White;


            // BLACK PLAYER
            for (int i = 5; i < 8; i++)
                for (int j = 0; j < 3; j++)
                    field[i, j] = (int)Player.Black;

        }

        /// <summary>
        /// Places 16 White counters in rows 0–3, columns 4–7, and 16 Black counters in rows 4–7,
        /// columns 0–3.
        /// </summary>
        private void Gen16x16Field()
        {

            field = new int[fieldSize, fieldSize];

            for (int i = 0; i < 4; i++)
            {
                for (int j = 4; j < 8; j++)
                {
                    field[i, j] = (int)Player.White;
                }
            }

            for (int i = 4; i < 8; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    field[i, j] = (int)Player.Black;
                }
            }
        }        
        /// <summary>
        /// Copies whatever value the source holds to the target and clears the source, with no
        /// check of bounds, ownership or legality; callers must pass a move taken from
        /// GetPossibleMoveList.
        /// </summary>
        public void Move(Point from, Point to)
        {
            field[to.X, to.Y] = field[from.X, from.Y];
            field[from.X, from.Y] = 0;
        }
        /// <summary>
        /// A side wins when every cell of the other side's starting corner holds its own value. For
        /// White these are rows 5–7 × columns 0–2 or rows 4–7 × columns 0–3; for Black they are
        /// rows 0–2 × columns 5–7 or rows 0–3 × columns 4–7. The parameter hides the field member,
        /// so any board can be tested.
        /// </summary>
        protected bool CheckWin(int[,] field, bool white)
        {
            bool result = true;
            if (white)
            {
                if (is9X9)
                {
                    for (int i = 5; i < 8; i++)
                    {
                        for (int j = 0; j < 3; j++)
                        {
                            if (field[i,j] != (int)Player.White)
                            {
                                result = false;
                            }
                        }
                    }
                }
                else
                {
                    // Returning at the first mismatch gives the same answer as setting result to
                    // false and scanning on, as the other branches do.
                    for (int i = 4; i < 8; i++)
                    {
                        for (int j = 0; j < 4; j++)
                        {
                            if (field[i, j] != (int)Player.White)
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            else 
            //black

            {
                if (is9X9)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        for (int j = 5; j < 8; j++)
                        {
                            if (field[i,j] != (int)Player.Black)
                            {
                                result = false;
                            }
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < 4; i++)
                    {
                        for (int j = 4; j < 8; j++)
                        {
                            if (field[i, j] != (int)Player.Black)
                            {
                                result = false;
                            }
                        }
                    }
                }
            }           
            return result;
        }
       
         /// <summary>
         /// noMT selects a sequential scan when true and a parallel scan over counters when false;
         /// both paths score the same candidate moves.
         /// </summary>
         public MoveInfo GetBestMove(bool noMT)
        {
           // The search works only on copies, so this.field is never changed by choosing a move.
           int[,] fieldclone = (int[,])field.Clone();

            List<Point> players_counters = GetBlackPoses(fieldclone);
            List<MoveInfo> scoredmoves = new List<MoveInfo>();
            if (noMT)
            {
                foreach (Point counter in players_counters)
                {
                    // Moves are generated from fieldclone while each one is applied to and undone
                    // on clone, so the move list is not affected by the trial placement.
                    int[,] clone = (int[,])fieldclone.Clone();
                    foreach (Point possmove in GetPossibleMoveList(counter, fieldclone))
                    {
                        clone[counter.X, counter.Y] = 0;
                        clone[possmove.X, possmove.Y] = (int)Player.Black;
                        // Example on the 9-counter layout with maxdepth 1: moving Black from (5,2)
                        // to the empty (4,2) scores weight4Black[4,2] − weight4Black[5,2] = 2100 −
                        // (−500) = 2600, plus 0 from the search.
                        int w = weight4Black[possmove.X, possmove.Y] - weight4Black[counter.X, counter.Y] + GetBestMoveRecursive(clone, false, maxdepth - 1, int.MinValue, int.MaxValue);
                        // Undoing the trial move restores clone before the next target of the same
                        // counter is tried.
                        clone[counter.X, counter.Y] = (int)Player.Black;
                        clone[possmove.X, possmove.Y] = 0;
                        scoredmoves.Add(new MoveInfo(counter, possmove, w));
                    }
                }
            }
            else
            {
                // Each counter gets its own clone and fieldclone is only read, so the worker
                // threads share no board state; only the result list is shared.
                System.Threading.Tasks.Parallel.ForEach(players_counters, (item) =>
                    {
                        int[,] clone = (int[,])fieldclone.Clone();
                        foreach (Point possmove in GetPossibleMoveList(item, fieldclone))
                        {
                            clone[item.X, item.Y] = 0;
                            clone[possmove.X, possmove.Y] = (int)Player.Black;
                            int w = weight4Black[possmove.X, possmove.Y] - weight4Black[item.X, item.Y] + GetBestMoveRecursive(clone, false, maxdepth - 1, int.MinValue, int.MaxValue);
                            clone[item.X, item.Y] = (int)Player.Black;
                            clone[possmove.X, possmove.Y] = 0;
                            // List<T> is not safe for concurrent adds, so every add goes through
                            // this lock; the order of entries then depends on thread timing.
                            lock (scoredmoves)
                            {
                                scoredmoves.Add(new MoveInfo(item, possmove, w));
                            }
                        }
                    });
            }

            if (scoredmoves.Count > 0)
            {
                // OrderByDescending keeps the input order among equal weights, so on a tie the
                // move added first wins, which varies between runs in the parallel path.
                List<MoveInfo> moves = scoredmoves.OrderByDescending(m=>m.Weight).ToList();
                if (moves.Count > 1)
                {
                    halmavs2015.Commons.r.Next(2);
                    return moves[0];
                }
                else
                {
                    return moves[0];
                }
            }
            else
            {
                // When Black has no legal move at all, both points are (-1, -1) with weight 0;
                // callers must check for this before moving.
                return new MoveInfo(new Point(-1), new Point(-1), 0);
            }
        }

        /// <summary>
        /// Depth-limited minimax where computer true means Black maximises and false means White
        /// minimises. The score sums the weight changes of the moves along each line, and each call
        /// explores its own copy of the board.
        /// </summary>
        public int GetBestMoveRecursive(int[,] field, bool computer, int depth, int alpha, int beta)
        {
            

            // Leaves add nothing, so a line's score is only the weight changes accumulated on the
            // way down.
            if (depth == 0)
            {
                return 0;
            }
            // One copy per call; every trial move on it is undone before the next, and the moves
            // themselves are read from the unchanged field.
            int[,] clone = (int[,])field.Clone();
            if (computer)
            {
                // calc max
                List<Point> players_counters = GetBlackPoses(field);
                // Starts at alpha, so if no move scores above it, or Black has no move, alpha
                // itself is returned.
                int best_move = alpha;
                foreach (Point counter in players_counters)
                {
                    foreach (Point possmove in GetPossibleMoveList(counter, field))
                    {
                        clone[counter.X, counter.Y] = 0;
                        clone[possmove.X, possmove.Y] = (int)Player.Black;
                        int value = weight4Black[possmove.X, possmove.Y] - weight4Black[counter.X, counter.Y];
                        // A move that completes Black's target corner gets a 75000 bonus on top of
                        // its weight change.
                        if (CheckWin(clone, false))
                        {
                            value += 75000;
                        }
                        int score_current_move = value + GetBestMoveRecursive(clone, false, depth - 1, alpha, beta);
                        clone[counter.X, counter.Y] = (int)Player.Black;
                        clone[possmove.X, possmove.Y] = 0;
                        if (score_current_move > best_move)
                        {
                            best_move = score_current_move;
                            // Once the score reaches beta, the break ends the scan of this
                            // counter's remaining targets; the loop over the other counters still
                            // runs.
                            if (best_move >= beta)
                            {
                                break;
                            }

                        }
                    }
                }
                return best_move;
            }
            else
            {
                // calc min
                List<Point> players_counters = GetWhitePoses(field);

                // Starts at beta, so if no White reply scores below it, or White has no move, beta
                // itself is returned.
                int best_move = beta;
                foreach (Point counter in players_counters)
                {
                    foreach (Point possmove in GetPossibleMoveList(counter, field))
                    {
                        clone[counter.X, counter.Y] = 0;
                        clone[possmove.X, possmove.Y] = (int)Player.White;
                        // White gains are Black losses, so White's weight change is negated; no
                        // win bonus is applied on this side.
                        int value = -(weight4White[possmove.X, possmove.Y] - weight4White[counter.X, counter.Y]);
                        int score_current_move = value + GetBestMoveRecursive(clone, true, depth - 1, alpha, beta);
                        clone[counter.X, counter.Y] = (int)Player.White;
                        clone[possmove.X, possmove.Y] = 0;
                        if (score_current_move < best_move)
                        {
                            best_move = score_current_move;
                            // Once the score falls to alpha, the break ends the scan of this
                            // counter's remaining targets; the loop over the other counters still
                            // runs.
                            if (best_move <= alpha)
                            {
                                break;
                            }

                        }
                    }
                }
                return best_move;
            }

        }
        
        /// <summary>
        /// Scans X in the outer loop and Y in the inner loop, so positions come back sorted by X
        /// and then by Y.
        /// </summary>
        protected List<Point> GetWhitePoses(int[,] field)
        {

            List<Point> pointsList = new List<Point>();
            for (int i = 0; i < fieldSize; i++)
            {
                for (int j = 0; j < fieldSize; j++)
                {
                    if (field[i, j] == (int)Player.White)
                    {
                        pointsList.Add(new Point(i, j));
                    }
                }
            }
            return pointsList;

        }

        /// <summary>
        /// White is checked first, so if both corners were filled, white would be reported.
        /// </summary>
        internal WhoWin whowin()
        {
            if (CheckWin(field, true)) return WhoWin.white;
            if (CheckWin(field, false)) return WhoWin.black;
            return WhoWin.none;
        }

        protected List<Point> GetBlackPoses(int[,] field)
        {

            List<Point> pointsList = new List<Point>();
            for (int i = 0; i < fieldSize; i++)
            {
                for (int j = 0; j < fieldSize; j++)
                {
                    if (field[i, j] == (int)Player.Black)
                    {
                        pointsList.Add(new Point(i, j));
                    }
                }
            }
            return pointsList;

        }
        /// <summary>
        /// Truncates the vector's components to ints and searches the live board.
        /// </summary>
        public List<Point> GetPossibleMoveList(Vector2 pos)
        {
            return GetPossibleMoveList(new Point((int)pos.X, (int)pos.Y), field);
        }
        public List<Point> GetPossibleMoveList(Point pos, int[,] field)
        {
            List<Point> posibCoursesList = new List<Point>();
            FindAllPossibleCourses(pos, posibCoursesList, field);
            
            return posibCoursesList;
        }
        /// <summary>
        /// Adds each of the four orthogonal neighbours that is inside the board and empty, then
        /// adds every cell reachable by jumps. The start cell is never added, because the moving
        /// counter still occupies it.
        /// </summary>
        private void FindAllPossibleCourses(Point countPos, ICollection<Point> posibCoursesList, int[,] field)
        {

            Point posRight = new Point(countPos.X, countPos.Y + 1);

            // Bounds are checked before IsOccupied, which indexes the array without checking.
            if (posRight.Y < fieldSize && !IsOccupied(posRight, field))
            {
                posibCoursesList.Add(posRight);
            }

            Point posLeft = new Point(countPos.X, countPos.Y - 1);
            if (posLeft.Y >= 0 && !IsOccupied(posLeft, field))
            {
                posibCoursesList.Add(posLeft);
            }

            Point posUp = new Point(countPos.X + 1, countPos.Y);
            if (posUp.X < fieldSize && !IsOccupied(posUp, field))
            {
                posibCoursesList.Add(posUp);
            }

            Point posdown = new Point(countPos.X - 1, countPos.Y);
            if (posdown.X >= 0 && !IsOccupied(posdown, field))
            {
                posibCoursesList.Add(posdown);
            }
            FindPossibleCoursesRecursive(countPos, posibCoursesList, field);
        }

        /// <summary>
        /// Has no bounds check; callers must pass a point inside the board.
        /// </summary>
        protected bool IsOccupied(Point p, int[,] field)
        {
            if (field[p.X,p.Y]>0)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Jumps two cells along an axis over an occupied middle cell of either colour onto an
        /// empty cell, then continues from there. Example: from (5,2), with (4,2) occupied and
        /// (3,2) empty, (3,2) is added and the search goes on from (3,2).
        /// </summary>
        private void FindPossibleCoursesRecursive(Point countPos, ICollection<Point> posibCoursesList, int[,] field)
        {
            if (countPos.Y + 2 < fieldSize)
            {
                Point longRight = new Point(countPos.X, countPos.Y + 2);
                // The Contains test stops a chain from revisiting a cell, which keeps the
                // recursion from looping forever; jumps keep each coordinate's parity, so they
                // never repeat a single-step target.
                if (!IsOccupied(longRight, field) && IsOccupied(new Point(countPos.X, countPos.Y + 1), field) && !posibCoursesList.Contains(longRight))
                {
                    posibCoursesList.Add(longRight);
                    FindPossibleCoursesRecursive(longRight, posibCoursesList, field);
                }
            }
            if (countPos.Y - 2 > -1)
            {
                Point LongLeft = new Point(countPos.X, countPos.Y - 2);
                if (!IsOccupied(LongLeft, field) && IsOccupied(new Point(countPos.X, countPos.Y - 1), field) && !posibCoursesList.Contains(LongLeft))
                {
                    posibCoursesList.Add(LongLeft);
                    FindPossibleCoursesRecursive(LongLeft, posibCoursesList, field);
                }
            }
            if (countPos.X + 2 < fieldSize)
            {
                Point longUp = new Point(countPos.X + 2, countPos.Y);
                if (!IsOccupied(longUp, field) && IsOccupied(new Point(countPos.X + 1, countPos.Y), field) && !posibCoursesList.Contains(longUp))
                {
                    posibCoursesList.Add(longUp);
                    FindPossibleCoursesRecursive(longUp, posibCoursesList, field);
                }
            }
            if (countPos.X - 2 > -1)
            {
                Point longdown = new Point(countPos.X - 2, countPos.Y);
                if (!IsOccupied(longdown, field) && IsOccupied(new Point(countPos.X - 1, countPos.Y), field) && !posibCoursesList.Contains(longdown))
                {
                    posibCoursesList.Add(longdown);
                    FindPossibleCoursesRecursive(longdown, posibCoursesList, field);
                }
            }
        }
    }
}
