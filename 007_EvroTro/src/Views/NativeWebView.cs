/*
 * Extends the Xamarin.Forms WebView with two bindable string properties, Uri and GameOrientation,
 * both defaulting to null. They are plain wrappers over GetValue and SetValue, so they take part
 * in data binding and change notification; nothing in this class itself reads them or loads
 * content from them.
 */
using System;
using Xamarin.Forms;

namespace EvroTro.Views
{
    public class NativeWebView : WebView
    {
        public static readonly BindableProperty UriProperty = BindableProperty.Create(
            propertyName: "Uri",
            returnType: typeof(string),
            declaringType: typeof(NativeWebView),
            defaultValue: default(string));

        public static readonly BindableProperty GameOrientationProperty = BindableProperty.Create(
            propertyName: "GameOrientation",
            returnType: typeof(string),
            declaringType: typeof(NativeWebView),
            defaultValue: default(string));

        public string Uri
        {
            get { return (string)GetValue(UriProperty); }
            set { SetValue(UriProperty, value); }
        }

        public string GameOrientation
        {
            get { return (string)GetValue(GameOrientationProperty); }
            set { SetValue(GameOrientationProperty, value); }
        }
    }
}
