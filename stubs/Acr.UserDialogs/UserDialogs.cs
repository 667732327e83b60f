// Stand-in for Acr.UserDialogs: UserDialogs.Instance. Headless there is no screen, so the dialogs are state a
// host or a test can read on the UserDialogs object: Loading shows a blocking progress dialog until it is
// hidden or disposed (IsLoadingShown while any is open), Toast records its message (Toasts). ConfirmAsync
// needs a person's answer, which a device gives: here it records the question (Confirms) and answers as if
// the dialog was dismissed, false.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public enum MaskType
    {
        Black
    }

    public interface IProgressDialog : IDisposable
    {
        void Hide();
    }

    public interface IUserDialogs
    {
        IProgressDialog Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null);

        IDisposable Toast(string message);

        Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null);
    }

    public class UserDialogs : IUserDialogs
    {
        private readonly List<Dialog> _shown = new List<Dialog>();
        private readonly List<string> _toasts = new List<string>();
        private readonly List<string> _confirms = new List<string>();

        public static IUserDialogs Instance { get; } = new UserDialogs();

        public bool IsLoadingShown
        {
            get
            {
                lock (_shown)
                {
                    return _shown.Count > 0;
                }
            }
        }

        public IReadOnlyList<string> Toasts
        {
            get
            {
                lock (_toasts)
                {
                    return _toasts.ToArray();
                }
            }
        }

        public IReadOnlyList<string> Confirms
        {
            get
            {
                lock (_confirms)
                {
                    return _confirms.ToArray();
                }
            }
        }

        // The Android head passes its Activity; headless there is nothing to attach to.
        public static void Init(object activity)
        {
        }

        public IProgressDialog Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null)
        {
            var dialog = new Dialog(this);
            if (show)
            {
                lock (_shown)
                {
                    _shown.Add(dialog);
                }
            }

            return dialog;
        }

        public IDisposable Toast(string message)
        {
            lock (_toasts)
            {
                _toasts.Add(message);
            }

            return new Dialog(this);
        }

        public Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null)
        {
            lock (_confirms)
            {
                _confirms.Add(message);
            }

            return Task.FromResult(false);
        }

        private sealed class Dialog : IProgressDialog
        {
            private readonly UserDialogs _owner;

            public Dialog(UserDialogs owner)
            {
                _owner = owner;
            }

            public void Hide()
            {
                lock (_owner._shown)
                {
                    _owner._shown.Remove(this);
                }
            }

            public void Dispose()
            {
                Hide();
            }
        }
    }
}
