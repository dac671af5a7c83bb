using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game keeps static state, so its tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as the example does, with saved values in a file of its own, and
// plays the example's commands; the stand-ins' printing is what the player would see or hear.
public class GameTests : IDisposable
{
	readonly string prefs = Path.GetTempFileName();
	readonly StringWriter output = new StringWriter();

	public GameTests()
	{
		// These statics outlive a test, so a flag left set by one test would carry into the next.
		GameManager.spiderHit = GameManager.spiderSquashed = false;
		Console.SetOut(output);
	}

	public void Dispose()
	{
		File.Delete(prefs);
	}

	void Start(int scene, string saved = "")
	{
		// Saved values are key=value lines such as LevelNumber=3; an empty text leaves no saved
		// values.
		File.WriteAllText(prefs, saved);
		// Setting the path also drops the cached values, so the file is read afresh on first use.
		PlayerPrefs.path = prefs;
		Program.Start(scene);
	}

	// Plays the commands and returns what they printed.
	string Play(params string[] commands)
	{
		output.GetStringBuilder().Clear();
		foreach (string command in commands)
			output.WriteLine(Program.Play(command));
		return output.ToString();
	}

	static int Count(string text, string part)
	{
		// Splitting on the part gives one more piece than there are matches: "a b a" split on "a"
		// gives three pieces, so the count is 2.
		return text.Split(part).Length - 1;
	}

	static float Degrees(Vector3 v)
	{
		// The angle of v from the positive x axis in degrees, from -180 to 180.
		return Mathf.Atan2(v.y, v.x) / Mathf.Deg2Rad;
	}

	[Fact]
	public void SplashLoadsTheLevelSceneAfterTwoSeconds()
	{
		Start(0);
		// 1.9 seconds is 114 frames, short of two seconds, so the splash scene must still be
		// showing; the next 12 frames pass two seconds.
		Play("wait 1.9");
		Assert.Equal(0, Engine.Scene);
		Assert.Contains("Level: 1", Play("wait 0.2"));
	}

	[Fact]
	public void StartLoadsTheSavedSettingAndLevelAndReloadsKeepOneOfEachManager()
	{
		Start(1, "FxStatus=0\nLevelNumber=3\n");
		GameManager first = GameManager.instance;
		Assert.Contains("Play Games: signed in", output.ToString());
		Assert.Equal(GameManager.game_States.gameStarted, GameManager.currentGameState);
		Assert.Equal(-1, Screen.sleepTimeout);
		// FxStatus=0 in the saved values starts the game muted, and the reload must keep that
		// setting.
		Assert.Contains("muted yes", Play("press LevelManager.ReloadLevel"));
		Assert.Same(first, GameManager.instance);
		Assert.Equal("Level: 3", Program.level.levelNumber.text);
		Assert.Equal("3", Program.level.spiderNumber.text);
		Assert.Single(Engine.Components.OfType<GameManager>());
		Assert.Single(Engine.Components.OfType<AudioManager>());
		Assert.Single(Engine.Components.OfType<AdManager>());
	}

	[Fact]
	public void QuitSavesTheSettingAndLevelForTheNextStartAndClearPrefsRemovesThem()
	{
		Start(1, "LevelNumber=4\n");
		Play("press LevelManager.ChangeFxStatus", "quit");
		Assert.True(Engine.HasQuit);
		// Setting the path again drops the cache, so the next start sees only what quit wrote to
		// the file.
		PlayerPrefs.path = prefs;
		Program.Start(1);
		Assert.False(GameManager.isFxOn);
		Assert.Equal(4, GameManager.levelNumber);
		Play("press LevelManager.ClearPrefs");
		// After ClearPrefs the key is gone, so the default -1 comes back.
		Assert.Equal(-1, CryptoPlayerPrefs.GetInt("LevelNumber", -1));
	}

	[Fact]
	public void SpiderLandsOnTheRimToOneSideOfTheHandAndSwitchesSides()
	{
		Start(1);
		Spider spider = Spider.instance;
		void AssertBesideTheHand()
		{
			Vector3 place = spider.transform.position;
			// Shifts the angle so that 0 is straight up and positive is toward negative x: a
			// spider at (-2.3, 0) has 180 degrees, 180 + 450 = 630, 630 % 360 = 270, and 270 - 180
			// = 90.
			float angle = (Degrees(place) + 450) % 360 - 180;
			// The distance from the origin must be 2.3, within 0.001.
			Assert.InRange((float)Math.Sqrt(place.x * place.x + place.y * place.y), 2.299f, 2.301f);
			// Between 45 and 134 degrees from the top on either side, and the sign of
			// selectedAngle must name that side.
			Assert.InRange(Math.Abs(angle), 44.99f, 134.01f);
			Assert.Equal(spider.selectedAngle > 0, angle > 0);
		}
		// Positions are chosen at random, so the check is repeated 50 times.
		for (int i = 0; i < 50; i++)
		{
			spider.InitialPosition();
			AssertBesideTheHand();
			bool left = spider.selectedAngle > 0;
			spider.ReverseRandomPosition();
			AssertBesideTheHand();
			Assert.NotEqual(left, spider.selectedAngle > 0);
		}
	}

