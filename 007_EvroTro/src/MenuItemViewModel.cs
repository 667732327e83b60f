/*
 * Wraps an icon, a title and an async action into one bindable menu item. The constructor seeds
 * two reactive properties with the given values and attaches the action to an async command, so
 * executing Command runs the supplied delegate.
 */
using System;
using System.Threading.Tasks;
using EvroTro.ViewModels;
using Reactive.Bindings;
using Xamarin.Forms;

public class MenuItemViewModel : ViewModelBase
    {
        public MenuItemViewModel(ImageSource icon, string title, Func<Task> commandAction)
        {
            _Icon = new ReactiveProperty<ImageSource>(icon);
            _Title = new ReactiveProperty<string>(title);
            _Command = new AsyncReactiveCommand();
            // Each execution of Command invokes commandAction and awaits the task it returns.
            Command.Subscribe(commandAction);
        }
        readonly ReactiveProperty<ImageSource> _Icon;
        public ReactiveProperty<ImageSource> Icon { get { return _Icon; } }
        readonly ReactiveProperty<string> _Title;
        public ReactiveProperty<string> Title { get { return _Title; } }
        readonly AsyncReactiveCommand _Command;
        public AsyncReactiveCommand Command { get { return _Command; } }
    }
