// Stand-in for the engine's (Unity's) UI: events (UnityEngine.Events), pointer events (UnityEngine.EventSystems)
// and the UI components (UnityEngine.UI). Values and state changes only; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	/// <summary>A call wired in a scene or prefab: kept through Instantiate, pointing at the clone's object.</summary>
	[Serializable]
	public class PersistentCall
	{
		public Object target;
		public string methodName;
		public Object objectArgument;
		public string stringArgument;
		public float floatArgument;
		public int intArgument;
		public bool boolArgument;
		public int argumentKind; // 0 none/dynamic, 1 object, 2 string, 3 float, 4 int, 5 bool

		internal void Invoke(object dynamicArg)
		{
			if (target == null) return;
			MethodInfo Find(int n)
			{
				for (var t = target.GetType(); t != null; t = t.BaseType)
					foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (mi.Name == methodName && mi.GetParameters().Length == n) return mi;
				return null;
			}
			// a call with no argument on an event that passes one (a scene's "void" call) takes none
			var m = Find(argumentKind == 0 && dynamicArg == null ? 0 : 1) ?? (argumentKind == 0 ? Find(0) : null);
			if (m == null) { Debug.LogError("Missing method " + methodName + " on " + target); return; }
			object arg = argumentKind == 1 ? objectArgument : argumentKind == 2 ? stringArgument : argumentKind == 3 ? floatArgument
				: argumentKind == 4 ? (object)intArgument : argumentKind == 5 ? (object)boolArgument : dynamicArg;
			var r = Messages.Call(target, m, arg);
			// A returned enumerator is started as a coroutine here; Unity only calls the method,
			// so its body would not run.
			if (r is System.Collections.IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
		}
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		[SerializeField] internal List<PersistentCall> m_Calls = new List<PersistentCall>();

		/// <summary>Wires a persistent call, as a scene does (the stand-in's own, for hosts).</summary>
		public void AddPersistentListener(Object target, string methodName, object argument = null)
		{
			var c = new PersistentCall { target = target, methodName = methodName };
			switch (argument)
			{
				case null: break;
				case Object o: c.objectArgument = o; c.argumentKind = 1; break;
				case string s: c.stringArgument = s; c.argumentKind = 2; break;
				case float f: c.floatArgument = f; c.argumentKind = 3; break;
				case int i: c.intArgument = i; c.argumentKind = 4; break;
				case bool b: c.boolArgument = b; c.argumentKind = 5; break;
			}
			m_Calls.Add(c);
		}
		protected void InvokePersistent(object arg) { foreach (var c in m_Calls.ToArray()) c.Invoke(arg); }
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		[NonSerialized] private List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction a) => (listeners ?? (listeners = new List<UnityAction>())).Add(a);
		public void RemoveAllListeners() => listeners?.Clear();
		public void Invoke()
		{
			InvokePersistent(null);
			if (listeners != null) foreach (var l in listeners.ToArray()) l();
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		[NonSerialized] private List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> a) => (listeners ?? (listeners = new List<UnityAction<T0>>())).Add(a);
		public void RemoveAllListeners() => listeners?.Clear();
		public void Invoke(T0 arg)
		{
			InvokePersistent(arg);
			if (listeners != null) foreach (var l in listeners.ToArray()) l(arg);
		}
	}
}

namespace UnityEngine.EventSystems
{
	using UnityEngine.Events;

