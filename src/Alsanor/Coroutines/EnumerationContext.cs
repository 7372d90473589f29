using System;
using System.Collections;
using System.Collections.Generic;

namespace Alsanor.Coroutines {
  /// <summary>
  /// Drives one chain: first the head, then each added step's continuation in order. Nested
  /// enumerators are run inline, so an exception anywhere in the chain reaches the steps after the
  /// one that was running; the first step that claims it handles it and the chain goes on after it.
  /// Value is the last value the chain produced and is what the chain yields.
  /// </summary>
  public class EnumerationContext {
    private readonly List<IYieldOperation> _operations = new List<IYieldOperation>();
    private readonly Stack<IEnumerator> _running = new Stack<IEnumerator>();
    // Index of the step whose continuation is running; -1 while the head runs.
    private int _current = -1;
    private bool _finished;
    // Set when a handler's plain value is waiting to be yielded.
    private bool _pendingValue;

    private EnumerationContext(IEnumerator head) {
      if (head != null) {
        _running.Push(head);
      }
    }

    public static EnumerationContext WithHead(IEnumerator head) {
      return new EnumerationContext(head);
    }

    public object Value { get; private set; }

    public void Add(IYieldOperation operation) {
      _operations.Add(operation);
    }

    public bool MoveNext() {
      while (!_finished) {
        try {
          if (StepRunning()) {
            return true;
          }
          if (!Advance()) {
            return true;
          }
        } catch (Exception e) {
          _running.Clear();
          HandleFrom(e);
          if (_pendingValue) {
            _pendingValue = false;
            return true;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Moves the innermost running enumerator. Returns true when it produced a value to yield.
    /// </summary>
    private bool StepRunning() {
      while (_running.Count > 0) {
        var top = _running.Peek();
        if (top.MoveNext()) {
          var current = top.Current;
          var nested = current as IEnumerator;
          if (nested != null && !(current is IYieldOperation && ReferenceEquals(((IYieldOperation) current).Context, this))) {
            _running.Push(nested);
            continue;
          }
          Value = current;
          return true;
        }
        _running.Pop();
      }
      return false;
    }

    /// <summary>
    /// Runs the next step's continuation. Returns false when that continuation was a plain value
    /// that is yielded now.
    /// </summary>
    private bool Advance() {
      _current++;
      if (_current >= _operations.Count) {
        _finished = true;
        return true;
      }
      var operation = _operations[_current];
      try {
        return Continue(operation.GetContinuation());
      } finally {
        operation.Finally();
      }
    }

    private bool Continue(object continuation) {
      var enumerator = continuation as IEnumerator;
      if (enumerator != null) {
        _running.Push(enumerator);
        return true;
      }
      Value = continuation;
      return false;
    }

    /// <summary>
    /// Passes the exception to the first later step that claims it. Steps skipped on the way run
    /// their Finally. With no taker the chain ends and the exception goes to the caller.
    /// </summary>
    private void HandleFrom(Exception e) {
      for (int i = _current + 1; i < _operations.Count; i++) {
        var operation = _operations[i];
        _current = i;
        bool handles;
        try {
          handles = operation.HandlesException(e);
        } catch (Exception) {
          handles = false;
        }
        if (handles) {
          object continuation;
          try {
            continuation = operation.HandleException(e);
          } catch (Exception rethrown) {
            operation.Finally();
            e = rethrown;
            continue;
          }
          operation.Finally();
          if (!Continue(continuation)) {
            _pendingValue = true;
          }
          return;
        }
        operation.Finally();
      }
      _finished = true;
      throw e;
    }
  }
}
