/*
 * Checks the game's UI through scene pages and buttons: the locked shop button, the notification
 * badge, font swaps by language, the drag hint, tap gating, page groups, pages loaded from
 * resources and number formats. Each test starts from Engine.Reset(). Some tests build bare pages
 * with PageWith, and others start the game through RunKit or ShopTests and find objects by name
 * with UI.Get.
 */
using I2.Loc;
using UnityEngine;
using Xunit;

public class UITests
{
	/// <summary>A scene page with an object under it, as the scene holds them.</summary>
	static (UIPage, GameObject) PageWith(string pageName, string childName, params System.Type[] components)
	{
		var page = new GameObject(pageName);
		page.SetActive(false);
		var p = page.AddComponent<UIPage>();
		var child = new GameObject(childName);
		// Passing false keeps the child's local transform instead of its world position.
		child.transform.SetParent(page.transform, false);
		foreach (var t in components) child.AddComponent(t);
		return (p, child);
	}

	[Fact]
	public void TheShopsOpponentsButtonIsGreyedWithItsLockUntilTheFirstKnockOutOpensTheOpponents()
	{
		Engine.Reset();
		Progress prog = SaveObject.Get<Progress>();
		// A run that is not the first launch, against an opponent at 50 health, is what
		// PlayUntilShop must turn into the first knockout.
		prog.firstLaunch = false;
		prog.curOpponentHealth = 50;
		RunKit.Start();
		Transform button = UI.Get("sc_shop").Find("bt_opponents");
		// The sprite name, the lock renderer and the button's availability must all flip on the
		// same unlock.
		System.Action<bool> shows = unlocked => {
			Assert.Equal(unlocked ? "ui_bt_opponents" : "ui_bt_opponents_locked", button.GetComponent<tk2dSprite>().GetCurrentSpriteDef().name);
			Assert.Equal(!unlocked, button.Find("lock").GetComponent<MeshRenderer>().enabled);
			Assert.Equal(unlocked, button.GetComponent<UIButton>().available);
		};
		shows(false);
		// Time travel's button waits hidden for its own unlock.
		Assert.False(UI.Get("sc_shop").Find("timeTravel/bt_newGamePlus").gameObject.activeSelf);

		Assert.True(RunKit.PlayUntilShop());
		Assert.True(prog.opponentsAvailable);
		shows(true);
	}

	[Fact]
	public void KongButtonBadgeShowsTheNotificationCountUpToNineAndHidesAtZero()
	{
		Engine.Reset();
		new GameObject("kongregate").AddComponent<KongregateGameObject>();
		var (page, button) = PageWith("main", "bt_kong", typeof(KongButtonWithNotifications));
		var badge = new GameObject("notifications").AddComponent<tk2dSprite>();
		badge.transform.SetParent(button.transform, false);

		// Twelve exceeds the badge's sprites, so it is capped at notification_9.
		KongregateGameObject.kongregate.Services.notificationCount = 12;
		page.Show();
		Assert.True(badge.GetComponent<Renderer>().enabled);
		Assert.Equal("notification_9", badge.GetCurrentSpriteDef().name);

		KongregateGameObject.kongregate.Services.notificationCount = 3;
		// The badge reads the count when the page is shown, so the page must be hidden and shown
		// again to pick up a new count.
		page.Hide();
		page.Show();
		Assert.Equal("notification_3", badge.GetCurrentSpriteDef().name);

		KongregateGameObject.kongregate.Services.notificationCount = 0;
		page.Hide();
		page.Show();
		Assert.False(badge.GetComponent<Renderer>().enabled);
	}

	[Fact]
	public void InRussianTheRingsNameAndTheGoldShowInTheBuiltInFontAndBackInEnglishInTheBitmapFont()
	{
		Engine.Reset();
		// The language is set before the shop is built, so the shop's texts start in Russian.
		LocalizationManager.CurrentLanguage = "Russian";
		ShopTests.InShop();
		Engine.Step();
		Font builtIn = Resources.GetBuiltinResource<Font>("Arial.ttf");
		GameObject name = UI.Get("opponentName", true).gameObject;
		Assert.Same(builtIn, name.GetComponent<TextMesh>().font);
		Assert.Same(builtIn.material, name.GetComponent<MeshRenderer>().materials[0]);
		Assert.Null(name.GetComponent<MeshFilter>());
		// The name follows its tk2d text and breaks at a space within the tk2d wrap width.
		Assert.Contains("\n", name.GetComponent<TextMesh>().text);
		Assert.Equal("op announcer title", name.GetComponent<TextMesh>().text.Replace('\n', ' '));
		Assert.Same(builtIn, UI.Get("sc_debrief").Find("fieldTotalCash").GetComponent<TextMesh>().font);
		TextMesh gold = UI.Get("sc_shop").Find("gold").GetComponent<TextMesh>();
		Assert.Same(builtIn, gold.font);
		Assert.Equal(UI.spacify(SaveObject.Get<Progress>().golds), gold.text);

		// Switching back to English swaps the name back at once, with no step: the TextMesh and
		// its width limiter are removed and tk2d's own mesh filter returns.
		LocalizationManager.CurrentLanguage = "English";
		Assert.Null(name.GetComponent<TextMesh>());
		Assert.Null(name.GetComponent<TextWidthLimiter>());
		Assert.Same(name.GetComponent<MeshFilter>(), name.GetComponent<tk2dTextMesh>().meshFilter);
		ShopTests.Tap("bt_play");
		Assert.True(RunKit.PlayUntilShop());
		// The debrief field is built later in the run and must also come up in the bitmap font.
		Assert.Null(UI.Get("sc_debrief").Find("fieldTotalCash").GetComponent<TextMesh>());
	}

