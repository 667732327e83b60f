/*
 * One subtitle word: its index, start and end times, phonetic and plain text, and language id.
 */
namespace EvroTro.Services.Data.Models
{
    public class PackageWordSubtitle
    {
        public string SubtitlesPhonetic { get; set; }
        public string SubtitlesText { get; set; }
        public int WordIndex { get; set; }
        public double StartTime { get; set; }
        public double EndTime { get; set; }
        public int LanguageId { get; set; }
    }
}
