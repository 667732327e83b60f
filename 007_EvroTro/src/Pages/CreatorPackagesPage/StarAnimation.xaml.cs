/*
 * Plays a repeating animation on the image: two scale pulses, then a horizontal shake, over 2 s in
 * total, followed by a 5 s pause before the next cycle. The constructor starts the first cycle.
 * When a cycle finds the view has no parent, the loop ends and sets stopped. OnParentSet then
 * restarts it when the view is attached again.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvroTro.Pages.CreatorPackagesPage
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class StarAnimation : ContentView
	{
		/// <summary>
		/// Set when the delayed restart finds the view detached; it tells OnParentSet that the loop
		/// has ended and must be started again.
		/// </summary>
		private bool stopped;

		public StarAnimation ()
		{
			InitializeComponent ();
			GetAnimation ();
		}

		protected override void OnParentSet()
		{
			base.OnParentSet ();
			// Restarts only a loop that has ended; starting one while a cycle is still pending
			// would run two overlapping loops.
			if (Parent != null && stopped)
			{
				stopped = false;
				GetAnimation ();
			}
		}

		private Animation GetGrowAnimation()
		{
			Animation grow = new Animation ();

			// Keyframes use the scale read at call time: hold for the first tenth, then pulse
			// twice to 1.1 times and back, e.g. 1 to 1.1 to 1 twice.
			grow.WithConcurrent (d => image.Scale = d, image.Scale, image.Scale, Easing.Linear, 0, 0.1);
			grow.WithConcurrent (d => image.Scale = d, image.Scale, image.Scale*1.1, Easing.Linear, 0.1, 0.4);
			grow.WithConcurrent (d => image.Scale = d, image.Scale*1.1, image.Scale, Easing.Linear, 0.4, 0.5);
			grow.WithConcurrent (d => image.Scale = d, image.Scale, image.Scale*1.1, Easing.Linear, 0.5, 0.8);
			grow.WithConcurrent (d => image.Scale = d, image.Scale*1.1, image.Scale, Easing.Linear, 0.8, 1);

			return grow;
		}

		private Animation GetShakeAnimation()
		{
			double shakeDistance = 5;
			Animation shake = new Animation ();

			// Each tenth jumps 5 units right or left of the start position and slides back to it;
			// the last fifth of the shake stays still.
			shake.WithConcurrent (d => image.TranslationX = d, image.TranslationX + shakeDistance, image.TranslationX, Easing.Linear, 0, 0.1);
			shake.WithConcurrent (d => image.TranslationX = d, image.TranslationX - shakeDistance, image.TranslationX, Easing.Linear, 0.1, 0.2);
			shake.WithConcurrent (d => image.TranslationX = d, image.TranslationX + shakeDistance, image.TranslationX, Easing.Linear, 0.2, 0.3);
			shake.WithConcurrent (d => image.TranslationX = d, image.TranslationX - shakeDistance, image.TranslationX, Easing.Linear, 0.3, 0.4);
			shake.WithConcurrent (d => image.TranslationX = d, image.TranslationX + shakeDistance, image.TranslationX, Easing.Linear, 0.4, 0.5);
			shake.WithConcurrent (d => image.TranslationX = d, image.TranslationX - shakeDistance, image.TranslationX, Easing.Linear, 0.5, 0.6);
			shake.WithConcurrent (d => image.TranslationX = d, image.TranslationX + shakeDistance, image.TranslationX, Easing.Linear, 0.6, 0.7);
			shake.WithConcurrent (d => image.TranslationX = d, image.TranslationX - shakeDistance, image.TranslationX, Easing.Linear, 0.7, 0.8);

			return shake;
		}

		private Animation GetAnimation()
		{
			Animation animation = new Animation ();
			// Grow fills the first half and shake the second, so with length 2000 each runs for
			// 1000 ms.
			animation.Add (0, 0.5, GetGrowAnimation ());
			animation.Add (0.5, 1, GetShakeAnimation ());
			// A new GUID per commit gives every cycle its own animation name.
			animation.Commit (this, Guid.NewGuid ().ToString (), rate: 10000, length: 2000, easing: Easing.Linear, finished: (d, b) => 
			{
				// Resets the scale so the next cycle's grow keyframes start from 1.
				image.Scale = 1;
				// Waits 5 s, then commits a fresh sequence, so the cycle repeats while the view is on screen.
				Task.Run(async()=>{
					await Task.Delay(5000);
					Device.BeginInvokeOnMainThread(() =>
					{
						if (Parent == null)
						{
							stopped = true;
							return;
						}
						GetAnimation();
					});
				});
			});
			
			return animation;
		}
	}
}
