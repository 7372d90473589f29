/*
 * Outside production, shows the bundled version plus the lowercase environment name, such as
 * "1.2.3-staging"; in production it removes its own game object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Versioning {
	public class PanelVersionNumber : MonoBehaviour 
	{
		[SerializeField] private Text labelVersionNumber;
		
		private void Start ()
		{
			if(SbsEnvironment.CurrentEnvironment != SbsEnvironment.Environment.PRODUCTION)
			{
				labelVersionNumber.text = string.Format("{0}-{1}", Version.Load().ToString(), SbsEnvironment.CurrentEnvironment.ToString().ToLower());
			} else { 
				Destroy(gameObject);
			}
		}
	}
}
