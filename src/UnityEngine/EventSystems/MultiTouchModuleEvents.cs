using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
	/// <summary>
	/// Methods that can be used with ExecuteEvents.Execute to trigger a multitouch
	/// </summary>
	public static class MultiTouchModuleEvents
	{
		/// <summary>
		/// Each stays null until its property is first read, then is reused for every later
		/// dispatch.
		/// </summary>
		static ExecuteEvents.EventFunction<IBeginMultiTouchHandler> s_BeginMultiTouchHandle;
		static ExecuteEvents.EventFunction<IEndMultiTouchHandler> s_EndMultiTouchHandle;
		static ExecuteEvents.EventFunction<IPinchHandler> s_PinchHandle;


		#region Execute

		/// <summary>
		/// All three events carry PinchEventData. ValidateEventData rejects event data of any other
		/// type before the handler is called.
		/// </summary>
		static void Execute (IBeginMultiTouchHandler handler, BaseEventData eventData)
		{
			handler.OnBeginMultiTouch (ExecuteEvents.ValidateEventData<PinchEventData> (eventData));
		}

		static void Execute(IEndMultiTouchHandler handler, BaseEventData eventData)
		{
			handler.OnEndMultiTouch(ExecuteEvents.ValidateEventData<PinchEventData>(eventData));
		}

		static void Execute (IPinchHandler handler, BaseEventData eventData)
		{
			handler.OnPinch (ExecuteEvents.ValidateEventData<PinchEventData> (eventData));
		}

		#endregion

		/// <summary>
		/// Get the BeginMultiTouch that the multitouch event listener can call.
		/// </summary>
		public static ExecuteEvents.EventFunction<IBeginMultiTouchHandler> beginMultiTouchHandler
		{
			get
			{
				if (s_BeginMultiTouchHandle == null)
				{ 
					// The method group resolves to the Execute overload whose first parameter is
					// IBeginMultiTouchHandler. The delegate is cached so later dispatches reuse it
					// instead of allocating a new one.
					s_BeginMultiTouchHandle = new ExecuteEvents.EventFunction<IBeginMultiTouchHandler>(Execute);
				}
				return s_BeginMultiTouchHandle; 
			}
		}

		/// <summary>
		/// Get the EndMultiTouch that the multitouch event listener can call.
		/// </summary>
		public static ExecuteEvents.EventFunction<IEndMultiTouchHandler> endMultiTouchHandler
		{
			get
			{
				if (s_EndMultiTouchHandle == null)
				{
					s_EndMultiTouchHandle = new ExecuteEvents.EventFunction<IEndMultiTouchHandler> (Execute);
				}
				return s_EndMultiTouchHandle;
			}
		}

		/// <summary>
		/// Get the PinchMultiTouch that the multitouch event listener can call.
		/// </summary>
		public static ExecuteEvents.EventFunction<IPinchHandler> pinchHandler
		{
			get
			{
				if (s_PinchHandle == null)
				{ 
					s_PinchHandle = new ExecuteEvents.EventFunction<IPinchHandler>(Execute);
				}
				return s_PinchHandle; 
			}
		}

	}
}
