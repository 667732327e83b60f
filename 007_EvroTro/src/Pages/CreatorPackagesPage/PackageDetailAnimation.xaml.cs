/*
 * Plays a repeating attention animation on SpeakerTextLabel: a two-beat scale pulse and then a
 * horizontal shake, two seconds per run. The constructor starts the first run, and OnParentSet
 * stops it when the view is detached and restarts it on reattach. Each run that ends without being
 * aborted schedules another run five seconds later, but only if the view still sits under an
 * Application and no run is active.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvroTro.Pages.CreatorPackagesPage {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PackageDetailAnimation : ContentView {
        public PackageDetailAnimation() {
            InitializeComponent();
            CreateAnimation();
        }

        /// <summary>
        /// Start and end scales are captured when this is built, so both pulses go from the current
        /// scale to 1.1 times it and back. For example, at scale 1 the label reaches 1.1 at 0.4 and
        /// 0.8, and is back at 1 at 0.5 and 1.0.
        /// </summary>
        Animation AnimateBoom() {
            var animation = new Animation();

            animation.WithConcurrent(d => SpeakerTextLabel.Scale = d, SpeakerTextLabel.Scale, SpeakerTextLabel.Scale,easing: Easing.Linear, beginAt: 0, finishAt: 0.1);
            animation.WithConcurrent(d => SpeakerTextLabel.Scale = d, SpeakerTextLabel.Scale, SpeakerTextLabel.Scale*1.1, easing: Easing.Linear,beginAt:0.1,finishAt:0.4);
            animation.WithConcurrent(d => SpeakerTextLabel.Scale = d, SpeakerTextLabel.Scale * 1.1, SpeakerTextLabel.Scale,easing: Easing.Linear, beginAt: 0.4, finishAt: 0.5);
            animation.WithConcurrent(d => SpeakerTextLabel.Scale = d, SpeakerTextLabel.Scale, SpeakerTextLabel.Scale*1.1,easing: Easing.Linear, beginAt: 0.5, finishAt: 0.8);
            animation.WithConcurrent(d => SpeakerTextLabel.Scale = d, SpeakerTextLabel.Scale * 1.1, SpeakerTextLabel.Scale,easing: Easing.Linear, beginAt: 0.8, finishAt: 1);

            return animation;
        }

        /// <summary>
        /// Each tenth from 0.0 to 0.8 jumps 5 units off the current TranslationX, alternating right
        /// and left, and eases back to it. The last 0.2 holds still.
        /// </summary>
        Animation AnimateShake() {
            var shakeWeight = 5;
            var animation = new Animation();

            animation.WithConcurrent(d => SpeakerTextLabel.TranslationX = d, SpeakerTextLabel.TranslationX + shakeWeight, SpeakerTextLabel.TranslationX, easing: Easing.Linear, beginAt: 0.0, finishAt: 0.1);
            animation.WithConcurrent(d => SpeakerTextLabel.TranslationX = d, SpeakerTextLabel.TranslationX - shakeWeight, SpeakerTextLabel.TranslationX, easing: Easing.Linear, beginAt: 0.1, finishAt: 0.2);
            animation.WithConcurrent(d => SpeakerTextLabel.TranslationX = d, SpeakerTextLabel.TranslationX + shakeWeight, SpeakerTextLabel.TranslationX, easing: Easing.Linear, beginAt: 0.2, finishAt: 0.3);
            animation.WithConcurrent(d => SpeakerTextLabel.TranslationX = d, SpeakerTextLabel.TranslationX - shakeWeight, SpeakerTextLabel.TranslationX, easing: Easing.Linear, beginAt: 0.3, finishAt: 0.4);
            animation.WithConcurrent(d => SpeakerTextLabel.TranslationX = d, SpeakerTextLabel.TranslationX + shakeWeight, SpeakerTextLabel.TranslationX, easing: Easing.Linear, beginAt: 0.4, finishAt: 0.5);
            animation.WithConcurrent(d => SpeakerTextLabel.TranslationX = d, SpeakerTextLabel.TranslationX - shakeWeight, SpeakerTextLabel.TranslationX, easing: Easing.Linear, beginAt: 0.5, finishAt: 0.6);
            animation.WithConcurrent(d => SpeakerTextLabel.TranslationX = d, SpeakerTextLabel.TranslationX + shakeWeight, SpeakerTextLabel.TranslationX, easing: Easing.Linear, beginAt: 0.6, finishAt: 0.7);
            animation.WithConcurrent(d => SpeakerTextLabel.TranslationX = d, SpeakerTextLabel.TranslationX - shakeWeight, SpeakerTextLabel.TranslationX, easing: Easing.Linear, beginAt: 0.7, finishAt: 0.8);

            return animation;
        }

        /// <summary>
        /// The pulse fills the first half of the 2000 ms run, so the first second. The shake fills
        /// the second half, so each shake step lasts 100 ms.
        /// </summary>
        Animation CreateAnimation() {
            var speakerAnimation = new Animation();
            speakerAnimation.Add(0.0, 0.5, AnimateBoom());
            speakerAnimation.Add(0.5, 1.0, AnimateShake());
            // nameof yields "speakerAnimation", the handle that OnParentSet and AfterAnimaiton
            // look up by literal string. Renaming the local would break those lookups.
            speakerAnimation.Commit(this, nameof(speakerAnimation), rate: 10000, length: 2000,easing: Easing.Linear,finished: (v,x) => {AfterAnimaiton(v,x);});

            return speakerAnimation;
        }

        /// <summary>
        /// The constructor has already started a run, so the running check keeps the first parent
        /// assignment from starting a second one.
        /// </summary>
        protected override void OnParentSet() {
            base.OnParentSet();
            if (Parent == null)
                this.AbortAnimation("speakerAnimation");
            else if (!this.AnimationIsRunning("speakerAnimation"))
                CreateAnimation();
        }

        /// <summary>
        /// Walks Parent links to the root, and is true only when that root is the Application.
        /// </summary>
        bool IsAttachedToApplication() {
            Element element = this;
            while (element.Parent != null)
                element = element.Parent;
            return element is Application;
        }

        /// <summary>
        /// x is the cancelled flag passed by the animation's finished callback, so an abort from
        /// OnParentSet stops the loop.
        /// </summary>
        void AfterAnimaiton(double value, bool x) {
            
            SpeakerTextLabel.Scale = 1;
            // The five-second pause runs on a background task.
            var aTask = Task.Run(async () => {
                await Task.Delay(5000);
                if (!x && IsAttachedToApplication() && !this.AnimationIsRunning("speakerAnimation"))
                    CreateAnimation();                 
            });
        }
    }
}
