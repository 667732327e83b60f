// Stand-in for Android.Media (Mono.Android): the microphone (AudioRecord) reads 16-bit PCM from the WAV file
// the environment variable EVROTRO_MIC_WAV names, else silence; the speaker (AudioTrack) takes the samples and
// counts them as played; MediaPlayer "plays" any source and raises Completion shortly after Start. Nothing
// waits for real time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;

namespace Android.Media
{
    public enum AudioSource
    {
        Default = 0,
        Mic = 1,
        Camcorder = 5,
        VoiceRecognition = 6,
        VoiceCommunication = 7,
        Unprocessed = 9,
    }

    public enum ChannelIn
    {
        Default = 1,
        Stereo = 12,
        Mono = 16,
    }

    public enum ChannelOut
    {
        Default = 1,
        Mono = 4,
        Stereo = 12,
    }

    public enum Encoding
    {
        Default = 1,
        Pcm16bit = 2,
        Pcm8bit = 3,
        PcmFloat = 4,
    }

    public enum Stream
    {
        VoiceCall = 0,
        System = 1,
        Ring = 2,
        Music = 3,
        Alarm = 4,
        Notification = 5,
    }

    public enum AudioTrackMode
    {
        Static = 0,
        Stream = 1,
    }

    public enum State
    {
        Uninitialized = 0,
        Initialized = 1,
    }

    public enum RecordState
    {
        Stopped = 1,
        Recording = 3,
    }

    public enum PlayState
    {
        Stopped = 1,
        Paused = 2,
        Playing = 3,
    }

    public class AudioRecord : Java.Lang.Object
    {
        public const string WavVariable = "EVROTRO_MIC_WAV";
        const int ErrorInvalidOperation = -3;

        static long totalSamplesRead;
        System.Diagnostics.Stopwatch clock;
        short[] source = Array.Empty<short>();
        int position;

        public AudioRecord(AudioSource audioSource, int sampleRateInHz, ChannelIn channelConfig, Encoding audioFormat, int bufferSizeInBytes)
        {
            AudioSource = audioSource;
            SampleRate = sampleRateInHz;
            ChannelConfig = channelConfig;
            AudioFormat = audioFormat;
            BufferSizeInBytes = bufferSizeInBytes;
            State = State.Initialized;
            RecordingState = RecordState.Stopped;
        }

        public AudioSource AudioSource { get; }
        public int SampleRate { get; }
        public ChannelIn ChannelConfig { get; }
        public Encoding AudioFormat { get; }
        public int BufferSizeInBytes { get; }
        public int ChannelCount => ChannelConfig == ChannelIn.Stereo ? 2 : 1;
        public State State { get; private set; }
        public RecordState RecordingState { get; private set; }

        // Not in Mono.Android: samples handed out by Read (all recorders, and this one).
        public static long TotalSamplesRead => Interlocked.Read(ref totalSamplesRead);
        public long SamplesRead { get; private set; }

        public static int GetMinBufferSize(int sampleRateInHz, ChannelIn channelConfig, Encoding audioFormat)
        {
            var channels = channelConfig == ChannelIn.Stereo ? 2 : 1;
            return Math.Max(1024, sampleRateInHz / 25 * channels * 2);
        }

        // Each recording starts at the beginning of the WAV file (read again, so a test may change it between).
        public void StartRecording()
        {
            if (State != State.Initialized)
            {
                throw new Java.Lang.IllegalStateException("startRecording() called on an uninitialized AudioRecord.");
            }
            source = LoadWav(System.Environment.GetEnvironmentVariable(WavVariable), SampleRate);
            position = 0;
            clock = System.Diagnostics.Stopwatch.StartNew();
            RecordingState = RecordState.Recording;
        }

        public void Stop() => RecordingState = RecordState.Stopped;

        public void Release()
        {
            Stop();
            State = State.Uninitialized;
        }

