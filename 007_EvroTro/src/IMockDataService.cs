/*
 * Fetches a word by id and reads float sample arrays from a path or stream, rate defaulting to
 * 8192.
 */
using System.Collections.Generic;
using System.IO;

namespace EvroTro
{
    public interface IMockDataService
    {
        MockPackageWord GetWord(int packageWordId);
        List<float[]> ReadSamples(string path, int sampleRate = 8192);
        List<float[]> ReadSamples(Stream stream, int sampleRate = 8192);
    }
}
