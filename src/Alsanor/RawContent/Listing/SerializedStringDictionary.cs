/*
 * Stores a string dictionary as two parallel arrays that Unity serialization can handle, and
 * rebuilds a Dictionary on first request, then caches it. The constructor fills both arrays from
 * the same dictionary, so keys[i] pairs with values[i].
 */
using System;
using System.Collections.Generic;

namespace Alsanor.RawContent.Listing
{
    [Serializable]
    public class SerializedStringDictionary
    {
        [UnityEngine.SerializeField]
        string[] keys;
        [UnityEngine.SerializeField]
        string[] values;

        /// <summary>
        /// Not serialized; built once by GetAsDictionary.
        /// </summary>
        Dictionary<string, string> _cachedDictionary;

        public SerializedStringDictionary()
        {
            // empty constructor for serialization/deserialization
        }
        
        public SerializedStringDictionary(Dictionary<string, string> data)
        {
            keys = new List<string>(data.Keys).ToArray();
            values = new List<string>(data.Values).ToArray();
        }

        public Dictionary<string, string> GetAsDictionary()
        {
            if (_cachedDictionary == null)
            {
                // Arrays of different lengths can't be paired, so this throws rather than dropping
                // entries.
                if (keys.Length != values.Length)
                {
                    throw new RawContentException("Keys and Values didn't match: " + keys.Length + " vs " + values.Length);
                }
                var dict = new Dictionary<string, string>(keys.Length);

                for (int i = 0; i < keys.Length; i++)
                {
                    string key = keys[i];
                    string value = values[i];
                    // Dictionary.Add throws on a duplicate key in the serialized data.
                    dict.Add(key, value);
                }

                _cachedDictionary = dict;
            }
            return _cachedDictionary;
        }

        public IEnumerable<string> GetKeys()
        {
            // Returns the raw serialized array, not a copy.
            return keys;
        }
    }
}
