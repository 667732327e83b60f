/*
 * Reads mock lesson data from this assembly's embedded resources. GetWord parses a subtitle
 * resource and names the audio resource that goes with it. The ReadSamples overloads decode Ogg
 * Vorbis audio, from a resource name or from a caller's stream, into float chunks.
 */
using System.IO;
using System.Collections.Generic;
using System.Linq;
using EvroTro.Services.Network;
using IO = System.IO;
using System.Reflection;
using NVorbis;
using Newtonsoft.Json;
using EvroTro.Enums;
using EvroTro.Core;

namespace EvroTro.Data.Mock
{
    public class MockDataService : IMockDataService
    {
        private static readonly Assembly Assembly = null;

        static MockDataService()
        {
            Assembly = Assembly.GetAssembly(typeof(MockDataService));
        }

        public MockPackageWord GetWord(int packageWordId)
        {
            // Takes the first embedded resource whose name ends in .sub; First throws if there is
            // none, and the contents are parsed as a JSON Subtitle array.
            var resourcePath = Assembly.GetManifestResourceNames().First(name => Path.HasExtension(name) && Path.GetExtension(name) == ".sub");

            using (Stream stream = Assembly.GetManifestResourceStream(resourcePath))
            {
                using (var reader = new StreamReader(stream))
                {
                    var contents = reader.ReadToEnd();

                    return new MockPackageWord()
                    {
                        ResourcePath = Path.ChangeExtension(resourcePath, ".ogg"),
                        Subtitles = JsonConvert.DeserializeObject<Subtitle[]>(contents)
                    };
                }
            }
        }

        public List<float[]> ReadSamples(string path, int sampleRate = 8192)
        {
            using (Stream stream = Assembly.GetManifestResourceStream(path))
            {
                // Passing true lets the reader close the resource stream when it is disposed.
                using (var reader = new VorbisReader(stream, true))
                {
                    // Each read asks for sampleRate frames of interleaved samples, so with the
                    // default 8192 a stereo stream reads 16384 floats per chunk.
                    var buffer = new float[reader.Channels * sampleRate];
                    int readLen;
                    List<float[]> frames = new List<float[]>();

                    while ((readLen = reader.ReadSamples(buffer, 0, buffer.Length)) > 0)
                    {
                        // The buffer is reused, so ToArray copies every chunk; the last one is
                        // usually short, e.g. 20000 mono samples give 8192, 8192 and 3616.
                        var result = readLen == buffer.Length ? buffer : buffer.Take(readLen);
                        frames.Add(result.ToArray());
                    }

                    return frames;
                }
            }
        }

        public List<float[]> ReadSamples(Stream stream, int sampleRate = 8192)
        {
            // False leaves the caller's stream open; the chunking matches the overload above.
            using (var reader = new VorbisReader(stream, false))
            {
                var buffer = new float[reader.Channels * sampleRate];
                int readLen;
                List<float[]> frames = new List<float[]>();

                while ((readLen = reader.ReadSamples(buffer, 0, buffer.Length)) > 0)
                {
                    var result = readLen == buffer.Length ? buffer : buffer.Take(readLen);
                    frames.Add(result.ToArray());
                }

                return frames;
            }
        }

    }
}
