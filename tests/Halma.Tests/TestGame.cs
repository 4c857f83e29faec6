using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using Halma;
using halmavs2015;
using Microsoft.Xna.Framework;
using PhantomEngine2D.GUI;
using PhantomEngine2D.InputManagers;
using PhantomEngine2D.ScreenManager;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Halma.Tests
{
    /// <summary>
    /// One Game1 for the whole run, on a thread of its own that owns its window and GL context.
    /// Before it starts, the saves hold Russian, difficulty 3 and the wood skin; they are deleted
    /// when the run ends.
    /// </summary>
    static class TestGame
    {
        static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        static Game1 game;
        public static readonly GameTime Frame = new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(33));
        public static bool LoadingShownFirst;

        static TestGame()
        {
            var thread = new Thread(() => { foreach (var a in work.GetConsumingEnumerable()) a(); }) { IsBackground = true };
            thread.Start();
            work.Add(Start);
            AppDomain.CurrentDomain.ProcessExit += (s, e) => { foreach (string f in Saves) FileSystemUtils.DeleteFile(f); };
        }

        static readonly string[] Saves = { "diff.sav", "lang.sav", "skin.sav", "hlnmnewai.sav", "newpve.sav" };

        static void Start()
        {
            foreach (string f in Saves) FileSystemUtils.DeleteFile(f);
            Save("lang.sav", w => w.Write((short)1));
            Save("diff.sav", w => w.Write(3));
            Save("skin.sav", w => w.Write(2));
            Game.Activity = new Activity1();
            game = new Game1();
            game.RunOneFrame();
            LoadingShownFirst = !Commons.IsDataLoaded;
            Pump();
            game.RunOneFrame();
        }

        public static void Run(Action action)
        {
            Exception error = null;
            using var done = new ManualResetEventSlim();
            work.Add(() => { try { action(); } catch (Exception e) { error = e; } done.Set(); });
            done.Wait();
            if (error != null) throw new Exception(error.Message, error);
        }

        public static Game1 Game1 => game;

        static readonly MethodInfo runUiActions = typeof(Game).Assembly
            .GetType("Microsoft.Xna.Framework.Threading").GetMethod("Run", BindingFlags.Static | BindingFlags.NonPublic);

        /// <summary>
        /// Runs frames, with the GL work the loading thread hands to this one, as the game loop
        /// does, until a skin that loads in the background is there.
        /// </summary>
        public static void Pump()
        {
            for (int i = 0; i < 300 && !Commons.IsDataLoaded; i++)
            {
                runUiActions.Invoke(null, null);
                game.RunOneFrame();
            }
            Assert.True(Commons.IsDataLoaded);
        }

        public static void Save(string name, Action<BinaryWriter> write)
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            write(w);
            w.Flush();
            FileSystemUtils.Save(ms, name);
        }

        public static void Update(int frames = 1)
        {
            for (int i = 0; i < frames; i++) ScreenManager.Update(Frame);
        }

        /// <summary>
        /// A press at a point of the 480x800 screen, as InputManager gives it to the screens.
        /// </summary>
        public static void Click(Point p)
        {
            InputManager.MousePosition = p;
            InputManager.IsMouseDown = true;
            ScreenManager.Update(Frame);
            InputManager.IsMouseDown = false;
        }

        public static void Draw() => ScreenManager.Draw(Frame);

        public static T Get<T>(object o, string field) =>
            (T)(o as Type ?? o.GetType()).GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.FlattenHierarchy)
                .GetValue(o is Type ? null : o);

        /// <summary>
        /// The elements of type T in the active screen's GUI, in the order they were added.
        /// </summary>
        public static List<T> Elements<T>() where T : GuiElement
        {
            var found = new List<T>();
            void Walk(GuiElement e)
            {
                if (e is T t) found.Add(t);
                if (e is GuiContainer c) foreach (var child in Get<List<GuiElement>>(c, "m_children")) Walk(child);
            }
            Walk(Get<GuiManager>(ScreenManager.ActiveScreen, "gm").RootElement);
            return found;
        }

        /// <summary>
        /// Presses an element of the screen as it was last drawn.
        /// </summary>
        public static void Press(GuiElement e)
        {
            Draw();
            Click(Get<Rectangle>(e, "m_bounds").Center);
        }

        /// <summary>
        /// Presses the index-th ContentButton of the active screen.
        /// </summary>
        public static void Press(int index) => Press(Elements<ContentButton>()[index]);

        public static bool Exists(string file) => FileSystemUtils.IsFileExist(file);

        public static T Read<T>(string file, Func<BinaryReader, T> read)
        {
            var ms = FileSystemUtils.load(file);
            ms.Position = 0;
            return read(new BinaryReader(ms));
        }

        /// <summary>
        /// Runs the screens with the console's output caught.
        /// </summary>
        public static string Output(Action action)
        {
            var old = Console.Out;
            var sw = new StringWriter();
            Console.SetOut(sw);
            try { action(); } finally { Console.SetOut(old); }
            return sw.ToString();
        }
    }
}
