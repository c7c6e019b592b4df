// Stand-in of Unity's coroutine handle and yield instructions: Engine resumes each in its phase of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly string method;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal object wait;
		double until;
		int frame, tick;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			this.owner = owner;
			this.method = method;
			stack.Push(routine);
		}

		internal void Stop() { done = true; stack.Clear(); }

		internal bool Ready(int phase, int phaseTick)
		{
			if (done || tick == phaseTick) return false;
			if (wait is WaitForFixedUpdate) return phase == Engine.FixedPhase;
			if (wait is WaitForEndOfFrame) return phase == Engine.EndPhase;
			if (phase != Engine.UpdatePhase) return false;
			if (wait is Coroutine c) return c.done;
			return frame < Time.frameCount && (!(wait is WaitForSeconds) || Time.now >= until - 1E-06);
		}

		internal void Advance(int phaseTick)
		{
			while (!done)
			{
				if (owner.destroyed) { Stop(); return; }
				if (stack.Count == 0) { Stop(); Engine.Finished(this); return; }
				var e = stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception x) { Engine.Report(x); Stop(); return; }
				if (done) return;
				if (!more) { stack.Pop(); continue; }
				var y = e.Current;
				if (y is IEnumerator inner) { stack.Push(inner); continue; }
				if (y is Coroutine c && c.done) continue;
				wait = y;
				frame = Time.frameCount;
				tick = phaseTick;
				if (y is WaitForSeconds w) until = Time.now + w.seconds;
				return;
			}
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class WaitForEndOfFrame : YieldInstruction { }
}
