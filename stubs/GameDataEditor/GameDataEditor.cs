// Stand-in for Game Data Editor's runtime (items kept in memory), and the item classes it would generate from the game's schema.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace GameDataEditor {
public class GDEData {
	Dictionary<string, Dictionary<string, JsonElement>> items;
	Dictionary<string, GDEItem> made = new();
	public GDEData(string file) {
		using var stream = typeof(GDEData).Assembly.GetManifestResourceStream(file + ".json");
		items = JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, JsonElement>>>(stream);
	}
	public bool TryGetCustom<T>(string key, out T item) where T : GDEItem, new() {
		item = made.GetValueOrDefault(key) as T;
		if (item != null || !items.TryGetValue(key, out var fields)) return item != null;
		item = new T();
		foreach (var f in typeof(T).GetFields()) if (fields.TryGetValue(f.Name, out var v)) f.SetValue(item, v.Deserialize(f.FieldType));
		made[key] = item;
		return true;
	}
}
public class GDEItem { }
public class GDESceneDataData : GDEItem { public string viewId; }
public class GDEUserDataData : GDEItem { public string nowScene, nowcar; public int nowlevel, money; }
public class GDELevelDataData : GDEItem {
	public float Time, g3st, g2st, g1st;
	public int money, exmoney, nowStars;
	public bool isunlcok;
	public List<Vector3> positions = new();
	/// <summary>
	/// Empty here, so positions are never saved, unlike Game Data Editor's generated Set_ methods,
	/// which store the list.
	/// </summary>
	public void Set_positions() { }
}
}
