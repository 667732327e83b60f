/*
 * Builds, in code, the card shown for one video in the library: a rounded frame with a tap
 * recognizer, holding a two-row grid with a cached thumbnail above a centered title. Size, font
 * and margin values come as strings from IdiomValue and PlatformValue, which choose by device
 * idiom or runtime platform and return null otherwise. Each caller skips the property when the
 * result is null, so the control's default stays. The title font is looked up through
 * FindResource.
 */
namespace EvroTro.Pages.VideoLibraryPage {
    using System.Globalization;
    using FFImageLoading.Forms;
    using Xamarin.Forms;

    public partial class VideoLibraryPage : ContentView {
        private View CreateVideoItemView() {
            var frame = new Frame();
            frame.CornerRadius = 5f;
            frame.BackgroundColor = Color.WhiteSmoke;
            frame.HasShadow = false;

            var tap = new TapGestureRecognizer();
            // The command binds to ItemSelected on this page, while the parameter binding has an
            // empty path and so passes the card's own binding context. The command therefore
            // receives the whole video item rather than one of its properties.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ItemSelected", source: this));
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding(""));
            frame.GestureRecognizers.Add(tap);

            var grid = new Grid();
            grid.Padding = new Thickness(5d);
            // Both rows are sized to content, so the card's height follows the thumbnail height
            // plus the title height.
            grid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("auto") });
            grid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("auto") });

            var column = new ColumnDefinition();
            // Phones and Android tablets get an auto column; only iOS tablets get "0.2*", and on
            // other idioms or platforms the helpers return null so the default width stays.
            string columnWidth = IdiomValue("auto", PlatformValue("auto", "0.2*"));
            if (columnWidth != null)
                column.Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString(columnWidth);
            grid.ColumnDefinitions.Add(column);

            var imageLayout = new StackLayout();
            Grid.SetRow(imageLayout, 0);

            var thumbnail = new CachedImage();
            thumbnail.SetBinding(CachedImage.SourceProperty, new Binding("ThumbnailUri"));
            thumbnail.Margin = new Thickness(0d, 0d, 0d, 0d);
            thumbnail.VerticalOptions = LayoutOptions.StartAndExpand;
            thumbnail.Aspect = Aspect.AspectFill;
            thumbnail.WidthRequest = 200d;
            // Phones get 80 and tablets 131 on either platform; the invariant culture makes "80"
            // parse the same in every locale.
            string thumbnailHeight = IdiomValue("80", "131");
            if (thumbnailHeight != null)
                thumbnail.HeightRequest = double.Parse(thumbnailHeight, CultureInfo.InvariantCulture);
            imageLayout.Children.Add(thumbnail);
            grid.Children.Add(imageLayout);

            var titleLayout = new StackLayout();
            Grid.SetRow(titleLayout, 1);

            var title = new Label();
            title.VerticalTextAlignment = TextAlignment.Center;
            title.HorizontalTextAlignment = TextAlignment.Center;
            title.SetBinding(Label.TextProperty, new Binding("Title"));
            // Phones use 14 on any platform, tablets use 13 on both Android and iOS, and other
            // idioms get null.
            string fontSize = IdiomValue("14", PlatformValue("13", "13"));
            if (fontSize != null)
                title.FontSize = double.Parse(fontSize, CultureInfo.InvariantCulture);
            title.WidthRequest = 200d;
            // Only the top margin differs, 8.5 on Android and 6.5 on iOS.
            string margin = PlatformValue("0,8.5,0,0", "0,6.5,0,0");
            if (margin != null)
                title.Margin = (Thickness)new ThicknessTypeConverter().ConvertFromInvariantString(margin);
            // Together with tail truncation, a title longer than two lines is cut with an ellipsis
            // at the end.
            title.MaxLines = 2;
            title.LineBreakMode = LineBreakMode.TailTruncation;
            // If the key is in neither dictionary, or its value is not a string, the as cast
            // yields null.
            title.FontFamily = FindResource("RegularFont") as string;
            title.LineHeight = 0.8;
            title.TextColor = new Color(0.4588235318660736, 0.4588235318660736, 0.4588235318660736, 1d);
            titleLayout.Children.Add(title);
            grid.Children.Add(titleLayout);

            frame.Content = grid;
            return frame;
        }

        private static string IdiomValue(string phone, string tablet) {
            switch (Device.Idiom) {
                case TargetIdiom.Phone:
                    return phone;
                case TargetIdiom.Tablet:
                    return tablet;
                default:
                    return null;
            }
        }

        private static string PlatformValue(string android, string ios) {
            switch (Device.RuntimePlatform) {
                case Device.Android:
                    return android;
                case Device.iOS:
                    return ios;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Looks in this view's own resources first, so an entry here overrides an application
        /// entry with the same key. Returns null when neither dictionary has the key or
        /// Application.Current is null.
        /// </summary>
        private object FindResource(string key) {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
