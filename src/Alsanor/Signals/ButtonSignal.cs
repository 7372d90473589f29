using Alsanor.Signals;
using UnityEngine.Events;
using UnityEngine.UI;

namespace fenlevio
{
	/// <summary>
	/// A Signal that a UI Button can dispatch: BindToButton makes each click of the button dispatch it.
	/// Binding again replaces the previous binding, so a button never dispatches the same signal twice.
	/// </summary>
	public class ButtonSignal : Signal
	{
		private readonly ButtonBinding _binding = new ButtonBinding();

		/// <summary>
		/// The signal itself, for code that exposes only the Signal side.
		/// </summary>
		public Signal Signal
		{
			get { return this; }
		}

		public void BindToButton(Button button)
		{
			_binding.Bind(button, Dispatch);
		}
	}

	/// <summary>
	/// A Signal&lt;T&gt; that a UI Button dispatches with the value given when it was bound.
	/// Binding again replaces the previous button and value.
	/// </summary>
	public class ButtonSignal<T> : Signal<T>
	{
		private readonly ButtonBinding _binding = new ButtonBinding();

		/// <summary>
		/// The signal itself, for code that exposes only the Signal side.
		/// </summary>
		public Signal<T> Signal
		{
			get { return this; }
		}

		public void BindToButton(Button button, T value)
		{
			_binding.Bind(button, () => Dispatch(value));
		}
	}

	/// <summary>
	/// The one button a button signal is bound to: binding again removes the previous click action first.
	/// </summary>
	internal class ButtonBinding
	{
		private Button _boundButton;
		private UnityAction _clickAction;

		public void Bind(Button button, UnityAction clickAction)
		{
			if (_boundButton != null && _clickAction != null)
			{
				_boundButton.onClick.RemoveListener(_clickAction);
			}
			_boundButton = button;
			_clickAction = clickAction;
			if (button != null)
			{
				button.onClick.AddListener(_clickAction);
			}
		}
	}
}
