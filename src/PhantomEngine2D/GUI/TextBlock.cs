/*
 * Shows a single string at the top-left of its bounds, measured to the font's size of the text. It
 * takes no room and draws nothing when the font is null or the text is null or empty.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PhantomEngine2D.GUI
{
    /// <summary>
    /// One line of text in a font and colour.
    /// </summary>
    public class TextBlock : GuiElement
    {
        private string m_text;

        public SpriteFont Font { get; set; }
        public Color TextColor { get; set; } = Color.White;

        public string Text
        {
            get { return m_text; }
            set
            {
                // Only a real change invalidates, so setting the same text every frame does not
                // force another layout.
                if (m_text != value)
                {
                    m_text = value;
                    Invalidate();
                }
            }
        }

        protected override Point OnMeasure(Point available)
        {
            if (Font == null || string.IsNullOrEmpty(Text))
            {
                return Point.Zero;
            }
            return Font.MeasureString(Text).ToPoint();
        }

        public override void Draw(SpriteBatch sprite)
        {
            if (Font != null && !string.IsNullOrEmpty(Text))
            {
                sprite.DrawString(Font, Text, new Vector2(m_bounds.X, m_bounds.Y), TextColor);
            }
        }
    }
}
