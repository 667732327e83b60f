/*
 * Holds only a Transaction string, and no JSON attribute renames it.
 */
namespace EvroTro.Services.Network.Models
{
    public class MyPackage
    {
        public string Transaction { get; set; }
    }
}
