// Stand-in for the maker's backend networking (Alsanor.Core.Network): no server is rebuilt, so every request fails
// as unanswered. It lives in src because it implements ISbsNetworking from Helpshift_All_DevSig.cs.
using System;
using System.Collections.Generic;
using Alsanor.Core.Exceptions.Network;
using Alsanor.Foundation.Json;
using Alsanor.Services.Authentication;

namespace Alsanor.Core.Network
{
    public enum SbsNetworkingStatusCode
    {
        None = 0,
        OK = 200,
        NoContent = 204,
        NotModified = 304,
        BadRequest = 400,
        Forbidden = 403,
        NotFound = 404,
        PreconditionFailed = 412,
        PreconditionRequired = 428,
        InternalServerError = 500,
        ServiceUnavailable = 503
    }

    public class SbsRequest
    {
        public HttpMethod Method;
        public string Host;
        public string Path;
        public bool UseSignature;
        public UserContext UserContext;
        public string Body;
        public bool SendAsBytes;
        public int TimeoutInSeconds;
        public string ETag;
        public string Protocol;
    }

    public class SbsResponse
    {
        public SbsNetworkingStatusCode StatusCode;
        public string BodyString;
        public string ETag;
        public string Protocol;
        public List<Exception> Exceptions = new List<Exception>();

        public bool HasError()
        {
            return Exceptions.Count > 0 || (int) StatusCode >= 400;
        }

        /// <summary>
        /// The body's top-level members; empty when the body is no JSON object.
        /// </summary>
        public IDictionary<string, JSONNode> ParseBody()
        {
            var result = new Dictionary<string, JSONNode>();
            var node = JSON.Deserialize(BodyString) as JSONObject;
            if (node != null)
            {
                foreach (var key in node.Keys)
                {
                    result[key] = node[key];
                }
            }
            return result;
        }

        public T ParseBody<T>()
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(BodyString);
        }
    }

    /// <summary>
    /// Builds requests; the feature extensions (Pushy, ...) hang on the shared instances.
    /// </summary>
    public class SbsRequestFactory
    {
        public static readonly SbsRequestFactory Pushy = new SbsRequestFactory();
    }

    /// <summary>
    /// No backend exists: a request ends with SbsNetworkingRequestFailedException, as when offline.
    /// </summary>
    public class SbsNetworking : ISbsNetworking
    {
        public IEnumerator<SbsResponse> Send(SbsRequest sbsRequest)
        {
            throw new SbsNetworkingRequestFailedException("No backend for " + sbsRequest.Host + sbsRequest.Path);
#pragma warning disable 162
            yield break;
#pragma warning restore 162
        }
    }
}
