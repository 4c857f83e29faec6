/*
 * Value type wrapping an ordered list of board positions; the constructor copies the given list.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace SymeVik.GameLogic
{
    public struct Path
    {
        public List<Vector2 > poslist;
        public Path(List<Vector2> pl)
        {
            poslist = new List<Vector2>(pl);
        }

    }
}
