using CALVOBEX.Monogame.Adaptive.Service.Abstract;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PhantomEngine2D.BaseObjects;
using UIControls.Buttons;

namespace SymeVik.UIControls
{
    /// <summary>
    /// default(SkipInfo) is Undo, the zero value, not None.
    /// </summary>
    internal enum SkipInfo
    {
        Undo,
        Redo,
        None
    }    
}
