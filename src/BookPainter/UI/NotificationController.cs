/*
 * Schedules local notifications for two upgrade offers and three retention reminders, and keeps a
 * record of each in AppModel.Instance.SendedNotifications, tagged by a key string stored as
 * ExtraData. SetOfferNotification picks both offer times from the current weekday and returns
 * them. SendRetentionNotifications and InitThirdNotification take that pair and skip any reminder
 * whose weekday equals either offer's weekday. Every scheduling path goes through Send. The cancel
 * and remove methods drop records from the same array; some also cancel the scheduled notification
 * and some save AppModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BookPainter.Domain.Configs;
using SyroLio.Core;
using UnityEngine;

namespace BookPainter.UI
{
    public class NotificationController : MonoSingleton<NotificationController>
    {
        public const string GroupKey = "KidsColoringWorld";
        public const string SmallIcon = "small_icon";
        public const string LargeIcon = "large_icon";
        public const string xxhdpiSufix = "_xxhdpi";
        public const string xhdpiSufix = "_xhdpi";
        public const string hdpiSufix = "_hdpi";
        public const string mdpiSufix = "_mdpi";
        public const string ldpiSufix = "_ldpi";

        /// <summary>
        /// Tags stored as a record's ExtraData; records are found again by these, as
        /// InitThirdNotification does.
        /// </summary>
        private const string FirstRetensionMessage = "FirstRetensionMessage";
        private const string SecondRetensionMessage = "SecondRetensionMessage";
        private const string ThirdRetensionMessage = "ThirdRetensionMessage";

        /// <summary>
        /// English texts that serve as lookup keys for TranslateNative; the translated result is
        /// passed on as the notification message.
        /// </summary>
        private const string FirstRetensionMessageKey = "It's time to color along with your child with Kids Coloring World!";
        private const string SecondRetensionMessageKey = "Relax and spend time coloring the farm!";
        private const string ThirdRetensionMessageKey = "'To paint a picture is either very simple or impossible' – Salvador Dali. Find more drawings to color.";

        public const string UpgradeOffering = "UpgradeOffering";
        public const string SuperUpgradeOffering = "SuperUpgradeOffering";
        private const string UpgradeOfferingKey = "We have a mega-discount for a limited time. Hurry!";
        private const string SuperUpgradeOfferingKey = "Super offer: 30% OFF, today only – Afternoon offer!";

        protected override void Init()
        {
            base.Init();
        }

        /// <summary>
        /// Gives the enum name of the system language, for example "English", as the language
        /// argument of TranslateNative.
        /// </summary>
        private string GetSystemLanguage()
        {
            return Application.systemLanguage.ToString();
        }

        /// <summary>
        /// offerTime needs at least two entries, such as the pair from SetOfferNotification; null
        /// or a shorter array throws at the first comparison.
        /// </summary>
        public void SendRetentionNotifications(DateTime[] offerTime)
        {
			ProfilerUtils.Log("SendRetentionNotifications");
            // Only the date of now plus two days is kept, reset to 19:00. Called on a Monday, this
            // targets Wednesday 19:00 and is skipped if either offer falls on a Wednesday, in any
            // week.
            DateTime nextDay = DateTime.Now.AddDays(2);
            nextDay = new DateTime(nextDay.Year, nextDay.Month, nextDay.Day, 19, 0, 0);
            if (offerTime[0].DayOfWeek != nextDay.DayOfWeek && offerTime[1].DayOfWeek != nextDay.DayOfWeek)
            {
                Send(nextDay, Localizator.Instance.TranslateNative(FirstRetensionMessageKey, GetSystemLanguage()), FirstRetensionMessage);
            }
            else
            {
				ProfilerUtils.Log("Offer Date and Retension msg #1 date matches. RETURN - " + offerTime);
            }

            nextDay = DateTime.Now.AddDays(4);
            nextDay = new DateTime(nextDay.Year, nextDay.Month, nextDay.Day, 19, 0, 0);
            if (offerTime[0].DayOfWeek != nextDay.DayOfWeek && offerTime[1].DayOfWeek != nextDay.DayOfWeek)
            {
                Send(nextDay, Localizator.Instance.TranslateNative(SecondRetensionMessageKey, GetSystemLanguage()), SecondRetensionMessage);
            }
            else
            {
				ProfilerUtils.Log("Offer Date and Retension msg #2 date matches. RETURN - " + offerTime);
            }
        }

        /// <summary>
        /// Cancels and removes the first stored third-reminder record, so repeated calls don't
        /// stack copies, then schedules a new one five days out at 19:00; a null offerTime skips
        /// the weekday check.
        /// </summary>
        public void InitThirdNotification(DateTime[] offerTime)
        {
			ProfilerUtils.Log("InitThirdNotification");
            Notification data = null;
            for (int i = 0; i < AppModel.Instance.SendedNotifications.Length; i++)
            {
                if (AppModel.Instance.SendedNotifications[i].ExtraData == ThirdRetensionMessage)
                {
                    data = AppModel.Instance.SendedNotifications[i];
                    break;
                }
            }

            if (data != null)
            {
                CancelNotification(data.NotificationId, data.ExtraData);
            }

            DateTime nextDay = DateTime.Now.AddDays(5);
            nextDay = new DateTime(nextDay.Year, nextDay.Month, nextDay.Day, 19, 0, 0);

            if (offerTime != null)
            {
                if (offerTime[0].DayOfWeek != nextDay.DayOfWeek && offerTime[1].DayOfWeek != nextDay.DayOfWeek)
                {
                    SendThirdRetensionNotification(nextDay);
                }
                else
                {
					ProfilerUtils.Log("Offer Date and Retension msg #3 date matches. RETURN - " + offerTime);
                }
            }
            else
            {
                SendThirdRetensionNotification(nextDay);
            }
        }

        private void SendThirdRetensionNotification(DateTime pushDate)
        {
            Send(pushDate, Localizator.Instance.TranslateNative(ThirdRetensionMessageKey, GetSystemLanguage()), ThirdRetensionMessage);
        }

        /// <summary>
        /// Saturday to Tuesday ask DateUtils.FutureDay for Wednesday (19) first and Saturday (11)
        /// second; Wednesday to Friday swap them. Together the arrays cover all seven days.
        /// </summary>
        public DateTime[] SetOfferNotification()
        {
			ProfilerUtils.Log("SetOfferNotification");
            DayOfWeek[] firstOffer = { DayOfWeek.Saturday, DayOfWeek.Sunday, DayOfWeek.Monday, DayOfWeek.Tuesday };
            DayOfWeek[] secondOffer = { DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday };

            DayOfWeek curDay = DateUtils.CurrentDayOfWeek();
            DateTime firstOfferTime = DateTime.Now;
            DateTime secondOfferTime = DateTime.Now;

            if (firstOffer.Contains(curDay))
            {
                firstOfferTime = DateUtils.FutureDay(DayOfWeek.Wednesday, 19);
                secondOfferTime = DateUtils.FutureDay(DayOfWeek.Saturday, 11);
            }
            else if (secondOffer.Contains(curDay))
            {
                firstOfferTime = DateUtils.FutureDay(DayOfWeek.Saturday, 11);
                secondOfferTime = DateUtils.FutureDay(DayOfWeek.Wednesday, 19);
            }

            // Each offer is scheduled only while no record with its tag exists; both times are
            // returned either way for the retention weekday checks.
            if (!WasNotificationSend(UpgradeOffering))
            {
                SendFirstOfferNotification(firstOfferTime);
            }

            if (!WasNotificationSend(SuperUpgradeOffering))
            {
                SendSecondOfferNotification(secondOfferTime);
            }

            return new[] { firstOfferTime, secondOfferTime };
        }

        private void SendFirstOfferNotification(DateTime pushTime)
        {
            Send(pushTime, Localizator.Instance.TranslateNative(UpgradeOfferingKey, GetSystemLanguage()), UpgradeOffering);
        }

        private void SendSecondOfferNotification(DateTime pushTime)
        {
            Send(pushTime, Localizator.Instance.TranslateNative(SuperUpgradeOfferingKey, GetSystemLanguage()), SuperUpgradeOffering);
        }

        /// <summary>
        /// The record keeps the absolute time while LocalNotificationManager gets only the delay
        /// from now: 19:00 minus 17:30 gives 1 h 30 min.
        /// </summary>
        private void Send(DateTime time, string message, string extraData)
        {
            AppModel.Instance.LastNotificationId++;
            var pushTime = time - DateTime.Now;

            AppModel.Instance.AddNotification(new Notification(AppModel.Instance.LastNotificationId, extraData, time));

			ProfilerUtils.Log("SEND - " + message + " | " + time.ToString() + ", ID - " + AppModel.Instance.LastNotificationId, 2);
            LocalNotificationManager.Instance.CreateNotification("Kids Coloring World", message, pushTime);
        }

        /// <summary>
        /// Removes the matching record by copying the array into a list and writing back a shorter
        /// array, then cancels the id even if nothing matched; AppModel is not saved here.
        /// </summary>
        public void CancelNotification(int notificationID, string extraData = "")
        {
            var notifications = AppModel.Instance.SendedNotifications;
            for (int i = 0; i < notifications.Length; i++)
            {
                if (notifications[i].NotificationId == notificationID)
                {
                    List<Notification> newNotifications = new List<Notification>(notifications);
                    newNotifications.RemoveAt(i);
                    AppModel.Instance.SendedNotifications = newNotifications.ToArray();
                }
            }

			ProfilerUtils.Log("CancelNotification. Removing notification. ID - " + notificationID);

            LocalNotificationManager.Instance.CancelNotification(notificationID);
        }

        /// <summary>
        /// True as soon as any record carries the key, whether or not its time has passed.
        /// </summary>
        public bool WasNotificationSend(string key)
        {
            for (int i = 0; i < AppModel.Instance.SendedNotifications.Length; i++)
            {
                if (AppModel.Instance.SendedNotifications[i].ExtraData == key)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Drops records by tag and saves, without cancelling anything already scheduled.
        /// </summary>
        public void RemoveNotification(string extraData)
        {
            AppModel.Instance.RemoveSendedNotitfication(extraData);
            AppModel.Instance.Save();
        }

        /// <summary>
        /// Clears and saves AppModel only when records existed, so an empty list causes no save.
        /// </summary>
        public void CancelAllNotification()
        {
			ProfilerUtils.Log("CancelAllNotification - " + AppModel.Instance.SendedNotifications.Length);
            foreach (Notification notification in AppModel.Instance.SendedNotifications)
            {
                LocalNotificationManager.Instance.CancelNotification(notification.NotificationId);
            }

            LocalNotificationManager.Instance.CancelAllNotifications();

            if (AppModel.Instance.SendedNotifications.Length > 0)
            {
                AppModel.Instance.ClearNotifications();
                AppModel.Instance.Save();
            }
        }

        /// <summary>
        /// Also removes by the SuperUpgradeOffering tag, so that record goes even if the id
        /// differs.
        /// </summary>
        public void RemoveSuperOfferNotification(int id)
        {
            CancelNotification(id);
            AppModel.Instance.RemoveSendedNotitfication(SuperUpgradeOffering);
            AppModel.Instance.Save();
        }
    }
}
