/*
 * A mutable value type that pairs a text label with a time range and a frequency range; because it
 * is a struct, setting a property on a copy leaves the original unchanged.
 */
using System;
using Xamarin.Forms;

namespace EvroTro.Views
{

    public struct WaveRectangle
    {
        string text;
        Range<TimeSpan> time;
        Range<int> frequence;

        public string Text { get { return text; } set { text = value; } }
        public Range<TimeSpan> Time { get { return time; } set { time = value; } }
        public Range<int> Frequence { get { return frequence; } set { frequence = value; } }
    }
}
