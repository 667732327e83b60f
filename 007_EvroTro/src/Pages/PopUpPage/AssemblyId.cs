namespace EvroTro.Core.Utilities
{
    /// <summary>
    /// The x:Name values of elements that page models look up on their page.
    /// </summary>
    public static class AssemblyId
    {
        /// <summary>
        /// Named elements of SharingPage.
        /// </summary>
        public static class Sharing
        {
            public const string SocialButtons = "SocialButtons";
            public const string FileTypeButtons = "FileTypeButtons";
            public const string ImageFile = "ImageFile";
            public const string AudiFile = "AudiFile";
            public const string Separate = "Separate";
            public const string BackButton = "BackButton";
            public const string FrameContainer = "FrameContainer";
        }
    }
}
