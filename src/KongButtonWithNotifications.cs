/*
 * On each enable, shows the Kongregate notification badge on the child named "notifications" and
 * hides it when the count is zero.
 */
using UnityEngine;

public class KongButtonWithNotifications : MonoBehaviour
{
	void OnEnable()
	{
		int notifCount = KongregateGameObject.kongregate.Services.GetNotificationCount();
		tk2dSprite notificsSpr = transform.FindChild("notifications").GetComponent<tk2dSprite>();
		if (notifCount>0)
		{
			notificsSpr.GetComponent<Renderer>().enabled = true;
			// Counts above 9 share the notification_9 sprite, so a count of 14 shows 9.
			notifCount = Mathf.Min(notifCount, 9);
			notificsSpr.SetSprite("notification_" + notifCount);
		}
		else
		{
			notificsSpr.GetComponent<Renderer>().enabled = false;
		}
	}
}
