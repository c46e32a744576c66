/*
 * Opens the additive DialogUI scene with chosen flags and checks which label and buttons show,
 * that time stops while it is open, and what each button does. Flags go in through DialogCtr.Init
 * before the load. One stepped frame lets the dialog set itself up before its active GameObject
 * fields are read by reflection.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Job 18: the modal dialog, its flags, its pause and its buttons.</summary>
public class DialogTests : GameTest
{
	static DialogCtr Open(bool noCoin, bool noGem = false, bool rate = false, bool discount = false, bool toShop = false, bool offerWall = false)
	{
		DialogCtr.Init(noCoin, noGem, rate, discount, toShop, offerWall);
		Application.LoadLevelAdditiveAsync("DialogUI");
		EngineHost.Step(Frame);
		return FindAll<DialogCtr>().Last();
	}

	/// <summary>
	/// Joins with spaces the names of the active public GameObject fields other than panel.
	/// </summary>
	static string Shown(DialogCtr dialog) => string.Join(" ", typeof(DialogCtr).GetFields()
		.Where(f => f.FieldType == typeof(GameObject) && f.Name != "panel")
		.Select(f => (GameObject)f.GetValue(dialog)).Where(g => g.activeSelf).Select(g => g.name));

	[Fact]
	public void A_no_coin_dialog_opens_over_the_scene_paused_and_ok_closes_it()
	{
		GameObject scene = Scenes.Obj("Scene");
		DialogCtr dialog = Open(true);
		Assert.Equal("label_No_Coin btnOk", Shown(dialog));
		Assert.Equal(0, Time.timeScale);
		// The opening scale reaches 1 within 0.7 s even with timeScale at 0.
		Run(0.7f);
		Assert.Equal(1, dialog.panel.transform.localScale.x);
		dialog.SendMessage("ClickOk");
		Assert.Equal(1, Time.timeScale);
		// Ok restores time and the dialog is gone within half a second, while the object of the
		// scene beneath it stays.
		Assert.True(RunUntil(() => dialog == null, 0.5f));
		Assert.True(scene != null);
		Assert.Empty(EngineHost.OpenedUrls);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void The_first_true_flag_picks_the_label_and_buttons()
	{
		// Flags are noCoin, noGem, rate, discount, toShop and offerWall. The first true message
		// flag picks the label, and toShop swaps Ok for Buy on the no-coin and no-gem dialogs.
		// With no message flag, offerWall shows its two buttons.
		var cases = new (bool[] flags, string shown)[]
		{
			(new[] { true, true, true, true, false, true }, "label_No_Coin btnOk"),
			(new[] { true, true, true, true, true, true }, "label_No_Coin btnBuy btnFreeGold"),
			(new[] { false, true, true, true, false, true }, "label_No_Gem btnOk"),
			(new[] { false, true, true, true, true, true }, "label_No_Gem btnBuy"),
			(new[] { false, false, true, true, true, true }, "label_Rate btnOk"),
			(new[] { false, false, false, true, true, true }, "label_Discount btnBuy"),
			(new[] { false, false, false, false, true, true }, "btnOfferWallGold btnOfferWallGem"),
			(new[] { false, false, false, false, true, false }, ""),
		};
		foreach (var (f, shown) in cases)
			Assert.Equal(shown, Shown(Open(f[0], f[1], f[2], f[3], f[4], f[5])));
	}

	[Fact]
	public void Ok_on_a_rate_dialog_opens_the_store_page_and_closes()
	{
		DialogCtr dialog = Open(false, rate: true);
		dialog.SendMessage("ClickOk");
		Assert.StartsWith("market://details?id=", Assert.Single(EngineHost.OpenedUrls));
		Assert.Equal(1, Time.timeScale);
		Assert.True(RunUntil(() => dialog == null, 0.5f));
	}

	[Fact]
	public void Buy_restores_time_and_loads_the_shop()
	{
		Seed();
		DialogCtr dialog = Open(false, discount: true);
		dialog.SendMessage("ClickBuy");
		Assert.Equal(1, Time.timeScale);
		EngineHost.Step(Frame);
		// One frame after Buy, BuyUI is loaded and the dialog is gone.
		Assert.Equal("BuyUI", Application.loadedLevelName);
		Assert.True(dialog == null);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void Free_gold_and_offer_wall_buttons_show_the_offer_wall_and_close()
	{
		foreach (string click in new[] { "ClickFreeGold", "ClickOfferWallGold", "ClickOfferWallGems" })
		{
			ThirdPartUtil.Calls.Clear();
			DialogCtr dialog = Open(false, offerWall: true);
			dialog.SendMessage(click);
			// Each of the three buttons calls ShowOfferWall first.
			Assert.Equal("ShowOfferWall", ThirdPartUtil.Calls.FirstOrDefault());
			Assert.Equal(1, Time.timeScale);
			Assert.True(RunUntil(() => dialog == null, 0.5f), click);
		}
	}

	[Fact]
	public void Close_destroys_the_dialog_when_its_shrink_ends_even_with_time_stopped()
	{
		DialogCtr dialog = Open(false, rate: true);
		Run(0.7f);
		dialog.SendMessage("ClickClose");
		Assert.Equal(1, Time.timeScale);
		// Time is stopped again after the close, yet the dialog survives 0.3 s and is gone by 0.5
		// s, so its shrink does not follow timeScale.
		Time.timeScale = 0;
		Run(0.3f);
		Assert.True(dialog != null);
		Run(0.2f);
		Assert.True(dialog == null);
		Assert.Empty(EngineHost.OpenedUrls);
	}
}
