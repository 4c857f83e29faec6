// Stand-in for Firebase Analytics, which can't be had here: each event's name goes to the console.
using System;
using Android.App;
using Android.OS;

namespace Firebase.Analytics
{
    public class FirebaseAnalytics
    {
        public static FirebaseAnalytics GetInstance(Activity context)
        {
            return new FirebaseAnalytics();
        }

        public void LogEvent(string name, Bundle parameters)
        {
            Console.WriteLine("analytics event: " + name);
        }
    }
}
