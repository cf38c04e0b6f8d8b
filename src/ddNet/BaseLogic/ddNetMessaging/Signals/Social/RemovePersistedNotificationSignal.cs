using System;

namespace ddNet.BaseLogic.ddNetMessaging.Signals.Social
{
    /// <summary>
    /// Names a stored notification to remove.
    /// </summary>
    public class RemovePersistedNotificationSignal
    {
        public Guid NotificationId { get; set; }
    }
}
