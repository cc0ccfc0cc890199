/*
 * Runs once the app has a model: it checks purchases, sets the UI language from the model and logs
 * device and usage details. It then arranges local notifications. When any item has been
 * purchased, all notifications are cancelled and nothing else is scheduled. On the first entry,
 * offer and retention notifications are scheduled before the third notification is set up.
 */
#region

using System;
using BookPainter.Domain.Configs;
using BookPainter.UI;
using BookPainter.UI.ThemeScene;
using SyroLio.Core;
using UnityEngine;
using Object = UnityEngine.Object;

#endregion

namespace BookPainter.States
{
	public sealed class AppReadyState : AppState
	{
        public AppReadyState():base()
		{
		}

		protected override void OnStart(object[] args)
		{
			base.OnStart(args);
			ProfilerUtils.Log("AppReadyState | OnStart");
            ProfilerUtils.StartProfile("AppReadyState");

			PurchaseController.Instance.CheckPurchases();
			Localizator.Instance.SetLanguage(AppModel.Instance.ActiveLanguage);
			ProfilerUtils.Log("DATE - " + DateTime.Now);
			ProfilerUtils.Log("SCREEN | w:" + Screen.width + ", h: " + Screen.height + ", dpi: " + Screen.dpi);

			#region Debug

			ProfilerUtils.Log("OS - " + SystemInfo.operatingSystem);
		    ProfilerUtils.Log("SDK VERSION - " + LocalNotificationManager.GetSDKLevel());

            ProfilerUtils.Log("USER_ID - " + SystemInfo.deviceUniqueIdentifier);
            ProfilerUtils.Log("EntersCount - " + AppModel.Instance.EnterCount);
            ProfilerUtils.Log("DifferentDaysCount - " + AppModel.Instance.DifferentDaysCount);
            // Any purchase at all cancels every notification and ends the state early. The profile
            // section is stopped first so that it is still closed on this path.
            if (AppModel.Instance.PurchasedItems.Length != 0)
            {
                NotificationController.Instance.CancelAllNotification();
                ProfilerUtils.StopProfile("AppReadyState");
                return;
            }
		    // Stays null unless this is the first entry, so InitThirdNotification receives null on
		    // every later launch.
		    DateTime[] notificationsTime = null;
            if (AppModel.Instance.EnterCount == 1)
		    {
                notificationsTime = NotificationController.Instance.SetOfferNotification();
		        NotificationController.Instance.SendRetentionNotifications(notificationsTime);
		    }
                NotificationController.Instance.InitThirdNotification(notificationsTime);
		    ProfilerUtils.StopProfile("AppReadyState");
		    ProfilerUtils.Log("AppReadyState | End");

			#endregion
		}

	    private void OnApplicationFocus(bool hasFocus)
	    {
	        if (!hasFocus)
	        {
	        }
	    }
	}
}
