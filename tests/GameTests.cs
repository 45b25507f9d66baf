/*
 * Scene-level tests of the tutorial and the Game scene. Each drives a Session with scripted
 * clicks, keys and waits, then checks scene objects, PlayerPrefs, statics such as MainMenu.IsStop
 * and GameManager.Instance, and the notice lines that Session.Do returns. Most tests enter through
 * GamePlay.Start, which unlocks every mode and marks the tutorial done. They then use Hit to shoot
 * the lowest stick with its own colour, or with the other one when wrong is set. Powers are forced
 * by retagging the lowest stick with GamePlay.MakePower just before the next Hit.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
	/// <summary>
	/// Reads the alpha from the object's Renderer material rather than from a UI Graphic. It
	/// therefore only fits objects drawn through a Renderer.
	/// </summary>
	static float Alpha(string name) { return Play.Find(name).GetComponent<Renderer>().material.color.a; }

	[Fact]
	public void The_tutorial_guides_two_shots_then_starts_the_game_and_is_marked_done()
	{
		// No prefs callback is passed, so the Tutorial pref stays 0 and BtnPlay leads into the
		// tutorial instead of the game.
		Session s = Play.Menu();
		s.Do("click MainMenu.BtnPlay", "wait 2");
		Assert.True(MainMenu.IsStop);
		Assert.True(Play.Find("BtnYellow").activeSelf);
		s.Do("click TutorialScript.BtnYellow", "wait 1");
		// The yellow shot clears the yellow practice stick and brings in the pink one.
		Assert.False(Play.Find("YellowStick").activeSelf);
		Assert.True(Play.Find("PinkStick").activeSelf);
		s.Do("wait 1");
		Assert.True(Play.Find("BtnPink").activeSelf);
		s.Do("click TutorialScript.Btnpink", "wait 1");
		Assert.False(Play.Find("PinkStick").activeSelf);
		// The pref is still 0 here and only reads 1 after the Game scene has loaded, so it is set
		// on the way out of the tutorial.
		Assert.Equal(0, PlayerPrefs.GetInt("Tutorial"));
		Assert.Contains("scene: Game", s.Do("wait 2.6"));
		Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));
	}

	[Fact]
	public void Classic_shots_score_combo_every_ten_cost_a_heart_when_wrong_and_a_landed_stick_ends_the_run()
	{
		Session s = GamePlay.Start(0);
		// Notices about text have the form text Name: "old" -> "new", so this checks the score
		// going from 0 to 1.
		Assert.Contains("text Score: \"0\" -> \"1\"", s.Hit());
		for (int i = 0; i < 4; i++) s.Hit();
		// After five right hits the stick speed is expected to be 2.05, compared to 3 decimals.
		Assert.Equal(2.05f, GameManager.Instance.stickspeed, 3);
		for (int i = 0; i < 4; i++) s.Hit();
		// The tenth right hit shows the combo word. The notice escapes the newline in the text,
		// hence the doubled backslash.
		Assert.Contains(s.Hit(), l => l == "text ComboWord: \"NICE\\nCOMBO +10\"");

		GameObject stick = GamePlay.Lowest();
		// A wrong shot hides Heart5 first, resets the combo and leaves the stick in place; the
		// score stays at 10.
		Assert.Contains("hidden: Heart5", s.Hit(wrong: true));
		Assert.Equal(0, UIManager.Me.comboscore);
		Assert.True(stick.activeSelf);
		Assert.Equal("10", Play.Text("Score"));

		// With no more shooting, a stick lands within 8 seconds and game over is shown.
		Assert.Contains("shown: GameOverScreen", s.Do("wait 8"));
		Assert.True(MainMenu.IsStop);
	}

	[Fact]
	public void Mirror_swaps_the_sides_of_the_buttons()
	{
		// Two clicks on the next-mode button select mode 2, the mirror mode.
		Session s = GamePlay.Start(2);
		s.Do("click UIManager.BtnLeft");
		GameObject shot = UIManager.Me.BulletsList.Single(b => b.activeSelf);
		Assert.Equal("Yellow", shot.tag);
		// A left-button shot comes out yellow and on the right side, at x 1.5 to one decimal.
		Assert.Equal(1.5f, shot.transform.position.x, 1);
		s.Do("click UIManager.btnYellowDown");
		Assert.Equal(-4.4f, Play.Find("ClassicPink").transform.localPosition.y, 3);
	}

	[Fact]
	public void Flash_fades_its_overlay_and_flashes_white()
	{
		Session s = GamePlay.Start(1);
		bool flashed = false;
		// WhiteFlash may be on for only a moment, so it is sampled every 0.05 s over 2 s and any
		// hit counts.
		for (int i = 0; i < 40; i++) { s.Do("wait 0.05"); flashed |= Play.Find("WhiteFlash").activeSelf; }
		Assert.True(flashed);
		s.Do("wait 1.5");
		Assert.Equal(1, Alpha("FadeFlash"), 2);
		s.Do("wait 0.6");
		Assert.Equal(0, Alpha("FadeFlash"), 2);
	}

	[Fact]
	public void Survival_levels_up_when_its_timer_runs_out_and_fails_when_a_stick_lands_first()
	{
		// Start waits 4 s for mode 3 instead of 1.1 s.
		Session s = GamePlay.Start(3);
		Assert.Equal("Level   1", Play.Find("Level").GetComponent<TextMesh>().text);
		Assert.Equal("survive for 5 seconds", Play.Find("SurviveFor").GetComponent<TextMesh>().text);
		while (!MainMenu.IsStop) s.Hit();
		Assert.Equal(1, PlayerPrefs.GetInt("Surlevel"));
		Assert.NotEqual("0", Play.Text("GOCombo"));
		Assert.Equal(Play.Text("GOCombo"), PlayerPrefs.GetInt("Bestcombo").ToString());
		Assert.Equal("LEVEL\n1", Play.Text("SurvivalResult"));
		Assert.True(Play.Find("LevelComplete").activeSelf);

		// With the saved level at 3 the goal becomes 20 seconds.
		s = GamePlay.Start(3, () => PlayerPrefs.SetInt("Surlevel", 3));
		Assert.Equal("survive for 20 seconds", Play.Find("SurviveFor").GetComponent<TextMesh>().text);
		// Five idle seconds let a stick land before the timer ends, so the run fails and the saved
		// level stays 3.
		s.Do("wait 5");
		Assert.True(MainMenu.IsStop);
		Assert.False(Play.Find("ContinueScreen").transform.localScale.x > 0);
		Assert.EndsWith(" sec left", Play.Text("SurvivalResult"));
		Assert.True(Play.Find("SurvivalOver").activeSelf);
		Assert.Equal(3, PlayerPrefs.GetInt("Surlevel"));
	}

	[Fact]
	public void Shot_mode_lays_runs_of_one_colour()
	{
		GamePlay.Start(4);
		string[] tags = GameManager.Instance.StickList.Select(g => g.tag).ToArray();
		int first = tags.TakeWhile(t => t == "Pink").Count();
		Assert.InRange(first, 4, 7);
		// Runs are counted in StickList order: first the pink run of 4 to 7 sticks, then the
		// yellow run after it. With first at 5, the yellow run must be 7 to 12 long.
		Assert.InRange(tags.Skip(first).TakeWhile(t => t == "Yellow").Count(), System.Math.Min(7, 16 - first), 12);
	}

	[Fact]
	public void Piano_lays_black_and_white_sticks_with_notes_and_plays_a_tune_hit_by_hit()
	{
		Session s = GamePlay.Start(5);
		// Engine.Notices keeps the notices issued since the session began, so the music started
		// during Start is found there.
		Assert.Contains("sound: PianoMusic from SoundManager", Engine.Notices);
		GameObject stick = GamePlay.Lowest();
		string texture = stick.GetComponent<Renderer>().material.mainTexture.name;
		// Pink sticks are expected to use the Black texture and Mnote0; yellow sticks use White
		// and Mnote1.
		Assert.Equal(stick.tag == "Pink" ? "Black" : "White", texture);
		Assert.True(stick.GetComponent<StickScript>().Mnote0.activeSelf == (stick.tag == "Pink"));
		Assert.True(stick.GetComponent<StickScript>().Mnote1.activeSelf == (stick.tag == "Yellow"));
		// Each hit plays the next note in turn, PianoNote1 and then PianoNote2.
		Assert.Contains(s.Hit(), l => l.StartsWith("sound: PianoNote1 "));
		Assert.Contains(s.Hit(), l => l.StartsWith("sound: PianoNote2 "));
	}

	[Fact]
	public void Slow_motion_from_the_S_key_or_its_stick_drops_to_1_holds_then_ramps_back()
	{
		Session s = GamePlay.Start(0);
		s.Do("key S");
		float lowest = 9;
		// KeepAlive shoots sticks that fall below y 0 so the run survives. The callback records
		// the lowest speed seen during the slow-down.
		s.KeepAlive(4, () => lowest = System.Math.Min(lowest, GameManager.Instance.stickspeed));
		Assert.InRange(lowest, 0.95f, 1.01f);
		Assert.InRange(GameManager.Instance.stickspeed, 0.95f, 1.01f);
		s.KeepAlive(8);
		// Eight more seconds let the speed ramp back up to at least 2.
		Assert.True(GameManager.Instance.stickspeed >= 2);

		s = GamePlay.Start(0);
		GamePlay.MakePower(GamePlay.Lowest(), "SM");
		s.Hit();
		s.Do("wait 1");
		// The SM power stick triggers the same slow-down, so one second later the speed is already
		// below 1.7.
		Assert.True(GameManager.Instance.stickspeed < 1.7f);
	}

	[Fact]
	public void Destroy_all_fires_a_rocket_and_every_second_one_clears_in_slow_time()
	{
		Session s = GamePlay.Start(0);
		GamePlay.MakePower(GamePlay.Lowest(), "DA");
		s.Hit();
		// The first DA power launches one Rocket at normal time scale. The Rocket is gone within a
		// second, and the score rising past 2 shows it cleared sticks.
		Assert.Single(Engine.Objects, g => g.name == "Rocket");
		Assert.Equal(1, Time.timeScale);
		s.Do("wait 1");
		Assert.DoesNotContain(Engine.Objects, g => g.name == "Rocket");
		int score = GameManager.Instance.Score;
		Assert.True(score > 2);

		GamePlay.MakePower(GamePlay.Lowest(), "DA");
		s.Hit();
		// A second DA power instead drops Time.timeScale to 0.07 and sets isDestroyall. Both
		// return to normal within 12 seconds.
		Assert.Equal(0.07f, Time.timeScale, 3);
		Assert.True(GameManager.Instance.isDestroyall);
		s.Do("wait 12");
		Assert.Equal(1, Time.timeScale);
		Assert.False(GameManager.Instance.isDestroyall);
		Assert.True(GameManager.Instance.Score > score + 2);
	}

	[Fact]
	public void The_heart_shield_keeps_hearts_through_wrong_hits_for_12_seconds()
	{
		Session s = GamePlay.Start(0);
		GamePlay.MakePower(GamePlay.Lowest(), "HS");
		s.Hit();
		// While the shield is on, the hearts show the HeartLocked sprite and the background tint's
		// red channel becomes 150/255.
		Assert.Equal("HeartLocked", Play.Find("Heart1").GetComponent<Image>().sprite.name);
		Assert.Equal(150 / 255f, Play.Find("Bg").GetComponent<Renderer>().material.GetColor("_TintColor").r, 3);
		Assert.DoesNotContain("hidden: Heart5", s.Hit(wrong: true));
		Assert.True(Play.Find("Heart5").activeSelf);
		AudioSource loop = Play.Find("HeartShieldLoop").GetComponent<AudioSource>();
		// Music is switched off here, so the shield loop must not be playing once the 12 seconds
		// are over.
		s.Do("click SoundManager.BtnMusic");
		s.KeepAlive(12);
		Assert.False(loop.isPlaying);
		Assert.Equal("Heart", Play.Find("Heart1").GetComponent<Image>().sprite.name);
		Assert.Contains("hidden: Heart5", s.Hit(wrong: true));

		// Music goes back on, a new shield starts, then music goes off and the game is paused; the
		// loop must stay silent.
		s.Do("click SoundManager.BtnMusic");
		GamePlay.MakePower(GamePlay.Lowest(), "HS");
		s.Hit();
		s.Do("click SoundManager.BtnMusic", "click UIManager.BtnPause");
		Assert.False(loop.isPlaying);
	}

	[Fact]
	public void Pause_freezes_the_game_and_resumes_after_3_2_1_and_losing_focus_pauses()
	{
		Session s = GamePlay.Start(0);
		Assert.Contains("shown: PauseScreen", s.Do("click UIManager.BtnPause", "wait 0.5"));
		// The lowest stick's height is taken while paused. It must be unchanged after the
		// countdown starts, which proves the sticks are frozen.
		float y = GamePlay.Lowest().transform.position.y;
		s.Do("wait 1", "click SoundManager.BtnMusic", "click UIManager.BtnPauseBack", "wait 0.6");
		Assert.False(Play.Find("ContinueLoop").GetComponent<AudioSource>().isPlaying);
		Assert.Equal(y, GamePlay.Lowest().transform.position.y);
		Assert.Equal("3", Play.Text("PauseCount"));
		s.Do("wait 1");
		Assert.Equal("2", Play.Text("PauseCount"));
		s.Do("wait 1");
		Assert.Equal("1", Play.Text("PauseCount"));
		s.Do("wait 1");
		Assert.False(MainMenu.IsStop);
		Assert.True(GamePlay.Lowest().transform.position.y < y);

		// The pause command stands for the app losing focus. It opens the pause screen and stops
		// play.
		Assert.Contains("shown: PauseScreen", s.Do("pause", "wait 0.5"));
		Assert.True(MainMenu.IsStop);
	}

	[Fact]
	public void After_the_last_heart_a_continue_costs_coins_rising_by_40_or_the_player_gives_up()
	{
		Session s = GamePlay.Start(0, () => PlayerPrefs.SetInt("Coins", 100));
		for (int i = 0; i < 3; i++) s.Hit();
		for (int i = 0; i < 4; i++) s.Hit(wrong: true);
		// Three right hits and then five wrong ones use up all five hearts. The continue screen
		// appears at price 10.
		Assert.Contains("shown: ContinueScreen", s.Hit(wrong: true).Concat(s.Do("wait 0.5")));
		Assert.Equal("10", Play.Text("ConPrice"));
		Assert.Equal("100", Play.Text("ConCoins"));

		// Continuing reloads the Game scene, takes 10 coins and keeps the score of 3.
		Assert.Contains("scene: Game", s.Do("click UIManager.ContinueMyGame"));
		Assert.Equal(90, PlayerPrefs.GetInt("Coins"));
		Assert.Equal("3", Play.Text("Score"));
		s.Do("wait 1.1");
		for (int i = 0; i < 5; i++) s.Hit(wrong: true);
		s.Do("wait 0.5");
		// Losing every heart again raises the price by 40, from 10 to 50.
		Assert.Equal("50", Play.Text("ConPrice"));

		var giveUp = s.Do("click UIManager.BtnCancelConGame", "wait 0.5");
		Assert.Contains("ad: interstitial shown", giveUp);
		Assert.Contains("shown: GameOverScreen", giveUp);
		// Giving up shows an interstitial ad and game over; MainMenu.concoins is expected to read
		// 10.
		Assert.Equal(10, MainMenu.concoins);
	}

	[Fact]
	public void Game_over_saves_best_score_best_combo_coins_and_shots_then_plays_again_or_goes_home()
	{
		Session s = GamePlay.Start(0);
		for (int i = 0; i < 7; i++) s.Hit();
		for (int i = 0; i < 5; i++) s.Hit(wrong: true);
		s.Do("wait 0.6");
		Assert.Equal("7", Play.Text("GOScore"));
		// A score of 7 is expected to earn 1 coin. The best score, best combo and shot count are
		// all saved as 7.
		Assert.Equal("1", Play.Text("GOCoins"));
		Assert.Equal(7, PlayerPrefs.GetInt("Bestclassic"));
		Assert.Equal(7, PlayerPrefs.GetInt("Bestcombo"));
		Assert.Equal(7, PlayerPrefs.GetInt("Stickyshots"));
		Assert.True(Play.Find("NewBest").activeSelf);
		Assert.Single(Engine.Objects, g => g.name == "BestScoreEffect");

		Assert.Contains("scene: Game", s.Do("click UIManager.BtnPlay"));
		s.Do("wait 1.1");
		for (int i = 0; i < 5; i++) s.Hit(wrong: true);
		s.Do("wait 0.6");
		// The second run scores 0, so there is no new best and the coin total stays at 1.
		Assert.False(Play.Find("NewBest").activeSelf);
		Assert.Equal("7", Play.Text("GOBest"));
		Assert.Equal(1, PlayerPrefs.GetInt("Coins"));

		var home = s.Do("click UIManager.BtnHome");
		Assert.Contains("ad: interstitial shown", home);
		// Going home shows an ad, and the menu then reads the saved best score and total shots.
		Assert.Contains("scene: Menu", home);
		Assert.Equal("7", Play.Text("BestScore"));
		Assert.Equal("7", Play.Text("TotalShots"));
	}

	[Fact]
	public void Game_effects_run_and_clean_up()
	{
		Session s = GamePlay.Start(0);
		s.Hit();
		// Each right hit spawns one object whose name ends in Break; it shows the points gained as
		// "+ 1".
		GameObject glass = Engine.Objects.Single(g => g.name.EndsWith("Break"));
		Assert.Equal("+ 1", glass.transform.Find("ScoreText").GetComponent<TextMesh>().text);
		Assert.True(glass.transform.Find("Shard0").GetComponent<Rigidbody2D>().velocity.y >= 0);
		Assert.Contains(Engine.Objects, g => g.name.EndsWith("Trail") && g.GetComponent<TrailRenderer>().sortingOrder == 5);
		s.Do("wait 0.6");
		Assert.Null(glass.transform.Find("Shard0"));
		s.Do("wait 0.5");
		// A destroyed Unity object compares as false, so this checks that the break effect removed
		// itself after about 1.1 s.
		Assert.False(glass);

		for (int i = 0; i < 9; i++) s.Hit();
		GameObject combo = Play.Find("ComboEffect");
		s.Do("wait 1");
		// Midway through its fade the combo word's alpha is strictly between 0 and 1, and the
		// effect is destroyed about 2.1 s after it appeared.
		Assert.InRange(combo.transform.Find("ComboWord").GetComponent<TextMesh>().color.a, 0.01f, 0.99f);
		s.Do("wait 1.1");
		Assert.False(combo);

		for (int i = 0; i < 5; i++) s.Hit(wrong: true);
		s.Do("wait 0.6");
		GameObject best = Play.Find("BestScoreEffect");
		Assert.True(best.transform.Find("Star0").gameObject.activeSelf);
		// The stars of the best-score effect appear one at a time: Star0 is shown first, and Star2
		// appears 0.4 s later.
		Assert.False(best.transform.Find("Star2").gameObject.activeSelf);
		s.Do("wait 0.4");
		Assert.True(best.transform.Find("Star2").gameObject.activeSelf);
	}

	[Fact]
	public void Menu_effects_run_letters_drop_the_play_button_pulses_and_the_mode_effect_turns()
	{
		Session s = Play.Menu();
		GameObject letter = Play.Find("Letter5");
		// Letter5 starts above local y 200 and has dropped to 0 two seconds later.
		Assert.True(letter.transform.localPosition.y > 200);
		s.Do("wait 1");
		// BtnPlay's scale is expected between 1.05 and 1.1 at one second and between 1 and 1.05 at
		// two, as it pulses.
		Assert.InRange(Play.Find("BtnPlay").transform.localScale.x, 1.05f, 1.1f);
		Assert.Equal(30, Play.Find("ModeEffect").transform.eulerAngles.z, 0);
		s.Do("wait 1");
		Assert.Equal(0, letter.transform.localPosition.y, 2);
		Assert.InRange(Play.Find("BtnPlay").transform.localScale.x, 1f, 1.05f);
	}
}
