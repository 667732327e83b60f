/// <summary>
/// Exposes source-control and version details as nested compile-time constants, with all values
/// held as strings except the boolean dirty flag, which is mirrored by a string form.
/// </summary>
class ThisAssembly {

    public class Git {
        /// <summary>
        /// IsDirtyString is its text form; nothing links the two, so they must be edited together.
        /// </summary>
        public const bool IsDirty = false;
        public const string IsDirtyString = "false";
        public const string Branch = "release-4.4.0-sr6";
        /// <summary>
        /// Commit holds the first nine characters of Sha.
        /// </summary>
        public const string Commit = "fdc139597";
        public const string Sha = "fdc139597106078f9d3a3ac75514073785a516e4";
        public const string Commits = "500";
        public const string Tag = "release-4.4.0-sr6";
        public const string BaseTag = "release-4.4.0-sr6";

        public class BaseVersion {
            public const string Major = "4";
            public const string Minor = "4";
            public const string Patch = "0";
        }

        public class SemVer {
            public const string Major = "4";
            public const string Minor = "4";
            /// <summary>
            /// This Patch matches Commits rather than BaseVersion.Patch.
            /// </summary>
            public const string Patch = "500";
            public const string Label = "";
            public const string DashLabel = "";
            public const string Source = "File";
        }
    }
}
