/*
 * An image carrying a bindable FileTypes value, Undefined until set; nothing here reacts to
 * changes.
 */
using System;
using EvroTro.Shared.Models;
using Xamarin.Forms;

namespace EvroTro.Views
{
    public class FileTypeButton : Image
    {
        public static readonly BindableProperty FileTypeProperty =
            BindableProperty.Create(
                c.pa(881958735),
                typeof(Enum),
                typeof(FileTypeButton),
                FileTypes.Undefined);

        public FileTypes FileType {
            // The value is stored as Enum, so the getter casts back to FileTypes.
            get { return  (FileTypes)GetValue(FileTypeProperty); }
            set { SetValue(FileTypeProperty, value); }
        }
    }
}
