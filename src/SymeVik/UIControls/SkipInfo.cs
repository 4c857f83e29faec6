/*
 * Internal marker choosing Undo, Redo or neither of the two.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PhantomEngine2D.BaseObjects;

namespace SymeVik.UIControls
{
    internal enum SkipInfo
    {
        Undo,
        Redo,
        None
    }    
}
