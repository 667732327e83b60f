/*
 * Builds a two-step popup entirely in code, and the binding context chooses which step shows:
 * IsBindAccountAgreementPage.Value shows the agreement card and hides the message card, and false
 * does the reverse. The agreement card holds the terms and privacy links, a check box with an
 * error notice, and Cancel/Agree buttons. The message card shows either a scrolling agreement text
 * list or a disagree message, with confirm buttons or a close control. Every tap binds to a
 * command path on the binding context, so the page itself holds no behaviour. Static helpers
 * supply translated text, app fonts, platform corner radii and idiom font sizes.
 */
using System;

using EvroTro.Converters;
using EvroTro.Helpers;
using FFImageLoading.Forms;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace EvroTro.Pages.PopUpPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgreementPopupBasePage : PopupPage
    {
        private static readonly Color AccentColor = Color.FromHex("#FF4500");
        private static readonly Color CheckColor = Color.FromHex("#00BF24");

        private StackLayout checkBoxLayout;
        private CheckBox agreementCheckBox;
        private Label titleLabel;

        public AgreementPopupBasePage()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            Resources = new ResourceDictionary
            {
                { "AgreementTextRowHeightConverter", new AgreementTextRowHeightConverter() },
                { "RevertBoolValueConverter", new RevertBoolValueConverter() }
            };

            Resources.Add("AgreementLabelStyle", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.TextColorProperty, Value = Color.Black },
                    new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold },
                    new Setter { Property = Label.FontSizeProperty, Value = 16d },
                    new Setter { Property = Label.FontFamilyProperty, Value = FindAppResource("NormalFont") }
                }
            });
            Resources.Add("AgreementSpanStyle", new Style(typeof(Span))
            {
                Setters =
                {
                    new Setter { Property = Span.TextColorProperty, Value = Color.Black },
                    new Setter { Property = Span.FontSizeProperty, Value = 14d },
                    new Setter { Property = Span.FontFamilyProperty, Value = FindAppResource("NormalFont") }
                }
            });
            Resources.Add("LinkLabelStyle", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.TextColorProperty, Value = Color.Blue },
                    new Setter { Property = Label.TextDecorationsProperty, Value = TextDecorations.Underline },
                    new Setter { Property = Label.FontSizeProperty, Value = 14d },
                    new Setter { Property = Label.FontFamilyProperty, Value = FindAppResource("NormalFont") }
                }
            });

            CloseWhenBackgroundIsClicked = false;
            NavigationPage.SetHasNavigationBar(this, false);

            var revertBoolConverter = (IValueConverter)Resources["RevertBoolValueConverter"];

            // Agreement step
            var agreementGrid = new Grid
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = new GridLength(10) },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = new GridLength(50) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };

            var headerLabel = new Label
            {
                Text = (string)ProvideTranslation("AgreementTitle"),
                FontSize = 20,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            agreementGrid.Children.Add(headerLabel, 0, 0);

            var descriptionLabel = new Label
            {
                Text = (string)ProvideTranslation("AgreementDescription"),
                Style = (Style)Resources["AgreementLabelStyle"]
            };
            agreementGrid.Children.Add(descriptionLabel, 0, 1);

            var termsSpan = new Span
            {
                Text = (string)ProvideTranslation("TermsOfService"),
                Style = (Style)Resources["LinkLabelStyle"]
            };
            termsSpan.GestureRecognizers.Add(CreateTap("OpenTosCommand"));
            var andSpan = new Span
            {
                Text = (string)ProvideTranslation("And"),
                Style = (Style)Resources["AgreementSpanStyle"]
            };
            var privacySpan = new Span
            {
                Text = (string)ProvideTranslation("PrivacyPolicy"),
                Style = (Style)Resources["LinkLabelStyle"]
            };
            privacySpan.GestureRecognizers.Add(CreateTap("OpenPrivacyCommand"));
            var suffixSpan = new Span
            {
                Text = (string)ProvideTranslation("AgreementSuffix"),
                Style = (Style)Resources["AgreementSpanStyle"]
            };
            var linksLabel = new Label
            {
                FormattedText = new FormattedString
                {
                    Spans = { termsSpan, andSpan, privacySpan, suffixSpan }
                }
            };
            agreementGrid.Children.Add(linksLabel, 0, 2);

            var checkGrid = new Grid
            {
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };

            var errorLabel = new Label
            {
                Text = (string)ProvideTranslation("AgreementRequired"),
                FontSize = 12,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.Red,
                Margin = new Thickness(10, 0, 10, 0),
                FontAttributes = FontAttributes.Bold,
                FontFamily = (string)FindAppResource("BoldFont"),
                LineHeight = 1,
                MaxLines = 1
            };
            errorLabel.SetBinding(VisualElement.IsVisibleProperty, "ShowNoticeUserAgreePolicy.Value");
            checkGrid.Children.Add(errorLabel, 0, 0);

            checkBoxLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Spacing = 0
            };
            agreementCheckBox = new CheckBox
            {
                IsChecked = false,
                Color = CheckColor,
                Scale = 1.4
            };
            checkBoxLayout.Children.Add(agreementCheckBox);
            var checkImage = new CachedImage
            {
                Aspect = Aspect.AspectFit,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(10, 0, 25, 0),
                Source = (ImageSource)(string)ProvideTranslation("AgreementCheckImage"),
                Scale = 1.05
            };
            checkBoxLayout.Children.Add(checkImage);
            checkGrid.Children.Add(checkBoxLayout, 0, 1);

            var checkFrame = new Frame
            {
                CornerRadius = 10,
                HasShadow = false,
                Margin = new Thickness(10, 0, 10, 10),
                Padding = new Thickness(0),
                Content = checkGrid
            };
            agreementGrid.Children.Add(checkFrame, 0, 4);

            var agreementButtons = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            agreementButtons.Children.Add(CreateButton("Cancel", "DisagreeCommand", false, CornerRadiusFor(22f, 25f)));
            agreementButtons.Children.Add(CreateButton("Agree", "AgreeCommand", true, CornerRadiusFor(22f, 25f)));
            agreementGrid.Children.Add(agreementButtons, 0, 5);

            var agreementFrame = new Frame
            {
                CornerRadius = 15,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(20),
                Margin = new Thickness(10),
                HasShadow = false,
                BackgroundColor = Color.White,
                Content = agreementGrid
            };
            agreementFrame.SetBinding(VisualElement.IsVisibleProperty, "IsBindAccountAgreementPage.Value");

            // Message step
            var messageGrid = new Grid
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star }
                }
            };

            var agreementTextRow = new RowDefinition();
            agreementTextRow.SetBinding(RowDefinition.HeightProperty, new Binding("ShowAgreementTextPopup.Value", converter: (IValueConverter)Resources["AgreementTextRowHeightConverter"]));
            var contentGrid = new Grid
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(50) },
                    agreementTextRow,
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };

            var backgroundImage = new CachedImage
            {
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("agreement_background.png"),
                Aspect = Aspect.Fill
            };
            Grid.SetRowSpan(backgroundImage, 3);
            contentGrid.Children.Add(backgroundImage, 0, 0);

            var headerImage = new CachedImage
            {
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("agreement_header.png"),
                Aspect = Aspect.AspectFit
            };
            contentGrid.Children.Add(headerImage, 0, 0);

            var titleLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0
            };
            titleLabel = new Label
            {
                FontSize = FontSizeForIdiom(16, 24),
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.OrangeRed,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontFamily = (string)FindAppResource("BoldFont")
            };
            titleLabel.SetBinding(Label.TextProperty, "agreementTitle.Value");
            titleLayout.Children.Add(titleLabel);
            contentGrid.Children.Add(titleLayout, 0, 0);

            var agreementTextGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            var agreementTextList = new CollectionView
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Always,
                BackgroundColor = Color.Transparent
            };
            agreementTextList.SetBinding(ItemsView.ItemsSourceProperty, "agreementTextList.Value");
            agreementTextList.ItemTemplate = new DataTemplate(CreateAgreementTextItem);
            var agreementTextFrame = new Frame
            {
                CornerRadius = 15,
                HasShadow = false,
                Margin = new Thickness(10, 10, 10, 3),
                Padding = new Thickness(5),
                BackgroundColor = Color.White,
                BorderColor = Color.Silver,
                Content = agreementTextList
            };
            agreementTextFrame.SetBinding(VisualElement.IsVisibleProperty, "ShowAgreementTextPopup.Value");
            agreementTextGrid.Children.Add(agreementTextFrame, 0, 0);
            contentGrid.Children.Add(agreementTextGrid, 0, 1);

            var messageLabel = new Label
            {
                Text = (string)ProvideTranslation("AgreementMessage"),
                FontSize = 15,
                TextColor = Color.Black,
                Margin = new Thickness(10)
            };
            var messageFrame = new Frame
            {
                CornerRadius = 15,
                HasShadow = false,
                Margin = new Thickness(10, 10, 10, 3),
                Padding = new Thickness(5),
                BackgroundColor = Color.White,
                BorderColor = Color.Silver,
                Content = messageLabel
            };
            messageFrame.SetBinding(VisualElement.IsVisibleProperty, "ShowDisagreeAgreementTextPopup.Value");
            contentGrid.Children.Add(messageFrame, 0, 1);

            var confirmButtons = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(10, 0, 10, 10)
            };
            confirmButtons.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowCloseButton.Value", converter: revertBoolConverter));
            confirmButtons.Children.Add(CreateButton("Cancel", "DisagreeCommand", false, CornerRadiusFor(16f, 25f)));
            confirmButtons.Children.Add(CreateButton("Agree", "AgreeCommand", true, CornerRadiusFor(16f, 25f)));
            contentGrid.Children.Add(confirmButtons, 0, 2);

            var closeButtons = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(10, 0, 10, 10)
            };
            closeButtons.SetBinding(VisualElement.IsVisibleProperty, "ShowDisagreeAgreementTextPopup.Value");
            closeButtons.Children.Add(CreateButton("Close", "DisagreeCommand", true, CornerRadiusFor(16f, 25f)));
            contentGrid.Children.Add(closeButtons, 0, 2);

            var contentFrame = new Frame
            {
                CornerRadius = 15,
                Padding = new Thickness(0),
                HasShadow = false,
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(10, 30, 10, 10),
                Content = contentGrid
            };
            contentFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBindAccountAgreementPage.Value", converter: revertBoolConverter));
            messageGrid.Children.Add(contentFrame, 0, 0);

            var closeImage = new CachedImage
            {
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("close.png"),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            closeImage.SetBinding(VisualElement.IsVisibleProperty, "ShowCloseButton.Value");
            closeImage.GestureRecognizers.Add(CreateTap("ClosePopUpCommand"));
            messageGrid.Children.Add(closeImage, 0, 0);

            var rootLayout = new StackLayout();
            rootLayout.Children.Add(agreementFrame);
            rootLayout.Children.Add(messageGrid);
            Content = rootLayout;

            // The page model's Init looks the check box and its layout up by these names.
            var nameScope = new NameScope();
            NameScope.SetNameScope(this, nameScope);
            ((INameScope)nameScope).RegisterName("checkNoticeAgreement", agreementCheckBox);
            ((INameScope)nameScope).RegisterName("stackViewToAnimate", checkBoxLayout);
        }

        /// <summary>
        /// One row of the agreement text list; the item is the message text itself.
        /// </summary>
        private static object CreateAgreementTextItem()
        {
            var label = new Label
            {
                FontSize = 14,
                TextColor = Color.Black,
                Margin = new Thickness(10)
            };
            // The "." path binds to the item itself, so each ItemsSource element is shown as its
            // own text.
            label.SetBinding(Label.TextProperty, ".");
            return label;
        }

        private static Frame CreateButton(string textKey, string commandPath, bool filled, float cornerRadius)
        {
            // When filled, the button is an orange block with white text and a white border;
            // otherwise it is an orange outline with orange text.
            var frame = new Frame
            {
                HasShadow = false,
                CornerRadius = cornerRadius,
                WidthRequest = 65,
                BorderColor = filled ? Color.White : AccentColor,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0),
                Content = new Label
                {
                    Text = (string)ProvideTranslation(textKey),
                    FontSize = 18,
                    TextColor = filled ? Color.White : AccentColor,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                }
            };
            if (filled)
            {
                frame.BackgroundColor = AccentColor;
            }
            frame.GestureRecognizers.Add(CreateTap(commandPath));
            return frame;
        }

        private static TapGestureRecognizer CreateTap(string commandPath)
        {
            var tap = new TapGestureRecognizer();
            // The path resolves against the binding context the element inherits from the page, so
            // the command must exist on the page model.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            return tap;
        }

        private static float CornerRadiusFor(float iOS, float android)
        {
            if (Device.RuntimePlatform == Device.iOS)
                return iOS;
            if (Device.RuntimePlatform == Device.Android)
                return android;
            // Platforms other than iOS and Android fall back to Frame's default radius; the
            // agreement step's buttons, for example, get 22 on iOS and 25 on Android.
            return (float)Frame.CornerRadiusProperty.DefaultValue;
        }

        private static double FontSizeForIdiom(double phone, double tablet)
        {
            if (Device.Idiom == TargetIdiom.Phone)
                return phone;
            if (Device.Idiom == TargetIdiom.Tablet)
                return tablet;
            // Idioms other than phone and tablet use Label's default size.
            return (double)Label.FontSizeProperty.DefaultValue;
        }

        private static object ProvideTranslation(string key)
        {
            // The extension is called directly with a null service provider, and callers cast the
            // result to string or ImageSource.
            return ((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        private static object FindAppResource(string key)
        {
            // Needs a running Application whose resources contain the requested key, such as
            // "NormalFont" or "BoldFont", before the page is built.
            return Application.Current.Resources[key];
        }
    }
}
