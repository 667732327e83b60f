/*
 * Initializes notifications, sends one with an optional time that is null when omitted, and
 * cancels them.
 */
using System;
namespace EvroTro.Interfaces
{
    public interface INotificationManager
    {
        void Initialize();

        void SendNotification(string title, string message, DateTime? notifyTime = null);

        void CancelNotification();
    }
}
