/*
 * Plays the device's default alarm sound for errors and its default notification sound for
 * success, through RingtoneManager. It uses the application context, so callers need no activity.
 */
using Android.App;
using Android.Media;

namespace Dalberen.Mobile.Droid.Services;

public static class PlaySoundService
{
    public static void PlaySystemErrorSound()
    {
        var context = Application.Context;

        var uri = RingtoneManager.GetDefaultUri(RingtoneType.Alarm);

        var ringtone = RingtoneManager.GetRingtone(context.ApplicationContext, uri);
        ringtone.Play();
    }    
    public static void PlaySystemSuccessSound()
    {
        var context = Application.Context;

        var uri = RingtoneManager.GetDefaultUri(RingtoneType.Notification);

        var ringtone = RingtoneManager.GetRingtone(context.ApplicationContext, uri);
        ringtone.Play();
    }
}
