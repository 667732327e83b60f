namespace EvroTro.Shared.Models
{
    /// <summary>
    /// Where a SocialButton shares to; Undefined until a button is given one.
    /// </summary>
    public enum SocialTypes
    {
        Undefined,
        WhatsApp
    }

    /// <summary>
    /// Which file a FileTypeButton shares (the image or the audio of a word); Undefined until set.
    /// </summary>
    public enum FileTypes
    {
        Undefined
    }
}
