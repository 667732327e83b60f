/*
 * Pairs a token string with a guest id string and has no other logic.
 */
using System.Net.Http.Headers;

namespace EvroTro.Services.Network.Models
{
    public class NewGuestModel
    {
        public string token { get; set; }

        public string guest_Id { get; set; }
    }
}
