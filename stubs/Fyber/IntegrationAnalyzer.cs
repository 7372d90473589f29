// Stand-in for Fyber's integration test suite (FyberPlugin.IntegrationAnalyzer): there is no ad network to test, so showing it only logs.
using UnityEngine;

namespace FyberPlugin
{
    public static class IntegrationAnalyzer
    {
        public static void ShowTestSuite()
        {
            Debug.Log("Fyber integration test suite: no ad networks available");
        }
    }
}
