// Stand-in for the Android host, which can't run here: the launcher that Android starts
// (Main below creates Activity1 and calls its OnCreate), MonoGame's Android AndroidGameActivity
// with the static Game.Activity it sets, Android.OS.Bundle and Android.OS.Process.
using Android.OS;
using Microsoft.Xna.Framework;

public static class AndroidGameExtensions
{
    static AndroidGameActivity activity;

    extension(Game)
    {
        /// <summary>
        /// The running activity, set by AndroidGameActivity.OnCreate.
        /// </summary>
        public static AndroidGameActivity Activity { get => activity; set => activity = value; }
    }
}

static class AndroidLauncher
{
    /// <summary>
    /// Does what Android does at launch: creates the launcher activity and calls its OnCreate.
    /// </summary>
    static void Main()
    {
        AndroidGameActivity.Launch(new Halma.Activity1());
    }
}

namespace Android.App
{
    public class Activity
    {
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }

    public static class Process
    {
        public static int MyPid()
        {
            return System.Environment.ProcessId;
        }

        /// <summary>
        /// Ends the process with the given id, this one included.
        /// </summary>
        public static void KillProcess(int pid)
        {
            System.Diagnostics.Process.GetProcessById(pid).Kill();
        }
    }
}

namespace Microsoft.Xna.Framework
{
    public class AndroidGameActivity : Android.App.Activity
    {
        protected virtual void OnCreate(Bundle savedInstanceState)
        {
            Game.Activity = this;
        }

        internal static void Launch(AndroidGameActivity activity)
        {
            activity.OnCreate(null);
        }
    }
}
