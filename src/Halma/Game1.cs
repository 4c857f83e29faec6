/*
 * Runs the game as a full-screen portrait app at a fixed 30 updates per second, and lets every
 * screen draw on a 480x800 virtual canvas that is scaled and centred on the real display.
 * LoadContent fills Commons and ContentData with shared assets and any saved difficulty. Until
 * Commons.IsDataLoaded is true, Update and Draw only run the loading animation. Once it is true,
 * GenScreens builds the screens once, and each active frame then updates input and screens and
 * draws them into a render target that is stretched onto the back buffer. A release of the back
 * button goes through BackButtonExit, which either moves between screens or ends the process.
 */
using Android.OS;
using Halma.screens.FormDifficultyNewPvE;
using Halma.screens.FormGameNewAI;
using halmavs2015;
using halmavs2015.screens.FormSettings;
using halmavs2015.screens.FormWin;
using halmavs2015.screens.MainScreen;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using PhantomEngine2D;
using PhantomEngine2D.Helpers;
using PhantomEngine2D.InputManagers;
using PhantomEngine2D.ScreenManager;
using System;
using System.IO;
using Process = Android.OS.Process;

namespace Halma
{
    public class Game1 : Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        LoadObject loadAnimation;

        Microsoft.Xna.Framework.Rectangle virtualscreen;
        Microsoft.Xna.Framework.Rectangle realscreensize;
        /// <summary>
        /// Size of the virtual canvas that all screens lay out and draw in; ResetViewport works out
        /// how it maps onto the real back buffer.
        /// </summary>
        private const int virtWidth = 480, virtHeight = 800;
        
        int realscreenheight;
        int realscreenwidth;
        Viewport virtViewport = new Viewport(0, 0, virtWidth, virtHeight);
        Viewport realViewport;

        /// <summary>
        /// Set at the end of LoadContent and cleared by GenScreens, so the screens are created only
        /// once.
        /// </summary>
        bool genscreen;
        /// <summary>
        /// Back button state from the previous frame, so that only the change from pressed to
        /// released triggers an action.
        /// </summary>
        ButtonState backprevbuttonState;

        /// <summary>
        /// Offscreen target the size of the virtual canvas; every screen is drawn here first, then
        /// scaled onto the back buffer.
        /// </summary>
        RenderTarget2D rt;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            // 333333 ticks of 100 ns is about 33.3 ms, which gives roughly 30 fixed updates per
            // second.
            TargetElapsedTime = TimeSpan.FromTicks(333333);
            IsFixedTimeStep = true;
            InactiveSleepTime = TimeSpan.FromSeconds(1);

            graphics.IsFullScreen = true;
            graphics.SynchronizeWithVerticalRetrace = true;
            graphics.ApplyChanges();

