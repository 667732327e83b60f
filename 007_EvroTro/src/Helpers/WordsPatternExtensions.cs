using EvroTro.Services.Data.Models;
using EvroTro.Services.Network.Models;

namespace EvroTro.Helpers
{
    public static class WordsPatternExtensions
    {
        /// <summary>
        /// A word's pitch pattern block as the server sends it, to be stored with the word.
        /// </summary>
        public static PackageWordPattern ToDbWordPattern(this WordsPattern pattern)
        {
            return new PackageWordPattern
            {
                Id = pattern.WordsPatternId,
                Timing = pattern.WordsBlockTiming,
                Amplitude = pattern.WordsBlockAmplitude
            };
        }
    }
}
