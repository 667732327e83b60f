// Stand-in for Xam.Plugin.SimpleAudioPlayer: the one shared player of the app's background music as a
// device that keeps its state, written from EvroTro's call sites only. The project never loads a track
// (no Load call exists), so the player stays empty and Play on it does nothing, as on the real device.
using System;
using Plugin.SimpleAudioPlayer.Abstractions;

namespace Plugin.SimpleAudioPlayer.Abstractions
{
    public interface ISimpleAudioPlayer
    {
        bool IsPlaying { get; }

        /// <summary>From 0 (silent) to 1 (full); values outside are clamped.</summary>
        double Volume { get; set; }

        void Play();

        void Pause();

        void Stop();
    }
}

namespace Plugin.SimpleAudioPlayer
{
    public static class CrossSimpleAudioPlayer
    {
        public static ISimpleAudioPlayer Current { get; } = new SimpleAudioPlayerImplementation();
    }

    internal sealed class SimpleAudioPlayerImplementation : ISimpleAudioPlayer
    {
        private readonly object gate = new object();
        private readonly bool hasTrack = false;
        private double volume = 1;

        public bool IsPlaying { get; private set; }

        public double Volume
        {
            get => volume;
            set => volume = Math.Clamp(value, 0, 1);
        }

        public void Play()
        {
            lock (gate)
            {
                IsPlaying = hasTrack;
            }
        }

        public void Pause()
        {
            lock (gate)
            {
                IsPlaying = false;
            }
        }

        public void Stop()
        {
            lock (gate)
            {
                IsPlaying = false;
            }
        }
    }
}
