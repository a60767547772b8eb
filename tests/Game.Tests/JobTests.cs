// One test a job the game offers, driven through the host's scenes and commands as a player would.
using System.IO;
using System.Linq;
using System.Threading;
using Host;
using Prime31;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Each test opens its own Play, which starts the game on a new preferences folder and resets
	/// the engine when disposed. Play.cs turns off parallel test runs for the whole assembly, so
	/// static state such as Analytics.Events, Time.timeScale and AndroidJavaObject.IsTelevision is
	/// never shared between tests running at once. Assertions match substrings of Show's dump,
	/// whose lines read "scene: X", "state: X", "label Name: text" or "sprite Name: name".
	/// </summary>
	public class JobTests
	{
		[Fact]
		public void Launch_OpensTheMainMenuWithMusicAndTheBuyButton()
		{
			using (Play play = new Play())
			{
				string screen = play.Show();
				Assert.Contains("scene: Menu", screen);
				Assert.Contains("state: MainState", screen);
				Assert.Contains("label BuyButton: BUY FULL GAME", screen);
				Assert.Contains("label QuitButton: QUIT", screen);
				Assert.Contains("label AchievementsButton: ACHIEVEMENTS", screen);
				Assert.DoesNotContain("label VideoButton", screen);
				// Play.Find returns the first active AudioManager or null, so a missing manager
				// fails here with a null reference rather than with an assertion message.
				Assert.True(Play.Find<AudioManager>().IsPlayingMusic);
			}
		}

		[Fact]
		public void MenuScreens_OpenAndGoBackByButtonOrBackKey()
		{
			using (Play play = new Play())
			{
				// Each menu call is followed by a wait so the state change finishes before Show is
				// read. Commands passed to one Do run in order, and Do returns the output of the
				// last one only.
				play.Do("call MainView OnPlayClicked", "wait 1");
				Assert.Contains("state: ModeState", play.Show());
				Assert.DoesNotContain("label PlayButton", play.Show());
				// A new preferences folder means nothing is completed, so galaxy progress starts
				// at 0%. After level 1 it reads 5%, as the level select test shows.
				Assert.Contains("label GalaxyProgressLabel: 0%", play.Show());
				// Escape acts as back here, as OptionsView's BackClicked does below; each returns
				// to MainState.
				play.Do("key Escape", "wait 1");
				Assert.Contains("state: MainState", play.Show());

				play.Do("call MainView OnOptionsClicked", "wait 1");
				Assert.Contains("state: OptionsState", play.Show());
				// The version label is compared with Application.version at run time rather than
				// with a fixed string.
				Assert.Contains("label VersionLabel: " + Application.version, play.Show());
				play.Do("call OptionsView BackClicked", "wait 1");
				Assert.Contains("state: MainState", play.Show());

				play.Do("call MainView OnOtherGamesClicked", "wait 1");
				Assert.Contains("label OtherGamesTitle: MORE GAMES", play.Show());
				play.Do("key Escape", "wait 1");
				Assert.Contains("state: MainState", play.Show());
			}
		}

		[Fact]
		public void BuyFullGame_IsDeclinedAndLoggedUntilAPurchaseIsApproved()
		{
			using (Play play = new Play())
			{
				// Analytics.Events is static and keeps growing across commands, so it is cleared
				// before each step whose events are checked. Otherwise, entries from earlier
				// clicks could satisfy the Contains checks.
				Analytics.Events.Clear();
				play.Do("call MainView OnBuyFullGameClicked");
				// The click is logged with its location, and with no approval given yet the
				// attempt ends in an "IAP Failed" event.
				Assert.Contains(Analytics.Events, e => e.Key == "Buy IAP Clicked" && (string)e.Value["Location"] == "Main Menu");
				Assert.Contains(Analytics.Events, e => e.Key == "IAP Failed");
				Assert.False(IAPManager.HasBoughtFullGame);
				Assert.Contains("label BuyButton", play.Show());
				// No command goes round the purchase.
				Assert.Equal("Level15 needs the full game\n", play.Do("load Level15"));
				// The call command only sends button messages, so the scene loader cannot be
				// reached through it.
				Assert.Contains("takes no button message", play.Do("call SceneManager LoadLevel Level16"));
				Assert.Equal("Menu", play.Player.Scene);

				// Level index 14 on stays shut: entering it asks for the purchase again.
				RejectedPrefs.SetInt("KEY_HASBEENUNLOCKED_Level15", 1);
				play.ToLevelSelect();
				Analytics.Events.Clear();
				// A first click on a level button opens its popup. A second click on the same
				// button enters the level, as Play.Enter does. For a level behind the purchase,
				// that second click starts a purchase logged from "Level Select", and the scene
				// stays put.
				play.Do("click Button Level15", "wait 0.5");
				Assert.Contains("label PopupName: BUY GAME TO CONTINUE", play.Show());
				play.Do("click Button Level15", "wait 2");
				Assert.Equal("LevelSelect", play.Player.Scene);
				Assert.Contains(Analytics.Events, e => e.Key == "Buy IAP Clicked" && (string)e.Value["Location"] == "Level Select");
				Analytics.Events.Clear();
				play.Do("click Button Level1", "wait 0.5", "click LevelPopup", "wait 1");
				Assert.Equal("LevelSelect", play.Player.Scene);
				Assert.Contains(Analytics.Events, e => e.Key == "IAP Failed");

				play.Do("call LevelSelectView OnBackClicked", "wait 2");
				// ApprovePurchase builds a non-consumable product with IAPManager's unlock id and
				// hands it to ProcessPurchase. It runs after returning to the menu, and the
				// half-second wait lets the menu redraw without its buy button.
				Play.ApprovePurchase();
				play.Do("wait 0.5");
				Assert.True(IAPManager.HasBoughtFullGame);
				Assert.DoesNotContain("label BuyButton", play.Show());
			}
		}

		[Fact]
		public void Options_RestoreFailsCreditsOpenAndDeleteAllKeepsSoundSettings()
		{
			using (Play play = new Play())
			{
				play.Do("call MainView OnOptionsClicked", "wait 1");
				// Printed swaps Console.Out while the commands run, so the restore failure is
				// caught from console output, not from Show.
				Assert.Contains("Restore purchases failed", play.Printed("call OptionsView RestorePurchasesClicked"));

				// Mute and a wallet value are set before Delete All so the test can see which
				// preferences survive: the wallet returns to 0 while the mute setting stays.
				SettingsManager.Instance.IsMusicMuted = true;
				RejectedPrefs.SetInt("Wallet", 5);
				play.Do("call OptionsView DeleteAllClicked");
				// The delete asks first through an Android alert with OK and Cancel. "dialog OK"
				// answers it, after which the Menu scene loads again.
				Assert.Equal(new[] { "OK", "Cancel" }, EtceteraAndroid.AlertButtons);
				play.Do("dialog OK", "wait 2");
				Assert.Equal("Menu", play.Player.Scene);
				Assert.Equal(0, RejectedPrefs.GetInt("Wallet", 0));
				Assert.True(SettingsManager.Instance.IsMusicMuted);

				play.Do("call MainView OnOptionsClicked", "wait 1", "call OptionsView CreditsClicked", "wait 1");
				Assert.Equal("Credits", play.Player.Scene);
			}
		}

		[Fact]
		public void ChooseMode_LoadsTheLevelSelectInThatMode()
		{
			using (Play play = new Play())
			{
				play.Do("call MainView OnPlayClicked", "wait 1");
				// The music source is picked by its clip name before the mode is chosen, so the
				// same source can be read while the Loading scene runs.
				AudioSource music = Play.Find<AudioManager>().GetComponentsInChildren<AudioSource>().First(s => s.clip != null && s.clip.name == "MenuMusic");
				// Only two frames pass, so the Loading scene is caught before it hands over to
				// LevelSelect.
				play.Do("call ModeView TimeAttackClicked", "frames 2");
				Assert.Equal("Loading", play.Player.Scene);
				// The menu music fades out on the way.
				play.Do("wait 0.5");
				// Half a second in, the volume is at most 0.2. LevelSelect arrives about two
				// seconds after the click.
				Assert.InRange(music.volume, 0f, 0.2f);
				play.Do("wait 1.5");
				Assert.Equal("LevelSelect", play.Player.Scene);
				Assert.Equal(GameMode.TimeAttack, SettingsManager.Instance.CurrentGameMode);
				Assert.Contains("sprite GameModeSprite: ModeTimeAttack", play.Show());
			}
		}

		[Fact]
		public void LevelSelect_ShowsProgressPopupStatsAndEntersALevel()
		{
			using (Play play = new Play())
			{
				play.Do("call MainView OnGCClicked");
				play.ToLevelSelect();
				// The map has scrolled from the comic to level 1; the comic's button takes no click.
				Assert.Equal(-300f, Play.Active("Map").transform.localPosition.x, 0);
				// The click command prints this when no clickable object has that name.
				Assert.Equal("nothing to click named 'Button Comic'\n", play.Do("click Button Comic"));

				// Level 1's score, orbs and diamond count on the map.
				play.PlayLevel1();
				string screen = play.Show();
				Assert.Contains("label DiamondsLabel: x 1", screen);
				Assert.Contains("label TotalHighscoreLabel: 440", screen);
				Assert.Contains("label GalaxyProgressLabel: 5%", screen);
				Assert.Equal(-600f, Play.Active("Map").transform.localPosition.x, 0);

				// Level 1's popup shows its name and score. Clicking the still-locked Level3
				// afterwards closes the popup instead of replacing it.
				play.Do("click Button Level1", "wait 0.5");
				Assert.Contains("label PopupName: LEVEL 1", play.Show());
				Assert.Contains("label PopupScore: 440", play.Show());
				play.Do("click Button Level3", "wait 0.5");
				Assert.DoesNotContain("label PopupName", play.Show());

				// The stats list numbers rows by level and shows unplayed ones as "???". The row
				// count is Levels.MainCount plus three.
				play.Do("call LevelSelectView OnStatsClicked", "wait 0.5");
				screen = play.Show();
				Assert.Contains("label RowName: 1. Level 1", screen);
				Assert.Contains("label RowName: 3. ???", screen);
				Assert.Equal(Levels.MainCount + 3, Object.FindObjectsOfType<LevelScoreRow>().Length);

				Vector3 before = Play.Active("Map").transform.localScale;
				// The first two touches pinch at height 300, from x 400 and 800 in to x 500 and
				// 700. The gap shrinks from 400 to 200, and the map's scale drops. The bare
				// "touch" ends the gesture.
				play.Do("touch 400 300 800 300", "touch 500 300 700 300", "touch");
				Assert.True(Play.Active("Map").transform.localScale.x < before.x);

				// The leaderboard request is printed to the console, so it is read with Printed.
				Assert.Contains("leaderboard screen " + GPGSIds.leaderboard_high_score_first_adventure, play.Printed("call LevelSelectView OnGCClicked"));
				// Reset clears the diamonds and the high score and reloads LevelSelect. Level 1
				// can still be entered by the usual two clicks.
				play.Do("call LevelSelectView OnResetClicked", "wait 2");
				Assert.Equal("LevelSelect", play.Player.Scene);
				Assert.Contains("label DiamondsLabel: x 0", play.Show());
				Assert.Contains("label TotalHighscoreLabel: 0", play.Show());

				play.Do("click Button Level1", "wait 0.5", "click Button Level1", "wait 2");
				Assert.Equal("Level1", play.Player.Scene);
			}
		}

		[Fact]
		public void LevelLocks_OpenForDiamondsAndShakeOnAShortWallet()
		{
			using (Play play = new Play())
			{
				// Marking Level2 completed brings its left bonus lock onto the map. With an empty
				// wallet, the click logs "Lock Closed" and the bonus level stays locked.
				RejectedPrefs.SetInt("KEY_HASBEENCOMPLETED_Level2", 1);
				play.Do("call MainView OnGCClicked");
				play.ToLevelSelect();
				Analytics.Events.Clear();
				play.Do("click Level2LeftBonusLock", "wait 1");
				Assert.Contains(Analytics.Events, e => e.Key == "Lock Closed");
				Assert.False(Levels.Find(LevelSelectManager.Instance, "Level2LeftBonus").HasBeenUnlocked);

				// The diamond from level 1 pays for it.
				play.PlayLevel1();
				// After level 1 the wallet holds one diamond, which pays for the lock and leaves
				// "x 0". Both lock achievements report 100 after this single opening.
				play.Do("click Level2LeftBonusLock", "wait 1");
				Assert.True(Levels.Find(LevelSelectManager.Instance, "Level2LeftBonus").HasBeenUnlocked);
				Assert.Contains("label DiamondsLabel: x 0", play.Show());
				Assert.Contains(Analytics.Events, e => e.Key == "Lock Opened");
				Assert.Equal(100.0, GooglePlayGames.PlayGamesPlatform.Instance.Progress[GPGSIds.achievement_unlock_a_lock_for_the_first_time]);
				Assert.Equal(100.0, GooglePlayGames.PlayGamesPlatform.Instance.Progress[GPGSIds.achievement_unlock_all_locks]);
			}
		}

		[Fact]
		public void Adventure_Level1PlaysToItsResultsAndSavesThem()
		{
			using (Play play = new Play())
			{
				play.Do("call MainView OnGCClicked");
				play.ToLevelSelect();
				// Enter clicks the level button twice and waits five seconds for the intro.
				play.Enter("Level1");
				Assert.Contains("state: AdventureState", play.Show());
				// FlyLevel1 is timed input: a tap at the start, eight seconds of flight, a
				// 0.25-second hold in the second planet's atmosphere, then four seconds to the
				// finish.
				play.FlyLevel1();
				play.Do("wait 6");
				string screen = play.Show();
				Assert.Contains("state: AdventureFinishedState", screen);
				Assert.Contains("label ResultScore: 440", screen);
				Assert.Contains("label ResultDiamonds: 1", screen);
				Assert.Contains("sprite HighscoreBadge", screen);
				// Levels.Find looks the level up by scene name in LevelSelectManager. The results
				// are saved to the level, to the wallet and to the games service's scores and
				// achievement progress.
				Level level1 = Levels.Find(LevelSelectManager.Instance, "Level1");
				Assert.Equal(440, level1.Highscore);
				Assert.Equal(3, level1.OrbsFound.Length);
				Assert.True(level1.HasBeenCompleted);
				Assert.True(level1.Next.HasBeenUnlocked);
				Assert.Equal(1, ScoreManager.Instance.DiamondsInWallet);
				Assert.True(GooglePlayGames.PlayGamesPlatform.Instance.Scores.ContainsKey(GPGSIds.leaderboard_all_time_score));
				Assert.True(GooglePlayGames.PlayGamesPlatform.Instance.Progress.ContainsKey(GPGSIds.achievement_get_all_orbs));

				play.Do("call AdventureFinishedView OnResumeClicked", "wait 2");
				Assert.Equal("LevelSelect", play.Player.Scene);

				// Held longer, the craft heads down through the bonus exit, which opens the bonus level.
				play.Enter("Level1");
				// A one-second hold, against the brief tap in FlyLevel1, sends the craft out
				// through the bonus exit. LastUnlockedLevel then names the bonus scene.
				play.Do("hold", "wait 1", "release", "wait 4");
				Assert.Contains("state: AdventureFinishedState", play.Show());
				Assert.True(Levels.Find(LevelSelectManager.Instance, "Level1RightBonus").HasBeenUnlocked);
				Assert.Equal("Level1RightBonus", LevelSelectManager.Instance.LastUnlockedLevel.SceneName);
			}
		}

		[Fact]
		public void Adventure_HittingAPlanetCrashesAndRestartsTheLevel()
		{
			using (Play play = new Play())
			{
				// Loading Level3 straight away skips the menus. After five seconds the top bar is
				// still hidden, with alpha 0.
				play.Do("load Level3", "wait 5");
				Assert.Equal(0f, Play.Active("TopBarSprite").GetComponent<UIWidget>().alpha);
				// Released a little past the top, the craft heads for the second planet's core.
				play.Do("hold", "wait 0.22", "release", "wait 9");
				Assert.True(UFO.Instance.HasCrashed);
				// A crash brings the letterbox bars in.
				Assert.Equal(new Vector2(1f, 0.1f), Play.Active("TopBar").GetComponent<UIStretch>().relativeSize);
				Assert.Equal(1f, Play.Active("TopBarSprite").GetComponent<UIWidget>().alpha);
				// About 3.5 seconds after the crash, the same scene restarts in
				// AdventureStartState, and the death counter in the preferences reads 1.
				play.Do("wait 3.5");
				Assert.Equal("Level3", play.Player.Scene);
				Assert.Contains("state: AdventureStartState", play.Show());
				Assert.Equal(1, RejectedPrefs.GetInt("deadCounter", 0));
			}
		}

		[Fact]
		public void Mechanics_Level2DrainsAndRefillsEnergyAndEachThingActsOnTheCraft()
		{
			using (Play play = new Play())
			{
				RejectedPrefs.SetInt("KEY_HASBEENUNLOCKED_Level2", 1);
				play.ToLevelSelect();
				play.Enter("Level2");
				// The view is taken once so its energy slider can be read across the whole run.
				AdventureView view = Play.Find<AdventureView>();
				// Holding for 3.3 seconds drains the bar below a quarter and switches the
				// low-energy tween to PingPong.
				play.Do("hold", "wait 3.3");
				Assert.True(view.EnergyLevel.sliderValue < 0.25f);
				Assert.Equal(UITweener.Style.PingPong, view.EnergyLowTween.style);

				play.Do("release", "wait 5.5");
				// The waits add up along one flight. By 5.5 seconds after release the score is 30,
				// no star is left west of x 1300, and the trail's hue has moved off 0.
				Assert.Equal(30, ScoreManager.Instance.Score);
				Assert.DoesNotContain(Object.FindObjectsOfType<StarPickup>(), star => star.transform.position.x < 1300f);
				Assert.True(Play.Find<Trail>()._currentHue > 0f);
				// Each following wait reaches the next object in turn: the jigsaw planet tagged
				// Collidable, the wall gone, the craft at y −2500, then the x2 multiplier.
				play.Do("wait 3");
				Assert.Equal("Collidable", Play.Active("JigsawPlanet").tag);
				play.Do("wait 2");
				Assert.Null(Play.Active("Wall"));
				play.Do("wait 2");
				Assert.Equal(-2500f, UFO.Instance.Position.y, 0);
				play.Do("wait 1");
				Assert.Contains("label Multiplier2x: x2", play.Show());
				// The fluffy asteroid and then the bumper mirror the heading about the contact normal:
				// from right to down-left, then to right again.
				play.Do("wait 4");
				// Heading gives 0 for rightward and negative angles below the x axis, so −140 to
				// −130 means down-left and −5 to 5 means right.
				Assert.InRange(Heading(UFO.Instance.Velocity), -140f, -130f);
				play.Do("wait 3.5");
				Assert.InRange(Heading(UFO.Instance.Velocity), -5f, 5f);
				// The bar rises while the energy planet refills it.
				play.Do("hold", "wait 1");
				Assert.True(view.EnergyLevel.sliderValue > 0.4f);
				play.Do("wait 1", "release");
				play.Do("wait 6");
				Assert.Contains("state: AdventureFinishedState", play.Show());

				// After a restart, a one-second hold sends the craft downward (velocity y below
				// 0). It is moving upward again 2.5 seconds later.
				play.Do("wait 5", "call AdventureFinishedView OnRestartClicked", "wait 6", "hold", "wait 1", "release", "wait 1.5");
				Assert.True(UFO.Instance.Velocity.y < 0f);
				play.Do("wait 2.5");
				Assert.True(UFO.Instance.Velocity.y > 0f);
			}
		}

		[Fact]
		public void Pause_ShowsScoreAndResumesAfterACountdown()
		{
			using (Play play = new Play())
			{
				play.ToLevelSelect();
				play.Enter("Level1");
				// Escape during flight enters PauseState, names the level and sets IsGamePaused.
				play.Do("hold", "release", "wait 3", "key Escape");
				string screen = play.Show();
				Assert.Contains("state: PauseState", screen);
				Assert.Contains("label PauseLevel: LEVEL 1", screen);
				Assert.True(GameManager.Instance.IsGamePaused);
				// The position taken while paused still matches one second into the resume
				// countdown, while the countdown reads 2.
				Vector3 at = UFO.Instance.Position;
				play.Do("call PauseView OnResumeClicked", "wait 1");
				Assert.Contains("label PauseCountdown: 2", play.Show());
				Assert.Equal(at, UFO.Instance.Position);
				play.Do("wait 2.5");
				Assert.Contains("state: AdventureState", play.Show());
				Assert.False(GameManager.Instance.IsGamePaused);

				play.Do("call AdventureView OnPauseClicked");
				Assert.Contains("state: PauseState", play.Show());
				// Sending the app to the background during play returns it to PauseState.
				play.Do("call PauseView OnResumeClicked", "wait 3.5", "background");
				Assert.Contains("state: PauseState", play.Show());
				play.Do("call PauseView OnLevelSelectClicked", "wait 2");
				Assert.Equal("LevelSelect", play.Player.Scene);
				// Leaving to the level select from a pause puts Time.timeScale back to 1. The
				// value is global, so anything else would slow or speed every later scene.
				Assert.Equal(1f, Time.timeScale);
			}
		}

		[Fact]
		public void TimeAttack_CountsDownTimesTheRunAndStoresTheBestTime()
		{
			using (Play play = new Play())
			{
				play.Do("call MainView OnGCClicked");
				// ToLevelSelect takes the ModeView method name, so TimeAttackClicked enters time
				// attack mode.
				play.ToLevelSelect("TimeAttackClicked");
				play.Enter("Level1");
				Assert.Contains("state: TimeAttackState", play.Show());
				Assert.Contains("label BestTime: NOT SET", play.Show());
				// Time attack starts with a countdown, so the flight inputs begin 3.5 seconds
				// later than in adventure.
				play.Do("wait 3.5");
				play.FlyLevel1();
				play.Do("wait 6");
				string screen = play.Show();
				Assert.Contains("state: TimeAttackFinishedState", screen);
				Level level1 = Levels.Find(LevelSelectManager.Instance, "Level1");
				// The result label is built with ScoreManager.TimeToText from the stored best
				// time, so the test does not fix the text format.
				Assert.True(level1.BestTime > 10f && level1.BestTime < 20f);
				Assert.Contains("label ResultTime: " + ScoreManager.TimeToText(level1.BestTime), screen);
				Assert.Contains("sprite BestTimeBadge", screen);
				// The leaderboard takes milliseconds, truncated by the cast: a best time of
				// 12.3456 seconds is sent as 12345. Last reads the newest submission.
				Assert.Equal((long)(level1.BestTime * 1000), GooglePlayGames.PlayGamesPlatform.Instance.Scores[GPGSIds.leaderboard_first_steps__best_time].Last());
				play.Do("call TimeAttackFinishedView OnMenuClicked", "wait 2");
				Assert.Equal("Menu", play.Player.Scene);
			}
		}

		[Fact]
		public void Credits_ScrollAwardTheAchievementAndReturnToTheMenu()
		{
			using (Play play = new Play())
			{
				play.Do("call MainView OnGCClicked", "call MainView OnOptionsClicked", "wait 1", "call OptionsView CreditsClicked");
				// Stepping one frame at a time, for up to 600 frames, waits for the Credits scene
				// however long it takes to load. If it never arrives, the next assertion fails.
				for (int frame = 0; frame < 600 && play.Player.Scene != "Credits"; frame++) play.Do("frames 1");
				Assert.Contains("label CreditsTitle: CREDITS", play.Show());
				// The scroll runs from where the panel starts and ends after its duration.
				play.Do("wait 2");
				// Two seconds into the scroll, the panel is at y 350, compared to whole-number
				// precision. The achievement follows about 2.1 seconds later, and the menu returns
				// three seconds after that.
				Assert.Equal(350f, Play.Active("CreditsPanel").transform.localPosition.y, 0);
				play.Do("wait 2.1");
				Assert.Equal(100.0, GooglePlayGames.PlayGamesPlatform.Instance.Progress[GPGSIds.achievement_play_the_initial_short_credits]);
				play.Do("wait 3");
				Assert.Equal("Menu", play.Player.Scene);

				// After the last level the credits show once, then lead to the level select.
				RejectedPrefs.SetInt("KEY_HASBEENUNLOCKED_Level16", 1);
				// Level16 lies behind the purchase, as the buy test shows, so approval comes
				// before entering it.
				Play.ApprovePurchase();
				play.ToLevelSelect();
				play.Enter("Level16");
				// The same timed inputs used for level 1 bring Level16 to its results here.
				play.FlyLevel1();
				play.Do("wait 6", "call AdventureFinishedView OnResumeClicked", "wait 2");
				Assert.Equal("Credits", play.Player.Scene);
				play.Do("wait 8");
				Assert.Equal("LevelSelect", play.Player.Scene);
			}
		}

		[Fact]
		public void Achievements_CountersPersistAndProgressReachesTheService()
		{
			using (Play play = new Play())
			{
				play.Do("call MainView OnGCClicked");
				play.ToLevelSelect();
				play.PlayLevel1();
				// The third argument is the number of decimal places compared. One diamond gives
				// 10 toward collecting ten, and one crash gives a third toward three kinds of
				// death.
				Assert.Equal(10.0, GooglePlayGames.PlayGamesPlatform.Instance.Progress[GPGSIds.achievement_collect_10_diamonds], 3);
				play.Do("load Level3", "wait 5", "hold", "wait 0.22", "release", "wait 9");
				Assert.Equal(100.0 / 3, GooglePlayGames.PlayGamesPlatform.Instance.Progress[GPGSIds.achievement_die_in_3_different_ways], 3);

				// Started again, the counters go on from where they were.
				play.Restart();
				play.Do("call MainView OnGCClicked");
				play.ToLevelSelect();
				play.PlayLevel1();
				Assert.Equal(20.0, GooglePlayGames.PlayGamesPlatform.Instance.Progress[GPGSIds.achievement_collect_10_diamonds], 3);
				Assert.Equal(2, RejectedPrefs.GetInt("diamondCounter", 0));
				Assert.Equal(1, RejectedPrefs.GetInt("deadCounter", 0));
				// The crash counter is kept as text, here one entry followed by a comma.
				Assert.Equal("0,", RejectedPrefs.GetString("crashCounter", ""));
			}
		}

		[Fact]
		public void SavedProgress_SurvivesARestartAndAnEditedValueFallsBack()
		{
			using (Play play = new Play())
			{
				play.ToLevelSelect();
				play.PlayLevel1();
				play.Restart();
				play.ToLevelSelect();
				Assert.Contains("label DiamondsLabel: x 1", play.Show());
				Assert.Contains("label TotalHighscoreLabel: 440", play.Show());

				// The wallet edited in the saved file fails its check and falls back to empty.
				play.Player.Quit();
				// The preferences live in playerprefs.txt in the test's own folder, one
				// tab-separated line per value: type, key, value.
				string file = Path.Combine(play.Prefs, "playerprefs.txt");
				// Only the exact line "int Wallet 1" becomes 400; every other line is kept. The
				// high score therefore still reads 440, while the wallet fails its check and shows
				// 0.
				File.WriteAllLines(file, File.ReadAllLines(file).Select(line => line == "int\tWallet\t1" ? "int\tWallet\t400" : line));
				// StartAgain rather than Restart, because the player has already quit.
				play.StartAgain();
				play.ToLevelSelect();
				Assert.Contains("label DiamondsLabel: x 0", play.Show());
				Assert.Contains("label TotalHighscoreLabel: 440", play.Show());
			}
		}

		[Fact]
		public void TutorialHint_SlowsTimeInAnAtmosphereUntilTheButtonIsHeld()
		{
			using (Play play = new Play())
			{
				play.ToLevelSelect();
				play.Enter("Level1");
				// Eight seconds after the opening tap, the craft sits in an atmosphere with no
				// input. Time slows to 0.05 and the hold hint shows until a 0.3-second hold
				// restores 1.
				play.Do("hold", "release", "wait 8");
				Assert.Equal(0.05f, Time.timeScale);
				Assert.Contains("label FingerHint: HOLD", play.Show());
				play.Do("hold", "wait 0.3");
				Assert.Equal(1f, Time.timeScale);
			}
		}

		[Fact]
		public void RandomLevel_RingsItsBoxWithRocksAndPlacesPlanetsApart()
		{
			using (Play play = new Play())
			{
				play.Do("load Level1RightBonus", "wait 1");
				Transform rocks = Play.Active("Asteroids").transform;
				Assert.True(rocks.childCount > 20);
				// Generated planets are picked out by the name of their root object, a clone of
				// GeneratedPlanet.
				Atmosphere[] planets = Object.FindObjectsOfType<Atmosphere>().Where(a => a.transform.root.name == "GeneratedPlanet(Clone)").ToArray();
				Assert.Equal(4, planets.Length);
				// Each pair is checked once, with j starting past i, so four planets give six
				// pairs. The centres must be at least twice the first planet's radius apart.
				for (int i = 0; i < planets.Length; i++)
					for (int j = i + 1; j < planets.Length; j++)
						Assert.True(Vector3.Distance(planets[i].Center, planets[j].Center) >= 2 * planets[i].Radius);

				// A box too small for the planets asked for: the game runs on while it keeps trying.
				play.Do("load Level1RightBonus");
				// The count is raised right after the load command and before any frame runs, so
				// generation asks for 40 planets in the same box.
				Play.Find<GenerateLevel>().NumberOfPlanets = 40;
				// The frames run on a background thread, so a stalled placement cannot hang the
				// test. Join returns false after 30 seconds, and a background thread does not keep
				// the process alive.
				Thread frames = new Thread(() => play.Do("wait 1")) { IsBackground = true };
				frames.Start();
				Assert.True(frames.Join(System.TimeSpan.FromSeconds(30)), "the game stopped while placing planets");
				// More than four generated planets afterwards shows that placement went on past
				// the usual count.
				Assert.True(Object.FindObjectsOfType<Atmosphere>().Count(a => a.transform.root.name == "GeneratedPlanet(Clone)") > 4);
			}
		}

		[Fact]
		public void IK_DraggedMembersMoveAndTheChainsFollow()
		{
			using (Play play = new Play())
			{
				// The drag presses at (440, 560) and moves through two points before release. Show
				// then prints each member's position as "(x, y)".
				play.Do("load IK", "wait 0.5", "mouse 440 560", "mousedown", "mouse 500 400", "mouse 550 300", "mouseup");
				string screen = play.Show();
				Assert.Contains("IKMember2: (-90, -60)", screen);
				Assert.Contains("IKMember1: (-148, 22)", screen);
				// Folded back, the middle member's joint stays open at least a quarter turn.
				play.Do("mouse 550 300", "mousedown", "mouse 450 380", "mouse 380 420", "mouse 330 400", "mouseup");
				// Sorting by name puts the middle member at index 1. Vector3.Angle between its two
				// arms is the joint's opening.
				IKMember[] members = Object.FindObjectsOfType<IKMember>().OrderBy(m => m.name).ToArray();
				Assert.InRange(Vector3.Angle(members[0].transform.position - members[1].transform.position, members[2].transform.position - members[1].transform.position), 90f, 180f);

				play.Do("mouse 840 560", "mousedown", "mouse 700 500", "mouse 600 450", "mouseup");
				// Sorting by name puts LIK0 first, so links[1] is the middle link.
				LIK[] links = Object.FindObjectsOfType<LIK>().OrderBy(l => l.name).ToArray();
				Assert.Contains("LIK0: (-40, 90)", play.Show());
				// The distance between neighbouring links stays 100 to two decimal places.
				Assert.Equal(100f, Vector3.Distance(links[0].transform.position, links[1].transform.position), 2);
				Assert.Equal(100f, Vector3.Distance(links[1].transform.position, links[2].transform.position), 2);
				// The middle link keeps the chain's bend within its limits.
				Vector3 toParent = links[0].transform.position - links[1].transform.position, toChild = links[2].transform.position - links[1].transform.position;
				// The raw difference of the two atan2 angles lies between −360 and 360. Adding 360
				// and taking the remainder wraps it into 0 to 360: −100 becomes 260, and 200 stays
				// 200.
				float bend = (Mathf.Atan2(toParent.y, toParent.x) - Mathf.Atan2(toChild.y, toChild.x)) * Mathf.Rad2Deg;
				bend = (bend + 360f) % 360f;
				Assert.InRange(bend, 90f - 0.5f, 270f + 0.5f);

				// Dragged up by the middle member itself, the chain keeps that joint open a quarter turn.
				play.Do("load IK", "wait 0.5", "mouse 340 560", "mousedown", "mouse 340 600", "mouse 340 650", "mouse 340 700", "mouseup");
				members = Object.FindObjectsOfType<IKMember>().OrderBy(m => m.name).ToArray();
				// The lower bound of 89.5 leaves half a degree for rounding.
				Assert.InRange(Vector3.Angle(members[0].transform.position - members[1].transform.position, members[2].transform.position - members[1].transform.position), 89.5f, 180f);
			}
		}

		[Fact]
		public void Sprites_ComeFromTheAtlasThroughThePoolAndAnimate()
		{
			using (Play play = new Play())
			{
				play.Do("load Level1", "wait 5");
				// The sprite's mesh must be shared through SSEPool, whose entry lists this
				// sprite's object among its Owners.
				SSESprite sprite = Play.Active("PlanetSprite").GetComponent<SSESprite>();
				Assert.Equal(new Vector3(-32f, -32f, 0f), sprite.Mesh.vertices[0]);
				Assert.Equal(new Vector2(0.25f, 0.25f), sprite.Mesh.uv[2]);
				Assert.Contains(SSEPool.Instance.Pool, item => item.Mesh == sprite.Mesh && item.Owners.Contains(sprite.gameObject));
				MeshFilter idle = Character.Instance.Idle.GetComponent<MeshFilter>();
				Mesh before = idle.sharedMesh;
				// After five frames the idle MeshFilter holds a different mesh, one of its
				// animation frames' meshes, so the animation swaps whole shared meshes.
				play.Do("frames 5");
				Assert.NotSame(before, idle.sharedMesh);
				Assert.Contains(Character.Instance.Idle.Frames, frame => frame.Mesh == idle.sharedMesh);
				Assert.Equal("LevelHD", SSEPool.Instance.Pool[0].Atlas.Material.mainTexture.name);
			}
		}

		[Fact]
		public void ScreenHelpers_FitTheScreenFollowTheDeviceAndCountDown()
		{
			using (Play play = new Play())
			{
				play.ToLevelSelect();
				play.Do("click Button Level1", "wait 0.5", "call LevelSelectView OnStatsClicked", "wait 1");
				// After opening the stats, the popup label wraps at 640. The stats grid soft-clips
				// to a 576 by 576 area, since clipRange's z and w hold its size.
				Assert.Equal(640, Play.Active("PopupName").GetComponent<UILabel>().lineWidth);
				UIPanel grid = Play.Active("StatsGrid").GetComponent<UIPanel>();
				Assert.Equal(UIDrawCall.Clipping.SoftClip, grid.clipping);
				Assert.Equal(new Vector2(576f, 576f), new Vector2(grid.clipRange.z, grid.clipRange.w));
				Assert.Equal(0f, Play.Find<LevelLock>().LockTop.alpha);
				Assert.NotNull(Play.Active("TouchHint"));
				Assert.Null(Play.Active("KeyHint"));
				Assert.Contains("sprite GameModeSprite: ModeAdventure", play.Show());

				// On a TV the map keeps a level selected for the remote.
				AndroidJavaObject.IsTelevision = true;
				try
				{
					play.Do("click MapBackground", "frames 8");
					Assert.Same(UILevelButton.LastSelectedButton.gameObject, UICamera.selectedObject);
				}
				finally { AndroidJavaObject.IsTelevision = false; }

				play.Do("click Button Level1", "wait 0.5", "click Button Level1", "wait 5");
				Assert.Contains("label FPSLabel: 59FPS", play.Show());
				// The countdown reads 59 after 1.5 seconds.
				play.Do("call TimeManager StartCountdown", "wait 1.5");
				Assert.Contains("label TimeLabel: 59", play.Show());
				Rect minimap = Play.Active("MinimapCamera").GetComponent<Camera>().rect;
				Assert.True(minimap.width > 0f && minimap.height > 0f);
				Transform ring = Play.Active("FingerRing").transform;
				play.Do("key S", "wait 0.5");
				Assert.True(ring.localScale.x > 1f);
				Assert.Equal(1f, Play.Find<FramerateIndependent>().distance, 3);
				// The rect's numbers fit a 1280 by 720 screen: (1280 − 200) / 2 = 540 and (720 −
				// 100) / 2 = 310.
				Assert.Equal(new Rect(540f, 310f, 200f, 100f), GUIUtilities.CenteredDialogRect(200f, 100f));
			}
		}

		[Fact]
		public void CameraAndBackground_FollowTheCraftWithinTheGalaxy()
		{
			using (Play play = new Play())
			{
				// Thirty frames into Level3, the camera is at its fly-over point with orthographic
				// size 2000, which is kept to measure the later parallax shift.
				play.Do("load Level3", "frames 30");
				Camera main = Camera.main;
				Vector3 flyOver = main.transform.position;
				Assert.Equal(2000f, main.orthographicSize, 0);
				play.Do("wait 5", "hold", "release", "wait 3");
				// At the lowest speed the camera trails the craft and zooms in to its smallest size.
				Assert.InRange(UFO.Instance.Position.x - main.transform.position.x, 0f, 200f);
				// At the lowest speed the size is 1024, with the craft up to 200 units ahead of
				// the camera on x.
				Assert.Equal(1024f, main.orthographicSize, 0);
				Transform parallax = Play.Active("ParallaxCamera").transform;
				// The parallax camera moves 0.6 of the main camera's shift from the fly-over
				// point. If the main camera has moved 1000 on x, the parallax camera sits 600 past
				// flyOver.x.
				Assert.Equal(flyOver.x + (main.transform.position.x - flyOver.x) * 0.6f, parallax.position.x, 0);
				Assert.Equal(Color.blue, Play.Active("Galaxy").GetComponent<Renderer>().material.GetColor("_MainColor"));
				Assert.Equal("Rejected/Galaxy", Play.Active("Galaxy").GetComponent<Renderer>().material.shader.name);
				// VectorComparer treats vectors less than 0.05 apart as equal.
				Assert.Equal(Vector3.right, Play.Find<ParalaxParticles>()._velocity, new VectorComparer());
				Assert.Same(Play.Active("StartPlanet").transform.Find("Atmosphere"), Play.Find<MagnetLookAt>().Arm.Target);
				Assert.False(Play.Active("Stripe0").GetComponent<Renderer>().enabled);

				// Turned to a planet that cannot be looked at, then to one that can, the arm follows
				// the new one: up and right, the nearest its limits allow to the planet ahead.
				MagnetLookAt magnet = Play.Find<MagnetLookAt>();
				Atmosphere second = Play.Active("SecondPlanet").transform.Find("Atmosphere").GetComponent<Atmosphere>();
				// The first LookAt is made while the planet refuses to be looked at; the second,
				// after the flag is set, is the one that counts. After 1.5 seconds the arm points
				// within 2 degrees of up and to the right.
				second.CanBeLookedAt = false;
				magnet.LookAt(second);
				second.CanBeLookedAt = true;
				magnet.LookAt(second);
				play.Do("wait 1.5");
				Assert.InRange(Vector3.Angle(magnet.Arm.transform.up, new Vector3(1f, 1f, 0f)), 0f, 2f);

				// A second fly-over sweeps again before it reports its end.
				int flyOvers = 0;
				// The counter hears each end of a fly-over. A new fly-over started now has not
				// ended after one second but has after 2.5.
				FreeFollowCamera.Instance.OnFlyOverFinished += () => flyOvers++;
				FreeFollowCamera.Instance.BeginLevelFlyOver();
				play.Do("wait 1");
				Assert.Equal(0, flyOvers);
				play.Do("wait 1.5");
				Assert.Equal(1, flyOvers);
			}
		}

		/// <summary>
		/// Returns the direction of travel in degrees between −180 and 180: (1, 0) gives 0, (0, −1)
		/// gives −90 and (−1, −1) gives −135.
		/// </summary>
		static float Heading(Vector3 velocity) { return Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg; }

		/// <summary>
		/// Compares vectors within 0.05 of each other for Assert.Equal. The hash is a constant 0
		/// because a tolerance cannot be hashed consistently, so the hash never separates two
		/// vectors that Equals would call equal.
		/// </summary>
		class VectorComparer : System.Collections.Generic.IEqualityComparer<Vector3>
		{
			public bool Equals(Vector3 a, Vector3 b) { return Vector3.Distance(a, b) < 0.05f; }
			public int GetHashCode(Vector3 v) { return 0; }
		}
	}
}
