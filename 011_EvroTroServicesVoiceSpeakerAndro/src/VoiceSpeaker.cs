/*
 * Streams float or raw 16-bit mono PCM through one AudioTrack, and plays sound files through
 * MediaPlayer instances that release themselves when playback ends. Init must run first, since it
 * creates the track and buffer that Play, Start, Stop and Dispose use. Start and Stop toggle the
 * shared started flag, and pendingPlays with tcs lets WaitForCompeted hand out a task that
 * completes once queued writes are done.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using EvroTro.Services.VoiceSpeaker.Abstractions;

namespace EvroTro.Services.VoiceSpeaker.Android
{
    public class VoiceSpeaker : IVoiceSpeaker, IDisposable
    {
        /// <summary>
        /// Reused between Play calls and only grows, so a long batch keeps its larger size.
        /// </summary>
        byte[] tempBuffer;
        bool started;  
        AudioTrack audioTrack;
        /// <summary>
        /// Counts sample batches not yet handed to the track; CheckCompleted treats zero or less as
        /// done.
        /// </summary>
        int pendingPlays;
        TaskCompletionSource<bool> tcs;

        string pathToSoundEffects = global::Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + "/Android/data/EvroTro.app/files/";

        MediaPlayer mp;

        public VoiceSpeaker()
        {
        }

        public void Init(int sampleSize)
        {
            var minBufferSize = AudioTrack.GetMinBufferSize(sampleSize, ChannelOut.Mono, Encoding.Pcm16bit);
            audioTrack = new AudioTrack(Stream.Music,
                sampleSize, ChannelOut.Mono, Encoding.Pcm16bit,
                minBufferSize, AudioTrackMode.Stream);
            // Two bytes per 16-bit sample; Play grows the buffer for batches longer than sampleSize samples.
            tempBuffer = new byte[sampleSize * 2];
        }


        public void Play(IEnumerable<float> samples)
        {
            if (samples == null || !samples.Any())
                return;

            Start();
            var count = samples.Count();
            // For example, Init(8000) gives 16000 bytes, so a 10000-sample batch needs 20000 bytes
            // and gets a new array.
            if (count * 2 > tempBuffer.Length)
                tempBuffer = new byte[count * 2];
            var offset = 0;
            foreach (var sample in samples)
            {
                // Samples are scaled to the short range, so 0.5 gives 16383 because the cast
                // truncates 16383.5.
                var tempSample = (short)(sample * short.MaxValue);
                Array.Copy(BitConverter.GetBytes(tempSample), 0, tempBuffer, offset, 2);
                offset += 2;
            }
            // The count rises here and Completed lowers it once Write returns, so after each call
            // it is back where it started.
            pendingPlays++;

            audioTrack.Write(tempBuffer, 0, offset);
            Completed();

        }

        public void Play(byte[] audBuffer)
        {            
            // Start sets started, so Stop halts this track too; audBuffer should be 16-bit mono
            // PCM at the Init rate.
            Start();
            audioTrack.Write(audBuffer, 0, audBuffer.Length);
        }

        public void Play()
        {
            string path = System.IO.Path.Combine(pathToSoundEffects, "2.mp3");            

            mp = new MediaPlayer();
            mp.SetDataSource(path);

            mp.Prepare();
            mp.Start();

            var player = mp;
            // The local copy makes the handler release this player even if a later call puts a new
            // one in mp.
            player.Completion += (sender, e) =>
            {
                player.Release();
                player.Dispose();
            };
        }

        void Completed()
        {
            pendingPlays--;

            if (tcs != null)
                CheckCompleted();

            
        }

        void CheckCompleted()
        {
            // Also runs from WaitForCompeted, so a wait started with nothing pending completes at
            // once.
            if (pendingPlays <= 0)
                tcs?.TrySetResult(true);
        }

        public Task WaitForCompeted()
        {
            // Each call replaces any earlier source, so only the newest task is completed by later
            // writes.
            tcs = new TaskCompletionSource<bool>();
            CheckCompleted();
            return tcs.Task;
        }

        public void Stop()
        {
            if (!started)
                return;

            pendingPlays = 0;
            // With tcs cleared, later writes complete nothing until WaitForCompeted is called
            // again.
            tcs = null;
            audioTrack.Stop();
            audioTrack.Flush();
            started = false;

        }

        public void OnNext(byte[] value)
        {
            Start();
        }

        public void Dispose()
        {
            
            Stop();
            audioTrack.Dispose();

        }

        public void Start()
        {
            if (started)
                return;

            audioTrack.Play();            
            started = true;
        }


        public void PlaySoundEffect(string filename)
        {
            // Effects are skipped while the track is started, so they never mix with streamed PCM.
            if (started)
                return;
         
            // Looks up a raw resource by name in this app's package.
            int resID = Application.Context.Resources.GetIdentifier(filename, "raw", Application.Context.PackageName);
            MediaPlayer mediaPlayer = new MediaPlayer();
            mediaPlayer = MediaPlayer.Create(Application.Context, resID);
            mediaPlayer.Start();
            mediaPlayer.Completion += (sender, e) =>
            {                
                mediaPlayer.Release();
                mediaPlayer.Dispose();

            };     
            
        }
        /// <summary>
        /// Unlike PlaySoundEffect, this plays even while the track is started and stores the player
        /// in mp.
        /// </summary>
        public void PlayAchievementSound(string filename)
        {
                
            int resID = Application.Context.Resources.GetIdentifier(filename, "raw", Application.Context.PackageName);
            mp = MediaPlayer.Create(Application.Context, resID);
            var player = mp;
            player.Start();
            player.Completion += (sender, e) =>
            {                
                player.Release();
                player.Dispose();

            };


        }

    }

}
