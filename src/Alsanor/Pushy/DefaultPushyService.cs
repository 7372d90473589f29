/*
 * Registers this device's push token with a backend and sends push messages to other users through
 * a networking layer. Register picks the token (falling back to the stored one) and compares the
 * user id, token, language and tags with the values kept in storage. If nothing changed it returns
 * a finished success at once. Otherwise it sends a register request built from the current user
 * context. Only a 204 response writes the four values back, so a repeat of the same call then
 * skips the network. Both Send overloads start their request on a separate coroutine and only log
 * failures.
 */
using System.Collections;
using System.Collections.Generic;
using Alsanor.Coroutines;
using Alsanor.Core.Data;
using Alsanor.Core.Exceptions.Network;
using Alsanor.Core.Network;
using Alsanor.Core.Storage;
using Alsanor.Core.Utilities;
using Alsanor.Foundation.Json;
using Alsanor.Services.Authentication;
using Alsanor.Utils;

namespace Alsanor.Pushy
{
    public class PushyService : IPushyService
    {
        /// <summary>
        /// Version number stored alongside every saved value.
        /// </summary>
        private const int StorageFormatVersion = 1;
        private const string StorageKeyUserId = "com.alsanor.gbs.pushy.user_id";
        private const string StorageKeyToken = "com.alsanor.gbs.pushy.token";
        private const string StorageKeyLanguage = "com.alsanor.gbs.pushy.language";
        private const string StorageKeyTags = "com.alsanor.gbs.pushy.tags";

        private readonly ISbsNetworking _networking;
        private readonly SbsAuthentication _authentication;
        private readonly ISbsStorage _storage;

        public PushyService(ISbsNetworking networking, SbsAuthentication authentication, ISbsStorage storage)
        {
            _networking = networking;
            _authentication = authentication;
            _storage = storage;
        }

        public virtual IEnumerator<PushyRegisterResult> Register(string userId, string token, string language,
            string[] tags, int timeout = 10)
        {
            // A null or empty token argument falls back to the token saved by the last successful
            // registration.
            var pushToken = string.IsNullOrEmpty(token) ? LoadPersistedData(StorageKeyToken) : token;
            if (string.IsNullOrEmpty(pushToken))
            {
                return Alsanor.Coroutines.Coroutines.Yield(new PushyRegisterResult(false, "The given push token is null or empty"));
            }

            // The comparison uses the token argument, not pushToken. When the persisted values
            // match, an already-completed success is yielded and no request is made.
            if (!RequiresNewRegisterCall(userId, token, language, tags))
            {
                return Alsanor.Coroutines.Coroutines.Yield(new PushyRegisterResult(true, string.Empty));
            }

            var request = SbsRequestFactory.Pushy.RegisterRequest(_authentication.GetUserContext(), pushToken, language,
                tags, timeout);

            // The response is mapped to a result below. A request-failed exception is caught and
            // reported as a failure that assumes a timeout.
            return _networking
                .Send(request)
                .ContinueWith(response =>
                {
                    // For a 4xx status the message is read from error.error_message in the JSON
                    // body. It stays empty when either key is absent.
                    if (response.StatusCode >= (SbsNetworkingStatusCode) 400 &&
                        response.StatusCode < (SbsNetworkingStatusCode) 500)
                    {
                        var body = JSON.Deserialize(response.BodyString);
                        var errorMessage = string.Empty;
                        if (body.HasKey("error") && body["error"].HasKey("error_message"))
                        {
                            errorMessage = body["error"]["error_message"].AsString();
                        }

                        return new PushyRegisterResult(false, errorMessage);
                    }

                    // Only 204 No Content counts as success. Tags are stored comma-joined, for
                    // example ["vip","de"] becomes "vip,de", which RequiresNewRegisterCall later
                    // splits back.
                    if (response.StatusCode == SbsNetworkingStatusCode.NoContent)
                    {
                        _storage.Save(StorageKeyUserId, userId, StorageFormatVersion);
                        _storage.Save(StorageKeyToken, pushToken, StorageFormatVersion);
                        _storage.Save(StorageKeyLanguage, language, StorageFormatVersion);
                        _storage.Save(StorageKeyTags, string.Join(",", tags), StorageFormatVersion);

                        return new PushyRegisterResult(true, string.Empty);
                    }

                    // Any other status, such as 200 or a 5xx, fails with the numeric code in the
                    // message.
                    return new PushyRegisterResult(false,
                        string.Format("/pushy/register failed with status code: {0}", (int) response.StatusCode));
                })
                .Catch((SbsNetworkingRequestFailedException exception) => { return new PushyRegisterResult(false, "/pushy/register most likely timed out"); });
        }

        public void Send(string receiverUserId, string templateId, Dictionary<string, string> vars, int timeout = 10)
        {
            var request = SbsRequestFactory.Pushy.SendMessageRequest(_authentication.GetUserContext(), receiverUserId,
                templateId, vars, timeout);

            // The coroutine is started but not returned, so callers cannot observe the outcome.
            // Any exception is logged at info level and swallowed.
            Alsanor.Coroutines.Coroutines.Start(_networking
                .Send(request)
                .Catch((System.Exception exception) => { Log.Info("/pushy/send_message - Exception occurred: {0}", exception.Message); }));
        }

        public void Send(string receiverUserId, string templateId, string title, string body, string[] tags,
            int timeout = 10)
        {
            var request = SbsRequestFactory.Pushy.SendMessageRequest(_authentication.GetUserContext(), receiverUserId,
                templateId, title, body, tags, timeout);

            // Same fire-and-forget handling as the template-variable overload.
            Alsanor.Coroutines.Coroutines.Start(_networking
                .Send(request)
                .Catch((System.Exception exception) => { Log.Info("/pushy/send_message - Exception occurred: {0}", exception.Message); }));
        }

        /// <summary>
        /// Returns true as soon as any persisted value differs. Tags are compared as counts plus
        /// membership, so order is ignored: stored "a,b" against given ["b","a"] gives false. Given
        /// ["a","a"] against stored "a,b" also gives false, because both entries are found.
        /// </summary>
        private bool RequiresNewRegisterCall(string userId, string token, string language, string[] tags)
        {
            var persistedUserId = LoadPersistedData(StorageKeyUserId);
            var persistedToken = LoadPersistedData(StorageKeyToken);
            var persistedLanguage = LoadPersistedData(StorageKeyLanguage);
            var persistedTags = LoadPersistedData(StorageKeyTags);
            // An empty or missing stored value yields zero tags, so an empty tags argument matches
            // it.
            var tagsArray = !string.IsNullOrEmpty(persistedTags) ? persistedTags.Split(',') : new string[] { };

            if (!string.Equals(persistedUserId, userId))
            {
                return true;
            }

            if (!string.Equals(persistedToken, token))
            {
                return true;
            }

            if (!string.Equals(persistedLanguage, language))
            {
                return true;
            }

            if (tags.Length != tagsArray.Length)
            {
                return true;
            }

            foreach (var tag in tags)
            {
                if (!System.Linq.Enumerable.Contains(tagsArray, tag))
                {
                    return true;
                }
            }

            return false;
        }

        private string LoadPersistedData(string key)
        {
            var data = _storage.Load(key);
            // A missing entry reads as an empty string. A null argument therefore never equals it
            // and forces a new register call.
            return data == null ? string.Empty : data.Data;
        }
    }
}
