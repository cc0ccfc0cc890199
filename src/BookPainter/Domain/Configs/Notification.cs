/*
 * Immutable record of one notification: an integer id, a free-form extra string and a DateTime.
 * The parameterless constructor leaves these as 0, null and DateTime.MinValue.
 */
using SyroLio.Domain;
using System;

namespace BookPainter.Domain.Configs {
	public class Notification : DomainObject {
		public readonly int NotificationId;
		public readonly string ExtraData;
		public readonly DateTime NotificationDate;

		public Notification() { }

		public Notification(int notificationId, string extraData, DateTime notificationDate) {
			NotificationId = notificationId;
			ExtraData = extraData;
			NotificationDate = notificationDate;
		}
	}
}
