using System.Globalization;

namespace EvroTro.Droid.DependencyServices
{
	public partial class LocaleInfo
	{
		/// <summary>
		/// The device's locale as language-region, e.g. "zh-CN".
		/// </summary>
		public string GetLocaleCode()
		{
			return CultureInfo.CurrentUICulture.Name;
		}
	}
}
