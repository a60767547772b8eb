// The rules the jobs rest on, each through the host's scenes or the game's own static code.
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Every test except the last runs inside a Play instance that its using block disposes when
	/// the test ends; the math test calls static code only.
	/// </summary>
	public class RuleTests
	{
		[Fact]
		public void RejectedPrefs_EachTypeFailsItsCheckWhenEditedOrCopiedAndMissingKeysGiveTheDefault()
		{
			using (new Play())
			{
				// SavedProgress edits a saved int; strings and floats are checked too, and a failed check
				// rewrites the default.
				RejectedPrefs.SetString("s", "seven");
				RejectedPrefs.SetFloat("f", 7.25f);
				Assert.Equal("seven", RejectedPrefs.GetString("s", ""));
				Assert.Equal(7.25f, RejectedPrefs.GetFloat("f", 0f));
				// Writing through PlayerPrefs directly skips the hash, so the stored string no
				// longer matches its saved hash.
				PlayerPrefs.SetString("s", "eight");
				// Overwriting the float's hash key with an unrelated string makes its check fail
				// even though the value itself is untouched.
				PlayerPrefs.SetString("f_HASH", "0");
				Assert.Equal("", RejectedPrefs.GetString("s", ""));
				Assert.Equal(1f, RejectedPrefs.GetFloat("f", 1f));
				// Reading the raw PlayerPrefs float shows the rewrite: the stored 7.25 has been
				// replaced by the default 1.
				Assert.Equal(1f, PlayerPrefs.GetFloat("f", 0f));
				// A value and its hash copied under another key fail the check too.
				RejectedPrefs.SetInt("i", 7);
				PlayerPrefs.SetInt("j", 7);
				PlayerPrefs.SetString("j_HASH", PlayerPrefs.GetString("i_HASH"));
				// Since the same value with the same hash passes under "i" but fails under "j",
				// the hash must depend on the key as well as the value.
				Assert.Equal(0, RejectedPrefs.GetInt("j", 0));

				// Missing keys give the default and write nothing; bools are unhashed by default.
				Assert.Equal(5, RejectedPrefs.GetInt("missing", 5));
				Assert.False(PlayerPrefs.HasKey("missing"));
				RejectedPrefs.SetBool("b", true);
				Assert.False(PlayerPrefs.HasKey("b_HASH"));
				Assert.True(RejectedPrefs.GetBool("b", false));
				// With the third argument true the read is checked, and since no b_HASH was ever
				// written it gives the default false.
				Assert.False(RejectedPrefs.GetBool("b", false, true));
			}
		}

		[Fact]
		public void LevelTree_LinksIndexesBonusesAndRelease()
		{
			using (Play play = new Play())
			{
				// The level tree is read from LevelSelectManager, so the scene must reach level
				// select first.
				play.ToLevelSelect();
				LevelSelectManager manager = LevelSelectManager.Instance;
				Level comic = manager.Comic, first = comic.ChildLevels[0], second = comic.ChildLevels[1], third = comic.ChildLevels[2];
				Assert.Same(second, first.Next);
				Assert.Same(first, second.Previous);
				Assert.Null(first.Previous);
				// Index is zero-based within the parent, while FullIndex is one-based text: second
				// sits at Index 1 and reads "2", and the root comic reads "0".
				Assert.Equal(1, second.Index);
				Assert.Equal("2", second.FullIndex);
				Assert.Equal("0", comic.FullIndex);
				Assert.True(second.LeftBonus.IsBonusLevel);
				Assert.Same(second, second.LeftBonus.Parent);
				// A bonus level takes its parent's FullIndex, so second's left bonus also reads
				// "2".
				Assert.Equal("2", second.LeftBonus.FullIndex);
				Assert.True(first.HasBeenUnlocked);
				Assert.False(second.HasBeenUnlocked);
				Assert.True(comic.ChildLevels.Last().IsLastLevel);

				// GetLevel takes the path as text or as an int array plus a LevelType; an unknown
				// index such as "99" gives back the root comic.
				Assert.Same(second, manager.GetLevel("2", LevelType.Normal));
				Assert.Same(second.RightBonus, manager.GetLevel(new[] { 2 }, LevelType.RightBonus));
				Assert.Same(comic, manager.GetLevel("99", LevelType.Normal));
				// Asking for a bonus slot the level does not fill gives null.
				Assert.Null(manager.GetLevel("3", LevelType.LeftBonus));

				// Releasing third closes the gap: the old fourth child moves to index 2 and links
				// to second in both directions.
				third.Release();
				Assert.Same(comic.ChildLevels[2], second.Next);
				Assert.Same(second, comic.ChildLevels[2].Previous);
				Assert.Null(third.Parent);
				Level bonus = second.LeftBonus;
				// Releasing a bonus empties the parent's slot and clears the level's own
				// IsBonusLevel flag.
				bonus.Release();
				Assert.False(second.HasLeftBonus);
				Assert.False(bonus.IsBonusLevel);

				// AddChild inserts at the given index, between first and second here, and
				// FullIndex is recomputed to "2".
				comic.AddChild(1, third);
				Assert.Same(third, first.Next);
				Assert.Same(second, third.Next);
				Assert.Equal("2", third.FullIndex);

				// A new bonus keeps its first child and gives the others to this level's parent, right
				// after this level, and its own bonus to the parent's end.
				Level[] spare = comic.ChildLevels.Skip(4).Take(6).ToArray();
				// The six spares are released first so they have no parent when they are nested
				// below.
				foreach (Level level in spare) level.Release();
				// spare[0] gets two children and a right bonus before it becomes a bonus, so the
				// split described above has something to move.
				spare[0].AddChild(0, spare[1]);
				spare[0].AddChild(1, spare[2]);
				spare[0].RightBonus = spare[3];
				first.LeftBonus = spare[0];
				Assert.Same(first, spare[0].Parent);
				Assert.Equal(new[] { spare[1] }, spare[0].ChildLevels);
				Assert.Same(spare[2], first.Next);
				Assert.Same(spare[2], comic.ChildLevels[1]);
				Assert.False(spare[0].HasRightBonus);
				Assert.Same(spare[3], comic.ChildLevels.Last());

				// On the root, a replaced bonus and, on Reset, the last one are let go.
				comic.RightBonus = spare[4];
				comic.RightBonus = spare[5];
				Assert.Null(spare[4].Parent);
				Assert.Same(comic, spare[5].Parent);
				comic.Reset();
				Assert.Null(spare[5].Parent);
				Assert.False(comic.HasRightBonus);
			}
		}

		[Fact]
		public void ScoreManager_MultipliersWalletAndGameProgress()
		{
			using (Play play = new Play())
			{
				play.ToLevelSelect();
				ScoreManager score = ScoreManager.Instance;
				// Reset clears earlier points and multipliers so the sums below start from zero.
				score.Reset();
				score.AddPoints(10);
				score.AddMultiplier(2);
				score.AddPoints(10);
				score.AddMultiplier(4);
				score.AddPoints(10);
				score.AddPoints(10, false);
				// Active multipliers add up and act as 1 when there are none: 10×1, then 10×2,
				// then 10×(2+4)=60, and the false argument adds 10 with no multiplier.
				Assert.Equal(10 + 20 + 60 + 10, score.Score);
				score.RemoveMultiplier(2);
				score.AddPoints(1);
				// Removing the 2 leaves a multiplier of 4, so one point adds 4 and 100 becomes
				// 104.
				Assert.Equal(104, score.Score);

				List<int> changes = new List<int>();
				score.WalletChanged += (from, to) => changes.Add(to);
				score.AddDiamondsToWallet(3);
				// Removing more diamonds than the wallet holds returns false and raises no
				// WalletChanged event, so only 3 and then 1 are recorded.
				Assert.False(score.RemoveDiamondsFromWallet(5));
				Assert.True(score.RemoveDiamondsFromWallet(2));
				Assert.Equal(new[] { 3, 1 }, changes);
				// The wallet is saved through RejectedPrefs under "Wallet", so it is hash-checked
				// like the other saved values.
				Assert.Equal(1, RejectedPrefs.GetInt("Wallet", 0));

				int completed, total, orbs, orbsTotal, bonus, bonusTotal, highscores, allTime;
				float times;
				score.GetGameProgress(out completed, out total, out orbs, out orbsTotal, out bonus, out bonusTotal, out highscores, out times, out allTime);
				// Every level but the start level, the comic root, counts, and each has three orbs.
				Assert.Equal(Levels.MainCount + 3, total);
				Assert.Equal(3 * total, orbsTotal);
				// There are three bonus levels in all, and none has been played in this run.
				Assert.Equal(3, bonusTotal);
				Assert.Equal(0, bonus);
				Assert.Equal(-1f, times);
				// 75.25 seconds becomes minutes, two-digit seconds and one decimal; 9.99 gives
				// "0:09.9", so the tenths are cut off rather than rounded, which would give 10.0.
				Assert.Equal("1:15.2", ScoreManager.TimeToText(75.25f));
				Assert.Equal("0:09.9", ScoreManager.TimeToText(9.99f));
			}
		}

		[Fact]
		public void Achievements_CountersCrashTypesAndUnlockSound()
		{
			using (Play play = new Play())
			{
				play.Do("call MainView OnGCClicked");
				AchievementManager achievements = AchievementManager.Instance;
				Dictionary<string, double> progress = GooglePlayGames.PlayGamesPlatform.Instance.Progress;
				achievements.Dumb_Ways_To_Die(CrashType.Collision);
				achievements.Dumb_Ways_To_Die(CrashType.Collision);
				// Two collisions count as a single crash type, so one type of the three reports
				// 100/3, about 33.333 percent.
				Assert.Equal(100.0 / 3, progress[GPGSIds.achievement_die_in_3_different_ways], 3);
				achievements.Dumb_Ways_To_Die(CrashType.OutOfEnergy);
				achievements.Dumb_Ways_To_Die(CrashType.Darkhole);
				// A third distinct crash type brings the progress to exactly 100.
				Assert.Equal(100.0, progress[GPGSIds.achievement_die_in_3_different_ways], 3);
				for (int i = 0; i < 12; i++) achievements.Super_Size_Me();
				// Twelve magnet uses report 120, ten percent each, so progress is not capped at
				// 100.
				Assert.Equal(120.0, progress[GPGSIds.achievement_use_a_magnet_power_up_10_times], 3);
				achievements.Bouncy_Bouncy();
				achievements.That_Puzzles_Me();
				achievements.RedBull();

				// An unlock plays the achievement sound.
				AudioSource[] sources = Play.Find<AudioManager>().GetComponentsInChildren<AudioSource>();
				Assert.Contains(sources, s => s.clip != null && s.clip.name == "AchievementUnlocked");

				play.Restart();
				// After a restart the counters are read back from saved prefs: each crash type is
				// stored once, in the order it first occurred, with a trailing comma.
				Assert.Equal("0,1,2,", RejectedPrefs.GetString("crashCounter", ""));
				Assert.Equal(12, RejectedPrefs.GetInt("magnetCounter", 0));
				Assert.Equal(1, RejectedPrefs.GetInt("bumperCounter", 0));
				Assert.Equal(1, RejectedPrefs.GetInt("puzzleCounter", 0));
				Assert.Equal(1, RejectedPrefs.GetInt("redbullCounter", 0));
			}
		}

		[Fact]
		public void EnergyWarnings_LowCriticalChargingAndNormal()
		{
			using (Play play = new Play())
			{
				play.Do("load Level2", "wait 5");
				AdventureState state = Play.Find<AdventureState>();
				AdventureView view = Play.Find<AdventureView>();
				// Charging shows only once a drop from normal energy has begun.
				state.OnEnergyChanged(1f, 0.9f);
				state.OnEnergyChanged(0.9f, 1f);
				Assert.Equal(UITweener.Style.PingPong, view.EnergyChargingTween.style);
				Assert.True(view.EnergyChargingTween.isPlayingForward);
				// A drop from 1 to 0.5 starts the low warning as a single forward play, and the
				// slider follows the new value.
				state.OnEnergyChanged(1f, 0.5f);
				Assert.Equal(UITweener.Style.Once, view.EnergyLowTween.style);
				Assert.True(view.EnergyLowTween.isPlayingForward);
				Assert.Equal(0.5f, view.EnergyLevel.sliderValue);
				// Falling on to 0.2 switches the same tween to PingPong, and a rise to 0.3 keeps
				// it that way.
				state.OnEnergyChanged(0.5f, 0.2f);
				Assert.Equal(UITweener.Style.PingPong, view.EnergyLowTween.style);
				state.OnEnergyChanged(0.2f, 0.3f);
				Assert.Equal(UITweener.Style.PingPong, view.EnergyLowTween.style);
				// The threshold itself is no crossing.
				state.OnEnergyChanged(0.7f, 0.6f);
				// Landing exactly on 0.6 switches the warning back to a single play that no longer
				// runs forward.
				Assert.Equal(UITweener.Style.Once, view.EnergyLowTween.style);
				Assert.False(view.EnergyLowTween.isPlayingForward);
				// An unchanged 0.2 still sets PingPong, so the critical style follows the current
				// level and not a change in it.
				state.OnEnergyChanged(0.2f, 0.2f);
				Assert.Equal(UITweener.Style.PingPong, view.EnergyLowTween.style);
			}
		}

		[Fact]
		public void StateMachine_SwitchesOnlyToKnownOtherStates()
		{
			using (Play play = new Play())
			{
				FiniteStateMachine fsm = Play.Find<FiniteStateMachine>();
				// Unknown or empty state names are ignored, and switching to the current state
				// leaves it running.
				fsm.SwitchState("NoSuchState");
				Assert.True(fsm.IsCurrentState<MainState>());
				fsm.SwitchState("");
				Assert.True(fsm.IsCurrentState<MainState>());
				fsm.SwitchState<MainState>();
				Assert.True(fsm.IsCurrentState<MainState>());
				fsm.SwitchState<OptionsState>();
				Assert.True(fsm.IsCurrentState<OptionsState>());
				// Leaving MainState disables it, and OptionsView becomes active.
				Assert.False(Play.Find<MainState>() != null && Play.Find<MainState>().enabled);
				Assert.NotNull(Play.Active("OptionsView"));
				// Find may return null here, so the instance is taken from all loaded State
				// objects instead.
				fsm.SwitchState(Play.Find<MainState>() ?? Object.FindObjectsOfType<State>().First(s => s is MainState));
				Assert.True(fsm.IsCurrentState<MainState>());
				Assert.Null(Play.Active("OptionsView"));
				// Reset in the start state keeps that state running.
				fsm.Reset();
				Assert.True(fsm.IsCurrentState<MainState>());
				Assert.True(fsm.CurrentState.enabled);
			}
		}

		[Fact]
		public void MathUtilities_AnglesCirclesAndLines()
		{
			// perp_dot is x1·y2 − y1·x2: for up (0,1) and right (1,0) that is 0·0 − 1·1 = −1.
			Assert.Equal(-1f, MathUtilities.perp_dot(Vector2.up, Vector2.right));
			// A point to the left of the directed line from the origin along +x gives 1, and a
			// point to its right gives −1.
			Assert.Equal(1f, MathUtilities.LeftOrRight(Vector2.zero, Vector2.right, new Vector2(2f, 1f)));
			Assert.Equal(-1f, MathUtilities.LeftOrRight(Vector2.zero, Vector2.right, new Vector2(2f, -1f)));
			Assert.Equal(0f, MathUtilities.GetAngle(Vector2.up, Vector2.right), 5);
			Assert.Equal(Mathf.PI / 2f, MathUtilities.AngleBetween(Vector2.right, Vector2.up), 5);
			// Only x and y are compared: z of 5 and −5 is ignored, and centers 2 apart with radii
			// summing to 2 still count as intersecting.
			Assert.True(MathUtilities.DoCirclesIntersect(new Vector3(0f, 0f, 5f), 1f, new Vector3(2f, 0f, -5f), 1f));
			Assert.False(MathUtilities.DoCirclesIntersect(Vector3.zero, 1f, new Vector3(2.1f, 0f, 0f), 1f));
			// The segment at y = 0.5 crosses the unit circle, while the one from x = 2 to 3 stays
			// outside it.
			Assert.True(MathUtilities.IntersectCircleSegment(Vector2.zero, 1f, new Vector2(-2f, 0.5f), new Vector2(2f, 0.5f)));
			Assert.False(MathUtilities.IntersectCircleSegment(Vector2.zero, 1f, new Vector2(2f, 0f), new Vector2(3f, 0f)));
			Vector3 first, second;
			Assert.True(MathUtilities.LineCircleIntersection(new Vector3(-2f, 0f, 0f), new Vector3(2f, 0f, 0f), Vector3.zero, 1f, out first, out second));
			// The first point returned is the one at x = 1, toward the line's end, and the second
			// is the one at x = −1.
			Assert.Equal(new Vector3(1f, 0f, 0f), first);
			Assert.Equal(new Vector3(-1f, 0f, 0f), second);
			Assert.False(MathUtilities.LineCircleIntersection(new Vector3(-2f, 2f, 0f), new Vector3(2f, 2f, 0f), Vector3.zero, 1f, out first, out second));
			// −7 snaps to −5, the multiple of 5 closer to zero, and not to −10.
			Assert.Equal(-5f, MathUtilities.Snap(-7f, 5f));
			// Rotating (2,1) by a quarter turn about (1,1) turns the offset (1,0) into (0,1),
			// which gives (1,2).
			Vector2 rotated = MathUtilities.Rotate(new Vector2(2f, 1f), Vector2.one, Mathf.PI / 2f);
			Assert.Equal(1f, rotated.x, 4);
			Assert.Equal(2f, rotated.y, 4);
			// 90 degrees and 0 in Mathf space map to each other in both directions.
			Assert.Equal(0f, MathUtilities.DegreesToMathfSpace(90f));
			Assert.Equal(90f, MathUtilities.MathfSpaceToDegrees(0f));
		}
	}
}
