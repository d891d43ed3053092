
/*
 * Notification contract with Start and Destroy calls, scheduling by channel, title, text and
 * minutes, and unscheduling everything or one integer id.
 */
namespace CyreLor.NOTIFICATIONS
{
    public interface INotificationLogic
    {
        void Start();

        void Destroy();

        void UnShedule();
        void UnShedule(int notificationId);

        void Shedule(string channelId, string title, string text, int minutes);
    }
}