	[Fact]
	public void ANewPlayersRingShowsTheDragHintMovingWithTheMobileTermUntilTheFirstLaunch()
	{
		Engine.Reset();
		RunKit.Start();
		Transform hint = UI.Get("SlidePointer", true), hand = hint.Find("hand");
		Assert.True(hint.gameObject.activeSelf);
		Assert.Equal("tuto tap and drag", hint.Find("text").GetComponent<tk2dTextMesh>().text);
		// The hand must travel left past -150, then up past 40, then back right past -1, with 60
		// steps allowed for each leg.
		Assert.True(RunKit.StepUntil(() => hand.localPosition.x < -150, 60));
		Assert.True(RunKit.StepUntil(() => hand.localPosition.y > 40, 60));
		Assert.True(RunKit.StepUntil(() => hand.localPosition.x > -1, 60));

		RunKit.Launch();
		Assert.False(hint.gameObject.activeSelf);
	}

	[Fact]
	public void ATapGoesThroughOnlyWhileTheUIHasControlTheButtonIsAvailableAndNoOtherButtonHasTheFocus()
	{
		Engine.Reset();
		var button = new GameObject("bt_GoToShopInDebrief").AddComponent<UIButton>();
		int taps = 0;
		button.SetInvoke(b => taps++);

		// Each of the three blocks is tried alone while the other two conditions are satisfied.
		UIControl.canControl = false;
		Assert.False(button.Select());
		UIControl.canControl = true;
		button.available = false;
		Assert.False(button.Select());
		button.available = true;
		UIButton.DisableAllBut("buyButton");
		Assert.False(button.Select());
		Assert.Equal(0, taps);

		// Focus on this button's own name lets the tap through, and so does lifting the focus,
		// which gives 2 taps.
		UIButton.DisableAllBut("bt_GoToShopInDebrief");
		Assert.True(button.Select());
		UIButton.RecoverFromDisableAll();
		Assert.True(button.Select());
		Assert.Equal(2, taps);
	}

	[Fact]
	public void AGroupHiddenForeverKeepsItsPagesHiddenUntilShownOrForced()
	{
		Engine.Reset();
		var hud = new GameObject("hud");
		var (distance, _) = PageWith("hud_lengthThisRun", "bar");
		var (cash, _) = PageWith("hud_debriefCash", "field");
		distance.transform.SetParent(hud.transform, false);
		cash.transform.SetParent(hud.transform, false);

		UI.ShowGroup("hud");
		Assert.True(cash.isShown && distance.isShown);
		// A page in a group hidden forever ignores Show(true) and appears only when the second
		// argument forces it.
		UI.HideGroup("hud", forever: true);
		UI.GetPage("hud_debriefCash").Show(true);
		Assert.False(cash.isShown);
		UI.GetPage("hud_lengthThisRun").Show(true, true);
		Assert.True(distance.isShown);

		// Showing the group again lifts the forever flag, so after a plain HideGroup an ordinary
		// Show works.
		UI.ShowGroup("hud");
		Assert.True(cash.isShown);
		UI.HideGroup("hud");
		UI.GetPage("hud_debriefCash").Show();
		Assert.True(cash.isShown);
		Assert.False(distance.isShown);
	}

	[Fact]
	public void APageNotInTheSceneIsLoadedOnceFromResourcesHidden()
	{
		Engine.Reset();
		Host.LoadAssets();
		UI.PreloadPage("pop_rateMe");
		var page = UI.GetPage("pop_rateMe");
		Assert.False(page.isShown);
		page.Show(false, false);
		// The same instance comes back, and the single UIPage in the scene shows that no second
		// copy was loaded.
		Assert.Same(page, UI.GetPage("pop_rateMe", true));
		Assert.True(page.isShown);
		Assert.Single(Object.FindObjectsOfType<UIPage>());
	}

	[Fact]
	public void NumbersAndTimesReadAsTheScreensShowThem()
	{
		Engine.Reset();
		Assert.Equal("1 234 567", UI.spacify(1234567));
		Assert.Equal("-12 000", UI.spacify(-12000L));
		// 35 tenths read as 3.5, and 3725 seconds are 1 hour, 2 minutes and 5 seconds.
		Assert.Equal("3.5", UI.TimifyTenths(35));
		Assert.Equal("01:02:05", UI.TimifyHours(3725));
	}
}
