/*
 * Builds single UI objects with Scenes.Obj and Scenes.Wire, advances time, and checks each
 * animation's positions, angles, fill amounts, alpha or emit flag at set moments. Frames(n) steps
 * exact frame counts for frame-based effects, while Run advances seconds for time-based ones.
 */
using UnityEngine;
using Xunit;

/// <summary>Job 23: icon drop, coin spin, progress thumb, enemy bar fade, colour blink and emitter burst.</summary>
public class UiAnimationTests : GameTest
{
	static void Frames(int n)
	{
		for (int i = 0; i < n; i++) EngineHost.Step(Frame);
	}

	static BloodBar Bar()
	{
		BloodBar bar = Scenes.Wire(Scenes.Obj("BloodBar").AddComponent<BloodBar>());
		// Sets the bar's full width to 2 before its first frame, so Show(0.5) later scales x to 1.
		bar.inner.transform.localScale = new Vector3(2, 3, 1);
		Frames(1);
		return bar;
	}

	[Fact]
	public void Icons_drop_in_from_32_below_their_place_over_the_anim_time()
	{
		DownAnim anim = Scenes.Wire(Scenes.Obj("Score", y: 100).AddComponent<DownAnim>());
		anim.time = 0.5f;
		anim.leftIcon.transform.localPosition = new Vector3(-50, 10, 0);
		Frames(1);
		// Each icon starts at y -32 whatever its target y, keeping its x of -50. It reaches its
		// set place once the 0.5 second time has passed.
		Assert.Equal(new Vector3(-50, -32, 0), anim.leftIcon.transform.localPosition);
		Assert.Equal(-32, anim.rightIcon.transform.localPosition.y);
		Assert.Equal(-32, anim.bar.transform.localPosition.y);
		Run(0.3f);
		Assert.InRange(anim.leftIcon.transform.localPosition.y, -31, 9);
		Run(0.25f);
		Assert.Equal(new Vector3(-50, 10, 0), anim.leftIcon.transform.localPosition);
		Assert.Equal(0, anim.bar.transform.localPosition.y);
	}

	[Fact]
	public void The_free_gold_coin_turns_60_degrees_a_second_clockwise_at_any_frame_rate()
	{
		Transform coin = Scenes.Obj("FreeGold").AddComponent<FreeGoldEffect>().transform;
		Run(1);
		// One second turns the coin to 300 degrees, that is -60. A second second at 60 frames per
		// second reaches 240, so the rate is per second, not per frame.
		Assert.Equal(300, coin.eulerAngles.z, 0.1);
		EngineHost.Run(1, 1 / 60f);
		Assert.Equal(240, coin.eulerAngles.z, 0.1);
	}

	[Fact]
	public void The_thumb_position_sets_the_progress_fill_from_0_9_to_0_1()
	{
		ProgressThumb thumb = Scenes.Obj("ProgressThumb", x: -270).AddComponent<ProgressThumb>();
		thumb.ProgressBar = Scenes.Obj("ProgressBar").AddComponent<UIFilledSprite>();
		Frames(1);
		// Fill is linear in x: 0.9 at -270, falling by 0.8 over 245 units. So -147.5 gives 0.9 -
		// 0.4 = 0.5, and -25 gives 0.1.
		Assert.Equal(0.9, thumb.ProgressBar.fillAmount, 1e-4);
		thumb.transform.localPosition = new Vector3(-147.5f, 0, 0);
		Frames(1);
		Assert.Equal(0.5, thumb.ProgressBar.fillAmount, 1e-4);
		thumb.transform.localPosition = new Vector3(-25, 0, 0);
		Frames(1);
		Assert.Equal(0.1, thumb.ProgressBar.fillAmount, 1e-4);
	}

	[Fact]
	public void The_enemy_bar_shows_its_percent_and_fades_out_over_about_100_frames()
	{
		BloodBar bar = Bar();
		Assert.False(bar.inner.renderer.enabled);
		Assert.False(bar.outter.renderer.enabled);
		bar.Show(0.5f);
		Frames(50);
		Assert.Equal(new Vector3(1, 1, 1), bar.inner.transform.localScale);
		// At 50 frames the outer alpha is 0.5. Both parts are still shown at 98 frames and hidden
		// by 102.
		Assert.Equal(0.5, bar.outter.color.a, 1e-3);
		Frames(48);
		Assert.True(bar.inner.renderer.enabled && bar.outter.renderer.enabled);
		Frames(4);
		Assert.False(bar.inner.renderer.enabled || bar.outter.renderer.enabled);
		Assert.Equal(0, bar.inner.color.a);
	}

	[Fact]
	public void The_enemy_bar_scales_each_hit_from_its_full_width_and_never_below_zero()
	{
		BloodBar bar = Bar();
		bar.Show(0.5f);
		Frames(1);
		bar.Show(0.5f);
		Frames(1);
		// A second Show(0.5) still gives x 1, not 0.5, because each hit scales from the full
		// width. Show(-0.3) clamps to 0.
		Assert.Equal(1, bar.inner.transform.localScale.x);
		bar.Show(-0.3f);
		Frames(1);
		Assert.Equal(0, bar.inner.transform.localScale.x);
	}

	[Fact]
	public void A_low_bar_blinks_to_its_colour_and_back_and_ending_restores_white()
	{
		GameObject go = Scenes.Obj("ManaBar");
		UISprite sprite = go.AddComponent<UISprite>();
		NguiColorAnim blink = go.AddComponent<NguiColorAnim>();
		for (int i = 0; i < 15; i++)
		{
			blink.DoAnim();
			Frames(1);
		}
		// Fifteen DoAnim calls drive green down to 0.2. Half a second later it is back to 1, and
		// after EnAnim it stays at 1.
		Assert.Equal(0.2, sprite.color.g, 1e-3);
		Run(0.5f);
		Assert.Equal(1, sprite.color.g, 1e-3);
		Run(0.25f);
		blink.EnAnim();
		Assert.Equal(1, sprite.color.g);
		Run(0.25f);
		Assert.Equal(1, sprite.color.g);
	}

	[Fact]
	public void The_coin_emitter_bursts_for_its_burst_time()
	{
		GameObject go = Scenes.Obj("CoinEmitter");
		ParticleEmitter particles = go.AddComponent<ParticleEmitter>();
		CoinGemEmitter emitter = go.AddComponent<CoinGemEmitter>();
		Assert.False(particles.emit);
		emitter.DoEmit();
		Assert.True(particles.emit);
		// Emit is still on at 0.25 seconds and off by 0.35.
		Run(0.25f);
		Assert.True(particles.emit);
		Run(0.1f);
		Assert.False(particles.emit);
	}
}
