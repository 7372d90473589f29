/*
 * Holds a library package's name and version as read-only static strings.
 */
namespace Alsanor.SDK.Meta
{
    public static class Alsanor_LitJSON_Unity3D
    {
        public static readonly string name = "Alsanor.LitJSON.Unity3D";
        public static readonly string version = "1.2.5";
    }
}