	[Fact]
	public void TapStartsTheGameAndTurnsTheHandTowardTheSpider()
	{
		Start(1);
		GameManager.spiderHit = true;
		string played = Play("tap");
		Assert.DoesNotContain("vibrate", played);
		Assert.Equal(GameManager.game_States.gamePlaying, GameManager.currentGameState);
		// The hand's motorSpeed of 150 set in BuildLevel, negated when the spider's selectedAngle
		// is positive.
		Assert.Equal(Spider.instance.selectedAngle > 0 ? -150 : 150, Program.hand.myHinge.motor.motorSpeed);
		Assert.False(Program.hand.myRigidbody.isKinematic);
	}

	[Fact]
	public void SquashHidesTheSpiderShowsBloodAndMovesItToTheOtherSide()
	{
		Start(1, "LevelNumber=2\n");
		// With LevelNumber=2 the squash leaves one spider, shown as "1", and the level stays at 2.
		Play("tap", "enter");
		Vector3 spiderPlace = Spider.instance.transform.position;
		float side = Spider.instance.selectedAngle;
		string played = Play("tap");
		foreach (string effect in new[] { "vibrate", "animation: SpiderSmacked", "sound: crush" })
			Assert.Contains(effect, played);
		Assert.Equal("1", Program.level.spiderNumber.text);
		Assert.Equal(2, GameManager.levelNumber);
		Assert.True(Program.hand.bloodSpatter.activeSelf);
		// Compared as text at two decimals, so float differences below that rounding do not fail
		// the test.
		Assert.Equal(spiderPlace.ToString(), Program.hand.bloodSpatter.transform.position.ToString());
		Assert.True(Program.hand.spiderRenderer.enabled);
		Assert.NotEqual(side > 0, Spider.instance.selectedAngle > 0);
		Assert.Equal(Spider.instance.selectedAngle > 0 ? -150 : 150, Program.hand.myHinge.motor.motorSpeed);
		// Half a second is 30 frames, after which the blood must be off again.
		Play("wait 0.5", "exit");
		Assert.False(Program.hand.bloodSpatter.activeSelf);
		Assert.Equal(GameManager.game_States.gamePlaying, GameManager.currentGameState);
	}

	[Fact]
	public void LastSquashRaisesTheLevelAndPassingTheNextSpiderEndsTheGame()
	{
		Start(1);
		SpriteRenderer squashed = Program.hand.spiderRenderer;
		// On level 1 the single squash raises the level to 2 and puts the game back into
		// gameStarted.
		Play("tap", "enter", "tap");
		Assert.False(squashed.enabled);
		Assert.Equal(2, GameManager.levelNumber);
		Assert.Equal("2", Program.level.spiderNumber.text);
		Assert.Equal(GameManager.game_States.gameStarted, GameManager.currentGameState);
		// The spider enters and leaves with no tap in between, which must count as a miss and end
		// the game.
		string played = Play("tap", "enter", "exit");
		Assert.Contains("sound: miss", played);
		Assert.True(Program.level.fire.activeSelf);
		Assert.Equal(GameManager.game_States.gameOver, GameManager.currentGameState);
	}

	[Fact]
	public void MissedTapEndsTheGameAndTheNextTapRestartsTheSameLevel()
	{
		Start(1, "LevelNumber=2\n");
		// The second tap comes with no contact, so it is a miss.
		string played = Play("tap", "tap");
		Assert.Contains("sound: miss", played);
		Assert.Contains("camera RGBA(0.859, 0.322, 0.231, 1.000) | pumpkin burnt pumpkin | fire on", played);
		Assert.Equal(0, Program.hand.myHinge.motor.motorSpeed);
		Assert.Equal(GameManager.game_States.gameOver, GameManager.currentGameState);
		GameManager.spiderHit = true;
		played = Play("tap");
		GameManager.spiderHit = false;
		Assert.DoesNotContain("vibrate", played);
		Assert.Contains("gameStarted | Level: 2 | spiders 2", played);
		Assert.Contains("pumpkin pumpkin | fire off", played);
		int ads = 0;
		// Each round starts a game, misses and restarts; the video ad count is checked against a
		// range instead of a fixed number.
		for (int i = 0; i < 200; i++)
			ads += Count(Play("tap", "tap", "tap"), "video ad shown");
		Assert.InRange(ads, 1, 60);
	}

