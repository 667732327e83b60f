/*
 * Lists the three home page tabs, numbered from zero in declared order.
 */
namespace EvroTro.Enums
{
    public enum HomePageTab
    {
        Store,
        MyPackages,
        Extra
    }
}
