/*
 * Picks one of two configurable images from a boolean binding value, so a view can show the
 * activated or inactivated VIP icon.
 */
namespace EvroTro.Pages.MiniGamePage
{
    using System;
	using System.Globalization;
	using Xamarin.Forms;

	public class VIPImageSourceConverter : IValueConverter	
    {
		/// <summary>
		/// Both stay null until set, in which case Convert returns a null image.
		/// </summary>
		ImageSource vipIconActivated, vipIconInactivated;

        public ImageSource VIPIconActivated
        {
            get { return vipIconActivated; }
            set { vipIconActivated = value; }
        }

        public ImageSource VIPIconInactivated
        {
            get { return vipIconInactivated; }
            set { vipIconInactivated = value; }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A null or non-boolean value makes this cast throw rather than choose an icon.
			if ((bool)value)
				return VIPIconActivated;
			else 
				return VIPIconInactivated;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Only one-way bindings are supported, since an image cannot be mapped back to a
			// boolean.
			throw new NotSupportedException();
		}
	}
}
