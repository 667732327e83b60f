/*
 * Data holder that pairs an array of subtitles with a resource path.
 */
namespace EvroTro
{
    public class MockPackageWord
    {
        public Subtitle[] Subtitles { get; set; }

        public string ResourcePath { get; set; }
    }
}
