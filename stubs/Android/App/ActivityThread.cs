// Stand-in for the Android host (not Android's code).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.Content;
using Android.Nfc;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    /// <summary>
    /// Runs the app as the phone would, for the TapCard example and the tests: starts it, keeps the
    /// foreground activity, taps cards, presses buttons and reads the screen. The thread calling a
    /// host method is the app's UI thread for that call; work the app posts with RunOnUiThread
    /// from other threads waits in a queue that the host runs within its own calls.
    /// </summary>
    public sealed class ActivityThread
    {
        private readonly object _lock = new object();
        private readonly Queue<Action> _uiQueue = new Queue<Action>();
        private readonly List<string> _toasts = new List<string>();
        private int _firstRecentToast;
        private int _posts;
        private int _uiThread = -1;
        private Activity _dispatchActivity;
        private PendingIntent _dispatchIntent;
        private string _systemScreen;

        /// <summary>The phone's NFC switch (NfcAdapter.IsEnabled); on unless turned off.</summary>
        public bool NfcEnabled { get; set; } = true;

        /// <summary>How long Tap waits for the app to post its answer to the UI thread.</summary>
        private static readonly TimeSpan TapTimeout = TimeSpan.FromSeconds(30);

        /// <summary>
        /// The app's private folder, which it reaches as Environment.SpecialFolder.Personal (its
        /// Documents folder); Start makes it the process's home. Default: appdata beside the program.
        /// </summary>
        public string DataDirectory { get; set; } = System.IO.Path.Combine(AppContext.BaseDirectory, "appdata");

        public Application Application { get; private set; }

        public Activity ForegroundActivity { get; private set; }

        /// <summary>Every toast shown since Start, oldest first.</summary>
        public IReadOnlyList<string> Toasts { get { lock (_lock) return _toasts.ToList(); } }

        /// <summary>
        /// Gives the app its private folder, creates its Application (null: a plain one) and calls
        /// OnCreate, then launches the activity: OnCreate(null), OnResume.
        /// </summary>
        public void Start(Type applicationType, Type activityType)
        {
            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(DataDirectory, "Documents"));
            Environment.SetEnvironmentVariable("HOME", DataDirectory);
            Act(() =>
            {
                Application = (Application)Activator.CreateInstance(applicationType ?? typeof(Application));
                Application.Host = this;
                Application.OnCreate();
                Launch(new Intent(Application, activityType));
                return true;
            });
        }

        /// <summary>Taps the card described by the card file; see Tap(Tag).</summary>
        public bool Tap(string cardFilePath) => Tap(Tag.FromCardFile(cardFilePath));

        /// <summary>
        /// Holds the card to the phone. When the foreground activity has foreground dispatch on, it is
        /// paused, gets ACTION_TAG_DISCOVERED (extra android.nfc.extra.TAG) in OnNewIntent and is
        /// resumed (if still in front); then the host waits up to TapTimeout until the app posts to the
        /// UI thread and runs what it posted. The card is removed on return. False when no activity
        /// listened or nothing was posted in time.
        /// </summary>
        public bool Tap(Tag tag)
        {
            try
            {
                return Act(() =>
                {
                    var activity = ForegroundActivity;
                    PendingIntent pending;
                    int posts;
                    lock (_lock)
                    {
                        pending = activity != null && _dispatchActivity == activity ? _dispatchIntent : null;
                        posts = _posts;
                    }
                    if (pending == null)
                        return false;
                    var intent = new Intent(pending.Intent) { Action = NfcAdapter.ActionTagDiscovered };
                    intent.PutParcelableExtra(NfcAdapter.ExtraTag, tag);
                    if (intent.ActivityType != activity.GetType())
                        StartActivity(intent);
                    else
                    {
                        if (activity.Resumed)
                            activity.PerformPause();
                        activity.PerformNewIntent(intent);
                        if (ForegroundActivity == activity)
                            activity.PerformResume();
                    }
                    return WaitForPost(posts);
                });
            }
            finally
            {
                tag.Remove();
            }
        }

        /// <summary>Raises Click on the foreground activity's view named Resource.Id.&lt;idName&gt;; it must be shown.</summary>
        public void Press(string idName)
        {
            Act(() =>
            {
                var activity = ForegroundActivity ?? throw new InvalidOperationException("No activity is running");
                var name = activity.GetType().Name;
                var view = activity.FindViewById(activity.Table.Id("Id", idName))
                    ?? throw new InvalidOperationException($"{name} has no view '{idName}'");
                if (view.Visibility != ViewStates.Visible)
                    throw new InvalidOperationException($"'{idName}' is not shown on {name}");
                view.PerformClick();
                return true;
            });
        }

        /// <summary>
        /// The foreground activity as text, one entry per shown view in layout order: a text view's
        /// plain text (may span lines), a button as [text], an image view as [image: drawable name]
        /// (or [system screen: action] while a screen the app started by action is in front); then "Toast: text" for each toast shown during the last host call. Views without text or
        /// image are left out; lines are joined with \n.
        /// </summary>
        public string Screen()
        {
            var lines = new List<string>();
            var activity = _systemScreen == null ? ForegroundActivity : null;
            if (_systemScreen != null)
                lines.Add("[system screen: " + _systemScreen + "]");
            foreach (var view in activity?.Views.Where(v => v.Visibility == ViewStates.Visible) ?? Enumerable.Empty<View>())
            {
                if (view is TextView textView && !string.IsNullOrWhiteSpace(textView.Text))
                {
                    var text = string.Join("\n", textView.Text.Replace("\r", "").Split('\n').Select(l => l.TrimEnd())).Trim('\n');
                    lines.Add(view is Button ? "[" + text.Trim() + "]" : text);
                }
                else if (view is ImageView imageView && imageView.ImageResource != 0)
                    lines.Add("[image: " + (activity.Table.Name("Drawable", imageView.ImageResource) ?? imageView.ImageResource.ToString()) + "]");
            }
            lock (_lock)
                lines.AddRange(_toasts.Skip(_firstRecentToast).Select(t => "Toast: " + t));
            return string.Join("\n", lines);
        }

        internal void RunOnUiThread(Action action)
        {
            lock (_lock)
            {
                _posts++;
                if (_uiThread != Environment.CurrentManagedThreadId)
                {
                    _uiQueue.Enqueue(action);
                    Monitor.PulseAll(_lock);
                    return;
                }
            }
            action();
        }

        /// <summary>An intent naming an activity pauses the foreground one and launches it; others bring that system screen to the front.</summary>
        internal void StartActivity(Intent intent)
        {
            if (intent.ActivityType == null)
            {
                _systemScreen = intent.Action;
                return;
            }
            var current = ForegroundActivity;
            if (current != null && current.Resumed)
                current.PerformPause();
            Launch(intent);
        }

        internal void ShowToast(string text)
        {
            lock (_lock)
                _toasts.Add(text);
        }

        internal void EnableForegroundDispatch(Activity activity, PendingIntent intent)
        {
            lock (_lock)
            {
                _dispatchActivity = activity;
                _dispatchIntent = intent;
            }
        }

        internal void DisableForegroundDispatch(Activity activity)
        {
            lock (_lock)
            {
                if (_dispatchActivity == activity)
                    _dispatchActivity = null;
            }
        }

        private void Launch(Intent intent)
        {
            var activity = (Activity)Activator.CreateInstance(intent.ActivityType);
            activity.Host = this;
            activity.Intent = intent;
            ForegroundActivity = activity;
            _systemScreen = null;
            activity.PerformCreate();
            if (ForegroundActivity == activity)
                activity.PerformResume();
        }

        /// <summary>One host call: this thread is the UI thread meanwhile; queued UI work runs before and after.</summary>
        private T Act<T>(Func<T> action)
        {
            lock (_lock)
            {
                if (_uiThread != -1)
                    throw new InvalidOperationException("The host is already busy on another call");
                _uiThread = Environment.CurrentManagedThreadId;
                _firstRecentToast = _toasts.Count;
            }
            try
            {
                RunQueue();
                var result = action();
                RunQueue();
                return result;
            }
            finally
            {
                lock (_lock)
                    _uiThread = -1;
            }
        }

        private bool WaitForPost(int postsBefore)
        {
            var deadline = DateTime.UtcNow + TapTimeout;
            lock (_lock)
            {
                while (_posts == postsBefore)
                {
                    var left = deadline - DateTime.UtcNow;
                    if (left <= TimeSpan.Zero)
                        return false;
                    Monitor.Wait(_lock, left);
                }
                return true;
            }
        }

        private void RunQueue()
        {
            while (true)
            {
                Action action;
                lock (_lock)
                {
                    if (_uiQueue.Count == 0)
                        return;
                    action = _uiQueue.Dequeue();
                }
                action();
            }
        }
    }
}
