// Stand-in for the Helpshift Campaigns SDK (Helpshift.Campaigns.HelpshiftCampaigns): keeps the user properties
// it is given; no campaign server is contacted.
using System.Collections.Generic;

namespace Helpshift.Campaigns
{
    public class HelpshiftCampaigns
    {
        private static HelpshiftCampaigns _instance;
        private readonly Dictionary<string, object> _properties = new Dictionary<string, object>(System.StringComparer.Ordinal);

        private HelpshiftCampaigns()
        {
        }

        public static HelpshiftCampaigns getInstance()
        {
            if (_instance == null)
            {
                _instance = new HelpshiftCampaigns();
            }
            return _instance;
        }

        /// <summary>Returns the keys that were accepted.</summary>
        public string[] AddProperties(Dictionary<string, object> keyValues)
        {
            var accepted = new List<string>();
            foreach (var pair in keyValues)
            {
                _properties[pair.Key] = pair.Value;
                accepted.Add(pair.Key);
            }
            return accepted.ToArray();
        }

        internal IDictionary<string, object> Properties
        {
            get { return _properties; }
        }
    }
}