            graphics.SupportedOrientations = DisplayOrientation.Portrait | DisplayOrientation.PortraitDown;
        }

        protected override void Initialize()
        {

            // These must be set before base.Initialize, because base.Initialize calls LoadContent,
            // which reads Commons.Content and Commons.GraphicsDeviceManager.
            Commons.Game = this;
            Commons.Content = Content;
            Commons.GraphicsDevice = graphics.GraphicsDevice;
            Commons.SpriteBatch = new SpriteBatch(graphics.GraphicsDevice);
            Commons.GraphicsDeviceManager = graphics;

            InputManager.Initialize();

            base.Initialize();
        }
        protected override void LoadContent()
        {

            spriteBatch = new SpriteBatch(GraphicsDevice);

            // Run before anything depends on the scale and offsets, since it reads the current
            // back buffer size.
            ResetViewport(virtWidth, virtHeight);

            rt = new RenderTarget2D(graphics.GraphicsDevice, virtWidth, virtHeight, false, SurfaceFormat.Color, DepthFormat.None, 0, RenderTargetUsage.PlatformContents);

            ContentData.LoadingData_Tex = AnimationLoader.Load(Commons.Content, "LoadAnimation\\upload_", 10);

            int backbufferH = Commons.GraphicsDeviceManager.GraphicsDevice.PresentationParameters.BackBufferHeight;
            int backbufferW = Commons.GraphicsDeviceManager.GraphicsDevice.PresentationParameters.BackBufferWidth;

            // The loader is a square a quarter of the shorter side. For example, 1080x1920 gives
            // 270 px at (405, 825).
            int loaderw = (backbufferW / 4);

            // In landscape the height is the shorter side. For example, 1920x1080 gives a 270 px
            // loader.
            if (backbufferW > backbufferH) { loaderw = backbufferH / 4; }

            int loadaniscrncenterx = backbufferW / 2 - loaderw / 2;
            int loadaniscrncentery = backbufferH / 2 - loaderw / 2;

            loadAnimation = new LoadObject(loadaniscrncenterx, loadaniscrncentery, ContentData.LoadingData_Tex, loaderw, loaderw) { fps = 30 };

            ContentData.font1 = Content.Load<SpriteFont>("fonts\\font1");
            ContentData.font2 = Content.Load<SpriteFont>("fonts\\font2");
            ContentData.cbhlight = Content.Load<Texture2D>("cbhlight");
            ContentData.cbhlightchecked = Content.Load<Texture2D>("cbhlightchecked");
            ContentData.cbhlightrus = Content.Load<Texture2D>("cbhlightrus");
            ContentData.cbhlightcheckedrus = Content.Load<Texture2D>("cbhlightcheckedrus");

            ContentData.dot = Content.Load<Texture2D>("ParticleSystem\\dot");
            ContentData.smoke = Content.Load<Texture2D>("ParticleSystem\\smoke");

            ContentData.ga = Content.Load<Texture2D>("brd\\greenanimation");

            ContentData.redhightlight = Content.Load<Texture2D>("brd\\redhightlight");


            ContentData.whitewon = Content.Load<Texture2D>("bw\\form\\Win\\whitewon");
            ContentData.blackwon = Content.Load<Texture2D>("bw\\form\\Win\\blackwon");
            ContentData.blackwon2 = Content.Load<Texture2D>("bw\\form\\Win\\blackwon2");

            ContentData.SetSkin();
            genscreen = true;

            string diff = "diff.sav";

            // diff.sav holds the difficulty as a 32-bit int at its start. If the file is missing,
            // ContentData.difficulty keeps its current value. Position is reset to 0 before
            // reading.
            if (FileSystemUtils.IsFileExist(diff))
            {
                MemoryStream ms = FileSystemUtils.load(diff);
                ms.Position = 0;
                BinaryReader br = new BinaryReader(ms);
                ContentData.difficulty = br.ReadInt32();
            }

        }
        /// <summary>
        /// Fits the virtual canvas inside the back buffer while keeping the 480:800 ratio. It first
        /// fits by height and falls back to fitting by width when that is too wide. For 1080x1600:
        /// 1600*480/800 = 960 fits, resize = 800/1600 = 0.5 and shiftx = 60. For 1080x1920: 1152 is
        /// too wide, so height = 1080*800/480 = 1800, resize = 480/1080, and shifty = 60.
        /// </summary>
        void ResetViewport(int virtWidth, int virtHeight)
        {
            realscreensize = new Microsoft.Xna.Framework.Rectangle(0, 0, GraphicsDevice.PresentationParameters.BackBufferWidth, GraphicsDevice.PresentationParameters.BackBufferHeight);
            // Screens see the virtual 480x800 size, not the real resolution.
            Commons.ScreenSize = new Microsoft.Xna.Framework.Rectangle(0, 0, virtWidth, virtHeight);
            virtViewport = new Viewport(0, 0, virtWidth, virtHeight);
            // Kept so Draw can switch back to the full back buffer after rendering into rt.
            realViewport = GraphicsDevice.Viewport;
            realscreenwidth = GraphicsDevice.PresentationParameters.BackBufferWidth;
            realscreenheight = GraphicsDevice.PresentationParameters.BackBufferHeight;

            virtualscreen = new Microsoft.Xna.Framework.Rectangle(0, 0, (int)((double)realscreenheight * virtWidth / virtHeight), realscreenheight);
            double resize = (double)virtHeight / realscreenheight;

            if (realscreenwidth < virtualscreen.Width)
            {
                virtualscreen = new Microsoft.Xna.Framework.Rectangle(0, 0, realscreenwidth, (int)((double)realscreenwidth * virtHeight / virtWidth));
                resize = (double)virtWidth / realscreenwidth;
            }

            int shifty = (realscreenheight - virtualscreen.Height) / 2;
            int shiftx = (realscreenwidth - virtualscreen.Width) / 2;
            virtualscreen.Y = shifty;
            virtualscreen.X = shiftx;
            // InputManager gets the same centring offsets and scale (virtual units per real pixel)
            // that Draw uses to place rt.
            InputManager.shifty = shifty;
            InputManager.shiftx = shiftx;
            InputManager.resize = resize;
        }

        protected override void UnloadContent()
        {
        }
        /// <summary>
        /// Called on every Update, but it acts only once, and only after data is loaded. The
        /// MainScreen is activated before ScreenManager.Initialize runs.
        /// </summary>
        private void GenScreens()
        {
            if (genscreen && Commons.IsDataLoaded)
            {
                ScreenManager.AddScreen(new MainScreen(GraphicsDevice));
                ScreenManager.AddScreen(new FormWin(GraphicsDevice));
                ScreenManager.AddScreen(new FormSettings(GraphicsDevice));
                ScreenManager.AddScreen(new FormGameNewAI(GraphicsDevice));
                ScreenManager.AddScreen(new FormDifficultyNewPvE(GraphicsDevice));
                ScreenManager.ActivateScreenByName("MainScreen");
                ScreenManager.Initialize();
                genscreen = false;
            }
        }

        protected override void Update(GameTime gameTime)
        {
            ButtonState backbuttonState = GamePad.GetState(PlayerIndex.One).Buttons.Back;

            // Acting on release, not while held, means one press fires only once.
            if (backbuttonState == ButtonState.Released && backprevbuttonState == ButtonState.Pressed)
            {

                if (BackButtonExit())
                {
                    Exit();
                    // Exit alone is followed by killing the Android process, so the app does not
                    // stay resident.
                    Process.KillProcess(Process.MyPid());
                }
            }
            // Stored after the check so the next frame compares against this frame.
            backprevbuttonState = backbuttonState;
            GenScreens();
            if (Commons.IsDataLoaded)
            {
                // Input and screens are frozen while the app is not active.
                if (IsActive)
                {
                    InputManager.Update(gameTime);
                    ScreenManager.Update(gameTime);
                }
            }
            else { loadAnimation.Update(gameTime); }

            base.Update(gameTime);
        }
        protected override void Draw(GameTime gameTime)
        {
            if (Commons.IsDataLoaded)
            {
                if (IsActive)
                {
                    // Pass one: clear rt and draw the screens at virtual size with the virtual
                    // viewport.
                    graphics.GraphicsDevice.SetRenderTarget(rt);
                    base.GraphicsDevice.Clear(Microsoft.Xna.Framework.Color.Black);

                    GraphicsDevice.Viewport = virtViewport;
                    ScreenManager.Draw(gameTime);

                    // Pass two: return to the back buffer. Clearing it to black leaves the unused
                    // margins as letterbox bars.
                    graphics.GraphicsDevice.SetRenderTarget(null);
                    base.GraphicsDevice.Clear(Microsoft.Xna.Framework.Color.Black);

                    GraphicsDevice.Viewport = realViewport;

                    // Opaque blending is enough because rt covers the whole target rectangle; the
                    // clamped anisotropic sampler is used for the scaling.
                    Commons.SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Opaque, SamplerState.AnisotropicClamp, DepthStencilState.Default, RasterizerState.CullNone, null);
                    Commons.SpriteBatch.Draw(rt, virtualscreen, Microsoft.Xna.Framework.Color.White);
                    Commons.SpriteBatch.End();

                }
            }
            else
            {
                // The loader is drawn straight to the back buffer in real pixels, which matches
                // how its position was computed from the back buffer size.
                base.GraphicsDevice.Clear(Microsoft.Xna.Framework.Color.Black);

                Commons.SpriteBatch.Begin();
                loadAnimation.Draw(Commons.SpriteBatch, gameTime);
                Commons.SpriteBatch.End();
            }
            base.Draw(gameTime);
        }
        /// <summary>
        /// Returns true only when a screen is active and it is not one of the forms handled below,
        /// for example MainScreen. The game, win and difficulty forms return to MainScreen.
        /// Settings returns to MainScreen or FormGameNewAI, whichever was the previous screen, and
        /// otherwise stays where it is. If no screen is active or any exception is thrown, the
        /// result is false, so the app never exits by accident.
        /// </summary>
        public bool BackButtonExit()
        {
            try
            {
                if (ScreenManager.ActiveScreen != null)
                {
                    string name = ScreenManager.ActiveScreen.Name;

                    // Compares screen names against class names, just as GenScreens activates
                    // MainScreen by its class name.
                    if (name == nameof(FormGameNewAI) || name == nameof(FormWin)|| name == nameof(FormDifficultyNewPvE))
                    {
                        ScreenManager.ActivateScreenByName(nameof(MainScreen));
                        return false;
                    }

                    if (name == nameof(FormSettings))
                    {
                        string prevname = ScreenManager.GetPreviousScreenName();

                        if (prevname == nameof(MainScreen))
                        {
                            ScreenManager.ActivateScreenByName(nameof(MainScreen));
                        }
                        else if (prevname == nameof(FormGameNewAI))
                        {
                            ScreenManager.ActivateScreenByName(nameof(FormGameNewAI));
                        }
                        return false;
                    }
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }
    }
}
