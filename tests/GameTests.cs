/*
 * Drives the example scene through Program.Do and Program.State, then checks the screens, labels,
 * arrows, the printed log and PlayerPrefs. Each test launches a fresh scene in its constructor,
 * and Dispose deletes the prefs file so best scores do not carry over to the next test. The
 * helpers find the target arrow by its enlarged scale and swipe its way, or the opposite way to
 * lose.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Plays the scene that the example builds, with the example's own lines.</summary>
public class GameTests : IDisposable {
	/// <summary>
	/// The log is cleared before launching so that only this test's calls are checked. Launch
	/// rebuilds the scene and rereads PlayerPrefs from their file.
	/// </summary>
	public GameTests() {
		Host.Log.Clear();
		Program.Launch();
	}

	public void Dispose() {
		// Touches are reset as well, because the flick theory sets Input.touches without running a
		// frame that would clear them.
		PlayerPrefs.DeleteAll();
		Input.touches = new Touch[0];
	}

	static string Text(string label) {
		return Host.Objects.First(o => o.name == label).GetComponent<UILabel>().text;
	}

	static GameObject[] Arrows() {
		return Host.Objects.Where(o => o.transform.parent == GameObject.Find("ArrowPack").transform).ToArray();
	}

	static GameObject Target() {
		// The target is the arrow with scale x above 3; it starts at 3.25 per the arcade test.
		return Arrows().First(a => a.transform.localScale.x > 3);
	}

	static string Way() {
		// The way is the suffix of the target's tag, so "WhiteLeft" gives "Left", which is
		// lowercased for Program's swipe.
		return new[] { "Up", "Down", "Left", "Right" }.First(w => Target().tag.EndsWith(w));
	}

	/// <summary>Swipes the way of the enlarged arrow, or a wrong way, and waits for the next one.</summary>
	static void Swipe(bool right = true) {
		// A wrong swipe goes Down when the target points Up, and Up otherwise, so it never matches
		// the target.
		Program.Do("swipe " + (right ? Way() : Way() == "Up" ? "Down" : "Up").ToLower());
		// 0.2 s runs about ten frames of 0.02 s, on top of the two frames the swipe itself takes.
		Program.Do("wait 0.2");
	}

	static void Lose() {
		Swipe(false);
		// Ends 0.7 s after the wrong swipe, past the point where the red-target test expects the
		// game-over screen.
		Program.Do("wait 0.5");
	}

	static void Screens(string shown) {
		// The bracketed list must match exactly, so an extra pop-up or screen makes the check
		// fail.
		Assert.StartsWith("[" + shown + "] ", Program.State());
	}

	[Fact]
	public void LaunchShowsTheMainMenuAndStartsThePlugIns() {
		Screens("MainScreen");
		Assert.Contains("AdMobAndroid.requestInterstital(YOUR_ADMOB_INTERSTITIAL_UNIT_ID)", Host.Log);
		Assert.Contains("AdMobAndroid.createBanner(YOUR_ADMOB_BANNER_UNIT_ID, smartBanner, BottomCenter)", Host.Log);
		Assert.Contains("TwitterAndroid.init(YOUR_TWITTER_CONSUMER_KEY, YOUR_TWITTER_CONSUMER_SECRET)", Host.Log);
		Assert.Equal(1, PlayerPrefs.GetInt("IsTwinkle"));
		Assert.Equal(1, PlayerPrefs.GetInt("IsMusic"));
	}

	[Fact]
	public void HelpScreenOpensAndGoesBack() {
		Program.Do("BtnHowToPlay");
		Screens("HelpScreen");
		Program.Do("BtnLetsPlay");
		Screens("MainScreen");
	}

	[Fact]
	public void SwipeTheWayOfTheTargetCountsAndATapDoesNothing() {
		Program.Do("BtnArcadeMode");
		Program.Do("tap");
		Assert.Equal(string.Empty, Text("lblSwipe"));
		Swipe();
		Assert.Equal("S: 1", Text("lblSwipe"));
	}

	[Theory]
	[InlineData(10, 8, TouchPhase.Ended, FlickControl.FlickType.Right)]
	[InlineData(-10, 8, TouchPhase.Ended, FlickControl.FlickType.Left)]
	[InlineData(-3, -9, TouchPhase.Ended, FlickControl.FlickType.Down)]
	[InlineData(0, 3, TouchPhase.Canceled, FlickControl.FlickType.Up)]
	[InlineData(2, -2, TouchPhase.Ended, FlickControl.FlickType.Touchd)]
	public void FlickTakesTheLargerAxisAndTwoPixelsIsATap(float dx, float dy, TouchPhase end, FlickControl.FlickType flick) {
		// The flick is read directly from Input.touches with no frames. The rows expect the larger
		// axis to win ((10, 8) gives Right), Canceled to end a flick like Ended, and a move of 2
		// pixels each way to count as a tap.
		FlickControl flickControl = new FlickControl(false);
		Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = new Vector2(50, 50) } };
		Assert.Equal(FlickControl.FlickType.None, flickControl.GetFlick());
		Input.touches = new[] { new Touch { phase = end, position = new Vector2(50 + dx, 50 + dy) } };
		Assert.Equal(flick, flickControl.GetFlick());
	}

	[Fact]
	public void ArcadeSlidesTheColumnAndEndsWhenTheFadeRunsOut() {
		Program.Do("BtnArcadeMode");
		Assert.Equal(new[] { -60f, 75, 135 }, Arrows().Select(a => a.transform.localPosition.y));
		Assert.Equal(3.25f, Arrows()[0].transform.localScale.x);
		Assert.False(Host.Objects.First(o => o.name == "lblTime").activeSelf);
		Swipe();
		Assert.Equal("S: 1", Text("lblSwipe"));
		// After one right swipe, a fourth arrow is expected at -190 and the target is expected to
		// move to the second arrow in the list.
		Assert.Equal(new[] { -190f, -60, 75, 135 }, Arrows().Select(a => a.transform.localPosition.y));
		Assert.Equal(Arrows()[1], Target());
		// 0.2 + 1.8 s after the swipe the game is still expected to be running; it must be over by
		// 2.3 s.
		Program.Do("wait 1.8");
		Screens("GamePlayScreen");
		Program.Do("wait 0.3");
		Screens("GameOverScreen");
		Assert.Equal("1", Text("lblScore"));
		Assert.Equal("1", Text("lblBestScore"));
		Assert.Equal(1, PlayerPrefs.GetFloat("BestArcade"));
	}

	static void Race(int right) {
		Program.Do("BtnRaceMode");
		for (int i = 0; i < right; i++) {
			Swipe();
		}
	}

	[Fact]
	public void RaceEndsWhenThirtySwipesAreCleared() {
		Race(29);
		Screens("GamePlayScreen");
		// The swipe label counts down, so after 29 of 30 swipes it reads "S: 1".
		Assert.Equal("S: 1", Text("lblSwipe"));
		Swipe();
		Screens("GameOverScreen");
		float best = PlayerPrefs.GetFloat("BestRace");
		// Each swipe takes about 12 frames, or 0.24 s, so 30 swipes give roughly 7.2 s, inside the
		// expected 6–8 s range.
		Assert.InRange(best, 6, 8);
		// For example, 7.2 formats as "07.20s".
		Assert.Equal(best.ToString("00.00") + "s", Text("lblBestScore"));
	}

	[Theory]
	[InlineData(0, 1, false)]
	[InlineData(99, 1, false)]
	[InlineData(1, 30, false)]
	[InlineData(99, 30, true)]
	public void RaceBestNeedsAllSwipesClearedInLessTime(float stored, int right, bool replaced) {
		// The rows expect the stored best to change only when all 30 swipes are cleared and the
		// stored best is the slower 99 s.
		PlayerPrefs.SetFloat("BestRace", stored);
		Race(right);
		if (right < 30) {
			Lose();
		}
		Screens("GameOverScreen");
		Assert.Equal(replaced, PlayerPrefs.GetFloat("BestRace") != stored);
	}

	[Fact]
	public void TimeAttackCountsDownFromTheFirstSwipe() {
		Program.Do("BtnTimeAttack");
		Program.Do("wait 1");
		// The clock label stays empty for a second without swipes, since the countdown starts with
		// the first swipe.
		Assert.Equal(string.Empty, Text("lblTime"));
		Swipe();
		Assert.Equal("S: 1", Text("lblSwipe"));
		// About 29.7 s after the first swipe the game is still expected to be running; by about
		// 30.2 s it must be over.
		Program.Do("wait 29.5");
		Screens("GamePlayScreen");
		Program.Do("wait 0.5");
		Screens("GameOverScreen");
		Assert.Equal("1", Text("lblScore"));
		Assert.Equal(1, PlayerPrefs.GetFloat("BestTimeTrack"));
	}

	[Fact]
	public void TimeAttackBestNeedsTheClockToRunOut() {
		Program.Do("BtnTimeAttack");
		Swipe();
		Lose();
		Screens("GameOverScreen");
		// A game ended by a wrong swipe is expected to leave the time-attack best at 0.
		Assert.Equal(0, PlayerPrefs.GetFloat("BestTimeTrack"));
	}

	[Fact]
	public void WrongSwipeTurnsTheTargetRedAndEndsTheGameHalfASecondLater() {
		Program.Do("BtnArcadeMode");
		GameObject target = Target();
		Swipe(false);
		Assert.False(target.GetComponent<BoxCollider>().enabled);
		Assert.Contains("AudioSource.Play(Error)", Host.Log);
		Assert.Contains("Handheld.Vibrate()", Host.Log);
		Program.Do("wait 0.2");
		Screens("GamePlayScreen");
		// The game is expected to be over 0.35–0.55 s after the wrong swipe, with the target left
		// red.
		Program.Do("wait 0.15");
		Screens("GameOverScreen");
		Assert.Equal(Color.red, target.GetComponent<UI2DSprite>().color);
	}

	[Fact]
	public void FlickDirectionActsAsASwipeAndIgnoresOtherWords() {
		Program.Do("BtnArcadeMode");
		// An unknown way is expected to be ignored, with no swipe counted and no exception
		// printed.
		Program.Do("FlickDirection Sideways");
		Program.Do("FlickDirection " + Way());
		Assert.Equal("S: 1", Text("lblSwipe"));
	}

	static string[] Notes() {
		return Host.Log.Where(l => l.StartsWith("AudioSource.Play(") && !l.Contains("Error")).ToArray();
	}

	[Fact]
	public void NotesWrapAndTheSetAlternatesWithEachLoad() {
		Program.Do("BtnArcadeMode");
		for (int i = 0; i < 4; i++) {
			Swipe();
		}
		Program.Do("BtnHome");
		Program.Do("BtnArcadeMode");
		for (int i = 0; i < 4; i++) {
			Swipe();
		}
		Assert.Equal(new[] { "Saregamapa1", "Saregamapa2", "Saregamapa3", "Saregamapa1", "Twinkle1", "Twinkle2", "Twinkle3", "Twinkle1" },
			Notes().Select(n => n.Substring(17).TrimEnd(')')));
	}

	[Fact]
	public void EscapeDuringPlayFreezesTheGameUntilNoAndYesGoesHome() {
		Program.Do("BtnArcadeMode");
		Program.Do("escape");
		// Pausing and resuming before the first swipe must print no exception.
		Program.Do("BtnNoCurrent");
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("Exception"));
		Swipe();
		Program.Do("escape");
		Screens("GamePlayScreen PopUpQuitCurrent");
		// Three seconds under the pop-up are expected to change nothing, since the game is frozen.
		Program.Do("wait 3");
		Screens("GamePlayScreen PopUpQuitCurrent");
		Program.Do("BtnNoCurrent");
		// An alpha still near 1 shows the target's fade did not advance while the game was paused.
		Assert.InRange(Target().GetComponent<UI2DSprite>().color.a, 0.98f, 1);
		Program.Do("wait 1.9");
		Screens("GamePlayScreen");
		Program.Do("wait 0.2");
		Screens("GameOverScreen");
		Program.Do("BtnPlayAgain");
		Program.Do("escape");
		Program.Do("BtnYesCurrent");
		Screens("MainScreen");
		// Leaving through the pop-up is expected to restore normal time.
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void EscapeOnTheMenuAsksBeforeQuitting() {
		Program.Do("escape");
		Screens("MainScreen PopUpQuitMain");
		Program.Do("BtnNoMain");
		Screens("MainScreen");
		// The arcade flag is set so the check below can show that quitting from the menu resets
		// it.
		PlayerPrefs.SetInt("IsArcade", 1);
		Program.Do("BtnYesMain");
		Assert.True(Host.Quitting);
		Assert.Equal(0, PlayerPrefs.GetInt("IsArcade"));
	}

	[Fact]
	public void PlayAgainRestartsTheModeAndHomeGoesToTheMenu() {
		Program.Do("BtnArcadeMode");
		Swipe();
		Lose();
		Assert.Contains("AdMobAndroid.displayInterstital()", Host.Log);
		Program.Do("BtnPlayAgain");
		Screens("GamePlayScreen");
		// Playing again is expected to rebuild a fresh column of three arrows.
		Assert.Equal(3, Arrows().Length);
		Lose();
		Assert.Equal("0", Text("lblScore"));
		Assert.Equal("1", Text("lblBestScore"));
		Program.Do("BtnHome");
		Screens("MainScreen");
	}

	[Fact]
	public void SharingCarriesTheArcadeBest() {
		PlayerPrefs.SetFloat("BestArcade", 7);
		Program.Do("BtnFB");
		// string.Join prints each dictionary pair as "[key, value]", so the last pair ends in "
		// score 7])".
		Assert.Contains(Host.Log, l => l.StartsWith("FacebookAndroid.showDialog(stream.publish, ") && l.EndsWith(" score 7])"));
		Program.Do("BtnTweeter");
		Assert.Contains("TwitterAndroid.showLoginDialog()", Host.Log);
		Program.Do("BtnTweeter");
		Assert.Contains(Host.Log, l => l.StartsWith("TwitterAndroid.postStatusUpdate(") && l.EndsWith(" Score 7)"));
	}

	[Fact]
	public void BestScoresAndTheModeFlagOutliveARestart() {
		Program.Do("BtnArcadeMode");
		Swipe();
		Lose();
		// Relaunching without Dispose rereads the prefs file, so the kept best and mode flag
		// decide the screen that opens.
		Program.Launch();
		Screens("GamePlayScreen");
		Assert.Equal(1, PlayerPrefs.GetFloat("BestArcade"));
	}
}
