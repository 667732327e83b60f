/*
 * Holds the shared prefix that routing effect ids are built from.
 */
namespace EvroTro.Effects
{
    public static class Effects
    {
        public const string ResolutionGroupName = "EvroTro";
    }
}
