/*
 * Picks the autoplay button image for a bound bool value. Convert reads
 * Settings.ApplicationCulture on every call and returns the on or off image from one of three
 * image pairs set through the properties, so the images must be assigned before binding runs.
 * Binding works one way only.
 */
using EvroTro.Helpers;
using Xamarin.Forms;

namespace EvroTro.Pages.GamePage
{
    public partial class AutoplayIconValueConverter : IValueConverter
    {
        /// <summary>
        /// Each field stays null until its property is set, and Convert then returns null for that
        /// case.
        /// </summary>
        private ImageSource autoplayOn, autoplayOff, autoplayOn_zh, autoplayOff_zh, autoplayOff_in, autoplayOn_in;

        public ImageSource AutoplayOn
        {
            get { return autoplayOn; }
            set
            {
                autoplayOn = value;
            }
        }

        public ImageSource AutoplayOff
        {
            get { return autoplayOff; }
            set
            {
                autoplayOff = value;
            }
        }

        public ImageSource AutoplayOn_zh
        {
            get { return autoplayOn_zh; }
            set
            {
                autoplayOn_zh = value;
            }
        }

        public ImageSource AutoplayOff_zh
        {
            get { return autoplayOff_zh; }
            set
            {
                autoplayOff_zh = value;
            }
        }

        public ImageSource AutoplayOff_in
        {
            get { return autoplayOff_in; }
            set
            {
                autoplayOff_in = value;
            }
        }

        public ImageSource AutoplayOn_in
        {
            get { return autoplayOn_in; }
            set
            {
                autoplayOn_in = value;
            }
        }

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // A null or non-bool value gives null, so the bound image shows nothing instead of
                // throwing.
                if (value != null && value is bool)
                {
                    var boolean = (bool)value;

                    // Culture is matched by exact string. "zh" and "in" each get their own pair,
                    // and any other value falls back to the default pair. Example: true with "in"
                    // returns AutoplayOn_in.
                    if (Settings.ApplicationCulture == "zh")
                        return boolean ? AutoplayOn_zh : AutoplayOff_zh;
                    else if (Settings.ApplicationCulture == "in")
                        return boolean ? AutoplayOn_in : AutoplayOff_in;
                    else
                        return boolean ? AutoplayOn : AutoplayOff;
                }
                else
                {
                    return null;
                }
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only: the shown value cannot be mapped back.
            throw new System.NotSupportedException();
        }
    }
}
