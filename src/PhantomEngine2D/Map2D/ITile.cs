/*
 * A base object that also reports its integer X and Y position on the map.
 */
using PhantomEngine2D.BaseObjects;

namespace PhantomEngine2D.Map2D
{
    public interface ITile : IBaseObject
    {

        int X_On_Map { get; }
        int Y_On_Map { get; }
    }
}
