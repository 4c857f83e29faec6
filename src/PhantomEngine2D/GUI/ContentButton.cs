using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PhantomEngine2D.GUI
{
    /// <summary>
    /// A button drawn with one image, and with the clicked image while it is pressed. Its size is
    /// Width and Height, or else the normal image's.
    /// </summary>
    public class ContentButton : GuiElement
    {
        public TextureDrawable NormalDrawable { get; set; }
        public TextureDrawable ClickedDrawable { get; set; }

        protected override Point OnMeasure(Point available)
        {
            return NormalDrawable.Size;
        }

        public override void Draw(SpriteBatch sprite)
        {
            TextureDrawable drawable = Manager?.PressedElement == this ? ClickedDrawable : NormalDrawable;
            drawable.Draw(sprite, m_bounds);
        }
    }
}
