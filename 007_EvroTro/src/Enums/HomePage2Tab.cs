/*
 * Declares a fixed set of named tab values for a home page, including a catch-all Unknown member.
 */
namespace EvroTro.Enums
{
    public enum HomePage2Tab
    {
        Practice,
        Me,
        Achievement,
        Game,
        VideoLibrary,
        MiniGame,
        Main_Compact,
        Main_Me,
        Main2_Me,
        Game_Compact,
        MainMenu,
        Unknown,
        Recent,
        IPA_Main
    }
}
