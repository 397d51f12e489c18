// The stand-in engine's own state and frame loop: the scene's objects, activation and the
// messages sent to scripts, coroutines, invokes, delayed destroys, circle contacts, scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class World
	{
		internal const float Step = 1f / 60f;
		const double Epsilon = 1e-6;

		internal static double time;
		internal static int frame;
		internal static readonly List<Exception> exceptions = new List<Exception>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> pendingWake = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static Dictionary<long, Contact> contacts = new Dictionary<long, Contact>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static int building;
		static string pendingScene;

		class Invocation
		{
			internal MonoBehaviour owner;
			internal string method;
			internal double next;
			internal float rate;
			internal bool cancelled;
		}

		class Contact
		{
			internal Collider a;
			internal Collider b;
			internal bool trigger;
		}

		#region objects
		internal static void Register(GameObject go) { objects.Add(go); }

		internal static GameObject[] SceneObjects() { return objects.ToArray(); }

		internal static IEnumerable<Object> LiveObjects<T>(bool includeInactive)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
				if (go is T) yield return go;
				foreach (Component c in go.components.ToArray())
				{
					if (!c.destroyed && c is T) yield return c;
				}
			}
		}

		internal static void Added(Component c)
		{
			InitSerialized(c);
			if (c.gameObject.isPrefab || !(c is MonoBehaviour b)) return;
			behaviours.Add(b);
			if (b.gameObject.activeInHierarchy) Wake(b);
		}

		internal static void MakePrefab(GameObject go)
		{
			go.isPrefab = true;
			objects.Remove(go);
			foreach (Component c in go.components)
			{
				if (c is MonoBehaviour b) behaviours.Remove(b);
			}
			foreach (Transform child in go.transform.children) MakePrefab(child.gameObject);
		}

		internal static void Build(Action build)
		{
			building++;
			try
			{
				build();
			}
			finally
			{
				building--;
				if (building == 0)
				{
					while (pendingWake.Count > 0)
					{
						MonoBehaviour[] wake = pendingWake.ToArray();
						pendingWake.Clear();
						foreach (MonoBehaviour b in wake) DoWake(b);
					}
				}
			}
		}

		static void Wake(MonoBehaviour b)
		{
			if (building > 0) pendingWake.Add(b);
			else DoWake(b);
		}

		static void DoWake(MonoBehaviour b)
		{
			if (b.destroyed || b.gameObject.isPrefab || !b.gameObject.activeInHierarchy) return;
			if (!b.awoken)
			{
				b.awoken = true;
				Send(b, "Awake");
			}
			if (b.enabled && !b.live && !b.destroyed && b.gameObject.activeInHierarchy)
			{
				b.live = true;
				Send(b, "OnEnable");
			}
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (go.isPrefab) return;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour b) || b.destroyed) continue;
				if (nowActive)
				{
					Wake(b);
				}
				else
				{
					StopCoroutines(b);
					if (b.live)
					{
						b.live = false;
						Send(b, "OnDisable");
					}
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child.gameObject.activeSelfFlag) ActiveChanged(child.gameObject, nowActive);
			}
		}

		internal static void EnabledChanged(MonoBehaviour b)
		{
			if (!b.awoken || b.destroyed || b.gameObject.isPrefab || !b.gameObject.activeInHierarchy) return;
			if (b.enabled && !b.live)
			{
				b.live = true;
				Send(b, "OnEnable");
			}
			else if (!b.enabled && b.live)
			{
				b.live = false;
				Send(b, "OnDisable");
			}
		}
		#endregion

		#region instantiate
		/// <summary>Clones the hierarchy and copies the serialized fields (public or [SerializeField]) as Unity does,
		/// pointing references into the original hierarchy at their copies.</summary>
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			// Only game objects and components can be cloned here; Unity's Instantiate also copies
			// other objects, such as a ScriptableObject or a Material.
			if (source == null) throw new ArgumentException("Only game objects and components are cloned here.");

			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject copy = CopyHierarchy(source, map, pairs);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Component, Component> pair in pairs) CopyFields(pair.Key, pair.Value, map);

			Transform root = copy.transform;
			root.position = position ?? source.transform.position;
			root.rotation = rotation ?? source.transform.rotation;

			Enter(copy);
			if (copy.activeInHierarchy) ActiveChanged(copy, true);
			return map[original];
		}

		static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject copy = new GameObject(source.name, true);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.activeSelfFlag = source.activeSelfFlag;
			map[source] = copy;
			Transform from = source.transform, to = copy.transform;
			map[from] = to;
			to.localPositionValue = from.localPositionValue;
			to.localRotationValue = from.localRotationValue;
			to.localScaleValue = from.localScaleValue;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component clone = (Component)Activator.CreateInstance(c.GetType(), true);
				clone.gameObjectRef = copy;
				copy.components.Add(clone);
				map[c] = clone;
				pairs.Add(new KeyValuePair<Component, Component>(c, clone));
			}
			foreach (Transform child in source.transform.children)
			{
				if (child.gameObject.destroyed) continue;
				Transform childCopy = CopyHierarchy(child.gameObject, map, pairs).transform;
				childCopy.parentRef = to;
				to.children.Add(childCopy);
			}
			return copy;
		}

		static void Enter(GameObject go)
		{
			go.isPrefab = false;
			objects.Add(go);
			foreach (Component c in go.components)
			{
				if (c is MonoBehaviour b) behaviours.Add(b);
			}
			foreach (Transform child in go.transform.children) Enter(child.gameObject);
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (IsSerialized(f)) f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
		}

		static bool IsSerialized(FieldInfo f)
		{
			if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly || f.IsLiteral) return false;
			if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
			return IsSerializable(f.FieldType);
		}

		static bool IsSerializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			// Arrays and lists nest without limit here, so jagged arrays and lists of lists get
			// copied; Unity's serializer skips such fields.
			if (t.IsArray) return IsSerializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
			if (typeof(Delegate).IsAssignableFrom(t)) return false;
			return t.IsValueType || (t.Attributes & TypeAttributes.Serializable) != 0;
		}

		/// <summary>As Unity's serializer does: serialized arrays, lists, strings and plain classes are never null.</summary>
		static void InitSerialized(object target)
		{
			for (Type t = target.GetType(); t != null && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!IsSerialized(f) || f.GetValue(target) != null || typeof(Object).IsAssignableFrom(f.FieldType)) continue;
					Type type = f.FieldType;
					if (type == typeof(string)) f.SetValue(target, "");
					else if (type.IsArray) f.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
					else if (!type.IsValueType) f.SetValue(target, Activator.CreateInstance(type, true));
				}
			}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value == null) return null;
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string) return value;
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list)
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in list) copy.Add(CopyValue(item, map));
				return copy;
			}
			if (t.IsValueType) return value;
			object clone = Activator.CreateInstance(t, true);
			CopyFields(value, clone, map);
			return clone;
		}
		#endregion

		#region messages
		internal static object Send(MonoBehaviour b, string message, params object[] args)
		{
			MethodInfo method = FindMethod(b.GetType(), message);
			if (method == null) return null;
			try
			{
				return method.Invoke(b, method.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
				return null;
			}
		}

		static MethodInfo FindMethod(Type type, string message)
		{
			string key = type.FullName + "." + message;
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == message && m.GetParameters().Length <= 1)
					{
						found = m;
						break;
					}
				}
				if (found != null) break;
			}
			methods[key] = found;
			return found;
		}

		internal static void Report(Exception e)
		{
			exceptions.Add(e);
			Console.WriteLine(e.GetType().Name + ": " + e.Message);
		}
		#endregion

		#region coroutines and invokes
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner };
			c.stack.Push(routine);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			while (true)
			{
				IEnumerator top = c.stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Report(e);
					c.done = true;
					return;
				}
				if (!moved)
				{
					c.stack.Pop();
					if (c.stack.Count == 0)
					{
						c.done = true;
						return;
					}
					continue;
				}
				if (top.Current is IEnumerator nested)
				{
					c.stack.Push(nested);
					continue;
				}
				c.waiting = top.Current;
				c.yieldFrame = frame;
				c.until = top.Current is WaitForSeconds wait ? time + wait.seconds : time;
				return;
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in coroutines)
			{
				if (c.owner == (object)owner) c.done = true;
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float rate)
		{
			invokes.Add(new Invocation { owner = owner, method = method, next = time + delay, rate = rate });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			foreach (Invocation i in invokes)
			{
				if (i.owner == (object)owner && i.method == method) i.cancelled = true;
			}
		}
		#endregion

		#region destroy
		internal static void ScheduleDestroy(Object obj, float delay)
		{
			destroys.Add(new KeyValuePair<Object, double>(obj, time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				if (!go.isPrefab)
				{
					if (go.activeInHierarchy) ActiveChanged(go, false);
					SendDestroy(go);
				}
				if (go.transform.parentRef != null) go.transform.parentRef.children.Remove(go.transform);
				MarkDestroyed(go);
			}
			else if (obj is Component c)
			{
				// Destroying a Transform is ignored silently here; Unity logs an error that the
				// Transform component can't be destroyed.
				if (c is Transform) return;
				if (c is MonoBehaviour b && !c.gameObject.isPrefab)
				{
					StopCoroutines(b);
					if (b.live)
					{
						b.live = false;
						Send(b, "OnDisable");
					}
					if (b.awoken) Send(b, "OnDestroy");
					behaviours.Remove(b);
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else
			{
				obj.destroyed = true;
			}
		}

		static void SendDestroy(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour b && b.awoken && !b.destroyed) Send(b, "OnDestroy");
			}
			foreach (Transform child in go.transform.children.ToArray()) SendDestroy(child.gameObject);
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			objects.Remove(go);
			foreach (Component c in go.components)
			{
				c.destroyed = true;
				if (c is MonoBehaviour b) behaviours.Remove(b);
			}
			foreach (Transform child in go.transform.children.ToArray()) MarkDestroyed(child.gameObject);
		}
		#endregion

		#region frames
		internal static void Frame()
		{
			frame++;
			time = frame * (double)Step;
			if (pendingScene != null)
			{
				string name = pendingScene;
				pendingScene = null;
				LoadNow(name);
			}

			for (int pass = 0; pass < 10; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour b in behaviours.ToArray())
				{
					if (!b.live || b.started || b.destroyed) continue;
					any = true;
					b.started = true;
					if (Send(b, "Start") is IEnumerator routine) StartCoroutine(b, routine);
				}
				if (!any) break;
			}

			// FixedUpdate runs exactly once a frame here, and time grows by Step each frame; Unity
			// runs FixedUpdate zero or more times a frame on its own fixed timestep and lets frame
			// time vary.
			Broadcast("FixedUpdate");
			Contacts();
			Broadcast("Update");

			foreach (Invocation i in invokes.ToArray())
			{
				int guard = 0;
				while (!i.cancelled && !i.owner.destroyed && i.next <= time + Epsilon && guard++ < 100)
				{
					if (i.rate > 0f) i.next += i.rate;
					else i.cancelled = true;
					if (i.owner.gameObject.activeInHierarchy) Send(i.owner, i.method);
				}
			}
			invokes.RemoveAll(i => i.cancelled || i.owner.destroyed);

			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || c.owner.destroyed) continue;
				// Any other yielded value resumes on the next frame here, so null,
				// WaitForFixedUpdate and WaitForEndOfFrame all behave alike; Unity resumes
				// WaitForFixedUpdate after a fixed step and WaitForEndOfFrame at the end of the
				// same frame.
				bool ready = c.waiting is WaitForSeconds ? time >= c.until - Epsilon
					: c.waiting is Coroutine other ? other.done
					: frame > c.yieldFrame;
				if (ready) Advance(c);
			}
			coroutines.RemoveAll(c => c.done || c.owner.destroyed);

			Broadcast("LateUpdate");

			for (int pass = 0; pass < 10; pass++)
			{
				List<KeyValuePair<Object, double>> due = destroys.FindAll(d => d.Value <= time + Epsilon);
				if (due.Count == 0) break;
				destroys.RemoveAll(d => d.Value <= time + Epsilon);
				foreach (KeyValuePair<Object, double> d in due) DestroyNow(d.Key);
			}
			Input.EndFrame();
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (b.live && b.started && !b.destroyed) Send(b, message);
			}
		}

		internal static List<Collider> EnabledColliders()
		{
			List<Collider> colliders = new List<Collider>();
			foreach (Object o in LiveObjects<Collider>(false))
			{
				Collider c = (Collider)o;
				if (c.enabled) colliders.Add(c);
			}
			return colliders;
		}

		static void Contacts()
		{
			List<Collider> colliders = EnabledColliders();
			Dictionary<long, Contact> now = new Dictionary<long, Contact>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((ra == null && rb == null) || (ra != null && ra == rb)) continue;
					if (Physics.ignoredLayers[a.gameObject.layer, b.gameObject.layer]) continue;
					if (!Overlap(a, b)) continue;
					long key = ((long)a.GetInstanceID() << 32) | (uint)b.GetInstanceID();
					bool trigger = a.isTrigger || b.isTrigger;
					now[key] = new Contact { a = a, b = b, trigger = trigger };
					bool touching = contacts.ContainsKey(key);
					// Trigger pairs get OnTriggerEnter once, when they first overlap;
					// OnTriggerStay and OnTriggerExit are never sent here, while Unity sends both.
					if (trigger)
					{
						if (!touching)
						{
							Deliver(a, "OnTriggerEnter", b);
							Deliver(b, "OnTriggerEnter", a);
						}
					}
					else
					{
						string message = touching ? "OnCollisionStay" : "OnCollisionEnter";
						Deliver(a, message, Collision.Between(a, b));
						Deliver(b, message, Collision.Between(b, a));
					}
				}
			}
			foreach (KeyValuePair<long, Contact> old in contacts)
			{
				Contact c = old.Value;
				if (now.ContainsKey(old.Key) || c.trigger || c.a.destroyed || c.b.destroyed) continue;
				Deliver(c.a, "OnCollisionExit", Collision.Between(c.a, c.b));
				Deliver(c.b, "OnCollisionExit", Collision.Between(c.b, c.a));
			}
			contacts = now;
		}

		/// <summary>
		/// Overlap is only the distance between the two positions in x and y, compared with the sum
		/// of their WorldRadius values; Unity tests each collider's own shape.
		/// </summary>
		static bool Overlap(Collider a, Collider b)
		{
			if (a.destroyed || b.destroyed || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) return false;
			Vector2 offset = (Vector2)(a.transform.position - b.transform.position);
			return offset.magnitude <= a.WorldRadius + b.WorldRadius;
		}

		static void Deliver(Collider to, string message, object argument)
		{
			if (to.destroyed || !to.gameObject.activeInHierarchy) return;
			foreach (Component c in to.gameObject.components.ToArray())
			{
				if (c is MonoBehaviour b && b.awoken && !b.destroyed) Send(b, message, argument);
			}
		}
		#endregion

		#region scenes
		internal static void RequestScene(string name) { pendingScene = name; }

		static void LoadNow(string name)
		{
			if (!scenes.TryGetValue(name, out Action build))
			{
				Report(new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings."));
				return;
			}
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.destroyed && go.transform.parentRef == null && !go.keptOnLoad) DestroyNow(go);
			}
			Build(build);
		}

		internal static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.destroyed && go.transform.parentRef == null) DestroyNow(go);
			}
			objects.Clear();
			behaviours.Clear();
			pendingWake.Clear();
			destroys.Clear();
			invokes.Clear();
			coroutines.Clear();
			contacts.Clear();
			Array.Clear(Physics.ignoredLayers);
			scenes.Clear();
			exceptions.Clear();
			pendingScene = null;
			building = 0;
			time = 0;
			frame = 0;
		}
		#endregion
	}
}
