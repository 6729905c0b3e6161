// The host's part that Unity plays: builds the scenes and prefabs, runs the frames, and turns typed lines into taps and level events.
using System;
using System.Globalization;
using System.Linq;
using NodeCanvas.Framework;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
	public static void Main() {
		Register();
		Load("Cover");
		string line;
		// Reading stops when Application.Quit has set Engine.quit, when input ends, or on the word
		// quit.
		while (!Engine.quit && (line = Console.ReadLine()) != null && line != "quit") {
			var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			// A missing word or a bad number throws inside this block and is printed. A method
			// called by reflection throws a TargetInvocationException, so its inner message is the
			// one shown.
			try {
				if (w.Length == 0) continue;
				else if (w[0] == "load") Load(w[1]);
				else if (w[0] == "wait") Engine.Run(float.Parse(w[1], CultureInfo.InvariantCulture));
				else if (w[0] == "post") NotificationCenter.DefaultCenter.PostNotification(null, w[1]);
				else if (w[0] == "show") Show();
				else Call(w);
			} catch (Exception e) { Console.WriteLine(e.InnerException?.Message ?? e.Message); }
		}
	}

	public static void Register() {
		// Each Panel carries a UITween, so the menu can show or hide it by name. Cover and Setting
		// start hidden.
		Engine.scenes["Cover"] = () => {
			var cover = Add<Cover>("Menu");
			cover.music = Add<Toggle>("Music");
			cover.sound = Add<Toggle>("Sound");
			Panel("Cover", null, false);
			Panel("Setting", null, false);
			Add<CtrlChoose>("CtrlChoose").yess = new[] { Obj("Mark1"), Obj("Mark2"), Obj("Mark3") };
			Add<Coins>("Coins").text = Add<Text>("CoinsText");
			Add<ExitGame>("ExitDialog");
			Add<FaceBookButton>("Facebook");
		};
		Engine.scenes["Loading"] = () => Add<Loading>("Loading");
		Engine.scenes["Game"] = () => {
			var rule = Add<CarParkGameRule>("GameRule");
			var ui = rule.uiCtrl = Add<CarParkUICtrl>("UI");
			ui.gameRule = rule;
			rule.followCamera = Add<Camera2d>("Camera");
			rule.cameraList = new[] { "Back", "Top", "Side" };
			Obj("CarStartPoint");
			ui.gameTimeText = Add<Text>("GameTime");
			ui.needTimeText = Add<Text>("NeedTime");
			ui.goodText = Add<Text>("Goods");
			ui.hpBar = Add<Image>("HpBar");
			ui.gasBar = Add<Image>("GasBar");
			ui.infoText = Add<Text>("Info", Panel("ShowInfo", null, false));
			ui.ctrls = new[] { Obj("Ctrl0"), Obj("Ctrl1"), Obj("Ctrl2") };
			ui.blackmask = Obj("BlackMask");
			ui.pause = Obj("PausePanel", null, false);
			Panel("Pause", ui.pause);
			ui.fail = Obj("FailPanel", null, false);
			ui.gameOverResons = Add<Text>("Reason", Panel("Fail", ui.fail));
			ui.win = Obj("WinPanel", null, false);
			var win = Panel("win", ui.win);
			foreach (var name in new[] { "Star1", "Star2", "Star3", "winOver", "winOverButtons" }) Panel(name, win);
			// the win panel's texts: every Text field of CarParkUICtrl not set above, named as the field
			foreach (var f in typeof(CarParkUICtrl).GetFields().Where(f => f.FieldType == typeof(Text) && f.GetValue(ui) == null)) f.SetValue(ui, Add<Text>(f.Name, win));
			Panel("StartLight", null, false);
			Panel("HpEffect", null, false);
			foreach (var name in new[] { "Cup1", "Cup2", "Cup3" }) Panel(name);
			Add<Renderer>("ColorDoor").gameObject.AddComponent<ColorDoor>();
			Add<Animator>("People").gameObject.AddComponent<DancePeople>();
		};
		// Prefab takes each template out of the scene list. Frames then skip it and scene loads
		// leave it alone, while Resources.Load still returns it for Instantiate.
		Engine.Prefab("View/View1", new GameObject("View1"));
		for (int i = 1; i <= 3; i++) Engine.Prefab("Level/Level" + i, new GameObject("Level" + i));
		Engine.Prefab("Window/Shop", new GameObject("Shop"));
		var bus = new GameObject("Bus1");
		// The bus becomes a prefab before its components are added, so none of them is enabled on
		// the template. A clone made in a live scene gets Awake and OnEnable.
		Engine.Prefab("Bus/Bus1", bus);
		bus.AddComponent<RCCCarControllerV2>();
		bus.AddComponent<Rigidbody>();
		bus.AddComponent<Blackboard>().variables = new() { ["Gas"] = 80f, ["MaxGas"] = 100f, ["Hp"] = 2f, ["MaxHp"] = 3f };
	}

	// the frame that loads the scene, then its first frame
	public static void Load(string scene) {
		Application.LoadLevel(scene);
		// LoadLevel only records the name. This frame still updates the old scene, then builds the
		// new one and gives its active objects Awake and OnEnable.
		Engine.Frame();
		Engine.Frame();
	}

	static GameObject Obj(string name, GameObject parent = null, bool active = true) {
		var g = new GameObject(name);
		g.transform.SetParent(parent?.transform, false);
		g.SetActive(active);
		return g;
	}

	static T Add<T>(string name, GameObject parent = null) where T : Component, new() => Obj(name, parent).AddComponent<T>();

	static GameObject Panel(string name, GameObject parent = null, bool active = true) {
		var g = Obj(name, parent, active);
		g.AddComponent<UITween>();
		return g;
	}

	/// <summary>
	/// A word such as CtrlChoose.Choose3 names a type and a public method, and the first active
	/// component of that type is used. Parameter i takes word i + 1, so missing words throw and
	/// extra words are ignored.
	/// </summary>
	static void Call(string[] w) {
		var n = w[0].Split('.');
		var c = Resources.FindObjectsOfTypeAll<MonoBehaviour>().FirstOrDefault(c => c.GetType().Name == n[0] && c.gameObject.activeInHierarchy);
		if (!c) { Console.WriteLine("no active " + n[0]); return; }
		var m = c.GetType().GetMethod(n[1]);
		m.Invoke(c, m.GetParameters().Select((p, i) => Arg(w[i + 1], p.ParameterType)).ToArray());
	}

	/// <summary>
	/// The word null gives null, and a GameObject parameter is looked up by name among active
	/// objects. Anything else is converted with the invariant culture, so true fills a bool and 2
	/// fills an int.
	/// </summary>
	static object Arg(string a, Type t) => a == "null" ? null : t == typeof(GameObject) ? GameObject.Find(a) : Convert.ChangeType(a, t, CultureInfo.InvariantCulture);

	/// <summary>
	/// Prints each active object with the values held by its Text, Image, Toggle, Renderer and
	/// Animator components; other components add nothing.
	/// </summary>
	static void Show() {
		foreach (var g in Engine.objects.Where(g => g.activeInHierarchy))
			Console.WriteLine(g.name + string.Concat(g.comps.Select(c => c switch {
				Text t => " text \"" + t.text + "\"", Image i => " fill " + i.fillAmount.ToString("0.##"), Toggle t => " on " + t.isOn,
				Renderer r => " colour " + r.material.color, Animator a => " state " + a.state, _ => "" })));
	}
}
