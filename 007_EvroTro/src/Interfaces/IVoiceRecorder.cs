using System;
using System.Threading.Tasks;

namespace EvroTro.Services.VoiceRecorder.Abstractions
{
    /// <summary>
    /// The microphone: records mono PCM at sampleRate, delivered in blocks of bufferSize samples.
    /// </summary>
    public interface IVoiceRecorder
    {
        void Init(int sampleRate, int bufferSize);

        /// <summary>
        /// Starts recording; every block of bufferSize samples (floats in -1..1) is handed to
        /// onSamples as it is read.
        /// </summary>
        void Start(Action<float[]> onSamples);

        /// <summary>
        /// Stops recording; completes once the last block has been handed over.
        /// </summary>
        Task Stop();
    }
}