        // Fills the buffer when a microphone would have: the file's samples (mono, or the same sample on both
        // channels), zeros after.
        public int Read(short[] audioData, int offsetInShorts, int sizeInShorts)
        {
            if (RecordingState != RecordState.Recording)
            {
                return ErrorInvalidOperation;
            }
            var due = TimeSpan.FromSeconds((double)(position + sizeInShorts / ChannelCount) / SampleRate) - clock.Elapsed;
            if (due > TimeSpan.Zero)
            {
                Thread.Sleep(due);
            }
            for (var i = 0; i < sizeInShorts; i++)
            {
                var frame = position + i / ChannelCount;
                audioData[offsetInShorts + i] = frame < source.Length ? source[frame] : (short)0;
            }
            position += sizeInShorts / ChannelCount;
            SamplesRead += sizeInShorts;
            Interlocked.Add(ref totalSamplesRead, sizeInShorts);
            return sizeInShorts;
        }

        public int Read(byte[] audioData, int offsetInBytes, int sizeInBytes)
        {
            var samples = new short[sizeInBytes / 2];
            var read = Read(samples, 0, samples.Length);
            if (read < 0)
            {
                return read;
            }
            for (var i = 0; i < read; i++)
            {
                audioData[offsetInBytes + 2 * i] = (byte)samples[i];
                audioData[offsetInBytes + 2 * i + 1] = (byte)(samples[i] >> 8);
            }
            return read * 2;
        }

        // 16-bit PCM WAV → mono samples (channels averaged), linearly resampled to the rate asked for.
        // Anything else, or no file, is silence.
        static short[] LoadWav(string path, int sampleRate)
        {
            if (string.IsNullOrEmpty(path))
            {
                return Array.Empty<short>();
            }
            try
            {
                var bytes = File.ReadAllBytes(path);
                if (bytes.Length < 12 || Tag(bytes, 0) != "RIFF" || Tag(bytes, 8) != "WAVE")
                {
                    throw new InvalidDataException("not a RIFF/WAVE file");
                }
                int channels = 0, rate = 0, bits = 0, format = 0, offset = 12;
                while (offset + 8 <= bytes.Length)
                {
                    var id = Tag(bytes, offset);
                    var size = BitConverter.ToInt32(bytes, offset + 4);
                    var body = offset + 8;
                    if (id == "fmt ")
                    {
                        format = BitConverter.ToUInt16(bytes, body);
                        channels = BitConverter.ToUInt16(bytes, body + 2);
                        rate = BitConverter.ToInt32(bytes, body + 4);
                        bits = BitConverter.ToUInt16(bytes, body + 14);
                    }
                    else if (id == "data")
                    {
                        if ((format != 1 && format != 0xFFFE) || bits != 16 || channels < 1)
                        {
                            throw new InvalidDataException("only 16-bit PCM is read");
                        }
                        var frames = Math.Min(size, bytes.Length - body) / (2 * channels);
                        var mono = new short[frames];
                        for (var f = 0; f < frames; f++)
                        {
                            var sum = 0;
                            for (var c = 0; c < channels; c++)
                            {
                                sum += BitConverter.ToInt16(bytes, body + 2 * (f * channels + c));
                            }
                            mono[f] = (short)(sum / channels);
                        }
                        return Resample(mono, rate, sampleRate);
                    }
                    offset = body + size + (size & 1);
                }
                throw new InvalidDataException("no data chunk");
            }
            catch (Exception e) when (e is IOException || e is InvalidDataException || e is UnauthorizedAccessException || e is ArgumentException)
            {
                Console.Error.WriteLine("AudioRecord stand-in: cannot read " + path + " (" + e.Message + "); recording silence.");
                return Array.Empty<short>();
            }
        }

        static string Tag(byte[] bytes, int offset) => System.Text.Encoding.ASCII.GetString(bytes, offset, 4);

        static short[] Resample(short[] samples, int fromRate, int toRate)
        {
            if (fromRate <= 0 || toRate <= 0 || fromRate == toRate || samples.Length == 0)
            {
                return samples;
            }
            var length = (int)((long)samples.Length * toRate / fromRate);
            var result = new short[length];
            for (var i = 0; i < length; i++)
            {
                var x = (double)i * fromRate / toRate;
                var j = (int)x;
                var next = Math.Min(j + 1, samples.Length - 1);
                result[i] = (short)Math.Round(samples[j] + (samples[next] - samples[j]) * (x - j));
            }
            return result;
        }
    }

    public class AudioTrack : Java.Lang.Object
    {
        const int ErrorInvalidOperation = -3;
        static long totalSamplesWritten;

