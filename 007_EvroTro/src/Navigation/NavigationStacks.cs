/*
 * Names the authentication, main and game navigation containers as constant strings, so callers
 * share identical keys.
 */
namespace EvroTro.Navigation
{
    public static class NavigationStacks
    {
        public const string Authentication = "AuthenticationContainer";
        public const string Main = "MainContainer";
        public const string Game = "GameContainer";
    }
}
