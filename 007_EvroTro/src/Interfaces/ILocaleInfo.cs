/*
 * Supplies a locale code as a string.
 */
namespace EvroTro.Interfaces
{
    public interface ILocaleInfo
    {
        string GetLocaleCode();
    }
}
