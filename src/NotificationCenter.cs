/*
 * Named notifications between components. An observer is held once per name; posting sends the
 * message of that name to each live observer, with the Notification as the argument for methods
 * that take one. Destroyed observers are dropped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NotificationCenter {
	static NotificationCenter defaultCenter;

	public static NotificationCenter DefaultCenter
	{
		get
		{
			if (defaultCenter == null)
				defaultCenter = new NotificationCenter();
			return defaultCenter;
		}
	}

	public class Notification {
		public Component sender;
		public string name;
		public Hashtable data;

		public Notification(Component aSender, string aName, Hashtable aData)
		{
			sender = aSender;
			name = aName;
			data = aData;
		}
	}

	Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

	public void AddObserver(Component observer, string name)
	{
		List<Component> list;
		if (!observers.TryGetValue(name, out list))
		{
			list = new List<Component>();
			observers[name] = list;
		}
		if (!list.Contains(observer))
			list.Add(observer);
	}

	public void PostNotification(Component aSender, string aName)
	{
		PostNotification(aSender, aName, null);
	}

	public void PostNotification(Component aSender, string aName, Hashtable aData)
	{
		List<Component> list;
		if (!observers.TryGetValue(aName, out list))
			return;
		// Destroyed observers are dropped; the copy lets a handler add observers while posting.
		list.RemoveAll(o => o == null);
		Notification notification = new Notification(aSender, aName, aData);
		foreach (Component observer in list.ToArray())
		{
			if (observer != null)
				observer.SendMessage(aName, notification, SendMessageOptions.DontRequireReceiver);
		}
	}
}
