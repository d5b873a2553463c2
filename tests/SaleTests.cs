/*
 * Sets a pending sale in the save and plays until the sale page is active. It then checks that the
 * buy button leaves the item unbought, the close button hides the page and the player still
 * reaches the shop.
 */
using UnityEngine;
using Xunit;

public class SaleTests {

	[Fact]
	public void ADueSaleIsShownAfterTheRunOnceUnpaidAndThePlayerGoesOnToTheShop() {
		Engine.Reset();
		RunKit.Start();
		// The sale the clock's FlashSale.checkSale left in the save.
		Progress prog = SaveObject.Get<Progress>();
		prog.currentSale = "t12_superpinatas";
		Transform sale = null;
		Assert.True(RunKit.StepUntil(() => {
			sale = UI.Get("sc_newSale", true);
			if (sale != null && sale.gameObject.activeSelf) return true;
			RunKit.player.Look();
			return false;
		}, 20000));
		Assert.True(prog.wasInSale);
		Assert.Equal("??", UI.Get<TextMesh>("flashSaleRebatePriceDynamic").text);

		UI.GetButton("bt_buySale").Select();
		Assert.False(BuyWithMoneyButton.buyWithMoneyItems["t12_superpinatas"].bought);
		UI.GetButton("bt_closeSale").Select();
		Assert.False(sale.gameObject.activeSelf);
		Assert.True(RunKit.PlayUntilShop());
	}
}
