/*
 * Tests PhantomEngine2D GUI layout and input on a 480 by 800 screen, reading each element's
 * private m_bounds after GuiManager.Update. Press holds the static mouse button down for a single
 * update, and Keys sets the static keyboard state before one update, so every call is one frame.
 * Only the checkbox test uses TestGame.Run, for its textures.
 */
using halmavs2015;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using PhantomEngine2D.GUI;
using PhantomEngine2D.InputManagers;
using Xunit;
using static Halma.Tests.TestGame;

namespace Halma.Tests
{
    /// <summary>
    /// Layout and input of the GUI, with elements of fixed size.
    /// </summary>
    public class GuiTests
    {
        static Rectangle Bounds(GuiElement e) => Get<Rectangle>(e, "m_bounds");

        static void Press(GuiManager gm, Point p)
        {
            InputManager.MousePosition = p;
            InputManager.IsMouseDown = true;
            gm.Update(Frame);
            InputManager.IsMouseDown = false;
        }

        static void Keys(GuiManager gm, params Keys[] keys)
        {
            InputManager.CurrentKeyboardState = new KeyboardState(keys);
            gm.Update(Frame);
        }

        [Fact]
        public void StackAndContainerPlaceChildrenByAlignmentAndMargins()
        {
            var a = new TextBlock { Width = 100, Height = 40, MarginVert = 10 };
            var hidden = new TextBlock { Width = 100, Height = 40, IsVisible = false };
            var b = new TextBlock { Width = 50, Height = 20, MarginHoriz = 5, HAlignment = GuiAlignment.Far };
            var stack = new StackPanel { VAlignment = GuiAlignment.Center, HAlignment = GuiAlignment.Stretch };
            stack.AddElement(a);
            stack.AddElement(hidden);
            stack.AddElement(b);
            var gm = new GuiManager(new Rectangle(0, 0, 480, 800)) { RootElement = stack };
            // Hidden children take no space. The visible stack is a's 40 plus 10 above and below,
            // plus b's 20, 80 in all, so it is centred at (800 - 80) / 2 = 360. That puts a at 370
            // and b at 360 + 60 = 420.
            gm.Update(Frame);
            // a is centred across: (480 - 100) / 2 = 190. b hugs the right edge past its margin:
            // 480 - 5 - 50 = 425.
            Assert.Equal(new Rectangle(190, 370, 100, 40), Bounds(a));
            Assert.Equal(new Rectangle(425, 420, 50, 20), Bounds(b));

            var corner = new TextBlock { Width = 100, Height = 40, MarginVert = 130, MarginHoriz = 20, VAlignment = GuiAlignment.Far, HAlignment = GuiAlignment.Far };
            var root = new GuiContainer { VAlignment = GuiAlignment.Stretch, HAlignment = GuiAlignment.Stretch };
            root.AddElement(corner);
            gm.RootElement = root;
            gm.Update(Frame);
            // Far on both axes with margins: x = 480 - 20 - 100 = 360, and y = 800 - 130 - 40 =
            // 630.
            Assert.Equal(new Rectangle(360, 630, 100, 40), Bounds(corner));
        }

