/*
 * A two-state box that is measured to its unchecked image and drawn over its bounds with the image
 * for IsChecked. Each press flips IsChecked before the base raises Click.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PhantomEngine2D.GUI
{
    /// <summary>
    /// A box that flips IsChecked on each press, before Click is raised.
    /// </summary>
    public class CheckBox : GuiElement
    {
        public TextureDrawable CheckedDrawable { get; set; }
        public TextureDrawable UncheckedDrawable { get; set; }
        public bool IsChecked { get; set; }

        protected override Point OnMeasure(Point available)
        {
            return UncheckedDrawable.Size;
        }

        public override void Draw(SpriteBatch sprite)
        {
            (IsChecked ? CheckedDrawable : UncheckedDrawable).Draw(sprite, m_bounds);
        }

        public override void OnMouseDown()
        {
            // The flip comes first, so a Click handler already reads the new state.
            IsChecked = !IsChecked;
            base.OnMouseDown();
        }
    }
}