	public class BaseEventData
	{
		/// <summary>
		/// The event system passed in is ignored, and selectedObject reads EventSystem.current;
		/// Unity reads the one given here and also lets selectedObject be set.
		/// </summary>
		public BaseEventData(EventSystem es) { }
		public GameObject selectedObject => EventSystem.current?.currentSelectedGameObject;
	}
	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem es) : base(es) { }
		public int pointerId = -1;
	}

	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }

	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current { get; set; }
		void OnEnable() { current = this; }
		public GameObject currentSelectedGameObject { get; private set; }
		/// <summary>
		/// This only records the object; Unity also sends deselect and select events to the old and
		/// new one.
		/// </summary>
		public void SetSelectedGameObject(GameObject go) => currentSelectedGameObject = go;
	}

	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);
		/// <summary>
		/// Event data of another type reaches the handler as null here, where Unity throws an
		/// ArgumentException.
		/// </summary>
		public static EventFunction<IPointerDownHandler> pointerDownHandler => (h, d) => h.OnPointerDown(d as PointerEventData);
		public static EventFunction<IPointerUpHandler> pointerUpHandler => (h, d) => h.OnPointerUp(d as PointerEventData);

		// Calls the handler on each enabled component of an active object that has it.
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			if (target == null || !target.activeInHierarchy) return false;
			bool any = false;
			foreach (var c in target.GetComponents<T>())
			{
				if (c is Behaviour b && !b.enabled) continue;
				any = true;
				functor(c, eventData);
			}
			return any;
		}
	}

	public enum EventTriggerType { PointerDown, PointerUp }

	public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		[Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
		[Serializable]
		public class Entry
		{
			public EventTriggerType eventID;
			public TriggerEvent callback = new TriggerEvent();
		}
		public List<Entry> triggers = new List<Entry>();
		private void Run(EventTriggerType id, BaseEventData d) { foreach (var e in triggers.ToArray()) if (e.eventID == id) e.callback.Invoke(d); }
		public void OnPointerDown(PointerEventData d) => Run(EventTriggerType.PointerDown, d);
		public void OnPointerUp(PointerEventData d) => Run(EventTriggerType.PointerUp, d);
	}

	public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine
{
	public class RectTransform : Transform { }
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : UIBehaviour
	{
		[SerializeField] private Color m_Color = Color.white;
		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		/// <summary>
		/// This sets color at once, ignoring duration and ignoreTimeScale; Unity leaves color as it
		/// is and fades the canvas renderer's color over the duration.
		/// </summary>
		public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
		{
			m_Color = useAlpha ? targetColor : new Color(targetColor.r, targetColor.g, targetColor.b, m_Color.a);
		}
	}

	public class Image : Graphic
	{
		[SerializeField] private Sprite m_Sprite;
		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
	}

	public class Text : Graphic
	{
		[SerializeField] private string m_Text = "";
		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
	}

	[Serializable]
	public struct ColorBlock
	{
		public Color normalColor, highlightedColor, pressedColor, disabledColor;
		public float colorMultiplier, fadeDuration;
		public static ColorBlock defaultColorBlock => new ColorBlock
		{
			normalColor = new Color(1, 1, 1, 1),
			highlightedColor = new Color(0.96f, 0.96f, 0.96f, 1),
			pressedColor = new Color(0.78f, 0.78f, 0.78f, 1),
			disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f),
			colorMultiplier = 1f,
			fadeDuration = 0.1f,
		};
	}

	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		protected enum SelectionState { Normal, Highlighted, Pressed, Disabled }
		public enum Transition { None, ColorTween, SpriteSwap, Animation }

		[SerializeField] private bool m_Interactable = true;
		[SerializeField] private Graphic m_TargetGraphic;
		[SerializeField] private ColorBlock m_Colors = ColorBlock.defaultColorBlock;
		[SerializeField] private Transition m_Transition = Transition.ColorTween;
		private SelectionState state = SelectionState.Normal;

		public Graphic targetGraphic { get { return m_TargetGraphic; } set { m_TargetGraphic = value; } }
		public ColorBlock colors { get { return m_Colors; } set { m_Colors = value; } }
		public Transition transition { get { return m_Transition; } set { m_Transition = value; } }
		public bool interactable
		{
			get { return m_Interactable; }
			set { if (m_Interactable == value) return; m_Interactable = value; SetState(value ? SelectionState.Normal : SelectionState.Disabled); }
		}
		public bool IsInteractable() => m_Interactable;

		private void SetState(SelectionState s)
		{
			if (!m_Interactable) s = SelectionState.Disabled;
			if (s == state) return;
			state = s;
			DoStateTransition(s, false);
		}

		protected virtual void DoStateTransition(SelectionState s, bool instant)
		{
			if (m_Transition != Transition.ColorTween || m_TargetGraphic == null) return;
			var c = s == SelectionState.Normal ? m_Colors.normalColor : s == SelectionState.Highlighted ? m_Colors.highlightedColor
				: s == SelectionState.Pressed ? m_Colors.pressedColor : m_Colors.disabledColor;
			m_TargetGraphic.CrossFadeColor(c * m_Colors.colorMultiplier, instant ? 0f : m_Colors.fadeDuration, true, true);
		}

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			if (!IsInteractable()) return;
			EventSystem.current?.SetSelectedGameObject(gameObject);
			SetState(SelectionState.Pressed);
		}
		/// <summary>
		/// Release always returns to Normal here; Unity re-evaluates, giving Selected while the
		/// object is selected or Highlighted while the pointer is over it.
		/// </summary>
		public virtual void OnPointerUp(PointerEventData eventData) => SetState(SelectionState.Normal);
	}

	/// <summary>
	/// Nothing here ever invokes onClick; Unity's button invokes it on a pointer click or a submit.
	/// </summary>
	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		[SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
	}

	public class Dropdown : Selectable
	{
		[Serializable] public class OptionData { public string text; public OptionData(string t) { text = t; } }
		[Serializable] public class DropdownEvent : UnityEvent<int> { }
		[SerializeField] private int m_Value;
		public List<OptionData> options = new List<OptionData>();
		public DropdownEvent onValueChanged = new DropdownEvent();
		public int value
		{
			get { return m_Value; }
			// Any value is stored and sent on; Unity clamps it to the option indices, ignores it
			// when there are no options, and refreshes the caption.
			set { if (m_Value == value) return; m_Value = value; onValueChanged.Invoke(value); }
		}
	}

	public class ScrollRect : UIBehaviour
	{
		public float horizontalNormalizedPosition;
	}
}
