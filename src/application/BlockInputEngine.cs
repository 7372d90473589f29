using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using fenlevio.foundation;

namespace fenlevio.application
{
	/// <summary>
	/// Blocks input while at least one lock is held. Each LockInput hands out its own token;
	/// input is free again once every token is given back. A one-frame lock ends by itself at the
	/// next frame.
	/// </summary>
	public class BlockInputEngine : BaseEngine, IBlockInputEngine
	{
		private readonly List<BlockInputToken> _tokens = new List<BlockInputToken>();
		private int _blockedUntilFrame = -1;
		private static readonly List<BlockInputEngine> _engines = new List<BlockInputEngine>();

		public static bool IsAnyBlockInputEngineLocked()
		{
			foreach (BlockInputEngine engine in _engines)
			{
				if (engine != null && engine.IsBlocked())
				{
					return true;
				}
			}
			return false;
		}

		private void OnEnable()
		{
			_engines.Add(this);
		}

		private void OnDisable()
		{
			_engines.Remove(this);
		}

		public BlockInputToken LockInput(string cause)
		{
			BlockInputToken token = new BlockInputToken(cause);
			_tokens.Add(token);
			UpdateEventSystem();
			return token;
		}

		public void UnlockInput(BlockInputToken token)
		{
			if (!_tokens.Remove(token))
			{
				SBDebug.LogWarning("Unlocking input with a token that holds no lock", token);
			}
			UpdateEventSystem();
		}

		public void LockInputOneFrame()
		{
			_blockedUntilFrame = Time.frameCount + 1;
			UpdateEventSystem();
		}

		public bool IsBlocked()
		{
			return _tokens.Count > 0 || Time.frameCount <= _blockedUntilFrame;
		}

		private void Update()
		{
			UpdateEventSystem();
		}

		private void UpdateEventSystem()
		{
			EventSystem eventSystem = EventSystem.current;
			if (eventSystem != null)
			{
				eventSystem.enabled = !IsBlocked();
			}
		}
	}
}
