/*
 * Immutable result of move selection: the piece's start cell, its destination cell, and the score
 * given to that move.
 */
using Microsoft.Xna.Framework;

namespace Halma.NewAI
{
    public class MoveInfo
    {
        public MoveInfo(Point startpos, Point endpos, int weight)
        {
            Startpos = startpos;
            Endpos = endpos;
            Weight = weight;
        }

        public Point Startpos { get; }
        public Point Endpos { get; }

        public int Weight { get; }
    }
}
