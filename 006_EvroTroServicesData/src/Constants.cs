namespace EvroTro.Services.Data
{
    /// <summary>
    /// Message keys and fixed values of the data layer.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Sent by UserData after every save, with the IUserData as sender.
        /// </summary>
        public const string LocalDataUpdateMessage = nameof(LocalDataUpdateMessage);

        public static class Tables
        {
        }

        public static class Strings
        {
        }

        public static class PackageIds
        {
            /// <summary>
            /// Store package id of the main catalogue whose titles change from version 6 to 7.
            /// </summary>
            public const int MainV7 = 7;
        }
    }
}
