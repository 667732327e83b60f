/*
 * Implements the long-press effect. Pressing down hides the element's close frame and schedules
 * the element's command after its configured duration. Lifting or cancelling the touch shows the
 * frame again and removes the scheduled call, so the command runs only if the press lasts the full
 * duration. The touch handler is attached to Control, or to Container when there is no native
 * control.
 */
using System;
using Android.OS;
using Android.Runtime;
using Android.Views;
using EvroTro.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportEffect(typeof(EvroTro.Droid.Effects.AndroidLongPressedEffect), nameof(LongPressedEffect))]
namespace EvroTro.Droid.Effects
{
    public class AndroidLongPressedEffect : PlatformEffect
    {
        /// <summary>
        /// The same Handler both posts and removes ExecuteCommand.
        /// </summary>
        Handler handler = new Handler();
        /// <summary>
        /// Guards against subscribing the touch handler twice and against unsubscribing when it is
        /// not attached.
        /// </summary>
        bool _attached;

        public static void Initialize()
        {
        }

        protected override void OnAttached()
        {
            if (!_attached)
            {
                if (Control is null)
                {
                    Container.Pressed = true;
                    Container.Touch += Control_LongClick;
                }
                else
                {
                    Control.Pressed = true;
                    Control.Touch += Control_LongClick;
                }
                _attached = true;
            }
        }

        void Control_LongClick(object sender, Android.Views.View.TouchEventArgs e)
        {
            if (e.Event.Action == MotionEventActions.Down)
            {
                LongPressedEffect.SetCloseFrameVisible(Element, false);
                // The duration is multiplied by 1000 to get milliseconds, so a duration of 2
                // schedules the command 2000 ms after the finger goes down.
                handler.PostDelayed(ExecuteCommand, LongPressedEffect.GetLongPressDuration(Element) * 1000);

            }
            else if (e.Event.Action == MotionEventActions.Up || e.Event.Action == MotionEventActions.Cancel)
            {
                LongPressedEffect.SetCloseFrameVisible(Element, true);
                handler.RemoveCallbacks(ExecuteCommand);

            };

        }

        void ExecuteCommand()
        {
            var cmd = LongPressedEffect.GetCommand(Element);
            // The command may be unset; when it is set, it runs with the element's command
            // parameter.
            cmd?.Execute(LongPressedEffect.GetCommandParameter(Element));
        }

        protected override void OnDetached()
        {
            if (_attached)
            {
                handler.RemoveCallbacks(ExecuteCommand);

                if (Control is null)
                {
                    Container.Pressed = true;
                    Container.Touch -= Control_LongClick;
                }
                else
                {
                    Control.Pressed = true;
                    Control.Touch -= Control_LongClick;
                }
                _attached = false;
            }
        }
    }
}
