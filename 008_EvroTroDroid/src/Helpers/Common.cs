/*
 * Builds a folder path under the external storage root, computed once when the class is first
 * used.
 */
using System;
using Android.OS;

namespace EvroTro.Droid.Helpers
{
    public static class Common
    {
        public static string CommonFilePath = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + "/Garvovia";
    }
}
