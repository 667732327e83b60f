/*
 * Records from the Android microphone in mono 16-bit PCM. Start opens an AudioRecord and runs a
 * background loop that reads blocks into a short buffer, scales them to floats and hands each
 * block to the callback. Stop clears the shared volatile flag and returns the loop's task. That
 * task ends once the loop exits and has stopped and released the recorder. Init only affects
 * recordings started after it.
 */
using System;
using System.Threading.Tasks;
using Android.Media;
using EvroTro.Services.VoiceRecorder.Abstractions;

namespace EvroTro.Services.VoiceRecorder.Android
{
    /// <summary>
    /// The microphone on Android: records mono 16-bit PCM with AudioRecord and hands every block of
    /// bufferSize samples on as floats in -1..1.
    /// </summary>
    public class VoiceRecorder : IVoiceRecorder
    {
        int sampleRate = 44100;
        int bufferSize = 2048;
        volatile bool recording;
        Task loop = Task.CompletedTask;

        public void Init(int sampleRate, int bufferSize)
        {
            this.sampleRate = sampleRate;
            this.bufferSize = bufferSize;
        }

        public void Start(Action<float[]> onSamples)
        {
            // A second Start while recording returns at once, so the first recorder and callback
            // stay in use.
            if (recording)
            {
                return;
            }
            var minBuffer = AudioRecord.GetMinBufferSize(sampleRate, ChannelIn.Mono, Encoding.Pcm16bit);
            // The AudioRecord buffer size is in bytes, and each 16-bit sample takes two, so 2048
            // samples ask for 4096 bytes unless the device minimum is larger.
            var audioRecord = new AudioRecord(AudioSource.Mic, sampleRate, ChannelIn.Mono, Encoding.Pcm16bit, Math.Max(minBuffer, bufferSize * 2));
            audioRecord.StartRecording();
            recording = true;
            loop = Task.Run(() =>
            {
                var pcm = new short[bufferSize];
                try
                {
                    while (recording)
                    {
                        var read = audioRecord.Read(pcm, 0, pcm.Length);
                        // A read of zero or a negative error code ends the loop, and the finally
                        // block still stops and releases the recorder.
                        if (read <= 0)
                        {
                            break;
                        }
                        var block = new float[read];
                        for (var i = 0; i < read; i++)
                        {
                            // Dividing by 32768 maps -32768..32767 onto -1..0.99997.
                            block[i] = pcm[i] / 32768f;
                        }
                        onSamples(block);
                    }
                }
                finally
                {
                    audioRecord.Stop();
                    audioRecord.Release();
                }
            });
        }

        public Task Stop()
        {
            recording = false;
            // The returned task completes only after the loop sees the cleared flag, which can be
            // after the read in progress returns one more block.
            return loop;
        }
    }
}