	[Fact]
	public void BackKeyClosesTheTopmostPanelElseOpensTheExitPanel()
	{
		Start(1);
		LevelManager level = Program.level;
		level.helpPanel.SetActive(true);
		level.creditsPanel.SetActive(true);
		// The help panel closes first while credits stays open; the next two back presses close
		// credits, then open the exit panel and stop time.
		Play("back");
		Assert.False(level.helpPanel.activeSelf);
		Assert.True(level.creditsPanel.activeSelf);
		Play("back", "back");
		Assert.False(level.creditsPanel.activeSelf);
		Assert.True(level.exitPanel.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Play("back");
		Assert.False(level.exitPanel.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Time.timeScale = 0f;
		Play("press LevelManager.ResetTimeScale");
		Assert.Equal(1f, Time.timeScale);
		Play("press LevelManager.ExitGame");
		Assert.True(Engine.HasQuit);
	}

	[Fact]
	public void SettingsAndPlayGamesButtonsShowAndHideTheirButtonsAndTheSoundToggleMutes()
	{
		Start(1);
		Assert.Contains("sound on (toggle on) share on help on", Play("press LevelManager.SettingsButtonPressed"));
		Assert.Contains("muted yes", Play("press LevelManager.ChangeFxStatus"));
		Assert.Contains("sound off (toggle on) share off help off", Play("press LevelManager.SettingsButtonPressed"));
		Assert.Contains("sound on (toggle off)", Play("press LevelManager.SettingsButtonPressed"));
		Assert.Contains("sound: crush (muted)", Play("press AudioManager.PlaySpiderCrush 0"));
		Assert.Contains("leaderboard on achievements on", Play("press LevelManager.GooglePlayGamesPressed"));
		Assert.Contains("leaderboard off achievements off", Play("press LevelManager.GooglePlayGamesPressed"));
	}

	[Fact]
	public void ShareSendsAScreenshotWithTheLevelAndRateAndMoreGamesOpenTheStore()
	{
		Start(1, "LevelNumber=5\n");
		// Called directly, so no frame runs; the share sheet must appear only once wait 0 has run
		// a frame.
		Program.level.ShareApp();
		Assert.DoesNotContain("share sheet", output.ToString());
		Assert.Matches("share sheet: .*Level 5 .*picture 1080x1920", Play("wait 0"));
		string played = Play("press LevelManager.RateMe", "press LevelManager.MoreGames");
		Assert.Equal(2, Count(played, "open URL: https://play.google.com/store/apps/"));
	}

	/// <summary>
	/// Each row gives the button, the text printed when the level is sent, how often it appears
	/// over two presses, the screen's text, and what is sent after one level up.
	/// </summary>
	[Theory]
	[InlineData("ShowLeaderboard", "score 3 submitted", 2, "leaderboards screen shown", "score 4 submitted")]
	[InlineData("ShowAchievements", "incremented by 3", 5, "achievements screen shown", "incremented by 1")]
	public void PlayGamesScreensGetTheLevelAndShowOnceWhenSignedInElseSignIn(string button, string sent, int sends, string screen, string afterLevelUp)
	{
		Start(1, "LevelNumber=3\n");
		string played = Play("press LevelManager." + button, "press LevelManager." + button);
		Assert.Equal(sends, Count(played, sent));
		Assert.Equal(2, Count(played, screen));
		GameManager.IncreaseLevelCount();
		Assert.Contains(afterLevelUp, Play("press LevelManager." + button));
		// Once signed out, a press must sign in again and send nothing.
		GPGSManager.Instance.SignOut();
		played = Play("press LevelManager." + button);
		Assert.Contains("signed in", played);
		Assert.DoesNotContain(sent, played);
	}

	[Fact]
	public void AdsInitialiseOnceAndShowBannerAndDefaultVideo()
	{
		Start(0);
		// The splash scene, the level and a reload all pass, yet each ad setup must be printed
		// only once.
		string played = Play("wait 2.1", "press LevelManager.ReloadLevel");
		foreach (string once in new[] { "AdMob initialised", "AppBrain SDK initialised", "SMART_BANNER at LowerCenter", "banner shown" })
			Assert.Equal(1, Count(played, once));
		Assert.Contains("banner hidden", Play("press AdManager.HideAdmobBanner"));
		Assert.Contains("banner shown", Play("press AdManager.ShowAdmobBanner"));
		played = Play("press AdManager.ShowAd");
		Assert.Contains("video ad shown: default placement", played);
		Assert.Contains("Unity Ads Finished.", played);
	}

	[Fact]
	public void TestScriptCirclesTheOriginAtHundredDegreesASecond()
	{
		Start(1);
		float before = Degrees(Program.testObject.position);
		// 0.9 seconds is 54 frames and must turn 90 degrees, which is 100 a second; at time scale
		// 0.5 the same wait adds 45, for 135 in all.
		Play("wait 0.9");
		Assert.InRange(Degrees(Program.testObject.position) - before, 89.9f, 90.1f);
		Time.timeScale = 0.5f;
		Play("wait 0.9");
		Assert.InRange(Degrees(Program.testObject.position) - before, 134.9f, 135.1f);
	}

	[Fact]
	public void OrbitGizmoDrawsAClosedCircleOfItsRadius()
	{
		Start(1);
		string[] lines = Play("gizmos").Split('\n').Where(l => l.StartsWith("gizmo line")).ToArray();
		// 63 lines, the first starting and the last ending at (4, 0, 0), so the drawn circle of
		// radius 4 closes.
		Assert.Equal(63, lines.Length);
		Assert.StartsWith("gizmo line (4.00, 0.00, 0.00) to", lines[0]);
		Assert.EndsWith("to (4.00, 0.00, 0.00)", lines[62].TrimEnd());
	}
}
