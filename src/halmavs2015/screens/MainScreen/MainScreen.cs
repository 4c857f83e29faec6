/*
 * Main menu: the constructor loads the saved language once, and each activation builds a new
 * GuiManager whose stack holds, top to bottom, the computer-game button, the settings button and
 * the language button. The first two switch screens by name. The third flips Commons.lang, writes
 * it to lang.sav and reloads the language. Update and Draw use the GuiManager made on activation,
 * so they need OnActivateScreen to have run first.
 */
using halmavs2015;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PhantomEngine2D.GUI;
using PhantomEngine2D.ScreenManager;
using System;
using System.IO;

namespace halmavs2015.screens.MainScreen
{
    /// <summary>
    /// The main menu: the game against the computer, settings and the language switch.
    /// </summary>
    class MainScreen : Screen
    {
        private const int MarginVert = 20;

        /// <summary>
        /// Null before the first activation and replaced on each one.
        /// </summary>
        private GuiManager gm;
        private GraphicsDevice graphicsDevice;

        public MainScreen(GraphicsDevice graphicsDevice)
            : base("MainScreen")
        {
            this.graphicsDevice = graphicsDevice;
            // The saved language holds from the start.
            Commons.LoadLang();
        }

        /// <summary>
        /// The buttons are built on every activation, so they show the current skin.
        /// </summary>
        public override bool OnActivateScreen()
        {
            gm = new GuiManager(Commons.ScreenSize);

            ContentButton button_pve = new ContentButton()
            {
                NormalDrawable = new TextureDrawable(ContentData.ms_button_pve),
                ClickedDrawable = new TextureDrawable(ContentData.ms_button_pve_down),
                MarginVert = MarginVert
            };
            button_pve.Click += Button_pve_Click;

            ContentButton button_settings = new ContentButton()
            {
                NormalDrawable = new TextureDrawable(ContentData.ms_button_settings),
                ClickedDrawable = new TextureDrawable(ContentData.ms_button_settings_down),
                MarginVert = MarginVert
            };
            button_settings.Click += Button_settings_Click;

            // Both states use the same texture, so this button shows no pressed look.
            ContentButton button_lang = new ContentButton()
            {
                NormalDrawable = new TextureDrawable(ContentData.ms_button_eng),
                ClickedDrawable = new TextureDrawable(ContentData.ms_button_eng),
                MarginVert = MarginVert
            };
            button_lang.Click += Button_lang_Click;

            StackPanel stack = new StackPanel();
            stack.VAlignment = GuiAlignment.Center;
            stack.HAlignment = GuiAlignment.Stretch;
            // The order here sets the element indices, 0 to 2 from top to bottom.
            stack.AddElement(button_pve);
            stack.AddElement(button_settings);
            stack.AddElement(button_lang);

            gm.RootElement = stack;

            return base.OnActivateScreen();
        }

        private void Button_pve_Click(object sender, EventArgs e)
        {
            ScreenManager.ActivateScreenByName("FormDifficultyNewPvE");
        }

        private void Button_settings_Click(object sender, EventArgs e)
        {
            ScreenManager.ActivateScreenByName("FormSettings");
        }

        /// <summary>
        /// Switches between English (0) and Russian (1) and saves it to lang.sav as one Int16.
        /// </summary>
        private void Button_lang_Click(object sender, EventArgs e)
        {
            // Only 1 maps to 0; 0 and any other value map to 1, so an unexpected 5 becomes 1.
            Commons.lang = (short)(Commons.lang == 1 ? 0 : 1);

            MemoryStream file = new MemoryStream();
            // BinaryWriter writes the short little-endian, so the stream holds exactly two bytes,
            // which are read back with ReadInt16.
            BinaryWriter bw = new BinaryWriter(file);
            bw.Write(Commons.lang);
            bw.Flush();
            FileSystemUtils.Save(file, "lang.sav");

            // The buttons already on this menu were built at activation and are not rebuilt here.
            Commons.LoadLang();
        }

        public override void Update(GameTime gameTime)
        {
            gm.Update(gameTime);
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            // The background goes first, stretched to the screen, and the GUI is drawn over it,
            // all in one batch.
            Commons.SpriteBatch.Begin();
            Commons.SpriteBatch.Draw(ContentData.ms_bg, Commons.ScreenSize, Color.White);
            gm.Draw(gameTime, Commons.SpriteBatch);
            Commons.SpriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
