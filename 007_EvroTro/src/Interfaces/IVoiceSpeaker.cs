using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FreshMvvm;
using Plugin.SimpleAudioPlayer;

namespace EvroTro.Services.VoiceSpeaker.Abstractions
{
    /// <summary>
    /// Plays 16-bit mono PCM samples at the rate given to Init (the Android VoiceSpeaker of 011),
    /// and the app's short sound effects.
    /// </summary>
    public interface IVoiceSpeaker
    {
        void Init(int sampleSize);

        void Play(IEnumerable<float> samples);

        Task WaitForCompeted();

        void Stop();

        void PlaySoundEffect(string filename);

        /// <summary>
        /// Volume of the background music, which plays on the shared audio player (0 silent, 1 full).
        /// </summary>
        double Volume
        {
            get { return CrossSimpleAudioPlayer.Current.Volume; }
            set { CrossSimpleAudioPlayer.Current.Volume = value; }
        }

        /// <summary>
        /// Plays the .ogg file at path through this speaker, read at 44100 Hz (the rate the game
        /// pages pass to Init), and returns its length in milliseconds.
        /// </summary>
        long PlayAudio(string path)
        {
            var samples = FreshIOC.Container.Resolve<IMockDataService>().ReadSamples(path, 44100);
            foreach (var sample in samples)
            {
                Play(sample);
            }
            return samples.Sum(s => (long)s.Length) * 1000 / 44100;
        }
    }
}
