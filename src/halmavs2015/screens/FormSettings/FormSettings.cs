/*
 * A settings screen with three skin buttons and a return button in a centred column. Each
 * activation builds a new GuiManager and button tree from ContentData's current images. A skin
 * button writes the choice to skin.sav, calls ContentData.SetSkin and sets a flag, and the next
 * Update rebuilds the buttons with the new images before passing input on. Return goes through
 * Game1's back-button handling.
 */
using halmavs2015;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PhantomEngine2D.GUI;
using PhantomEngine2D.ScreenManager;
using System;
using System.IO;

namespace halmavs2015.screens.FormSettings
{
    /// <summary>
    /// Picks one of the three skins and goes back to the screen it came from.
    /// </summary>
    class FormSettings : Screen
    {
        /// <summary>
        /// Space above and below each button, so consecutive buttons in the stack sit 40 apart.
        /// </summary>
        private const int MarginVert = 20;

        private GuiManager gm;
        private GraphicsDevice graphicsDevice;
        /// <summary>
        /// Set when a skin is picked: the buttons are built again once its images are loaded.
        /// </summary>
        private bool skinchanged;

        public FormSettings(GraphicsDevice graphicsDevice)
            : base("FormSettings")
        {
            this.graphicsDevice = graphicsDevice;
        }

        public override bool OnActivateScreen()
        {
            BuildGui();
            return base.OnActivateScreen();
        }

        private void BuildGui()
        {
            // A fresh manager on each build drops the old tree along with its pressed and focused
            // elements.
            gm = new GuiManager(Commons.ScreenSize);

            ContentButton button_bw = new ContentButton()
            {
                NormalDrawable = new TextureDrawable(ContentData.stng_button_BlackWhite),
                ClickedDrawable = new TextureDrawable(ContentData.stng_button_BlackWhite_down),
                MarginVert = MarginVert
            };
            button_bw.Click += (sender, e) => SetSkin(0);

            ContentButton button_stone = new ContentButton()
            {
                NormalDrawable = new TextureDrawable(ContentData.stng_button_Stone),
                ClickedDrawable = new TextureDrawable(ContentData.stng_button_Stone_down),
                MarginVert = MarginVert
            };
            button_stone.Click += (sender, e) => SetSkin(1);

            ContentButton button_wood = new ContentButton()
            {
                NormalDrawable = new TextureDrawable(ContentData.stng_button_Wood),
                ClickedDrawable = new TextureDrawable(ContentData.stng_button_Wood_down),
                MarginVert = MarginVert
            };
            button_wood.Click += (sender, e) => SetSkin(2);

            ContentButton button_return = new ContentButton()
            {
                NormalDrawable = new TextureDrawable(ContentData.pvp_button_return),
                ClickedDrawable = new TextureDrawable(ContentData.pvp_button_return_down),
                MarginVert = MarginVert
            };
            button_return.Click += Button_return_Click;

            StackPanel stack = new StackPanel();
            // The stack is centred vertically on the screen and stretched horizontally, so each
            // button's default centre alignment centres it across the full width.
            stack.VAlignment = GuiAlignment.Center;
            stack.HAlignment = GuiAlignment.Stretch;
            stack.AddElement(button_bw);
            stack.AddElement(button_stone);
            stack.AddElement(button_wood);
            stack.AddElement(button_return);

            // Setting the root marks the layout invalid, so the first Update or Draw measures and
            // places the stack.
            gm.RootElement = stack;
        }

        /// <summary>
        /// Saves the skin to skin.sav as the Int32 ContentData.SetSkin reads (0 black-and-white,
        /// 1 stone, 2 wood) and applies it; a skin not loaded yet loads while Game1 shows the
        /// loading animation.
        /// </summary>
        private void SetSkin(int skin)
        {
            // Flushing before the save makes sure the Int32 written by the BinaryWriter is in the
            // stream.
            MemoryStream file = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(file);
            bw.Write(skin);
            bw.Flush();
            FileSystemUtils.Save(file, "skin.sav");

            ContentData.SetSkin();
            // The rebuild waits for Update because this runs inside the manager's Update while it
            // is handing out the press.
            skinchanged = true;
        }

        /// <summary>
        /// Goes where the back button goes from here.
        /// </summary>
        private void Button_return_Click(object sender, EventArgs e)
        {
            ((Halma.Game1)Commons.Game).BackButtonExit();
        }

        public override void Update(GameTime gameTime)
        {
            if (skinchanged)
            {
                // Rebuilding before gm.Update means the new buttons take input from this frame on.
                skinchanged = false;
                BuildGui();
            }
            gm.Update(gameTime);
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            Commons.SpriteBatch.Begin();
            // The background fills the screen first, then the buttons are drawn over it in the
            // same batch.
            Commons.SpriteBatch.Draw(ContentData.stng_bg, Commons.ScreenSize, Color.White);
            gm.Draw(gameTime, Commons.SpriteBatch);
            Commons.SpriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
