// Stand-in for the NGUI user-interface plug-in (not NGUI itself): event lists, labels, sprites, toggles, sliders, buttons.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

	public void Execute()
	{
		if (target == null) return;
		// Only methods without parameters are found here, whereas NGUI's EventDelegate can also
		// call methods that take parameters.
		MethodInfo m = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
		if (m != null) m.Invoke(target, null);
		else Debug.LogError("EventDelegate: no method " + methodName + " on " + target.GetType().Name);
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray()) if (d != null) d.Execute();
	}
}

public class UILabel : MonoBehaviour
{
	/// <summary>
	/// This is a plain field, whereas NGUI's UILabel.text is a property that also rebuilds the
	/// drawn text.
	/// </summary>
	public string text = "";
}

public class UISprite : MonoBehaviour
{
	public string spriteName;
}

/// <summary>
/// There are no radio groups here, unlike NGUI's UIToggle.group.
/// </summary>
public class UIToggle : MonoBehaviour
{
	public static UIToggle current;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool mValue;

	public bool value
	{
		get { return mValue; }
		set
		{
			if (mValue == value) return;
			mValue = value;
			UIToggle prev = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = prev;
		}
	}

	void OnClick() { if (enabled) value = !value; }
}

public class UISlider : MonoBehaviour
{
	public static UISlider current;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Max(0f, Mathf.Min(1f, value));
			if (mValue == v) return;
			mValue = v;
			if (!enabled || !gameObject.activeInHierarchy) return;
			UISlider prev = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = prev;
		}
	}
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	string mNormalSprite;

	// Like NGUI, setting the normal sprite also shows it on the button's UISprite.
	public string normalSprite
	{
		get { return mNormalSprite; }
		set
		{
			mNormalSprite = value;
			UISprite sprite = GetComponent<UISprite>();
			if (sprite != null) sprite.spriteName = value;
		}
	}

	void OnClick() { if (enabled) EventDelegate.Execute(onClick); }
}
