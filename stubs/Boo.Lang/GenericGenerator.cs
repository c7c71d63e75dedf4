// Stand-in for Boo.Lang's generator base classes (the Boo/UnityScript compiler's coroutine classes derive from them).
// Same contract as the real runtime: a GenericGenerator<T> hands out a fresh enumerator; the enumerator starts
// with _state 0, and Yield/YieldDefault store the next state and the current value and return true.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Boo.Lang
{
	public abstract class GenericGenerator<T> : IEnumerable<T>
	{
		public abstract IEnumerator<T> GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	public abstract class GenericGeneratorEnumerator<T> : IEnumerator<T>
	{
		T _current;
		protected int _state;

		protected GenericGeneratorEnumerator()
		{
			_state = 0;
		}

		public T Current
		{
			get { return _current; }
		}

		object IEnumerator.Current
		{
			get { return _current; }
		}

		public abstract bool MoveNext();

		public void Reset()
		{
			throw new NotSupportedException();
		}

		public void Dispose()
		{
		}

		protected bool Yield(int state, T value)
		{
			_state = state;
			_current = value;
			return true;
		}

		protected bool YieldDefault(int state)
		{
			_state = state;
			_current = default(T);
			return true;
		}
	}
}
