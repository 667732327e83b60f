/*
 * Returns version information as a single string.
 */
namespace EvroTro.Interfaces
{
    public interface IVersionInfo
    {
        string GetVersionInfo();
    }
}
