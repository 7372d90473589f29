/*
 * Holds an action and item pair for a Facebook app request and converts it to and from a
 * version-tagged JSON wrapper. ToFormatVersionedData serializes the public fields with JsonMapper
 * and tags them with the current version. FromFormatVersionedData throws on a null wrapper or null
 * data, deserializes only when the version matches, and otherwise returns null.
 */
using System;
using Alsanor.LitJSON;
using Alsanor.Utils;

namespace fenlevio.application
{
    [Serializable]
    public class FacebookAppRequestData : foundation.IConvertibleToFormatVersionedData
    {
        #region FormatVersion
        private static class FormatVersion
        {
            /// <summary>
            /// Written by ToFormatVersionedData and compared in FromFormatVersionedData; wrapped
            /// data carrying any other number yields null instead of an object.
            /// </summary>
            public const int NUMBER = 1;
        }
        #endregion

        public enum Action
        {
            None,
            ///!Note: "Give Lives" should be mapped to "send"
            Send,
            ///!Note: "Request Lives" should be mapped to "askfor"
            AskFor
        }

        public enum Item
        {
            None,
            Life
        }
        
        public Action action;
        public Item item;

        /// <summary>
        /// Both fields start as None, so an empty request carries no action and no item.
        /// </summary>
        public FacebookAppRequestData()
        {
            action = Action.None;
            item = Item.None;
        }

        public FacebookAppRequestData(Action action, Item item)
        {
            this.action = action;
            this.item = item;
        }

        public IFormatVersionedData ToFormatVersionedData()
        {
            return new FormatVersionedData(
                JsonMapper.ToJson(this),
                FormatVersion.NUMBER
            );
        }

        public static FacebookAppRequestData FromFormatVersionedData(IFormatVersionedData formatVersionedData)
        {
            FacebookAppRequestData result = null;

            if (formatVersionedData == null)
            {
                throw new UnityEngine.UnityException("formatVersionedData was null");
            }

            if (formatVersionedData.Data == null)
            {
                throw new UnityEngine.UnityException("formatVersionedData.Data was null");
            }

            // A version mismatch skips deserialization entirely, so callers must handle a null
            // result rather than expect an exception.
            if (formatVersionedData.FormatVersion == FormatVersion.NUMBER)
            {
                var requestData = JsonMapper.ToObject<FacebookAppRequestData>(formatVersionedData.Data);
                // A matching version whose JSON maps to null is treated as an error, unlike a
                // version mismatch.
                if (requestData == null)
                    throw new UnityEngine.UnityException("Could not load FB app request data");
                result = requestData;
            }

            return result;
        }
    }
}
