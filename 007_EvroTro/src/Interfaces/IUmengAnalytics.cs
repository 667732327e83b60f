/*
 * Exposes one parameterless call that initializes analytics and returns nothing.
 */
namespace EvroTro.Interfaces
{
    public interface IUmengAnalytics
    {
        void InitializeUmengAnalytics();
    }
}
