using Halma.NewAI;
using Microsoft.Xna.Framework;

namespace SymeVik.GameLogic
{
    /// <summary>
    /// Player against the computer with 9 pieces a side; the computer searches 1 move deep.
    /// </summary>
    public class PlayVSai : GameLogicCore
    {
        public PlayVSai() : this(1)
        {
        }

        protected PlayVSai(int depth) : base(true, depth)
        {
        }

        /// <summary>
        /// The computer's reply: fills possibleCourses with the moving piece's targets, makes the
        /// move and returns its squares packed as Y * 10 + X, or {0, 0} when it has no move.
        /// </summary>
        public override int[] GoBlack(Vector2 from, Vector2 to)
        {
            MoveInfo move = ai.GetBestMove();
            if (move.Endpos.X == -1)
            {
                return new int[] { 0, 0 };
            }
            Vector2 start = move.Startpos.ToVector2() + Vector2.One;
            Vector2 end = move.Endpos.ToVector2() + Vector2.One;
            GetPossibleMoveList(start);
            return base.GoBlack(start, end);
        }
    }
}
