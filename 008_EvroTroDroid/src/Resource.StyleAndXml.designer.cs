#pragma warning disable 1591

namespace EvroTro.Droid {
    
    
    /// <summary>
    ///  Resource generated class
    ///  </summary>
    public partial class Resource {
        
        public partial class Style {
            
            static Style() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Style() {
            }
        }
        
        public partial class Xml {
            
            // aapt resource value: 0x7f070000
            public const int image_share_filepaths = 2131165184;
            
            // aapt resource value: 0x7f070001
            public const int xamarin_essentials_fileprovider_file_paths = 2131165185;
            
            static Xml() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Xml() {
            }
        }
    }
}
#pragma warning restore 1591
