// Stand-in for the Facebook SDK's result types (Facebook.Unity): IResult, IGraphResult, ILoginResult, IAppRequestResult, IShareResult.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface IGraphResult : IResult
    {
        IList<object> ResultList { get; }
        Texture2D Texture { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IAppRequestResult : IResult
    {
        string RequestID { get; }
        IEnumerable<string> To { get; }
    }

    public interface IShareResult : IResult
    {
        string PostId { get; }
    }

    /// <summary>One result for every call: the stand-in only ever answers an error or a cancel.</summary>
    internal class FacebookResult : IGraphResult, ILoginResult, IAppRequestResult, IShareResult
    {
        internal FacebookResult(string error, bool cancelled)
        {
            Error = error;
            Cancelled = cancelled;
            RawResult = string.Empty;
            ResultDictionary = new Dictionary<string, object>();
        }

        public string Error { get; private set; }
        public IDictionary<string, object> ResultDictionary { get; private set; }
        public string RawResult { get; private set; }
        public bool Cancelled { get; private set; }
        public IList<object> ResultList
        {
            get { return null; }
        }
        public Texture2D Texture
        {
            get { return null; }
        }
        public AccessToken AccessToken
        {
            get { return null; }
        }
        public string RequestID
        {
            get { return null; }
        }
        public IEnumerable<string> To
        {
            get { return null; }
        }
        public string PostId
        {
            get { return null; }
        }
    }
}
