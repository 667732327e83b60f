using System.Threading.Tasks;
using EvroTro.Services.Auth.Models;

namespace EvroTro.Services.Auth
{
    /// <summary>
    /// Registers the user with the EvroTro server; null when registration fails.
    /// </summary>
    public interface IEvroTroAuth
    {
        Task<UserProfile> GetEvroTroProfile(RegistrationUserModel user);
    }
}
