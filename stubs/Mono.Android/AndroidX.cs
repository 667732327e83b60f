// Stand-in for the AndroidX bindings the head uses (Xamarin.AndroidX.AppCompat: AppCompatActivity;
// Xamarin.AndroidX.Core: NotificationCompat), kept in the Mono.Android stand-in.
using Android.App;
using Android.Content;

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : Activity
    {
    }
}

namespace AndroidX.Core.App
{
    public class NotificationCompat : Java.Lang.Object
    {
        public abstract class Style : Java.Lang.Object
        {
        }

        public class BigTextStyle : Style
        {
            public string BigText { get; private set; }

            public BigTextStyle SetBigText(string text)
            {
                BigText = text;
                return this;
            }
        }

        public class Builder : Java.Lang.Object
        {
            readonly Notification notification = new Notification();

            public Builder(Context context, string channelId)
            {
                notification.ChannelId = channelId;
            }

            public Builder SetContentIntent(PendingIntent intent) { notification.ContentIntent = intent; return this; }
            public Builder SetContentTitle(string title) { notification.ContentTitle = title; return this; }
            public Builder SetContentText(string text) { notification.ContentText = text; return this; }
            public Builder SetSmallIcon(int icon) { notification.SmallIcon = icon; return this; }
            /// <summary>
            /// Only the style's type name is kept, so BigText never reaches the Notification;
            /// AndroidX applies the style to the notification it builds.
            /// </summary>
            public Builder SetStyle(Style style) { notification.StyleName = style?.GetType().Name; return this; }
            public Builder SetDefaults(int defaults) { notification.Defaults = defaults; return this; }
            public Builder SetAutoCancel(bool autoCancel) { notification.AutoCancel = autoCancel; return this; }
            public Notification Build() => notification;
        }
    }
}
