// Stand-in for Unity's MonoBehaviour and its coroutines, Invoke and yield instructions; EngineLoop runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> routines = new List<Coroutine>();

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return StartRoutine(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = EngineLoop.Find(GetType(), methodName, value);
			if (m == null) { Debug.Log("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return StartRoutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null), methodName);
		}
		Coroutine StartRoutine(IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!gameObject.activeInHierarchy)
			{
				Debug.Log("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(routine, methodName);
			routines.Add(c);
			c.Step();
			return c;
		}
		public void StopCoroutine(string methodName) { foreach (Coroutine c in routines) if (c.methodName == methodName) c.done = true; }
		public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in routines) if (c.root == routine) c.done = true; }
		public void StopAllCoroutines() { foreach (Coroutine c in routines) c.done = true; }

		/// <summary>
		/// A method name that no script defines is dropped silently when its time comes, through
		/// Call returning false. Unity logs a message that the method couldn't be called.
		/// </summary>
		public void Invoke(string methodName, float time) { EngineLoop.invokes.Add(new EngineLoop.Invocation { owner = this, method = methodName, time = Time.time + time }); }
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForFixedUpdate : YieldInstruction { }

	/// <summary>A running coroutine: a stack of enumerators and what the top one waits for.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly IEnumerator root;
		internal readonly string methodName;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitFor;
		internal float until;
		internal int frame;
		internal bool done;

		internal Coroutine(IEnumerator root, string methodName)
		{
			this.root = root;
			this.methodName = methodName;
			stack.Push(root);
		}

		internal bool Ready(bool fixedStep)
		{
			if (done) return false;
			if (waitFor is WaitForFixedUpdate) return fixedStep;
			if (fixedStep) return false;
			if (waitFor == null) return frame < EngineLoop.frameCount;
			if (waitFor is WaitForSeconds) return Time.time >= until;
			if (waitFor is WWW) return ((WWW)waitFor).isDone;
			if (waitFor is AsyncOperation) return ((AsyncOperation)waitFor).isDone;
			if (waitFor is Coroutine) return ((Coroutine)waitFor).done;
			return frame < EngineLoop.frameCount;
		}

		internal void Step()
		{
			while (!done && stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { EngineLoop.Report(e); done = true; break; }
				if (done) break;
				if (!more) { stack.Pop(); continue; }
				object current = top.Current;
				if (current is IEnumerator) { stack.Push((IEnumerator)current); continue; }
				waitFor = current;
				frame = EngineLoop.frameCount;
				if (current is WaitForSeconds) until = Time.time + ((WaitForSeconds)current).seconds;
				return;
			}
			done = true;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool allowSceneActivation = true;
		public bool isDone { get; internal set; }
		internal string sceneName;
		internal int frame;
	}
}
