/*
 * Named notifications between components. An observer is held once per name; posting calls the
 * method of that name on each live observer, passing the Notification when the method takes one
 * parameter and nothing when it takes none. Destroyed observers are dropped, and observers on
 * inactive objects are skipped, as with SendMessage.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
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
			if (observer == null || !observer.gameObject.activeInHierarchy)
				continue;
			Send(observer, aName, notification);
		}
	}

	static void Send(Component observer, string name, Notification notification)
	{
		BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		for (System.Type t = observer.GetType(); t != null; t = t.BaseType)
		{
			foreach (MethodInfo m in t.GetMethods(flags | BindingFlags.DeclaredOnly))
			{
				if (m.Name != name)
					continue;
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0)
				{
					m.Invoke(observer, BindingFlags.DoNotWrapExceptions, null, null, null);
					return;
				}
				if (ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(typeof(Notification)))
				{
					m.Invoke(observer, BindingFlags.DoNotWrapExceptions, null, new object[] { notification }, null);
					return;
				}
			}
		}
	}
}
