/*
 * Holds one timing and amplitude pair, both doubles, with an id.
 */
namespace EvroTro.Services.Data.Models
{
    public class PackageWordPattern
    {
        public int Id { get; set; }
        public double Timing { get; set; }
        public double Amplitude { get; set; }
    }
}
