// Stand-in for Unity's engine (UnityEngine), not the real library: the player loop, message calls,
// coroutines, invokes, destruction, finding and cloning, as shared/STANDIN.md states them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal double waitUntil;
		internal int readyFrame;
		internal bool done;
	}
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}
	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return !predicate(); } }
	}
	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return predicate(); } }
	}

	internal static class Engine
	{
		internal class InvokeEntry { internal MonoBehaviour owner; internal string method; internal double time; internal float repeat; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		internal static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		internal static event Action OnReset;
		internal static double time, realtime, fixedAccumulator;
		internal static int frame;
		const double Eps = 1e-6;

		internal static void Register(GameObject go) { go.sceneName = SceneManagement.SceneManager.activeName; objects.Add(go); }

		// ---- messages ----
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static MethodInfo FindMethod(Type type, string name, object arg)
		{
			int argc = arg == null ? -1 : 1;
			if (methods.TryGetValue((type, name, argc), out var found)) return found;
			MethodInfo best = null;
			for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Object) && best == null; t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					var ps = m.GetParameters();
					if (ps.Length == 0 && (best == null || arg == null)) best = m;
					else if (ps.Length == 1 && arg != null && ps[0].ParameterType.IsInstanceOfType(arg)) { best = m; break; }
					else if (ps.Length == 1 && arg == null && best == null && !ps[0].ParameterType.IsValueType) best = m;
				}
			methods[(type, name, argc)] = best;
			return best;
		}

		/// <summary>Calls a method by name at any access level; one returning IEnumerator runs as a coroutine.</summary>
		internal static bool Message(object target, string name, object arg)
		{
			var m = FindMethod(target.GetType(), name, arg);
			if (m == null) return false;
			object result;
			try { result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { ExceptionDispatchInfoThrow(e.InnerException); throw; }
			if (result is IEnumerator e2 && target is MonoBehaviour mb) StartCoroutine(mb, e2, name);
			return true;
		}
		static void ExceptionDispatchInfoThrow(Exception e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e).Throw(); }

		// ---- lifecycle ----
		internal static void Activate(Component c)
		{
			if (!c.awoken) { c.awoken = true; Message(c, "Awake", null); }
			if (c is Behaviour b && b.enabled && !c.enabledCalled && c.go.activeInHierarchy && !c.destroyed) Enable(b);
		}
		internal static void Enable(Behaviour b) { b.enabledCalled = true; Message(b, "OnEnable", null); }
		internal static void Disable(Behaviour b) { if (!b.enabledCalled) return; b.enabledCalled = false; Message(b, "OnDisable", null); }

		/// <summary>The object's active-in-hierarchy state changed: wake or enable, or disable and stop coroutines.</summary>
		internal static void Propagate(GameObject go, bool active, bool dying = false)
		{
			foreach (var c in go.components.ToArray())
			{
				if (c.destroyed || go.activeInHierarchy != active && !dying) continue;
				if (active) Activate(c);
				else if (c is Behaviour b)
				{
					Disable(b);
					if (b is MonoBehaviour mb) StopCoroutines(mb, x => true);
				}
			}
			foreach (var child in go.transform.children.ToArray())
				if (child.go.activeSelf && !child.go.destroyed) Propagate(child.go, active, dying);
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			// Unity refuses to destroy a Transform and logs an error telling you to destroy the
			// game object instead. Here, passing a Transform destroys its whole game object.
			if (obj is Transform t) { DestroyNow(t.go); return; }
			if (obj is Component c)
			{
				if (c is Behaviour b) Disable(b);
				c.destroyed = true;
				if (c.awoken) Message(c, "OnDestroy", null);
				c.go.components.Remove(c);
				Forget(c);
				return;
			}
			if (obj is GameObject go)
			{
				if (!go.asset && go.activeInHierarchy) Propagate(go, false, true);
				DestroyTree(go);
				if (go.transform._parent != null) go.transform._parent.children.Remove(go.transform);
				return;
			}
			obj.destroyed = true;
		}
		static void DestroyTree(GameObject go)
		{
			go.destroyed = true;
			foreach (var c in go.components.ToArray())
			{
				c.destroyed = true;
				if (c.awoken) Message(c, "OnDestroy", null);
				Forget(c);
			}
			foreach (var child in go.transform.children.ToArray()) DestroyTree(child.go);
			objects.Remove(go);
		}
		static void Forget(Component c)
		{
			if (!(c is MonoBehaviour mb)) return;
			StopCoroutines(mb, x => true);
			invokes.RemoveAll(i => i.owner == (object)mb);
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, routine = routine, methodName = name };
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}
		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (var co in coroutines.Where(c => c.owner == (object)owner && which(c)).ToArray()) { co.done = true; coroutines.Remove(co); }
		}
		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				var top = co.stack.Peek();
				if (!top.MoveNext())
				{
					co.stack.Pop();
					if (co.stack.Count == 0) { co.done = true; coroutines.Remove(co); }
					continue;
				}
				var y = top.Current;
				if (co.done) return;
				if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { co.stack.Push(nested); continue; }
				co.wait = y;
				co.readyFrame = frame + 1;
				if (y is WaitForSeconds w) co.waitUntil = time + w.seconds;
				return;
			}
		}
		static bool Ready(Coroutine co, bool endOfFrame)
		{
			var y = co.wait;
			if (y is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || frame < co.readyFrame) return false;
			if (y is WaitForSeconds) return time >= co.waitUntil - Eps;
			if (y is CustomYieldInstruction cy) return !cy.keepWaiting;
			if (y is Coroutine other) return other.done;
			if (y is AsyncOperation op) return op.isDone;
			return true;
		}
		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var co in coroutines.ToArray())
				if (!co.done && !co.owner.destroyed && Ready(co, endOfFrame)) Advance(co);
		}

		// ---- the frame ----
		internal static void Step(float dt)
		{
			realtime += dt;
			Time.unscaledDeltaTime = dt;
			// Unlike Unity, deltaTime is not capped by Time.maximumDeltaTime, so a large dt runs
			// every fixed step that fits in it. For example, dt 1 with fixedDeltaTime 0.02 gives
			// 50 FixedUpdate passes in one frame.
			Time.deltaTime = dt * Time.timeScale;
			time += Time.deltaTime;
			frame++;
			Microphone.Tick(dt);
			foreach (var b in Live<MonoBehaviour>())
				if (!b.started && b.awoken && b.isActiveAndEnabled) { b.started = true; Message(b, "Start", null); }
			fixedAccumulator += Time.deltaTime;
			float frameDelta = Time.deltaTime;
			while (Time.fixedDeltaTime > 0 && fixedAccumulator >= Time.fixedDeltaTime - Eps)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				foreach (var c in Live<Component>())
				{
					if (c is MonoBehaviour b) { if (b.started && b.isActiveAndEnabled) Message(b, "FixedUpdate", null); }
					else if (!(c is Behaviour bh) || bh.isActiveAndEnabled) c.EngineFixedUpdate();
				}
			}
			Time.deltaTime = frameDelta;
			foreach (var c in Live<Component>())
			{
				if (c is MonoBehaviour b) { if (b.started && b.isActiveAndEnabled) Message(b, "Update", null); }
				else if (!(c is Behaviour bh) || bh.isActiveAndEnabled) c.EngineUpdate();
			}
			DG.Tweening.DOTween.Step();
			SceneManagement.SceneManager.StepAsync();
			RunCoroutines(false);
			foreach (var inv in invokes.Where(i => i.time <= time + Eps).OrderBy(i => i.time).ToArray())
			{
				if (!invokes.Contains(inv)) continue;
				if (inv.repeat > 0) inv.time += inv.repeat; else invokes.Remove(inv);
				if (!inv.owner.destroyed) Message(inv.owner, inv.method, null);
			}
			foreach (var b in Live<MonoBehaviour>())
				if (b.started && b.isActiveAndEnabled) Message(b, "LateUpdate", null);
			RunCoroutines(true);
			foreach (var d in destroys.Where(d => d.Value <= time + Eps).ToArray()) { destroys.Remove(d); DestroyNow(d.Key); }
			Input.EndFrame();
		}
		static IEnumerable<T> Live<T>() where T : Component
		{
			foreach (var go in objects.ToArray())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (var c in go.components.ToArray())
						if (c is T t && !c.destroyed && !go.destroyed && go.activeInHierarchy) yield return t;
		}

		internal static void Reset()
		{
			foreach (var go in objects.ToArray())
				try { if (go.transform._parent == null) DestroyNow(go); } catch (Exception) { }
			objects.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); DG.Tweening.DOTween.Clear();
			time = realtime = fixedAccumulator = 0; frame = 0;
			Microphone.Reset();
			OnReset?.Invoke();
		}

		// ---- finding ----
		internal static IEnumerable<Object> FindAll(Type type)
		{
			foreach (var go in objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (var c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}
		internal static GameObject Find(string path)
		{
			var parts = path.Split('/');
			bool rooted = path.StartsWith("/");
			foreach (var go in objects)
			{
				if (go.destroyed || !go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
				var t = go.transform; bool ok = true;
				for (int i = parts.Length - 2; i >= (rooted ? 1 : 0) && ok; i--)
				{
					t = t._parent;
					ok = t != null && t.name == parts[i];
				}
				if (ok && rooted && t._parent != null) ok = false;
				if (ok) return go;
			}
			return null;
		}
		internal static IEnumerable<Component> InChildren(GameObject go, Type type, bool includeInactive)
		{
			if (!includeInactive && !go.activeInHierarchy) yield break;
			foreach (var c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
			foreach (var child in go.transform.children.ToArray())
				foreach (var c in InChildren(child.go, type, includeInactive)) yield return c;
		}
		internal static IEnumerable<Component> InParent(GameObject go, Type type, bool includeInactive)
		{
			for (var t = go.transform; t != null; t = t._parent)
				if (includeInactive || t.go.activeInHierarchy)
					foreach (var c in t.go.components) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
		}

		/// <summary>Put under a prefab, an object becomes part of that asset and leaves the scene.</summary>
		internal static void MakeAsset(GameObject go)
		{
			go.asset = true;
			objects.Remove(go);
			foreach (var child in go.transform.children) MakeAsset(child.go);
		}

		// ---- cloning ----
		internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			var srcGo = original as GameObject ?? (original as Component)?.go;
			if (srcGo == null)
			{
				var copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<object, object>());
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>();
			var root = CloneTree(srcGo, map);
			root.name = srcGo.name + "(Clone)";
			foreach (var pair in map) if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
			var rt = root.transform;
			if (parent != null)
			{
				rt._parent = parent; parent.children.Add(rt);
				if (worldStays) { rt.position = srcGo.transform.position; rt.rotation = srcGo.transform.rotation; }
			}
			if (position.HasValue) rt.position = position.Value;
			if (rotation.HasValue) rt.rotation = rotation.Value;
			foreach (var pair in map) if (pair.Value is GameObject g) { g.asset = false; Register(g); }
			if (root.activeInHierarchy) Propagate(root, true);
			return (Object)map[original];
		}
		static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name, true) { tag = src.tag, layer = src.layer };
			if (!src.activeSelf) go.SetActive(false);
			map[src] = go;
			foreach (var c in src.components)
			{
				if (c.destroyed) continue;
				Component copy;
				if (c is Transform)
				{
					copy = c is RectTransform ? go.AddComponent<RectTransform>() : go.transform;
				}
				else
				{
					copy = (Component)Activator.CreateInstance(c.GetType(), true);
					copy.go = go;
					go.components.Add(copy);
				}
				map[c] = copy;
			}
			foreach (var child in src.transform.children)
			{
				var cg = CloneTree(child.go, map);
				cg.transform._parent = go.transform;
				go.transform.children.Add(cg.transform);
			}
			return go;
		}

		static readonly Assembly stubs = typeof(Engine).Assembly;

		/// <summary>
		/// Like Unity's serializer, a new script's serialized fields are never null: arrays and lists
		/// start empty, strings empty, and serializable classes as new instances.
		/// </summary>
		internal static void InitSerialized(object target, int depth = 0)
		{
			if (depth > 7) return;
			for (var t = target.GetType(); t != null && t.Assembly != stubs; t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) || f.GetValue(target) != null) continue;
					var ft = f.FieldType;
					object v = null;
					if (ft == typeof(string)) v = "";
					else if (ft.IsArray && Serializable(ft)) v = Array.CreateInstance(ft.GetElementType(), 0);
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && Serializable(ft)) v = Activator.CreateInstance(ft);
					else if (ft.IsClass && !typeof(Object).IsAssignableFrom(ft) && Serializable(ft) && !ft.IsAbstract && ft.GetConstructor(Type.EmptyTypes) != null)
					{
						v = Activator.CreateInstance(ft);
						InitSerialized(v, depth + 1);
					}
					if (v != null) f.SetValue(target, v);
				}
		}
		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			for (var t = src.GetType(); t != null && t != typeof(Object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly) continue;
					bool stub = t.Assembly == stubs;
					if (!stub && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					if (!stub && !Serializable(f.FieldType)) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
			if (src is Component c) ((Component)dst).CopyFrom(c);
		}
		static bool Serializable(Type t)
		{
			// Every value type counts as serializable here. Unity serializes a custom struct only
			// if it is marked Serializable.
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			// This check recurses through element types, so an array or list whose elements are
			// themselves arrays or lists is accepted here. Unity serializes no such nested
			// collection.
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return t.IsClass && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericType;
		}
		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			if (v is Array a)
			{
				var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
				return copy;
			}
			if (v is IList list && v.GetType().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (var e in list) copy.Add(CopyValue(e, map));
				return copy;
			}
			if (v.GetType().IsSerializable && !(v is Delegate))
			{
				object copy;
				try { copy = Activator.CreateInstance(v.GetType(), true); } catch (MissingMethodException) { copy = RuntimeHelpers.GetUninitializedObject(v.GetType()); }
				CopyFields(v, copy, map);
				return copy;
			}
			return v;
		}
	}
}
