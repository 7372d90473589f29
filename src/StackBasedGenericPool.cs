/*
 * Reuses instances of T. Spawn pops the most recently despawned object or creates a new one, and
 * Despawn pushes objects back unchanged.
 */
using System;
using System.Collections.Generic;

public class StackBasedGenericPool<T> where T : class, new()
{
	private Stack<T> _internalPool = new Stack<T>();

	public T Spawn()
	{
		T result = null;

		if (_internalPool.Count > 0)
		{
			result = _internalPool.Pop();
		}
		else
		{
			result = Activator.CreateInstance(typeof(T)) as T;
		}

		return result;
	}

	public void Despawn(T t)
	{
		_internalPool.Push(t);
	}
}
