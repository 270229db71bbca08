// Stand-in for the Android host (not Android's code).
using System;

namespace Android.Views
{
    public class View
    {
        internal View()
        {
        }

        public int Id { get; internal set; }

        public ViewStates Visibility { get; set; } = ViewStates.Visible;

        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public event EventHandler Click;

        internal void PerformClick() => Click?.Invoke(this, EventArgs.Empty);
    }

    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
    }
}
