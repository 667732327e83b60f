/*
 * Declares operations that upgrade the database version or set it for a new user.
 */
namespace EvroTro.Services.Data
{
    public interface IDbVersionUpdate
    {
        void UpgradeDbVersion();
        void SetDbVersionForNewUser();
    }
}
