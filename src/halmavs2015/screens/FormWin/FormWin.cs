/*
 * Shows the result of a finished game. On each activation it shows the interstitial ad if one is
 * due and loaded, builds a fresh GUI of the winner's image above a return button, and starts spark
 * and smoke particles at the bottom centre. Commons.whowin picks the image and Commons.ShowFSAd
 * gates the ad; clearing that flag after the ad is shown keeps a second activation from showing it
 * again. Update and Draw use the GUI and particles made in OnActivateScreen, so the screen must be
 * activated before either runs.
 */
using CALVOBEX.Monogame.ParticleSystem;
using Halma;
using halmavs2015;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PhantomEngine2D.GUI;
using PhantomEngine2D.ScreenManager;
using SymeVik.GameLogic;
using System;

namespace halmavs2015.screens.FormWin
{
    /// <summary>
    /// Shows who won over a flame of particles, and the interstitial ad when one is due.
    /// </summary>
    class FormWin : Screen
    {
        private const int MarginVert = 20;

        private GuiManager gm;
        private GraphicsDevice graphicsDevice;
        /// <summary>
        /// Null until the first activation, like gm, and replaced on each one, so Update or Draw
        /// before any activation throws NullReferenceException.
        /// </summary>
        private ParticleSystemManager particles;

        public FormWin(GraphicsDevice graphicsDevice)
            : base("FormWin")
        {
            this.graphicsDevice = graphicsDevice;
        }

        public override bool OnActivateScreen()
        {
            Activity1 activity = (Activity1)Game.Activity;
            // The flag is cleared only when an ad is actually shown, so a due ad with none loaded
            // stays due for the next activation.
            if (Commons.ShowFSAd && activity.interstitialAd != null)
            {
                activity.interstitialAd.Show(activity);
                Commons.ShowFSAd = false;
            }

            gm = new GuiManager(Commons.ScreenSize);

            // Any value other than white, WhoWin.none included, picks the black image.
            Texture2D won = Commons.whowin == WhoWin.white ? ContentData.whitewon : ContentData.blackwon;
            // The image is a button with the same drawable in both states, so pressing it changes
            // nothing; it is the first element of the stack.
            ContentButton image_won = new ContentButton()
            {
                NormalDrawable = new TextureDrawable(won),
                ClickedDrawable = new TextureDrawable(won),
                MarginVert = MarginVert
            };

            ContentButton button_return = new ContentButton()
            {
                NormalDrawable = new TextureDrawable(ContentData.pvp_button_return),
                ClickedDrawable = new TextureDrawable(ContentData.pvp_button_return_down),
                MarginVert = MarginVert
            };
            button_return.Click += Button_return_Click;

            StackPanel stack = new StackPanel();
            stack.VAlignment = GuiAlignment.Center;
            stack.HAlignment = GuiAlignment.Stretch;
            stack.AddElement(image_won);
            stack.AddElement(button_return);
            gm.RootElement = stack;

            // Sparks rise from the bottom of the screen and sway with the flame; the smoke rises
            // with them.
            ParticleSystem dots = new ParticleSystem(1, ContentData.dot, 150, 250, 1.5f, 3f, 150f, 300f, 0f, 0f, -2f, 2f, 0.3f, 0.8f,
                false, new Color[] { Color.Gold, Color.Orange, Color.White }, MathHelper.ToRadians(-90), 400f, 0.5f, 2f, 1f, 0.5f);
            ParticleSystem smoke = new ParticleSystem(1, ContentData.smoke, 30, 60, 2f, 4f, 40f, 100f, 0f, 0f, -1f, 1f, 1f, 2f,
                true, Color.Gray, MathHelper.ToRadians(-90), 0.6f, 0f);
            ParticleSystemHost dothost = new ParticleSystemHost("dot", dots);
            dothost.Effects.Add(new fxFlame());
            particles = new ParticleSystemManager();
            particles.Add(dothost);
            particles.Add(new ParticleSystemHost("smoke", smoke));
            // Integer halves: on a 480 by 800 screen both emitters start at (240, 750).
            Vector2 bottom = new Vector2(Commons.ScreenSize.Width / 2, Commons.ScreenSize.Height - 50);
            dots.AddParticles(bottom);
            smoke.AddParticles(bottom);

            return base.OnActivateScreen();
        }

        private void Button_return_Click(object sender, EventArgs e)
        {
            ScreenManager.ActivateScreenByName("MainScreen");
        }

        public override void Update(GameTime gameTime)
        {
            gm.Update(gameTime);
            particles.Update(gameTime);
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            Commons.SpriteBatch.Begin();
            Commons.SpriteBatch.Draw(ContentData.winform_bg, Commons.ScreenSize, Color.White);
            gm.Draw(gameTime, Commons.SpriteBatch);
            // The batch must end first, since a MonoGame SpriteBatch can't Begin while it is
            // already begun; drawing afterwards also puts the particles over the GUI.
            Commons.SpriteBatch.End();
            // Each particle system begins its own batch.
            particles.Draw(gameTime, Matrix.Identity, Commons.SpriteBatch);
            base.Draw(gameTime);
        }
    }
}
