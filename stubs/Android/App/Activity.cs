// Stand-in for the Android host (not Android's code).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
    /// <summary>
    /// One screen of the app. The host (ActivityThread) creates it and drives its lifecycle; its
    /// views come from the app's Resources/layout file named by SetContentView.
    /// </summary>
    public class Activity : Context
    {
        private List<View> _views = new List<View>();

        public Intent Intent { get; set; }

        public Application Application => Host.Application;

        /// <summary>Xamarin gives the Java class here; the stand-in's Intent takes the type.</summary>
        public Type Class => GetType();

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        public void SetContentView(int layoutResID)
        {
            _views = Table.Inflate(layoutResID);
        }

        public View FindViewById(int id) => _views.FirstOrDefault(v => v.Id == id);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        public void RunOnUiThread(Action action) => Host.RunOnUiThread(action);

        internal IReadOnlyList<View> Views => _views;
        internal bool Resumed { get; private set; }

        internal void PerformCreate() => OnCreate(null);
        internal void PerformResume() { OnResume(); Resumed = true; }
        internal void PerformPause() { Resumed = false; OnPause(); }
        internal void PerformNewIntent(Intent intent) => OnNewIntent(intent);
    }
}
