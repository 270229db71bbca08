// Stand-in for the Android host (not Android's code).
using System;
using System.Collections.Generic;

namespace Android.Content
{
    public class Intent
    {
        private readonly Dictionary<string, object> _extras = new Dictionary<string, object>();

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(Context packageContext, Type type)
        {
            ActivityType = type;
        }

        internal Intent(Intent other)
        {
            Action = other.Action;
            ActivityType = other.ActivityType;
            foreach (var extra in other._extras)
                _extras[extra.Key] = extra.Value;
        }

        public string Action { get; set; }

        /// <summary>The activity class the intent names, or null for an action-only intent.</summary>
        internal Type ActivityType { get; private set; }

        public Intent AddFlags(ActivityFlags flags)
        {
            return this;
        }

        public Intent SetClass(Context packageContext, Type type)
        {
            ActivityType = type;
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            _extras[name] = value;
            return this;
        }

        internal void PutParcelableExtra(string name, object value) => _extras[name] = value;

        public string GetStringExtra(string name) => _extras.TryGetValue(name, out var value) ? value as string : null;

        public object GetParcelableExtra(string name) => _extras.TryGetValue(name, out var value) && !(value is string) ? value : null;
    }

    [Flags]
    public enum ActivityFlags
    {
        SingleTop = 0x20000000,
        NoHistory = 0x40000000,
    }
}