        public AudioTrack(Stream streamType, int sampleRateInHz, ChannelOut channelConfig, Encoding audioFormat, int bufferSizeInBytes, AudioTrackMode mode)
        {
            StreamType = streamType;
            SampleRate = sampleRateInHz;
            ChannelConfig = channelConfig;
            AudioFormat = audioFormat;
            BufferSizeInBytes = bufferSizeInBytes;
            Mode = mode;
            State = State.Initialized;
            PlayState = PlayState.Stopped;
        }

        public Stream StreamType { get; }
        public int SampleRate { get; }
        public ChannelOut ChannelConfig { get; }
        public Encoding AudioFormat { get; }
        public int BufferSizeInBytes { get; }
        public AudioTrackMode Mode { get; }
        public int ChannelCount => ChannelConfig == ChannelOut.Stereo ? 2 : 1;
        public State State { get; private set; }
        public PlayState PlayState { get; private set; }
        public int PlaybackHeadPosition => (int)(SamplesWritten / ChannelCount);

        // Not in Mono.Android: samples taken (all tracks since start or ResetCounters, and this one).
        public static long TotalSamplesWritten => Interlocked.Read(ref totalSamplesWritten);
        public long SamplesWritten { get; private set; }

        public static void ResetCounters() => Interlocked.Exchange(ref totalSamplesWritten, 0);

        public static int GetMinBufferSize(int sampleRateInHz, ChannelOut channelConfig, Encoding audioFormat)
        {
            var channels = channelConfig == ChannelOut.Stereo ? 2 : 1;
            return Math.Max(1024, sampleRateInHz / 25 * channels * 2);
        }

        public void Play()
        {
            CheckInitialized();
            PlayState = PlayState.Playing;
        }

        public void Pause()
        {
            CheckInitialized();
            PlayState = PlayState.Paused;
        }

        public void Stop()
        {
            CheckInitialized();
            PlayState = PlayState.Stopped;
        }

        public void Flush()
        {
        }

        public void Release()
        {
            PlayState = PlayState.Stopped;
            State = State.Uninitialized;
        }

        public int Write(byte[] audioData, int offsetInBytes, int sizeInBytes)
        {
            if (State != State.Initialized)
            {
                return ErrorInvalidOperation;
            }
            var samples = AudioFormat == Encoding.Pcm8bit ? sizeInBytes : sizeInBytes / 2;
            Count(samples);
            return sizeInBytes;
        }

        public int Write(short[] audioData, int offsetInShorts, int sizeInShorts)
        {
            if (State != State.Initialized)
            {
                return ErrorInvalidOperation;
            }
            Count(sizeInShorts);
            return sizeInShorts;
        }

        protected override void Dispose(bool disposing)
        {
            Release();
            base.Dispose(disposing);
        }

        void Count(int samples)
        {
            SamplesWritten += samples;
            Interlocked.Add(ref totalSamplesWritten, samples);
        }

        void CheckInitialized()
        {
            if (State != State.Initialized)
            {
                throw new Java.Lang.IllegalStateException("AudioTrack is not initialized");
            }
        }
    }

    public class MediaPlayer : Java.Lang.Object
    {
        static readonly List<string> played = new List<string>();
        int generation;

        // Not in Mono.Android: every source started, in order ("res:<id>" for raw resources).
        public static IReadOnlyList<string> Played { get { lock (played) { return played.ToArray(); } } }

        public string DataSource { get; private set; }
        public bool IsPlaying { get; private set; }
        public bool IsReleased { get; private set; }

        public event EventHandler Completion;

        public static MediaPlayer Create(Context context, int resid)
        {
            var player = new MediaPlayer();
            player.DataSource = "res:" + resid;
            return player;
        }

        public void SetDataSource(string path) => DataSource = path;

        public void Prepare()
        {
        }

        public void Start()
        {
            lock (played)
            {
                played.Add(DataSource);
            }
            IsPlaying = true;
            var started = ++generation;
            Task.Delay(20).ContinueWith(_ =>
            {
                if (IsReleased || started != generation || !IsPlaying)
                {
                    return;
                }
                IsPlaying = false;
                Completion?.Invoke(this, EventArgs.Empty);
            });
        }

        public void Pause() => IsPlaying = false;

        public void Stop() => IsPlaying = false;

        public void Reset()
        {
            IsPlaying = false;
            DataSource = null;
        }

        public void Release()
        {
            IsPlaying = false;
            IsReleased = true;
        }
    }
}
