/*
 * Holds a single transaction string, serialized under its own lowercase property name.
 */
using Newtonsoft.Json;

namespace EvroTro.Services.Network.Models
{
    public class LogoutModel
    {
        public string transaction { get; set; }
    }
}
