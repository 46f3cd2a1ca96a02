using System;
using Pelnelin;
using Unity.Notifications;

/// <summary>
/// Local notifications. On quit the pending ones are replaced by a daily reward reminder a day
/// later; destroying the manager first keeps whatever was scheduled.
/// </summary>
[UnitySingleton(UnitySingletonAttribute.Type.CreateOnNewGameObject, false)]
public class NotificationManager : UnitySingleton<NotificationManager>
{
    const int ReminderDelaySeconds = 24 * 60 * 60;

    public static void ScheduleNotification(int delaySeconds)
    {
        LocalNotifications.Schedule(Localizer.GetText("DAILY_REWARD"), DateTime.Now.AddSeconds(delaySeconds));
    }

    void OnApplicationQuit()
    {
        LocalNotifications.CancelAll();
        ScheduleNotification(ReminderDelaySeconds);
    }
}
