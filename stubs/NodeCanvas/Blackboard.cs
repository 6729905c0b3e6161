// Stand-in for NodeCanvas's Blackboard: a component holding named variables.
using System.Collections.Generic;

namespace NodeCanvas.Framework {
public class Blackboard : UnityEngine.MonoBehaviour {
	public Dictionary<string, object> variables = new();
	public T GetValue<T>(string name) => (T)variables[name];
}
}
