// Stand-in for the engine's serializer: which fields an inspector, a prefab or Instantiate carries,
// the defaults it leaves ("" for strings, empty arrays), and copying them into a clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Serialization
	{
		static readonly Dictionary<Type, List<FieldInfo>> cache = new Dictionary<Type, List<FieldInfo>>();

		internal static List<FieldInfo> Fields(Type type)
		{
			List<FieldInfo> list;
			if (cache.TryGetValue(type, out list)) return list;
			list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType))
						list.Add(f);
			cache[type] = list;
			return list;
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			// Only these four engine structs count as serializable in this stub, while Unity also
			// serializes others such as Vector2, Vector4, Color32 and Bounds.
			if (t == typeof(Vector3) || t == typeof(Quaternion) || t == typeof(Color) || t == typeof(Rect)) return true;
			// Arrays of lists and lists of lists pass here, unlike Unity, which does not serialize
			// a collection nested in another.
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			// Only classes qualify, so a struct of one's own marked Serializable is dropped here,
			// unlike Unity, which serializes it.
			return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
		}

		/// <summary>What the serializer leaves in a new component: strings "", arrays and lists empty,
		/// serializable classes created.</summary>
		internal static void InitDefaults(object target)
		{
			foreach (FieldInfo f in Fields(target.GetType()))
			{
				if (f.GetValue(target) != null) continue;
				Type t = f.FieldType;
				if (t == typeof(string)) f.SetValue(target, "");
				else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
				else if (t.IsClass && !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
				{
					object inner = Activator.CreateInstance(t, true);
					f.SetValue(target, inner);
				}
			}
		}

		internal static void CopySerialized(object src, object dst, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in Fields(src.GetType()))
				f.SetValue(dst, CloneValue(f.GetValue(src), map));
		}

		static object CloneValue(object v, Dictionary<Object, Object> map)
		{
			if (v == null) return null;
			if (v is Object o)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type t = v.GetType();
			if (t.IsValueType || v is string) return v;
			if (v is Array a)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CloneValue(a.GetValue(i), map), i);
				return copy;
			}
			if (v is IList list && t.IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(t);
				foreach (object e in list) copy.Add(CloneValue(e, map));
				return copy;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false))
			{
				object copy = Activator.CreateInstance(t, true);
				CopySerialized(v, copy, map);
				return copy;
			}
			return v;
		}
	}
}
