// Stand-in for the engine's (Unity's) Instantiate: clones a hierarchy and copies serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		public static Object Instantiate(Object original)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			var srcGo = original as GameObject ?? (original as Component)?.gameObject;
			// An Object that is neither a GameObject nor a Component, such as a ScriptableObject,
			// comes back here as the same instance; Unity's Instantiate returns a new copy.
			if (srcGo == null) return original;
			var map = new Dictionary<Object, Object>();
			GameObject clone;
			Engine.BeginDefer();
			try
			{
				clone = CloneTree(srcGo, map);
				foreach (var pair in map)
					if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)pair.Value, map);
				var t = clone.transform;
				var src = srcGo.transform;
				t.m_LocalPosition = src.m_LocalPosition; t.m_LocalRotation = src.m_LocalRotation; t.m_LocalScale = src.m_LocalScale;
				clone.name = srcGo.name + "(Clone)";
			}
			finally { Engine.EndDefer(); }
			Engine.OnBecameActive(clone);
			return map[original];
		}

		private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var types = src.transform is RectTransform ? new[] { typeof(RectTransform) } : null;
			var go = new GameObject(src.name, types) { tag = src.tag, layer = src.layer };
			if (!src.activeSelf) go.SetActive(false);
			map[src] = go;
			map[src.transform] = go.transform;
			var st = src.transform;
			foreach (var c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				Engine.Attach(go, nc);
				map[c] = nc;
			}
			foreach (var child in st.children)
			{
				var cc = CloneTree(child.gameObject, map);
				var ct = cc.transform;
				ct.m_Parent = go.transform;
				go.transform.children.Add(ct);
				ct.m_LocalPosition = child.m_LocalPosition; ct.m_LocalRotation = child.m_LocalRotation; ct.m_LocalScale = child.m_LocalScale;
			}
			return go;
		}

		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
					if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) yield return f;
				}
		}

		private static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			foreach (var f in SerializedFields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map));
		}

		private static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out var m) ? m : o;
				case string _: return v;
				case Array a:
					var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
					return na;
				case IList l when v.GetType().IsGenericType:
					var nl = (IList)Activator.CreateInstance(v.GetType());
					foreach (var e in l) nl.Add(CopyValue(e, map));
					return nl;
			}
			var type = v.GetType();
			// A field whose type is not marked Serializable shares the source's reference here,
			// whereas Unity does not serialize such a field into the clone.
			if (type.IsPrimitive || type.IsEnum || !type.IsSerializable) return v;
			if (type.IsValueType && !HasSerializedRef(type)) return v;
			var copy = type.IsValueType ? Activator.CreateInstance(type) : Activator.CreateInstance(type, true);
			CopyFields(v, copy, map);
			return copy;
		}

		private static bool HasSerializedRef(Type t)
		{
			foreach (var f in SerializedFields(t)) if (!f.FieldType.IsPrimitive && !f.FieldType.IsEnum) return true;
			return false;
		}
	}
}
