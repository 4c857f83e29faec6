/*
 * Chooses black's move for the computer opponent. GetBestMove scores each move of each black piece
 * on a board copy as the positional weight gained plus a recursive search of the reply. Below
 * depth 3 this runs on one thread; otherwise there is one parallel task per piece, and in both
 * cases a bonus is added when the move wins. When the corner counts in IsCounterBlocked match, a
 * fixed move from GetUnblockMove replaces the search result. Ties between the top scores are
 * broken at random. RandomizeMove is a read counter that turns true every maxdepth reads.
 */
using Microsoft.Xna.Framework;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Halma.NewAI
{
    class NewAI : NewAIBase
    {
        /// <summary>
        /// Shared by every GetBestMove call on this instance and used only to break ties between
        /// the top-scored moves.
        /// </summary>
        private Random random = new Random();

        public NewAI(
            bool is9x9,
            int depth) :base(is9x9, depth)
        {
            
        }

        public MoveInfo GetBestMove()
        {
            // Scoring works on a copy so the live field is never changed; the corner checks
            // further down still read field directly.
            int[,] fieldclone = (int[,])field.Clone();
            List<Point> bposes = GetBlackPoses(fieldclone);
            List<MoveInfo> scoredmoves = new List<MoveInfo>();
            
            // последний уровень не параллелим
            if(maxdepth < 3)
            {
                // Depths 1 and 2 are scored here on one thread; deeper searches go to
                // GetMovesParallel instead.
                foreach (Point pos in bposes)
                {
                    // One scratch copy per piece. Every move is undone after scoring, so the copy
                    // is back to the starting position before the next move of the same piece is
                    // tried.
                    int[,] fieldclone2 = (int[,])fieldclone.Clone();
                    List<Point> moves = GetPossibleMoveList(pos, fieldclone);
                    foreach (Point move in moves)
                    {
                        fieldclone2[pos.X, pos.Y] = 0;
                        fieldclone2[move.X, move.Y] = (int)Player.Black;
                        // Score is positional gain plus the search result. Example: leaving a cell
                        // weighted 4 for one weighted 10 adds 6 to whatever the reply search at
                        // maxdepth - 1 returns, called with the widest int bounds.
                        int score = weight4Black[move.X, move.Y] - weight4Black[pos.X, pos.Y]
                                + GetBestMoveRecursive(fieldclone2, false, maxdepth - 1, int.MinValue, int.MaxValue);
                        // The win check runs on the board with the move still applied, and a
                        // winning move gets 75000 on top of its score.
                        if(CheckWin(fieldclone2, false))
                        {
                            score += 75000;
                        }
                        // Undoing both cells returns fieldclone2 to the unchanged copy for the
                        // next move of this piece.
                        fieldclone2[pos.X, pos.Y] = (int)Player.Black;
                        fieldclone2[move.X, move.Y] = 0;
                        scoredmoves.Add(new MoveInfo(pos, move, score));
                    }
                }
            }
            else
            {
                // On this path a winning move gets 225000 added rather than 75000.
                scoredmoves = GetMovesParallel(fieldclone, bposes);
            }

            // Это небольшой костыль

            if (IsCounterBlocked())
            {
                // This check runs after the full search, so the scoring time is spent even when
                // the override is used. GetUnblockMove signals that it found nothing with an end X
                // of -1, and in that case the scored moves are used.
                MoveInfo mi = GetUnblockMove((int[,])field.Clone());
                if (mi.Endpos.X != -1)
                {
                    return mi;
                }
            }

            // Walking backwards keeps RemoveAt from shifting entries that have not been visited
            // yet.
            for (int i = scoredmoves.Count -1; i >= 0; i--)
            {
                if(scoredmoves[i] == null)
                {
                    scoredmoves.RemoveAt(i);
                }
            }

            if (scoredmoves.Count > 0)
            {
                // OrderByDescending is stable, so among equal weights the insertion order decides;
                // on the parallel path that order depends on thread timing.
                List<MoveInfo> orderedscoredmoves = scoredmoves.OrderByDescending(m => m.Weight).ToList();
                MoveInfo highest = orderedscoredmoves[0];
                if (orderedscoredmoves.Count > 1)
                {
                    MoveInfo second = orderedscoredmoves[1];
                    // Only the first two weights are compared. Once they tie, any of the first six
                    // entries may be picked on the opening position, or either of the first two
                    // otherwise, whatever the weights of the remaining entries.
                    if (highest.Weight == second.Weight)
                    {
                        if(isBlackOnStart())
                        {
                            int rnd = random.Next(6);
                            highest = orderedscoredmoves[rnd];
                        }
                        else
                        {
                            int rnd = random.Next(2);
                            highest = orderedscoredmoves[rnd];
                        }
                    }
                }

                return highest;
            }
            else
            {
                // No legal move: both points are (-1, -1) and the weight is 0, the same form
                // GetUnblockMove uses.
                return new MoveInfo(new Point(-1), new Point(-1), 0);
            }
        }

        /// <summary>
        /// Each read advances a counter, so every read changes the next result. It returns true on
        /// every maxdepth-th read: with maxdepth 3 the reads give false, false, true, then start
        /// over. If dontRandomizeMove holds at that turn, the counter resets and the read returns
        /// false. Assigning any value, true or false, resets the counter to 0.
        /// </summary>
        public bool RandomizeMove
        {
            get
            {
                // Wraps the counter once it has reached maxdepth, so the cycle restarts at 1 after
                // a true read.
                if (_randomizeMove >= maxdepth)
                {
                    _randomizeMove = 0;
                }
                _randomizeMove++;
                if (_randomizeMove == maxdepth)
                {
                    if(dontRandomizeMove())
                    {
                        _randomizeMove = 0;
                    }
                }

                return _randomizeMove == maxdepth;
            }
            set
            {
                _randomizeMove = 0;
            }
        }
        private int _randomizeMove;

        /// <summary>
        /// True when black already fills its target corner: at least 6 of the 3x3 cells on the 9x9
        /// board, or 12 of the 4x4 cells on the 16x16 board.
        /// </summary>
        private bool dontRandomizeMove()
        {
            int count = 0;
            if (is9X9)
            {
                // Scans i 0..2, j 5..7, the same corner in which GetUnblockMove looks for a white
                // piece.
                for (int i = 0; i < 3; i++)
                {
                    for(int j = 5; j < 8; j++)
                    {
                        if(field[i, j] == (int)Player.Black)
                        {
                            count++;
                        }
                    }
                }

                if(count >= 6)
                {
                    return true;
                }
            }
            else
            {
                count = 0;
                // On the larger layout the corner is i 0..3, j 4..7.
                for (int i = 0; i < 4; i++)
                {
                    for (int j = 4; j < 8; j++)
                    {
                        if (field[i, j] == (int)Player.Black)
                        {
                            count++;
                        }
                    }
                }

                if (count >= 12)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Looks for a white piece in the corner i 0..2, j 5..7 of the copy. The scan keeps the
        /// last match, which is the one with the highest i and then the highest j. Candidate black
        /// cells are tried in a fixed order: two toward lower j, two toward higher i, one toward
        /// lower j, one toward higher i. The first black piece there with any legal move goes to
        /// its first listed destination, with weight 0.
        /// </summary>
        private MoveInfo GetUnblockMove(int[,] fieldclone)
        {
            Point counter = new Point(-1);

            for (int i = 0; i < 3; i++)
            {
                for (int j = 5; j < 8; j++)
                {
                    if (fieldclone[i, j] == (int)Player.White)
                    {
                        counter = new Point(i, j);
                    }
                }
            }

            // When no white piece is in that corner, nothing is tried and the sentinel below is
            // returned.
            if (counter.X > -1)
            { 
                // штрафуемая ячейка
                if (IsOccupied(new Point(counter.X, counter.Y - 2), fieldclone) &&
                    fieldclone[counter.X, counter.Y - 2] == (int)Player.Black)
                {
                    List<Point> moves = GetPossibleMoveList(new Point(counter.X, counter.Y - 2), fieldclone);
                    if (moves.Count > 0)
                    {
                        return new MoveInfo(new Point(counter.X, counter.Y - 2), moves[0], 0);
                    }
                }

                // 2 правая ячейка
                if (IsOccupied(new Point(counter.X + 2, counter.Y), fieldclone) &&
                    fieldclone[counter.X +2, counter.Y] == (int)Player.Black)
                {
                    List<Point> moves = GetPossibleMoveList(new Point(counter.X + 2, counter.Y), fieldclone);
                    if (moves.Count > 0)
                    {
                        return new MoveInfo(new Point(counter.X +2, counter.Y), moves[0], 0);
                    }
                }

                // центральная (но первая в приоритете) - штрафуемая не занятая
                if (IsOccupied(new Point(counter.X, counter.Y - 1), fieldclone) &&
                    fieldclone[counter.X, counter.Y - 1] == (int)Player.Black)
                {
                    List<Point> moves = GetPossibleMoveList(new Point(counter.X, counter.Y - 1), fieldclone);
                    if (moves.Count > 0)
                    {
                        return new MoveInfo(new Point(counter.X, counter.Y - 1), moves[0], 0);
                    }
                }

                // центральная штрафуемая не занятая
                if (IsOccupied(new Point(counter.X + 1, counter.Y), fieldclone) &&
                    fieldclone[counter.X + 1, counter.Y] == (int)Player.Black)
                {
                    List<Point> moves = GetPossibleMoveList(new Point(counter.X + 1, counter.Y), fieldclone);
                    if (moves.Count > 0)
                    {
                        return new MoveInfo(new Point(counter.X + 1, counter.Y), moves[0], 0);
                    }
                }
            }

            return new MoveInfo(new Point(-1), new Point(-1), 0);
        }

        /// <summary>
        /// On 9x9 this needs at least 6 white pieces in i 5..7, j 0..2, at least 6 black pieces in
        /// i 0..2, j 5..7, and white on cell [0, 7]. On the larger layout it needs at least 12
        /// white pieces in i 4..7, j 0..3 and at least one white piece in the block i 0..1, j 6..7.
        /// </summary>
        private bool IsCounterBlocked()
        {

            // проверка 9x9
            int count = 0;
            if(is9X9)
            { 
                for (int i = 5; i < 8; i++)
                {
                    for (int j = 0; j < 3; j++)
                    {
                        if (field[i, j] == (int)Player.White)
                        {
                            count++;
                        }
                    }
                }

                if (count >= 6)
                {
                    int count2 = 0;
                    for (int i = 0; i < 3; i++)
                    {
                        for (int j = 5; j < 8; j++)
                        {
                            if (field[i, j] == (int)Player.Black)
                            {
                                count2++;
                            }
                        }
                    }

                    if (count2 >= 6 && field[0, 7] == (int)Player.White)
                    {
                        return true;
                    }
                }
            }
            else
            { 

                count = 0;
                for (int i = 4; i < 8; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        if (field[i, j] == (int)Player.White)
                        {
                            count++;
                        }
                    }
                }

                if (count >= 12)
                {
                    int count2 = 0;
                    for (int i = 0; i < 2; i++)
                    {
                        for (int j = 6; j < 8; j++)
                        {
                            if (field[i, j] == (int)Player.White)
                            {
                                count2++;
                            }
                        }
                    }

                    // That block has four cells, so count2 <= 4 always holds and the test reduces
                    // to count2 != 0.
                    if (count2 <= 4 && count2 != 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// True only when every cell of the corner i 5..7, j 0..2 holds black (9 of 9), or of i
        /// 4..7, j 0..3 on the larger layout (16 of 16). GetBestMove then draws ties from the first
        /// six entries instead of two.
        /// </summary>
        private bool isBlackOnStart()
        {
            if (is9X9)
            {
                int count = 0;
                for (int i = 5; i < 8; i++)
                {
                    for (int j = 0; j < 3; j++)
                    {
                        if (field[i, j] == (int)Player.Black)
                        {
                            count++;
                        }
                    }
                }

                if (count == 9)
                {
                    return true;
                }
            }
            else
            {
                int count = 0;
                for (int i = 4; i < 8; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        if (field[i, j] == (int)Player.Black)
                        {
                            count++;
                        }
                    }
                }

                if (count == 16)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Each piece gets its own field copy and its own NewAIBase, so the tasks are not handed
        /// the same array. The move is applied through ai.field, while the reply search and the win
        /// check read item.Field; both cells are restored after each move.
        /// </summary>
        private List<MoveInfo> GetMovesParallel(int[,] fieldclone, List<Point> bposes)
        {

            // The capacity assumes four moves per piece; the list still grows past it if needed.
            List<MoveInfo> scoredmovesParallel = new List<MoveInfo>(bposes.Count * 4);
            List<PosInfo> pl = new List<PosInfo>(bposes.Count);

            foreach (Point pos in bposes)
            {
                pl.Add(new PosInfo(pos, (int[,])fieldclone.Clone()));
            }

            Parallel.ForEach(pl, item =>
            {
                int[,] field = item.Field;

                NewAIBase ai = new NewAIBase(is9X9, maxdepth, field);

                Point pos = item.Pos;
                List<Point> moves = ai.GetPossibleMoveList(item.Pos, field);
                foreach (Point move in moves)
                {
                    ai.field[pos.X, pos.Y] = 0;
                    ai.field[move.X, move.Y] = (int)Player.Black;
                    int score = weight4Black[move.X, move.Y] - weight4Black[pos.X, pos.Y]
                            + GetBestMoveRecursive(field, false, maxdepth - 1, int.MinValue, int.MaxValue);
                    if (CheckWin(field, false))
                    {
                        score += 225000;
                    }
                    ai.field[pos.X, pos.Y] = (int)Player.Black;
                    ai.field[move.X, move.Y] = 0;
                    // List<T> does not support concurrent Add, so the shared result list is
                    // locked, and the order of entries follows task completion.
                    lock (scoredmovesParallel)
                    {
                        scoredmovesParallel.Add(new MoveInfo(pos, move, score));
                    }
                }
            });
            return scoredmovesParallel;
        }
    }
}
