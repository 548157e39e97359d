// Stand-in for the engine's coroutine types (Coroutine, YieldInstruction, WaitForSeconds, WaitForEndOfFrame, CustomYieldInstruction).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	// Yielded from a coroutine, it holds the coroutine while keepWaiting is true.
	public abstract class CustomYieldInstruction : IEnumerator {
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	// A running coroutine: a stack of iterators (a yielded IEnumerator runs nested) and what it waits for.
	public sealed class Coroutine : YieldInstruction {
		internal readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		object waiting;
		float resumeTime;
		int waitFrame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			stack.Push(routine);
		}
		internal void Stop() { done = true; }
		internal bool WaitsOnFinished { get { return waiting is Coroutine c && c.done; } }

		// Runs until the next yield.
		internal void Advance() {
			while (!done) {
				var top = stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); } catch (Exception e) { Debug.LogException(e); done = true; return; }
				if (done) return;
				if (!moved) {
					stack.Pop();
					if (stack.Count == 0) { done = true; return; }
					continue;
				}
				var y = top.Current;
				if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { stack.Push(nested); continue; }
				waiting = y;
				waitFrame = Time.frameCountValue;
				if (y is WaitForSeconds w) resumeTime = Time.time + w.seconds;
				return;
			}
		}

		// Whether the coroutine may go on in this phase of the frame.
		internal bool Ready(bool endOfFrame) {
			if (done) return false;
			var y = waiting;
			if (y is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (waitFrame == Time.frameCountValue) return false;
			if (y == null) return true;
			if (y is WaitForSeconds) return Time.time >= resumeTime;
			if (y is Coroutine c) return c.done;
			if (y is CustomYieldInstruction cy) return !cy.keepWaiting;
			var isDone = y.GetType().GetProperty("isDone", BindingFlags.Public | BindingFlags.Instance);
			if (isDone != null && isDone.PropertyType == typeof(bool)) return (bool)isDone.GetValue(y);
			return true;
		}
	}
}
