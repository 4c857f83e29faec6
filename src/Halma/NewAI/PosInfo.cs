/*
 * Pairs a board point with a board array; both are set only in the constructor, and the array is
 * stored as passed, not copied.
 */
using Microsoft.Xna.Framework;

namespace Halma.NewAI
{
	internal class PosInfo
	{
        public PosInfo(Point pos, int[,] field)
		{
			this.Pos = pos;
            this.Field = field;
		}

		public Point Pos { get; }

        public int[,] Field { get; }

	}
}
