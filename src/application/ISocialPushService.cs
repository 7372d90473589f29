/*
 * Social push service with Init and a language update. Send takes a receiver user id and a
 * template id, with or without a dictionary of string variables.
 */
namespace fenlevio.application
{    
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;
	using Facebook.Unity;

	using Alsanor.Signals;
	
	public interface ISocialPushService : IInjectable
	{
		void Init();
		void UpdateLanguage();
        void Send( string receiverSbsUserId, string templateId );
        void Send( string receiverSbsUserId, string templateId, Dictionary<string, string> vars );
    }
}
