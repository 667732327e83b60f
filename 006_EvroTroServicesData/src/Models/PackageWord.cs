/*
 * Describes one word of a package: its text, phonetic form, Ogg and Mp3 audio paths, a sequence
 * number, image paths, and arrays of timing patterns and subtitles.
 */
using Newtonsoft.Json;

namespace EvroTro.Services.Data.Models
{
    public class PackageWord
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Phonetic { get; set; }
        public string OggAudioPath { get; set; }
        public string Mp3AudioPath { get; set; }
        public int DialogSequence { get; set; }
        public PackageWordPattern[] WordPatterns { get; set; }
        public PackageWordSubtitle[] WordSubtitle { get; set; }
        public string DefaultImagePath { get; set; }
        public string UploadImagePath { get; set; }
    }
}
