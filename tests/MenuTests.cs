/*
 * Tests of the splash screen and the menu, driven through Session: mode browsing, routing to the
 * tutorial the first time, unlocking modes with coins, sound switches, the timed gift, the shop,
 * rating, debug keys and taps. Most tests seed PlayerPrefs in the Play.Menu callback and then
 * check prefs, text and the notice lines returned by each step.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	[Fact]
	public void Splash_opens_the_menu_after_one_second()
	{
		Session s = Play.Begin();
		// The menu opens exactly at the one-second mark: after 0.9 s the Splash scene is still
		// showing, and 0.1 s later the Menu scene loads.
		s.Do("wait 0.9");
		Assert.Equal("Splash", Engine.SceneName);
		Assert.Contains("scene: Menu", s.Do("wait 0.1"));
		Assert.True(SoundManager.Instance.gameObject.activeInHierarchy);
		Assert.True(PlayerPrefs.HasKey("Bestflash"));
	}

	[Fact]
	public void Mode_browsing_shows_name_best_and_price_and_dims_the_ends()
	{
		Session s = Play.Menu(() => { PlayerPrefs.SetInt("Bestflash", 12); PlayerPrefs.SetInt("Surlevel", 4); });
		// The previous-mode button is dimmed to alpha 60 on the first mode, and clicking it there
		// stays on CLASSIC.
		Assert.Equal(60, ((Color32)Play.Find("BtnPrevMode").GetComponent<Image>().color).a);
		s.Do("click MainMenu.BtnprevMode", "wait 0.2");
		Assert.Equal("CLASSIC", Play.Text("Mode"));

		s.Do("click MainMenu.btnnextmode", "wait 0.2");
		Assert.Equal("FLASH", Play.Text("Mode"));
		Assert.Equal("12", Play.Text("BestScore"));
		Assert.True(Play.Find("PlayLabel").activeSelf);
		Assert.Equal(255, ((Color32)Play.Find("BtnPrevMode").GetComponent<Image>().color).a);

		s.Do("click MainMenu.btnnextmode", "wait 0.2", "click MainMenu.btnnextmode", "wait 0.2");
		Assert.Equal("SURVIVAL", Play.Text("Mode"));
		// SURVIVAL shows LEVEL as its best label and the saved Surlevel as its best value. It is
		// still locked, so it shows an unlock price of 200 in place of the play label.
		Assert.Equal("LEVEL", Play.Text("BestLabel"));
		Assert.Equal("4", Play.Text("BestScore"));
		Assert.False(Play.Find("PlayLabel").activeSelf);
		Assert.Equal("200", Play.Text("UnlockPrice"));

		s.Do("click MainMenu.btnnextmode", "wait 0.2", "click MainMenu.btnnextmode", "wait 0.2", "click MainMenu.btnnextmode", "wait 0.2");
		Assert.Equal("PIANO", Play.Text("Mode"));
		Assert.Equal("1000", Play.Text("UnlockPrice"));
		// PIANO is the last mode, so the next-mode button is dimmed.
		Assert.Equal(60, ((Color32)Play.Find("BtnNextMode").GetComponent<Image>().color).a);
	}

	[Fact]
	public void Play_goes_through_the_tutorial_once_then_straight_to_the_game_saving_the_mode()
	{
		Session s = Play.Menu();
		s.Do("click MainMenu.btnnextmode", "wait 0.2");
		Assert.Contains("scene: Tutorial", s.Do("click MainMenu.BtnPlay"));
		// The first Play goes to the tutorial without saving Cmode, while MainMenu.playmode
		// already holds the chosen mode 1.
		Assert.Equal(0, PlayerPrefs.GetInt("Cmode"));
		Assert.Equal(1, MainMenu.playmode);

		s = Play.Menu(() => PlayerPrefs.SetInt("Tutorial", 1));
		s.Do("click MainMenu.btnnextmode", "wait 0.2");
		Assert.Contains("scene: Game", s.Do("click MainMenu.BtnPlay"));
		Assert.Equal(1, PlayerPrefs.GetInt("Cmode"));
	}

	[Fact]
	public void A_locked_mode_is_unlocked_with_coins_and_too_few_coins_open_the_shop()
	{
		Session s = Play.Menu(() => PlayerPrefs.SetInt("Coins", 150));
		// MIRROR costs 100 coins. Play unlocks it and stays on the menu, leaving 150 - 100 = 50
		// coins.
		s.Do("click MainMenu.btnnextmode", "wait 0.2", "click MainMenu.btnnextmode", "wait 0.2", "click MainMenu.BtnPlay");
		Assert.Equal("Menu", Engine.SceneName);
		Assert.Equal(0, PlayerPrefs.GetInt("MirrorLock"));
		Assert.Equal(50, PlayerPrefs.GetInt("Coins"));
		Assert.Equal("50", Play.Text("Coins"));
		Assert.True(Play.Find("PlayLabel").activeSelf);

		s.Do("click MainMenu.btnnextmode", "wait 0.2");
		// SURVIVAL costs 200, which is more than the 50 coins left, so Play opens the shop and the
		// mode stays locked.
		Assert.Contains("shown: ShopPanel", s.Do("click MainMenu.BtnPlay"));
		Assert.Equal(1, PlayerPrefs.GetInt("SurLock"));
		Assert.Equal(50, PlayerPrefs.GetInt("Coins"));
	}

	[Fact]
	public void Sound_and_music_switches_are_saved_and_the_volumes_follow()
	{
		Session s = Play.Menu();
		s.Do("click MainMenu.BtnSound", "click MainMenu.BtnMusic");
		// A value of 1 in the Sound or Music pref means switched off: volumes drop to 0 and button
		// clicks make no sound.
		Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
		Assert.Equal(1, PlayerPrefs.GetInt("Music"));
		Assert.All(SoundManager.Instance.sfxas, a => Assert.Equal(0, a.volume));
		Assert.Equal(0, SoundManager.Instance.GetComponent<AudioSource>().volume);
		Assert.Equal("SoundOff", Play.Find("BtnSound").GetComponent<Image>().sprite.name);
		Assert.DoesNotContain(s.Do("click MainMenu.BtnShop"), l => l.StartsWith("sound: sndBtn"));

		s = Play.Menu(() => { PlayerPrefs.SetInt("Sound", 1); PlayerPrefs.SetInt("Music", 0); });
		// With Sound at 1 and Music at 0, sound effects are off but the music plays at full
		// volume.
		Assert.False(SoundManager.Instance.isSfx);
		Assert.Equal(1, SoundManager.Instance.GetComponent<AudioSource>().volume);
		s.Do("click MainMenu.BtnSound");
		Assert.All(SoundManager.Instance.sfxas, a => Assert.Equal(1, a.volume));
		Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
	}

	[Fact]
	public void The_gift_counts_down_three_hours_and_when_due_gives_25_coins_and_restarts()
	{
		Session s = Play.Menu(() => PlayerPrefs.SetString("PlayDate", DateTime.Now.AddMinutes(-30).ToString()));
		s.Do("wait 0.1");
		// The gift is due 3 hours after PlayDate. Starting 30 minutes in, the countdown reads
		// 02:29 plus some seconds.
		Assert.StartsWith("02:29:", Play.Text("GiftTimer"));
		// Claiming before the gift is due gives no coins.
		s.Do("click GiftScript.BtnReward", "wait 1");
		Assert.Equal(0, PlayerPrefs.GetInt("Coins"));

		s = Play.Menu(() => { PlayerPrefs.SetInt("Coins", 5); PlayerPrefs.SetString("PlayDate", DateTime.Now.AddHours(-3).ToString()); });
		Assert.False(Play.Find("GiftTimer").activeSelf);
		s.Do("click GiftScript.BtnReward");
		// A due gift adds 25 coins, so 5 + 25 = 30.
		Assert.Equal(30, PlayerPrefs.GetInt("Coins"));
		s.Do("wait 1.5");
		Assert.Equal("30", Play.Text("Coins"));
		// Claiming restarts the 3-hour countdown and resets the gift's rotation.
		Assert.StartsWith("02:59:", Play.Text("GiftTimer"));
		Assert.False(Play.Find("GiftText").activeSelf);
		Assert.Equal(Vector3.zero, Play.Find("Gift").transform.eulerAngles);
	}

	[Fact]
	public void The_shop_opens_and_closes_with_an_ad_and_only_paid_purchases_count()
	{
		Session s = Play.Menu();
		s.Do("click MainMenu.BtnShop");
		// Store.paysForTest is false at first, so the purchase is reported as not paid and no
		// coins are added.
		Assert.Contains("store: coins_100 not paid", s.Do("click ShopManager.OnBuyProduct 0"));
		Assert.Equal(0, PlayerPrefs.GetInt("Coins"));
		Assert.Contains("ad: interstitial shown", s.Do("click MainMenu.BtnBackShop"));
		Assert.False(Play.Find("ShopPanel").activeSelf);

		UnityEngine.Purchasing.Store.paysForTest = true;
		s.Do("click MainMenu.BtnShop", "click ShopManager.OnBuyProduct 1");
		Assert.Equal("500", Play.Text("Coins"));
		s.Do("click ShopManager.OnBuyProduct 2");
		// Product 2 sets remove_ads to "true", so closing the shop afterwards shows no
		// interstitial ad.
		Assert.Equal("true", PlayerPrefs.GetString("remove_ads"));
		Assert.DoesNotContain("ad: interstitial shown", s.Do("click MainMenu.BtnBackShop"));
		Assert.Equal(500, PlayerPrefs.GetInt("Coins"));
	}

	[Fact]
	public void Rate_opens_the_store_page()
	{
		Session s = Play.Menu();
		Assert.Contains(s.Do("click MainMenu.BtnRate"), l => l.StartsWith("url: https://play.google.com/store/apps/details?id="));
	}

	[Fact]
	public void Menu_keys_run_the_particle_test_and_escape_quits()
	{
		Session s = Play.Menu();
		// S and A each make a particle system emit 50 particles; Escape ends the session.
		Assert.Contains("particles: TestParticles emits 50", s.Do("key S"));
		Assert.Contains("particles: PinkParticles emits 50", s.Do("key A"));
		s.Do("key Escape");
		Assert.True(s.Ended);
	}

	[Fact]
	public void A_tap_outside_the_ui_plays_the_touch_effect_and_a_tap_on_a_button_does_not()
	{
		Session s = Play.Menu();
		// Taps are given in screen pixels and tested through EventSystem.RaycastAll. A tap at
		// 360,390 lands on UI, so no touch effect plays, while a tap at 360,100 plays it and
		// spawns one TouchEffect.
		Assert.DoesNotContain(s.Do("tap 360 390"), l => l.StartsWith("sound: sndToucheffect"));
		Assert.Contains(s.Do("tap 360 100"), l => l.StartsWith("sound: sndToucheffect"));
		Assert.Single(Engine.Objects, g => g.name == "TouchEffect");
	}
}
