using System.Globalization;
using Xamarin.Forms;

namespace EvroTro.Pages.CreatorPackagesPage
{
    /// <summary>
    /// Converter to convert a boolean 'HasPackage' variable into the strings
    /// "Download", if that is false; if true, converts to the "downloaded" string
    /// </summary>
    public partial class DownloadStateConverter : IValueConverter
    {
        public string Download { get; set; }
        public string Downloaded { get; set; }

        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            // A null flag throws instead of falling back to either caption.
            if (value == null)
            {
                throw new System.ArgumentOutOfRangeException();
            }

            // A non-bool value throws InvalidCastException; true picks Downloaded, false picks
            // Download.
            return (bool) value ? Downloaded : Download;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only: the shown value cannot be mapped back.
            throw new System.NotSupportedException();
        }
    }
}
