using System;
using System.Collections.Generic;

/// <summary>
/// Keeps the local notifications the game schedules when it goes to the background: at most one
/// per kind, each with its fire time in local time. ClearNotifications cancels them all.
/// </summary>
public class NotificationsManager : SingletonBehaviour<NotificationsManager>
{
    public enum NotificationKind
    {
        SupplyDrop,
        IncentivizedAd,
        AreaUnlock
    }

    public class ScheduledNotification
    {
        public NotificationKind Kind
        {
            get;
            set;
        }

        /// <summary>
        /// Local time at which the notification fires.
        /// </summary>
        public DateTime FireTime
        {
            get;
            set;
        }
    }

    private List<ScheduledNotification> scheduledNotifications = new List<ScheduledNotification>();

    public List<ScheduledNotification> ScheduledNotifications
    {
        get { return scheduledNotifications; }
    }

    public void ClearNotifications()
    {
        scheduledNotifications.Clear();
    }

    /// <summary>
    /// Supply drops are ready again; fireTime is local.
    /// </summary>
    public void ScheduleSupplyDropNotification(DateTime fireTime)
    {
        Schedule(NotificationKind.SupplyDrop, fireTime);
    }

    /// <summary>
    /// The ad bonus has run out; fireTime is UTC (Statistics.InterstitialAdResetTime).
    /// </summary>
    public void ScheduleIncentivizedAdNotification(DateTime fireTime)
    {
        Schedule(NotificationKind.IncentivizedAd, fireTime.ToLocalTime());
    }

    /// <summary>
    /// A map area gets unlocked; fireTime is local.
    /// </summary>
    public void ScheduleAreaUnlockNotification(DateTime fireTime)
    {
        Schedule(NotificationKind.AreaUnlock, fireTime);
    }

    private void Schedule(NotificationKind kind, DateTime localFireTime)
    {
        // A newer schedule of the same kind replaces the earlier one.
        scheduledNotifications.RemoveAll(x => x.Kind == kind);
        scheduledNotifications.Add(new ScheduledNotification { Kind = kind, FireTime = localFireTime });
    }
}
