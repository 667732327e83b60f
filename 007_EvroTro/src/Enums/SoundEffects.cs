namespace EvroTro.Enums
{
    /// <summary>
    /// The app's short sound effects; each member's name is its file name (without ".mp3").
    /// </summary>
    public enum SoundEffects
    {
        SkillBubbleTap,
        Progress
    }
}
