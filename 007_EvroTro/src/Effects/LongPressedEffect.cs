/*
 * Registers a routing effect under EffectId and declares four attached bindable properties; each
 * static Get/Set pair reads or writes the property on whatever element it is attached to, so the
 * values live on that element, not on the effect instance.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace EvroTro.Effects
{
    /// <summary>
    /// Runs Command with CommandParameter when the element is held down for LongPressDuration
    /// seconds (the platform effect does the timing); CloseFrameVisible is set while it is held.
    /// </summary>
    public class LongPressedEffect : RoutingEffect
    {
        /// <summary>
        /// The id joins Effects.ResolutionGroupName with the class name and must match the id the
        /// platform effect is exported under, or the effect resolves to nothing.
        /// </summary>
        public const string EffectId = Effects.ResolutionGroupName + "." + nameof(LongPressedEffect);

        public LongPressedEffect() : base(EffectId)
        {
        }

        /// <summary>
        /// Each attached property is created with its type's default, so a view without them reads
        /// null, null, 0 or false.
        /// </summary>
        public static readonly BindableProperty CommandProperty =
            BindableProperty.CreateAttached("Command", typeof(ICommand), typeof(LongPressedEffect), default(ICommand));

        public static ICommand GetCommand(BindableObject view)
        {
            // Cast without a null check; returns null when no command was attached.
            return (ICommand)view.GetValue(CommandProperty);
        }

        public static void SetCommand(BindableObject view, ICommand value)
        {
            view.SetValue(CommandProperty, value);
        }

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.CreateAttached("CommandParameter", typeof(object), typeof(LongPressedEffect), default(object));

        public static object GetCommandParameter(BindableObject view)
        {
            return view.GetValue(CommandParameterProperty);
        }

        public static void SetCommandParameter(BindableObject view, object value)
        {
            view.SetValue(CommandParameterProperty, value);
        }

        /// <summary>
        /// In seconds.
        /// </summary>
        public static readonly BindableProperty LongPressDurationProperty =
            BindableProperty.CreateAttached("LongPressDuration", typeof(int), typeof(LongPressedEffect), default(int));

        public static int GetLongPressDuration(BindableObject view)
        {
            // An unset duration reads as 0, the int default.
            return (int)view.GetValue(LongPressDurationProperty);
        }

        public static void SetLongPressDuration(BindableObject view, int value)
        {
            view.SetValue(LongPressDurationProperty, value);
        }

        public static readonly BindableProperty CloseFrameVisibleProperty =
            BindableProperty.CreateAttached("CloseFrameVisible", typeof(bool), typeof(LongPressedEffect), default(bool));

        public static bool GetCloseFrameVisible(BindableObject view)
        {
            // Reads false until something sets it.
            return (bool)view.GetValue(CloseFrameVisibleProperty);
        }

        public static void SetCloseFrameVisible(BindableObject view, bool value)
        {
            view.SetValue(CloseFrameVisibleProperty, value);
        }
    }
}