        [Fact]
        public void PressGoesToTheElementUnderThePointerOnceAndNotToHiddenOnes()
        {
            Run(() =>
            {
                var box = new CheckBox { CheckedDrawable = new TextureDrawable(ContentData.cbhlightchecked), UncheckedDrawable = new TextureDrawable(ContentData.cbhlight), Width = 100, Height = 100, VAlignment = GuiAlignment.Near, HAlignment = GuiAlignment.Near };
                bool checkedOnClick = false, usedUp = false;
                int clicks = 0;
                // Records the click count, whether the box was already checked in the handler, and
                // whether the mouse state read as up there.
                box.Click += (s, e) => { clicks++; checkedOnClick = box.IsChecked; usedUp = !InputManager.IsMouseDown; };
                var root = new GuiContainer { VAlignment = GuiAlignment.Stretch, HAlignment = GuiAlignment.Stretch };
                root.AddElement(box);
                var gm = new GuiManager(new Rectangle(0, 0, 480, 800)) { RootElement = root };
                gm.Update(Frame);
                Press(gm, new Point(50, 50));
                Assert.Equal(1, clicks);
                Assert.True(checkedOnClick);
                // The handler sees IsMouseDown false, so the press has been taken from
                // InputManager before Click runs.
                Assert.True(usedUp);
                // A press outside the box's 100 by 100 square doesn't click it.
                Press(gm, new Point(200, 200));
                Assert.Equal(1, clicks);
                box.IsVisible = false;
                Press(gm, new Point(50, 50));
                // A hidden box takes no press.
                Assert.Equal(1, clicks);
            });
        }

        [Fact]
        public void TextEditBoxTakesLettersShiftAndBackspaceWhileFocused()
        {
            var edit = new TextEditBox { Width = 200, Height = 40 };
            var gm = new GuiManager(new Rectangle(0, 0, 480, 800)) { RootElement = edit };
            // An empty first state makes the later keys count as newly pressed.
            Keys(gm);
            // The screen centre lies on the box, which gives it focus.
            Press(gm, new Point(240, 400));
            Assert.Same(edit, gm.FocusedElement);
            Keys(gm, Microsoft.Xna.Framework.Input.Keys.H);
            Keys(gm);
            Keys(gm, Microsoft.Xna.Framework.Input.Keys.LeftShift);
            Keys(gm, Microsoft.Xna.Framework.Input.Keys.LeftShift, Microsoft.Xna.Framework.Input.Keys.I);
            Keys(gm, Microsoft.Xna.Framework.Input.Keys.Space);
            Assert.Equal("hI ", edit.Text);
            Keys(gm, Microsoft.Xna.Framework.Input.Keys.Back);
            Assert.Equal("hI", edit.Text);
            // A key let go while another is held adds nothing.
            Keys(gm, Microsoft.Xna.Framework.Input.Keys.H, Microsoft.Xna.Framework.Input.Keys.J);
            Keys(gm, Microsoft.Xna.Framework.Input.Keys.J);
            Assert.Equal("hIh", edit.Text);
            // A press off the box drops focus, after which keys are ignored.
            Press(gm, new Point(5, 5));
            Assert.Null(gm.FocusedElement);
            Keys(gm, Microsoft.Xna.Framework.Input.Keys.A);
            Assert.Equal("hIh", edit.Text);
            // Leaves the static keyboard state empty for later tests.
            Keys(gm);
        }

        [Fact]
        public void WrapPanelLaysChildrenInRowsOfCountEllWidth()
        {
            var panel = new WrapPanel { countEllWidth = 2, VAlignment = GuiAlignment.Near, HAlignment = GuiAlignment.Near };
            var sizes = new[] { new Point(10, 5), new Point(20, 8), new Point(30, 6) };
            var items = new TextBlock[3];
            for (int i = 0; i < 3; i++)
            {
                items[i] = new TextBlock { Width = sizes[i].X, Height = sizes[i].Y };
                panel.AddElement(items[i]);
            }
            var gm = new GuiManager(new Rectangle(0, 0, 480, 800)) { RootElement = panel };
            gm.Update(Frame);
            // Two items go in each row. The first row is 10 + 20 = 30 wide and max(5, 8) = 8 high,
            // and the second holds the third item, 30 by 6, so the panel measures 30 by 8 + 6 =
            // 14.
            Assert.Equal(new Point(30, 14), panel.MeasureSize);
            Assert.Equal(new Rectangle(10, 0, 20, 8), Bounds(items[1]));
            // The third item starts a new row at x 0, below the first row's height of 8.
            Assert.Equal(new Rectangle(0, 8, 30, 6), Bounds(items[2]));
        }
    }
}
