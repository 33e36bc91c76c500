// Stand-in for the NGUI user-interface plug-in (not NGUI itself): panels, scroll views, spring motion, tools, camera events, atlases, wrap content, scale tween.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping { None, SoftClip }
}

public class UIPanel : MonoBehaviour
{
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
	public GameObject cachedGameObject { get { return gameObject; } }
	public Transform cachedTransform { get { return transform; } }
}

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical }
	public Movement movement = Movement.Horizontal;
	public bool canMoveHorizontally { get { return movement != Movement.Vertical; } }
	public bool canMoveVertically { get { return movement != Movement.Horizontal; } }
}

// Moves the object's localPosition toward target a bit each frame, then stops.
public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10f;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		float f = 1f - (float)System.Math.Exp(-strength * Time.deltaTime);
		Vector3 p = Vector3.Lerp(transform.localPosition, target, f);
		Vector3 d = target - p;
		if (d.sqrMagnitude < 0.0001f)
		{
			p = target;
			enabled = false;
		}
		transform.localPosition = p;
	}
}

public static class NGUITools
{
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T c = t.GetComponent<T>();
			if (c != null) return c;
		}
		return null;
	}
}

public class UICamera : MonoBehaviour
{
	public enum ControlScheme { Mouse, Controller }
	public static ControlScheme currentScheme = ControlScheme.Mouse;
	public static GameObject selectedObject;

	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go != null && go.activeInHierarchy) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	// Not an NGUI API: a press and release of the pointer on go. As in NGUI, the press selects
	// the object it hits and the release on it sends OnClick.
	public static void Click(GameObject go)
	{
		if (go != null && go.activeInHierarchy) selectedObject = go;
		Notify(go, "OnClick", null);
	}

	// NGUI's submit key: its release clicks the selected object.
	void Update()
	{
		if (Input.GetKeyUp(KeyCode.Return)) Notify(selectedObject, "OnClick", null);
	}
}

public class UIAtlas : MonoBehaviour
{
	public UIAtlas replacement;
}

// Hands each child to UpdateItem with its index at start and whenever WrapContent runs.
public class UIWrapContent : MonoBehaviour
{
	protected void Start() { WrapContent(); }

	public void WrapContent()
	{
		for (int i = 0; i < transform.childCount; i++) UpdateItem(transform.GetChild(i), i);
	}

	protected virtual void UpdateItem(Transform item, int index) { }
}

// Scales the object from 'from' to 'to' over 'duration' seconds, once, looping or ping-pong.
public class TweenScale : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }
	public Vector3 from = new Vector3(1f, 1f, 1f);
	public Vector3 to = new Vector3(1f, 1f, 1f);
	public float duration = 1f;
	public Style style = Style.Once;
	float factor;
	float dir = 1f;

	void Update()
	{
		factor += dir * Time.deltaTime / duration;
		if (factor > 1f || factor < 0f)
		{
			if (style == Style.Loop) factor -= 1f;
			else if (style == Style.PingPong) { factor = factor > 1f ? 2f - factor : -factor; dir = -dir; }
			else { factor = 1f; enabled = false; }
		}
		transform.localScale = Vector3.Lerp(from, to, factor);
	}
}
