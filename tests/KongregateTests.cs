/*
 * Reaches the shop twice. With 12 unread notifications the shop button's badge is shown with the
 * nine sprite, so counts above nine show as nine. With none, the badge is hidden.
 */
using UnityEngine;
using Xunit;

public class KongregateTests {

	[Fact]
	public void TheShopsKongregateButtonShowsTheUnreadNotificationsUpToNine() {
		Engine.Reset();
		RunKit.Start();
		KongregateAPI.GetAPI().Services.notificationCount = 12;
		Assert.True(RunKit.PlayUntilShop());
		tk2dSprite badge = UI.Get("bt_kongregate", true).Find("notifications").GetComponent<tk2dSprite>();
		Assert.True(badge.GetComponent<Renderer>().enabled);
		Assert.Equal("notification_9", badge.GetCurrentSpriteDef().name);

		KongregateAPI.GetAPI().Services.notificationCount = 0;
		Assert.True(RunKit.PlayUntilShop());
		Assert.False(badge.GetComponent<Renderer>().enabled);
	}
}
