using System.Collections.Generic;
using Halma.NewAI;
using Microsoft.Xna.Framework;

namespace SymeVik.GameLogic
{
    /// <summary>
    /// Rules of the legacy Board, kept by NewAI. Positions here are 1-based (X the column, Y the
    /// row); NewAI's are 0-based.
    /// </summary>
    public abstract class GameLogicCore
    {
        private readonly bool is9x9;
        private readonly int depth;
        internal NewAI ai;

        public List<Vector2> possibleCourses = new List<Vector2>();
        public Counter clickedCounter;
        public WhoWin whowin = WhoWin.none;

        protected GameLogicCore(bool is9x9, int depth)
        {
            this.is9x9 = is9x9;
            this.depth = depth;
        }

        public List<Counter> LightCounters
        {
            get { return ToCounters(ai.LightCounters); }
        }

        public List<Counter> DarkCounters
        {
            get { return ToCounters(ai.DarkCounters); }
        }

        private static List<Counter> ToCounters(List<Point> points)
        {
            return points.ConvertAll(p => new Counter(p.ToVector2() + Vector2.One));
        }

        /// <summary>
        /// Sets up the starting position.
        /// </summary>
        public void reset()
        {
            ai = new NewAI(is9x9, depth);
            possibleCourses.Clear();
            whowin = WhoWin.none;
        }

        public void load(List<Counter> light, List<Counter> dark)
        {
            int[,] field = new int[8, 8];
            foreach (Counter c in light)
            {
                field[(int)c.PositionOnBoard.X - 1, (int)c.PositionOnBoard.Y - 1] = (int)Player.White;
            }
            foreach (Counter c in dark)
            {
                field[(int)c.PositionOnBoard.X - 1, (int)c.PositionOnBoard.Y - 1] = (int)Player.Black;
            }
            ai.Load(field);
            whowin = ai.whowin();
        }

        /// <summary>
        /// Fills possibleCourses with the targets of the piece at pos.
        /// </summary>
        public void GetPossibleMoveList(Vector2 pos)
        {
            possibleCourses = ai.GetPossibleMoveList(pos - Vector2.One).ConvertAll(p => p.ToVector2() + Vector2.One);
        }

        public List<Vector2> Getallcounters()
        {
            return ai.GetAllCounters().ConvertAll(p => p.ToVector2() + Vector2.One);
        }

        public void GoWhite(Vector2 from, Vector2 to)
        {
            Move(from, to);
        }

        /// <summary>
        /// Moves the black piece from → to and returns both squares packed as Y * 10 + X.
        /// </summary>
        public virtual int[] GoBlack(Vector2 from, Vector2 to)
        {
            Move(from, to);
            return new int[] { Pack(from), Pack(to) };
        }

        protected void Move(Vector2 from, Vector2 to)
        {
            ai.Move((from - Vector2.One).ToPoint(), (to - Vector2.One).ToPoint());
            whowin = ai.whowin();
        }

        protected static int Pack(Vector2 pos)
        {
            return (int)pos.Y * 10 + (int)pos.X;
        }
    }
}
