/*
 * Value type holding one counter's board position as a Vector2, readable and writable through
 * PositionOnBoard.
 */
using Microsoft.Xna.Framework;


namespace SymeVik.GameLogic
{
    public struct Counter
    {
        private Vector2 _Position;

        public Vector2 PositionOnBoard
        {
            get { return _Position; }
            set { _Position = value; }

        }
        public Counter(Vector2 pos)
        {
            _Position = pos;

        }

    }
}
