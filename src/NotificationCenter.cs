/*
 * Delivers notifications by name. Components register for a name, and posting that name sends a
 * message of the same name, with a Notification holding sender, name and data, to every component
 * on each registered observer's GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class NotificationCenter {
	public static NotificationCenter DefaultCenter = new NotificationCenter();

	List<KeyValuePair<Component,string>> observers = new List<KeyValuePair<Component,string>>();

	public class Notification {
		public Component sender;
		public string name;
		public object data;
	}

	public void AddObserver(Component observer,string name)
	{
		observers.Add(new KeyValuePair<Component,string>(observer,name));
	}

	public void PostNotification(Component sender,string name,object data = null)
	{
		Notification note = new Notification { sender = sender, name = name, data = data };
		foreach(KeyValuePair<Component,string> o in observers.ToArray())
		{
			// Destroyed observers stay in the list but are skipped by the bool check. A component
			// registered twice for a name is sent the message twice.
			if(o.Value == name && o.Key)
			{
				o.Key.SendMessage(name,note);
			}
		}
	}
}
