using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using EvroTro.Interfaces;

namespace EvroTro.Droid.DependencyServices
{
	public partial class LocaleInfo : ILocaleInfo
    {
	}
}
