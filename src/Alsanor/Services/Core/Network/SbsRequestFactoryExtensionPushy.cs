/*
 * Builds POST requests for the notification service. One registers a token with a language and
 * tags. Two send a message to another user: one from a template with variables, the other with a
 * template plus explicit title, body and tags. Each body is a dictionary serialized with
 * JSON.Serialize and marked to be sent as bytes. The request uses the caller's user context and
 * timeout and is marked for signing.
 */
namespace Alsanor.Core.Network {
    using Alsanor.Services.Authentication;
    using System.Collections.Generic;
    using Foundation.Json;
    using Log = Utils.Log;

    public static class SbsRequestFactoryExtensionPushy {
        /// <summary>
        /// tags go into the body unchanged, next to token and language.
        /// </summary>
        public static SbsRequest RegisterRequest(this SbsRequestFactory factory, UserContext userContext, string token, string language, string[] tags, int timeout) {
            // create sbs conform json body
            var jsonDict = new Dictionary<string, object> {
                {"token", token},
                {"language", language},
                {"tags", tags},
            };

            // UseSignature and UserContext are set together, so the request is marked for signing
            // and carries the caller's user context.
            return new SbsRequest {
                Method = HttpMethod.POST,
                Host = "notify.gameservices.example",
                Path = "/pushy/register",
                UseSignature = true,
                UserContext = userContext,
                Body = JSON.Serialize(jsonDict),
                SendAsBytes = true,
                TimeoutInSeconds = timeout
            };
        }

        /// <summary>
        /// Sends the receiver, template and a string-to-string variables dictionary, which is
        /// serialized nested inside the body.
        /// </summary>
        public static SbsRequest SendMessageRequest(this SbsRequestFactory factory, UserContext userContext, string receiverUserId, string templateId, Dictionary<string,string> vars, int timeout) {
            // create json body
            var jsonDict = new Dictionary<string, object> {
                {"receiver_user_id", receiverUserId},
                {"template_id", templateId},
                {"vars", vars}
            };

            return new SbsRequest {
                Method = HttpMethod.POST,
                Host = "notify.gameservices.example",
                Path = "/pushy/send_message",
                UseSignature = true,
                UserContext = userContext,
                Body = JSON.Serialize(jsonDict),
                SendAsBytes = true,
                TimeoutInSeconds = timeout
            };
        }

        /// <summary>
        /// The message text is stored under the key "body", not "message".
        /// </summary>
        public static SbsRequest SendMessageRequest(this SbsRequestFactory factory, UserContext userContext, string receiverUserId, string templateId, string title, string message, string[] tags, int timeout) {
            // create json body
            var jsonDict = new Dictionary<string, object> {
                {"receiver_user_id", receiverUserId},
                {"template_id", templateId},
                {"title", title},
                {"body", message},
                {"tags", tags}
            };

            return new SbsRequest {
                Method = HttpMethod.POST,
                Host = "notify.gameservices.example",
                Path = "/pushy/send_message",
                UseSignature = true,
                UserContext = userContext,
                Body = JSON.Serialize(jsonDict),
                SendAsBytes = true,
                TimeoutInSeconds = timeout
            };
        }
    }
}
