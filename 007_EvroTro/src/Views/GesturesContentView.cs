/*
 * Turns swipes, reported by calling its public OnSwipe methods, into notifications. Each of the
 * four directions raises its own event with null arguments, and left and right first run a
 * bindable command. Subclasses can override the On methods.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace EvroTro.Views
{
	public class GesturesContentView : ContentView
	{
		/// <summary>
		/// Has no default, so the command stays null until it is set or bound, and a null command
		/// is simply skipped.
		/// </summary>
		public static readonly BindableProperty RightSwipeCommandProperty = BindableProperty.Create(nameof(RightSwipeCommand), typeof(ICommand), typeof(GesturesContentView));

		public static readonly BindableProperty LeftSwipeCommandProperty = BindableProperty.Create(nameof(LeftSwipeCommand), typeof(ICommand), typeof(GesturesContentView));

		public ICommand RightSwipeCommand
		{
			get => (ICommand)GetValue(RightSwipeCommandProperty);
			set => SetValue(RightSwipeCommandProperty, value);
		}

		public ICommand LeftSwipeCommand
		{
			get => (ICommand)GetValue(LeftSwipeCommandProperty);
			set => SetValue(LeftSwipeCommandProperty, value);
		}

		public event EventHandler SwipeDown;

		public event EventHandler SwipeTop;

		public event EventHandler SwipeLeft;

		public event EventHandler SwipeRight;

		public virtual void OnSwipeDown() => SwipeDown?.Invoke(this, null);

		public virtual void OnSwipeTop() => SwipeTop?.Invoke(this, null);

		public virtual void OnSwipeLeft()
		{
			// A null command or CanExecute returning false skips Execute. The event below fires
			// either way, after any command.
			if (LeftSwipeCommand?.CanExecute(null) == true)
				LeftSwipeCommand.Execute(null);
			SwipeLeft?.Invoke(this, null);
		}

		public virtual void OnSwipeRight()
		{
			if (RightSwipeCommand?.CanExecute(null) == true)
				RightSwipeCommand.Execute(null);
			SwipeRight?.Invoke(this, null);
		}
	}
}
