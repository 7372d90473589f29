/*
 * Holds two parameter providers and routes AddParametersTo to one of them by the IsV2 flag, which
 * is read on every call and starts as false. Both providers are also returned unchanged by their
 * getters.
 */
using System.Collections.Generic;
using Alsanor.Services.Tracking.Parameters;

namespace fenlevio.application
{
	using ParamProv1 = Alsanor.Services.Tracking.Parameters.IParameterProvider;
	using ParamProv2 = Alsanor.Services.TrackingV2.Parameters.IParameterProvider;
	
	public class ParameterProvider
	{
		private readonly ParamProv1 _parameterProvider;
		private readonly ParamProv2 _parameterProviderV2;
		
		public ParameterProvider(ParamProv1 parameterProvider, ParamProv2 parameterProviderV2)
		{
			_parameterProvider = parameterProvider;
			_parameterProviderV2 = parameterProviderV2;
		}
		
		/// <summary>
		/// May be switched at any time after construction; the next AddParametersTo call follows
		/// the new value.
		/// </summary>
		public bool IsV2 { get; set; }
		
		public void AddParametersTo(Dictionary<string, object> data)
		{
			if(IsV2)
			{
				_parameterProviderV2.AddParametersTo(data);
			}
			else
			{
				_parameterProvider.AddParametersTo(data);
			}
		}

		public ParamProv1 GetParameterProvider()
		{
			return _parameterProvider;
		}
		
		public ParamProv2 GetParameterProviderV2()
		{
			return _parameterProviderV2;
		}
	}
}
