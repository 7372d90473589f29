// Stand-in for Alsanor.LitJSON (the maker's LitJSON build): hands on to the LitJson package.
namespace Alsanor.LitJSON
{
    /// <summary>
    /// Object to JSON text and back, through LitJson's mapper.
    /// </summary>
    public static class JsonMapper
    {
        public static string ToJson(object obj)
        {
            return LitJson.JsonMapper.ToJson(obj);
        }

        public static T ToObject<T>(string json)
        {
            return LitJson.JsonMapper.ToObject<T>(json);
        }
    }

    /// <summary>
    /// LitJson's writer under the maker's namespace.
    /// </summary>
    public class JsonWriter : LitJson.JsonWriter
    {
    }

    /// <summary>
    /// LitJson's wrapper contract under the maker's namespace.
    /// </summary>
    public interface IJsonWrapper : LitJson.IJsonWrapper
    {
    }
}
