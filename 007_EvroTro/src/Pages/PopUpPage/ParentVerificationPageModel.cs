/*
 * Runs a three-digit check: the constructor picks three random digits shown as localized words,
 * and the view sends tapped digits one at a time through VerificationCommand. After three taps the
 * answer is compared position by position; a match closes the popup and raises TaskCompleted,
 * while a mismatch clears and shakes the form or, on the third failure, just closes. Every close
 * goes through ClosePopup, which raises ClosePopupEventHandler.
 */
using EvroTro.Services.Data;
using EvroTro.Services.Data.Models;
using FreshMvvm;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace EvroTro.Pages.PopUpPage
{
    public class ParentVerificationPageModel : ViewModels.PageModelBase
    {
        private int _TryCount;
        private readonly AsyncReactiveCommand<string> _VerificationCommand = new AsyncReactiveCommand<string>();
        private readonly ReactiveProperty<string> _VerificationAnswer = new ReactiveProperty<string>();
        private readonly ReactiveProperty<string> _UserAnswer = new ReactiveProperty<string>();
        Random _Random = new Random();
        /// <summary>
        /// Target digits and tapped digits in tap order; both become null when the popup closes.
        /// </summary>
        private List<int> _Num = new List<int>();
        private List<int> _AnswerNum = new List<int>();
        /// <summary>
        /// Replaced in Init by the page's named form grid, which Shake animates.
        /// </summary>
        Grid _Grid = new Grid();

        public event EventHandler TaskCompleted;
        public event EventHandler ClosePopupEventHandler;

        public ParentVerificationPageModel()
        {
            // Random.Next's upper bound is exclusive, so each digit is 1 to 9; digits may repeat.
            for (int i = 0; i < 3; i++)
            {
                _Num.Add(_Random.Next(1, 10));
            }
            List<string> verificationAnswerStringList = ChangeToNumberString(_Num);
            verificationAnswer.Value = string.Join(",", verificationAnswerStringList);
            VerificationCommand.Subscribe(ParentVerificationCommand).AddTo(Disposables);
        }

        public AsyncReactiveCommand<string> VerificationCommand => _VerificationCommand;

        public ReactiveProperty<string> verificationAnswer => _VerificationAnswer;

        public ReactiveProperty<string> userAnswer => _UserAnswer;


        public override void Init(object initData)
        {
            base.Init(initData);
            _Grid = CurrentPage.FindByName<Grid>("ParentVerificationForm");

        }
        /// <summary>
        /// Example: target 3,7,2 and taps 3, 7, 5 give userAnswer "3,7,5", mismatch list [5],
        /// _TryCount 1, then a cleared input and a shake.
        /// </summary>
        private async Task ParentVerificationCommand(string num)
        {
            _AnswerNum.Add(int.Parse(num));
            userAnswer.Value = string.Join(",", _AnswerNum);
            if (_AnswerNum.Count >= 3)
            {
                // Keeps the third digit visible briefly before the result is acted on.
                await Task.Delay(500);
                var sequenceList = FindSequenceList(_Num, _AnswerNum).Any();
                // _TryCount counts only wrong answers; failures one and two allow a retry, and the
                // third closes without raising TaskCompleted.
                if (sequenceList) _TryCount += 1;
                if (sequenceList && _TryCount <= 2)
                {
                    _AnswerNum.Clear();
                    userAnswer.Value = null;
                    await Shake(_Grid);
                }
                else if (sequenceList)
                {
                    await ClosePopup();
                }
                else
                {
                    await ClosePopup();
                    TaskCompleted?.Invoke(null, null);
                }

            }
        }
        /// <summary>
        /// Returns the tapped digits that differ from the target at the same index, walking the
        /// target's length.
        /// </summary>
        private List<int> FindSequenceList(List<int> verList, List<int> userAnList)
        {
            List<int> retList = new List<int>();
            for (int i = 0; i < verList.Count; i++)
            {
                if (verList[i] != userAnList[i])
                    retList.Add(userAnList[i]);
            }
            return retList;
        }

        /// <summary>
        /// A new Command is built on each get; it closes without raising TaskCompleted.
        /// </summary>
        public Command CloseCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await ClosePopup();
                });
            }
        }
        /// <summary>
        /// Six 50 ms moves of shrinking amplitude, then TranslationX is reset so the view ends at
        /// rest.
        /// </summary>
        private async Task Shake(View view)
        {
            uint time = 50;
            await view.TranslateTo(-15, 0, time);
            await view.TranslateTo(15, 0, time);
            await view.TranslateTo(-10, 0, time);
            await view.TranslateTo(10, 0, time);
            await view.TranslateTo(-5, 0, time);
            await view.TranslateTo(5, 0, time);
            view.TranslationX = 0;
        }


        /// <summary>
        /// Clears the digits, pops the topmost popup, and only then raises ClosePopupEventHandler
        /// with null sender and arguments.
        /// </summary>
        private async Task ClosePopup()
        {
            verificationAnswer.Value = null;
            _Num = null;
            _AnswerNum = null;
            userAnswer.Value = null;
            // close popup
            await PopupNavigation.Instance.PopAsync();
            ClosePopupEventHandler?.Invoke(null, null);
        }

        /// <summary>
        /// Digits outside 1 to 9 match no case and are dropped.
        /// </summary>
        private List<string> ChangeToNumberString(List<int> changeObject)
        {
            List<string> retStr = new List<string>();
            foreach (var item in changeObject)
            {
                switch (item)
                {
                    case 1:
                        retStr.Add(AppResources.One);
                        break;
                    case 2:
                        retStr.Add(AppResources.Two);
                        break;
                    case 3:
                        retStr.Add(AppResources.Three);
                        break;
                    case 4:
                        retStr.Add(AppResources.Four);
                        break;
                    case 5:
                        retStr.Add(AppResources.Five);
                        break;
                    case 6:
                        retStr.Add(AppResources.Six);
                        break;
                    case 7:
                        retStr.Add(AppResources.Seven);
                        break;
                    case 8:
                        retStr.Add(AppResources.Eight);
                        break;
                    case 9:
                        retStr.Add(AppResources.Nine);
                        break;
                }
            }
            return retStr;
        }



    }
}
