/*
 * Checks the daily special offer on the main menu and the shop page, both of which send purchases
 * to billing as ThirdPartUtil calls of the form "PurchasePay <sku>". Nothing is granted when a
 * purchase is asked; the coins, gems and ad-free flag come only when the SomeCallBacks object
 * receives PaySuccess with a sku. Offer and Shop load their scene and run one frame, Wallet
 * snapshots coins and gems, and ToMidnight builds the countdown text the offer is expected to
 * show. A discount swaps the gem skus, and isInstallFreedom blocks billing everywhere.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 16 and 17: the daily special offer, the shop page and the purchase callbacks.</summary>
public class ShopTests : GameTest
{
	/// <summary>
	/// The order matters: the first three are the coin buttons and the last three the gem buttons,
	/// which Skip(3) relies on.
	/// </summary>
	static readonly string[] BuyButtons = { "ClickBuyCoin1", "ClickBuyCoin2", "ClickBuyCoin3", "ClickBuyGem1", "ClickBuyGem2", "ClickBuyGem3" };

	static SpecialOfferManager Offer()
	{
		EngineHost.LoadScene("MainMenuUI");
		Run(Frame);
		return Find<SpecialOfferManager>();
	}

	static BuyPageCtr Shop()
	{
		EngineHost.LoadScene("BuyUI");
		Run(Frame);
		return Find<BuyPageCtr>();
	}

	static string ToMidnight()
	{
		DateTime now = DateTime.Now;
		TimeSpan left = new TimeSpan(24, 0, 0) - new TimeSpan(now.Hour, now.Minute, now.Second);
		// The parts are not zero-padded; at 18:30:15 the result is "5:29:45".
		return left.Hours + ":" + left.Minutes + ":" + left.Seconds;
	}

	static (int, int) Wallet() => (GameConstants.GetCoin(), GameConstants.GetGem());

	[Fact]
	public void A_new_day_opens_the_offer_its_purchase_asks_billing_and_only_a_paid_purchase_grants_and_hides_it()
	{
		Seed();
		SpecialOfferManager offer = Offer();
		Assert.True(offer.root.activeSelf);
		// Fresh prefs count as a new day, so the offer opens with a full 24:00:00 countdown.
		Assert.Equal("24:00:00", offer.countdownOut.text);
		Assert.True(offer.gemObj3.activeSelf);
		var (coins, gems) = Wallet();
		offer.SendMessage("ClickPurchase");
		Run(Frame);
		Assert.Equal(new[] { "PurchasePay ft_hz_s_1" }, ThirdPartUtil.Calls);
		Assert.False(offer.root.activeSelf);
		Assert.True(offer.btnSpecialOffer.activeSelf);
		// Asking billing closes the offer panel and shows its button, but grants nothing.
		Assert.Equal((coins, gems, 0), (GameConstants.GetCoin(), GameConstants.GetGem(), GameConstants.isAdFree));

		GameObject.Find("SomeCallBacks").SendMessage("PaySuccess", "ft_hz_s_1");
		Run(Frame);
		// The paid offer adds 600000 coins and 1500 gems, turns on ad-free, saves isBuyOffer and
		// hides the button.
		Assert.Equal((coins + 600000, gems + 1500, 1), (GameConstants.GetCoin(), GameConstants.GetGem(), GameConstants.isAdFree));
		Assert.Equal(1, PlayerPrefs.GetInt("isBuyOffer"));
		Assert.False(offer.btnSpecialOffer.activeSelf);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void The_offer_stays_shut_on_stages_1_and_6_counts_down_to_midnight_and_stays_hidden_once_bought_that_day()
	{
		Seed();
		GameConstants.Stage = 1;
		// The offer stays shut on stage 1, and the next check shows the same for stage 6.
		Assert.False(Offer().root.activeSelf);
		GameConstants.Stage = 6;
		PlayerPrefs.SetString("OfferDate", "");
		SpecialOfferManager offer = Offer();
		Assert.False(offer.root.activeSelf);
		string before = ToMidnight();
		Run(1);
		// Either text is accepted because the clock may pass a second boundary between the two
		// readings.
		Assert.Contains(offer.countdownOut.text, new[] { before, ToMidnight() });

		GameConstants.Stage = 3;
		// Once bought that day, both the panel and its button stay hidden while the countdown
		// still runs.
		PlayerPrefs.SetInt("isBuyOffer", 1);
		before = ToMidnight();
		offer = Offer();
		Assert.Contains(offer.countdown.text, new[] { before, ToMidnight() });
		Assert.False(offer.root.activeSelf);
		Assert.False(offer.btnSpecialOffer.activeSelf);
	}

	[Fact]
	public void The_shop_shows_the_ad_free_panel_and_each_buy_button_asks_billing_for_its_sku_granting_nothing_unpaid()
	{
		Seed();
		BuyPageCtr page = Shop();
		// Without a discount and without ad-free, the ad-free panel shows and the discount panel
		// does not.
		Assert.False(page.discountObjs.activeSelf);
		Assert.True(page.adFreeObjs.activeSelf);
		var wallet = Wallet();
		foreach (string button in BuyButtons) page.SendMessage(button);
		Assert.Equal(new[] { "gold_1", "gold_2", "gold_3", "gem_1", "gem_2", "gem_3" }.Select(s => "PurchasePay ft_hz_" + s), ThirdPartUtil.Calls);
		Assert.Equal(wallet, Wallet());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void A_discount_shows_its_panel_and_swaps_the_gem_skus_and_ad_free_hides_its_panel()
	{
		Seed();
		GameConstants.isDiscount = true;
		GameConstants.isAdFree = 1;
		BuyPageCtr page = Shop();
		Assert.True(page.discountObjs.activeSelf);
		Assert.False(page.adFreeObjs.activeSelf);
		foreach (string button in BuyButtons.Skip(3)) page.SendMessage(button);
		// With the discount, the gem buttons ask for gem_4 to gem_6 instead of gem_1 to gem_3.
		Assert.Equal(new[] { "PurchasePay ft_hz_gem_4", "PurchasePay ft_hz_gem_5", "PurchasePay ft_hz_gem_6" }, ThirdPartUtil.Calls);
	}

	[Fact]
	public void While_freedom_is_installed_neither_the_offer_nor_any_shop_button_asks_billing()
	{
		Seed();
		GameConstants.isInstallFreedom = true;
		SpecialOfferManager offer = Offer();
		offer.SendMessage("ClickPurchase");
		// With freedom installed the purchase click neither asks billing nor closes the offer.
		Assert.True(offer.root.activeSelf);
		BuyPageCtr page = Shop();
		// ClickBuyPack is added to the six buttons, and none of the seven may reach billing.
		foreach (string button in BuyButtons.Append("ClickBuyPack")) page.SendMessage(button);
		Assert.Empty(ThirdPartUtil.Calls);
	}

	[Fact]
	public void Each_paid_sku_and_gift_grants_its_coins_gems_and_ad_free()
	{
		Seed();
		Shop();
		GameObject callbacks = GameObject.Find("SomeCallBacks");
		// Each row is a sku with the coins, gems and ad-free value it must produce; the third tier
		// of each kind sets ad-free, and an unknown sku grants nothing.
		var paid = new[] { ("ft_hz_gold_1", 12000, 0, 0), ("ft_hz_gold_2", 35000, 0, 0), ("ft_hz_gold_3", 150000, 0, 1),
			("ft_hz_gem_1", 0, 70, 0), ("ft_hz_gem_2", 0, 160, 0), ("ft_hz_gem_3", 0, 360, 1),
			("ft_hz_gem_4", 0, 90, 0), ("ft_hz_gem_5", 0, 200, 0), ("ft_hz_gem_6", 0, 420, 1), ("ft_hz_unknown", 0, 0, 0) };
		foreach (var (sku, coins, gems, adFree) in paid)
		{
			// Ad-free is reset in both the static field and the prefs before each row, so each
			// row's expected value is checked from 0.
			GameConstants.isAdFree = 0;
			PlayerPrefs.SetInt("isAdFree", 0);
			var (c, g) = Wallet();
			callbacks.SendMessage("PaySuccess", sku);
			Assert.Equal((sku, c + coins, g + gems, adFree, adFree), (sku, GameConstants.GetCoin(), GameConstants.GetGem(), GameConstants.isAdFree, PlayerPrefs.GetInt("isAdFree")));
		}
		var wallet = Wallet();
		callbacks.SendMessage("AddGiftGold", "250");
		callbacks.SendMessage("AddGiftGem", "3");
		EngineHost.ReloadPrefs();
		// Gift amounts arrive as strings. After a reload, each backup key holds its total × 2 + 3.
		Assert.Equal((wallet.Item1 + 250) * 2 + 3, PlayerPrefs.GetInt("Bak1"));
		Assert.Equal((wallet.Item2 + 3) * 2 + 3, PlayerPrefs.GetInt("Bak2"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void Free_coins_open_the_offer_wall_and_back_closes_the_door_and_loads_the_menu_once()
	{
		Seed();
		BuyPageCtr page = Shop();
		page.SendMessage("ClickFreeCoins");
		Assert.Equal(new[] { "ShowOfferWall" }, ThirdPartUtil.Calls);
		Run(1.1f);
		Assert.False(page.loadingDoor.gameObject.activeSelf);
		page.SendMessage("ClickBack");
		// A second back click does not cause another load, so the scenes loaded are exactly BuyUI
		// then MainMenuUI.
		page.SendMessage("ClickBack");
		Assert.True(page.loadingDoor.gameObject.activeSelf);
		Run(Frame);
		Assert.Equal(new[] { "BuyUI", "MainMenuUI" }, EngineHost.LoadedScenes);
		Assert.Empty(EngineHost.Errors);
	}
}
