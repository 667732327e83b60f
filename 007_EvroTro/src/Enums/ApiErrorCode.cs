/*
 * Integer result codes with explicit values, so a raw number such as 1001 casts straight to
 * TokenInvalid.
 */
namespace EvroTro.Enums
{
    public enum ApiErrorCode : int
    {
        Success=1000,
        TokenInvalid=1001,
        ApiNull=1002,
        DataNull=1003,
        Unknown=1004,
        NoBindAccount=1100,
        VIPExpired = 90001
    }
}
