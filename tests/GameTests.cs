/*
 * Xunit tests that play the example's scenes frame by frame through Program and Engine, and check
 * what a player would see: active objects, texts, bar fills, animator states and money. Each test
 * resets the engine, sets the user's level and loads a scene. It then calls component methods or
 * posts level events and runs frames; printed lines are captured for checks.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
	static StringWriter output;
	/// <summary>
	/// Runs once for the class. Engine.Reset clears objects, timers and prefs but keeps the
	/// registered scenes and prefabs.
	/// </summary>
	static GameTests() { Program.Register(); }

	// a fresh device on the level, then the scene as the example builds it, through its first frame
	static void Start(string scene, int level = 1) {
		Engine.Reset();
		// Main's data outlives Reset, so each test sets the level it needs before the scene is
		// built.
		Main.Singleton().GetUserData().nowlevel = level;
		Console.SetOut(output = new StringWriter());
		Program.Load(scene);
	}

	/// <summary>
	/// Find sees only active objects, so Get on a hidden name throws and Shown gives false.
	/// </summary>
	static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
	static string Text(string name) => Get<Text>(name).text;
	static bool Shown(string name) => GameObject.Find(name) != null;
	static bool[] Shown(params string[] names) => names.Select(Shown).ToArray();
	static void Post(string name) => NotificationCenter.DefaultCenter.PostNotification(null, name);

	static CarParkGameRule Play(int level = 1) {
		Start("Game", level);
		Engine.Run(3);
		return Get<CarParkGameRule>("GameRule");
	}

	[Fact]
	public void MenuSavesVolumesOpensSettingHelpAndPlay() {
		Start("Cover");
		Assert.True(Shown("Cover"));
		Get<Cover>("Menu").OnSound(false);
		Get<Cover>("Menu").OnMusic(false);
		// Reloading rebuilds the toggles, so they show the saved off settings rather than the
		// clicked ones.
		Program.Load("Cover");
		Assert.False(Get<Toggle>("Sound").isOn || Get<Toggle>("Music").isOn);
		var cover = Get<Cover>("Menu");
		cover.OnSetting();
		Assert.True(Shown("Setting"));
		cover.OnSetting();
		Assert.False(Shown("Setting"));
		cover.OnHelp();
		// The help scene is due 2 s after the click. Running 1.9 s gives 122 frames (1.906 s),
		// still before it, and 0.2 s more adds 13 (2.109 s), past it.
		Engine.Run(1.9f);
		Assert.Equal("Cover", Application.loadedLevelName);
		Engine.Run(0.2f);
		Assert.Equal("Help", Application.loadedLevelName);
		Program.Load("Cover");
		Get<Cover>("Menu").OnPlayer();
		// One frame loads Loading. In the next, its Start asks for Garage, which loads at the end
		// of that same frame.
		Engine.Frame();
		Assert.Equal("Loading", Application.loadedLevelName);
		Engine.Frame();
		Assert.Equal("Garage", Application.loadedLevelName);
	}

	[Fact]
	public void ControlChoiceIsSavedAndShownInTheLevel() {
		Start("Cover");
		Get<CtrlChoose>("CtrlChoose").Choose3();
		Assert.Equal(2, PlayerPrefs.GetInt("CtrlType"));
		Assert.Equal(new[] { false, false, true }, Shown("Mark1", "Mark2", "Mark3"));
		Program.Load("Game");
		Assert.Equal(new[] { false, false, true }, Shown("Ctrl0", "Ctrl1", "Ctrl2"));
	}

	[Fact]
	public void CoinsCountUpToNewMoneyAndOpenShop() {
		Start("Cover");
		var user = Main.Singleton().GetUserData();
		int money = user.money;
		Assert.Equal("" + money, Text("CoinsText"));
		user.money += 100;
		// Partway through, at 0.75 s, the counter shows a number strictly between the old and new
		// money. By 1.25 s it has stopped on the new sum.
		Engine.Run(0.75f);
		Assert.InRange(int.Parse(Text("CoinsText")), money + 1, money + 99);
		Engine.Run(0.5f);
		Assert.Equal("" + user.money, Text("CoinsText"));
		Get<Coins>("Coins").OnShop();
		Assert.True(Shown("Shop(Clone)"));
	}

	[Fact]
	public void ExitDialogClosesShowsMoreGamesAndQuits() {
		Start("Cover");
		Get<ExitGame>("ExitDialog").No();
		Assert.False(Shown("ExitDialog"));
		Program.Load("Cover");
		Get<ExitGame>("ExitDialog").ShowMoreGame();
		Assert.False(Shown("ExitDialog"));
		Assert.Contains("more games", output.ToString());
		Program.Load("Cover");
		Get<ExitGame>("ExitDialog").Yes();
		Assert.True(Engine.quit);
	}

	[Fact]
	public void FacebookButtonOpensThePage() {
		Start("Cover");
		Get<FaceBookButton>("Facebook").OnPointerUp(null);
		Assert.Contains("open https://www.facebook.com/ExampleStudioGames", output.ToString());
	}

	[Fact]
	public void LevelStartSpawnsFollowedBusAndGivesControlAfterThreeSeconds() {
		Start("Game");
		var rule = Get<CarParkGameRule>("GameRule");
		Assert.Equal(120, rule.time);
		Assert.Equal("01:30", Text("NeedTime"));
		Assert.Same(rule.player.transform, Get<Camera2d>("Camera").target);
		Assert.Same(rule.player.GetComponent<RCCCarControllerV2>(), rule.userCar);
		Assert.True(Shown("StartLight"));
		// With the two load frames, 2.9 s is 188 frames (2.94 s) and control is still off.
		// Thirteen more frames (3.14 s) give it.
		Engine.Run(2.9f);
		Assert.False(rule.userCar.canControl);
		Engine.Run(0.2f);
		Assert.True(rule.userCar.canControl);
		Assert.False(Shown("StartLight"));
	}

	[Fact]
	public void TimerHidesCupsThenFailsOutOfTime() {
		var rule = Play();
		Engine.Run(30.1f);
		// Roughly 89.9 of the 120 s remain and the clock reads 01:29, so it shows whole seconds
		// cut down.
		Assert.Equal("01:29", Text("GameTime"));
		Assert.Equal(new[] { false, true, true }, Shown("Cup1", "Cup2", "Cup3"));
		Assert.Equal("01:00", Text("NeedTime"));
		Assert.Equal(0.8f, Get<Image>("GasBar").fillAmount);
		Engine.Run(30);
		Assert.Equal(new[] { false, false, true }, Shown("Cup1", "Cup2", "Cup3"));
		Engine.Run(30);
		Assert.Equal(new[] { false, false, false }, Shown("Cup1", "Cup2", "Cup3"));
		Assert.Equal("00:00", Text("NeedTime"));
		Engine.Run(30);
		Assert.False(Shown("Fail"));
		// The fail panel comes a moment after time runs out: it is absent at 120.1 s of play and
		// up by 121.1 s.
		Engine.Run(1);
		Assert.Equal("OUT OF TIME", Text("Reason"));
	}

	[Fact]
	public void LevelEventsCountAndCrashFails() {
		var rule = Play();
		Post("EatStar");
		Assert.Equal(" 1", Text("Goods"));
		Post("GoodAdd");
		Post("GoodAdd");
		Post("GoodChange");
		Assert.Equal("1/2", Text("Goods"));
		Post("CarGetHurt");
		Assert.Equal(2f / 3, Get<Image>("HpBar").fillAmount, 3);
		Post("ParkComplete");
		Assert.False(rule.userCar.canControl);
		// Parking takes control away until the passengers are in, and that event also counts the
		// second good.
		Post("BusPeopleGoInOver");
		Assert.True(rule.userCar.canControl);
		Assert.Equal("2/2", Text("Goods"));
		Post("OutSide");
		Engine.Run(3.1f);
		Assert.Equal("Your vehicle crashed!", Text("Info"));
		Engine.Run(2);
		Assert.True(Shown("Fail"));
	}

	[Fact]
	public void LevelCompleteCancelsGameFailPaysStarsAndUnlocksNextLevel() {
		// Level items live in Main's singleton across tests, so stars and the lock are set back
		// first.
		var level = Main.Singleton().GetNowLevelData(1);
		level.nowStars = 0;
		Main.Singleton().GetNowLevelData(2).isunlcok = false;
		var user = Main.Singleton().GetUserData();
		var rule = Play();
		int money = user.money;
		Post("EatStar");
		Post("EatStar");
		// A GameFail posted 1 s before MissionComplete must not bring up the fail panel once the
		// win is in.
		Post("GameFail");
		Engine.Run(1);
		Post("MissionComplete");
		Engine.Run(5.5f);
		Assert.False(Shown("Fail"));
		Assert.Equal(new[] { true, true, true, true, true }, Shown("Star1", "Star2", "Star3", "winOver", "winOverButtons"));
		// Three stars pay 300 and the time bonus is 20, so 320 in all. The extra reward adds the
		// 20 again, making 340 and a time bonus of 40.
		Assert.Equal(new[] { "300", "20", "320" }, new[] { Text("starBonue"), Text("timeBonus"), Text("totalBonus") });
		Assert.Equal(money + 320, user.money);
		Assert.Equal(3, level.nowStars);
		Assert.True(Main.Singleton().GetNowLevelData(2).isunlcok);
		rule.SuccessGetAdditionRewoard(null);
		Assert.Equal(money + 340, user.money);
		Assert.Equal("40", Text("timeBonus"));
		// the last level: its win screen ends, and next level goes back to the menu
		var last = Play(3);
		Post("MissionComplete");
		Engine.Run(5.5f);
		Assert.True(Shown("winOverButtons"));
		last.OnNextLevel();
		Engine.Run(0.1f);
		Assert.Equal("Cover", Application.loadedLevelName);
		Assert.Equal(3, user.nowlevel);
	}

	[Fact]
	public void PauseFreezesTimeAndButtonsLoadTheirScenes() {
		var rule = Play();
		rule.ShowPause();
		float time = rule.time;
		Engine.Run(1);
		Assert.Equal(time, rule.time);
		Assert.True(Shown("Pause"));
		rule.HidePause();
		Engine.Run(0.5f);
		Assert.True(rule.time < time);
		// The Pause panel hides at once, but PausePanel stays up for a short while and is gone
		// within 1.1 s.
		Assert.Equal(new[] { false, true }, Shown("Pause", "PausePanel"));
		Engine.Run(0.6f);
		Assert.False(Shown("PausePanel"));
		rule.CameraNextChange();
		rule.CameraNextChange();
		rule.CameraNextChange();
		Assert.Equal(0, rule.nowCameraIndex);
		// a reset scene's observers are no longer called
		rule.OnReset();
		Engine.Run(0.1f);
		Post("EatStar");
		// The destroyed old rule still holds 0 because NotificationCenter skips observers whose
		// objects are destroyed; only the new scene's rule counts the star.
		Assert.Equal(0, rule.nowStar);
		Assert.Equal(1, Get<CarParkGameRule>("GameRule").nowStar);
		foreach (var (button, scene) in new[] { ("OnMenu", "Cover"), ("OnLevelSelect", "Garage"), ("OnNextLevel", "Garage") }) {
			typeof(CarParkGameRule).GetMethod(button).Invoke(Play(), null);
			Engine.Run(0.1f);
			Assert.Equal(scene, Application.loadedLevelName);
		}
		// Each Play starts on level 1, so the 2 comes from the last button, next level.
		Assert.Equal(2, Main.Singleton().GetUserData().nowlevel);
	}

	[Fact]
	public void ColorDoorLoopsRedGreenYellow() {
		Start("Game");
		var material = Get<Renderer>("ColorDoor").material;
		// checked near the end of each 0.3 s part: 19 frames, the first one after Start
		foreach (var colour in new[] { Color.red, Color.green, Color.yellow, Color.red }) {
			Engine.Run(19 * Engine.step);
			var want = colour * 0.5f;
			Assert.Equal(want.r, material.color.r, 0.05f);
			Assert.Equal(want.g, material.color.g, 0.05f);
			Assert.Equal(want.b, material.color.b, 0.05f);
		}
	}

	[Fact]
	public void DancingPeopleWalkThePointsClimbAndDisappear() {
		Start("Game");
		var animator = Get<Animator>("People");
		Assert.Equal("stand", animator.state);
		var points = new[] { 2, 4, 6 }.Select(z => new GameObject("Point" + z).transform).ToArray();
		// i / 2 is integer division, so the points sit at heights 0, 0 and 1, and only the last
		// leg climbs.
		for (int i = 0; i < 3; i++) points[i].position = new Vector3(0, i / 2, 2 * i + 2);
		var people = Get<DancePeople>("People");
		people.WalkToTarget(points);
		Assert.Equal(2, people.transform.position.z);
		Engine.Run(2.5f);
		Assert.Equal("UphillWalk", animator.state);
		float y = people.transform.position.y;
		Engine.Run(1);
		Assert.True(people.transform.position.y > y);
		Engine.Run(2);
		Assert.False(Shown("People"));
	}

	[Fact]
	public void FailReasonIsCrashedOutOfTimeOrOutOfFuel() {
		var rule = Play();
		var ui = Get<CarParkUICtrl>("UI");
		foreach (var (time, active, reason) in new[] { (50f, false, "CRASHED"), (0f, true, "OUT OF TIME"), (50f, true, "OUT OF FUEL") }) {
			rule.time = time;
			rule.player.SetActive(active);
			ui.isShowFail = false;
			ui.OpenFail();
			Assert.Equal(reason, ui.gameOverResons.text);
		}
	}

	[Fact]
	public void StarsCountOnlyTimeAboveEachThresholdAndReplayPaysOnlyNewStars() {
		var level = Main.Singleton().GetNowLevelData(1);
		level.nowStars = 0;
		// Each run replays level 1 with that much time left. Two stars pay 200 the first time;
		// later runs with fewer stars pay nothing, and the best of 2 is kept.
		foreach (var (left, stars, bonus) in new[] { (90f, 2, "200"), (60f, 1, "0"), (30f, 0, "0") }) {
			Play().time = left;
			Post("MissionComplete");
			Engine.Run(5.5f);
			Assert.Equal(Enumerable.Range(1, 3).Select(i => i <= stars), Shown("Star1", "Star2", "Star3"));
			Assert.Equal(bonus, Text("starBonue"));
			Assert.Equal(2, level.nowStars);
		}
	}
}
