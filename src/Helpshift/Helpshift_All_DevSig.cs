using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.EventSystems;
using Alsanor.Core.Data;
using Alsanor.Core.Network;
using Alsanor.Core.Network.SSL;
using Alsanor.Core.Sqlite;
using Alsanor.Core.Storage;
using Alsanor.Core.Utilities;
using Alsanor.Core.Utilities.RequestCache;
using Alsanor.Coroutines;
using Alsanor.Coroutines.Internal;
using Alsanor.Coroutines.YieldOperations;
using Alsanor.LitJSON;
using Alsanor.Notifications;
using Alsanor.Pushy;
using Alsanor.RawContent;
using Alsanor.RawContent.CoroutinesHost;
using Alsanor.RawContent.Downloading;
using Alsanor.RawContent.Listing;
using Alsanor.RawContent.Loading;
using Alsanor.RawContent.Storage;
using Alsanor.Services.ConfigServiceV2;
using Alsanor.Services.ErrorAnalytics;
using Alsanor.Services.ErrorAnalytics.Internal;
using Alsanor.Services.GimpedIdentity;
using Alsanor.Services.Identity;
using Alsanor.Services.KeyValueStore;
using Alsanor.Services.Payment;
using Alsanor.Services.Tracking.Constants;
using Alsanor.Services.Tracking.LifeCycle;
using Alsanor.Services.Tracking.Parameters;
using Alsanor.Services.Tracking.Sender;
using Alsanor.Services.Tracking.SessionTracker;
using Alsanor.Services.TrackingCore.Networking;
using Alsanor.Services.TrackingV2.Constants;
using Alsanor.Services.TrackingV2.LifeCycle;
using Alsanor.Services.TrackingV2.Matcher;
using Alsanor.Services.TrackingV2.Parameters;
using Alsanor.Services.TrackingV2.RequestQueue;
using Alsanor.Services.TrackingV2.Sender;
using Alsanor.Services.TrackingV2.SessionTracker;
using com.adjust.sdk;
using fenlevio;

namespace Helpshift
{
    public interface IWorkerMethodDispatcher
    {
        void resolveAndCallApi(string methodIdentifier, string api, object[] args);
    }

    public enum HelpshiftInboxMessageActionType
    {
        /// <summary>
        /// UNKNOWN is 0, so an unset value reads as UNKNOWN. The later members take implicit values
        /// in declaration order, so inserting one renumbers everything after it wherever these are
        /// stored or passed as integers.
        /// </summary>
        UNKNOWN,
        OPEN_DEEP_LINK,
        SHOW_FAQS,
        SHOW_FAQ_SECTION,
        SHOW_CONVERSATION,
        SHOW_SINGLE_FAQ,
        SHOW_ALERT_TO_RATE_APP
    }

    public interface IDexLoaderListener
    {
        void onDexLoaded();
    }

    public interface IHelpshiftInboxPushNotificationDelegate
    {
        void OnInboxMessagePushNotificationClicked(string messageIdentifier);
    }

    public interface IHelpshiftCampaignsDelegate
    {
        void didReceiveUnreadMessagesCount(int count);
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Deriving from IEventSystemHandler lets these handler interfaces be used as the type argument
    /// of ExecuteEvents.Execute, which is constrained to that interface.
    /// </summary>
    public interface IPinchHandler : IEventSystemHandler
    {
        void OnPinch(PinchEventData data);
    }

    public interface IBeginMultiTouchHandler : IEventSystemHandler
    {
        void OnBeginMultiTouch(PinchEventData data);
    }

    public interface IEndMultiTouchHandler : IEventSystemHandler
    {
        void OnEndMultiTouch(PinchEventData data);
    }
}

namespace com.adjust.sdk
{
    /// <summary>
    /// Sandbox is 0, so an AdjustEnvironment that is never assigned reads as Sandbox, not
    /// Production.
    /// </summary>
    public enum AdjustEnvironment
    {
        Sandbox = 0,
        Production = 1
    }
}

namespace Alsanor.Core.Data
{
    /// <summary>
    /// The most basic primitive object that can be stored in a key-value store.
    ///
    /// Every data model Sbs client applications retrieve from the Sbs should implement this interface.
    /// </summary>
    public interface ISbsData
    {
        /// <summary>
        /// Gets or sets the meta data for the data we store.
        /// </summary>
        /// <value>The meta.</value>
        string Data { get; set; }

        /// <summary>
        /// Gets or sets the version of the schema of the fields declared in the implementation of this interface.
        /// </summary>
        /// <value>The format version.</value>
        int FormatVersion { get; set; }
    }
}

namespace Alsanor.Core.Network
{
    public interface ISbsNetworking
    {
        IEnumerator<SbsResponse> Send(SbsRequest sbsRequest);
    }

    /// <summary>
    /// The values are implicit: GET = 0 up to DELETE = 4, and default(HttpMethod) is GET.
    /// Reordering the members changes their numbers.
    /// </summary>
    public enum HttpMethod
    {
        // Summary:
        //     HTTP GET.
        GET,
        //
        // Summary:
        //     HTTP POST.
        POST,
        //
        // Summary:
        //     HTTP PUT.
        PUT,
        //
        // Summary:
        //     HTTP HEAD.
        HEAD,
        //
        // Summary:
        //     HTTP DELETE.
        DELETE
    }
}

namespace Alsanor.Core.Network.SSL
{
    public interface ISbsCertificateValidator
    {
        bool IsCertificateValid(X509Certificate certificate);
    }
}

namespace Alsanor.Core.Sqlite
{
    /// <summary>
    /// These are bit flags. Each single option must stay a distinct power of two so that combined
    /// values can still be taken apart.
    /// </summary>
    [Flags]
    public enum CreateFlags
    {
        None = 0,
        ImplicitPK = 1,
        ImplicitIndex = 2,
        /// <summary>
        /// AllImplicit is ImplicitPK | ImplicitIndex (1 | 2 = 3). AutoIncPK has its own bit, so
        /// AllImplicit | AutoIncPK gives 7.
        /// </summary>
        AllImplicit = 3,
        AutoIncPK = 4
    }
}

namespace Alsanor.Core.Storage
{
    public interface ISbsStorage
    {
        SbsRichData Load(string name);

        void Save(string name, string contents, int format_version);

        void Save(string name, SbsRichData data);

        void Delete(string name);

        bool Exists(string name);
    }
}

namespace Alsanor.Core.Utilities
{
    public delegate void LogHandler(string message, SeverityId severity);

    /// <summary>
    /// The numbers rise with severity up to Error = 4, and Silent takes the highest value, 5.
    /// NotSet = 0 is what an unassigned field holds.
    /// </summary>
    public enum SeverityId
    {
        // Summary:
        //     Severity not set
        NotSet = 0,
        //
        // Summary:
        //     Lowest severity level, for logging and general information
        Debug = 1,
        //
        // Summary:
        //     For informative purposes only, not causing problems
        Info = 2,
        //
        // Summary:
        //     Warning and a possible cause of problems
        Warning = 3,
        //
        // Summary:
        //     Critical error, severe and reason for catastrophic problems
        Error = 4,
        //
        // Summary:
        //     Silent
        Silent = 5
    }
}

namespace Alsanor.Core.Utilities.RequestCache
{
    public interface IRequestCache
    {
        void Clear();

        void Cache(string path, string body, string etag);

        /// <summary>
        /// ObsoleteAttribute with only a message does not set its error flag, so callers of this
        /// overload still compile and get only a warning.
        /// </summary>
        [Obsolete("This method should not be used anymore to avoid side effects. Instead use IRequestCache.Cache (string path, string body, string etag)")]
        void Cache(SbsRequest request, SbsResponse response);
        string GetResource(string path);

        string GetEtagForPath(string path);

        void SetEtag(SbsRequest sbsRequest, SbsResponse sbsResponse);

        void Remove(string path);
    }
}

namespace Alsanor.Coroutines
{
    public interface IPoolable
    {
        void Release();
    }

    public interface ICancellationToken
    {
        bool IsCanceled { get; }
    }
}

namespace Alsanor.Coroutines.Internal
{
    public interface CallInfoProvider
    {
        string GetCallInfo();
    }
}

namespace Alsanor.Coroutines.YieldOperations
{
    /// <summary>
    /// Because it is an IEnumerator, the operation can be stepped with MoveNext and Current and
    /// yielded like any iterator.
    /// </summary>
    public interface IYieldOperation : IEnumerator
    {
        EnumerationContext Context { get; }

        object GetContinuation();

        // exception handling
        bool HandlesException(Exception e);

        object HandleException(Exception e);

        // execution
        void Finally();
    }
}

namespace Alsanor.LitJSON
{
    internal enum Condition
    {
        InArray,
        InObject,
        NotAProperty,
        Property,
        Value
    }
    /// <summary>
    /// A generic and a non-generic delegate may share a name because their arity differs. The
    /// internal ImporterFunc below works on object for both input and result.
    /// </summary>
    public delegate TValue ImporterFunc<TJson, TValue>(TJson input);

    internal delegate object ImporterFunc(object input);

    /// <summary>
    /// Never is 0 and sets no bit. Serializing | Deserializing gives 3, which ignores a member in
    /// both directions. HasFlag(Never) is true for every value, since every value contains the zero
    /// bits.
    /// </summary>
    [Flags]
    public enum JsonIgnoreWhen
    {
        Never = 0,
        Serializing = 1,
        Deserializing = 2
    }

    /// <summary>
    /// As with ImporterFunc, the generic public form and the internal object-based form are
    /// distinct types that share one name.
    /// </summary>
    public delegate void ExporterFunc<T>(T obj, JsonWriter writer);

    internal delegate void ExporterFunc(object obj, JsonWriter writer);

    /// <summary>
    /// Because this is a struct, a default instance has null Info and Type and both ignore flags
    /// false, which means it takes part in both serialization and deserialization.
    /// </summary>
    internal struct PropertyMetadata
    {
        public MemberInfo Info;
        public bool IsField;
        public Type Type;
        public bool IgnoreInSerialization;
        public bool IgnoreInDeserialization;
    }

    public delegate IJsonWrapper WrapperFactory();
}

namespace Alsanor.Notifications
{
    /// <summary>
    /// Debug is 0, so an unassigned LogLevel reads as Debug. The numbering differs from
    /// Core.Utilities.SeverityId, where Debug is 1.
    /// </summary>
    public enum LogLevel
    {
        Debug = 0,
        Warning = 1,
        Error = 2
    }
}

namespace Alsanor.Pushy
{
    /// <summary>
    /// A service to register users for, and send push notifications through Pushy.
    /// </summary>
    public interface IPushyService
    {
        /// <summary>
        /// Registers the specified userId to Pushy.
        /// </summary>
        /// <returns>A <see cref="PushyRegisterResult"/> with the status of the associated operation.</returns>
        /// <param name="userId">User identifier.</param>
        /// <param name="token">Push token. On Android and Windows, this is the push token. On iOS, this is the feedback content returned by APNS after a push has been sent. </param>
        /// <param name="language">Device language.</param>
        /// <param name="tags">An array of tags to be attached to user (i.e. Birthday, Language).</param>
        /// <param name="timeout">The total timeout of the request in seconds. Defaults to 10.</param>
        IEnumerator<PushyRegisterResult> Register(string userId, string token, string language, String[] tags, int timeout = 10);

        /// <summary>
        /// Sends a push notification to a user using an Pushy pre-defined template.
        /// </summary>
        /// <param name="receiverUserId">User identifier.</param>
        /// <param name="templateId">The id of the Pushy template to use.</param>
        /// <param name="vars">The template variables to use.</param>
        /// <param name="timeout">Timeout in seconds. Defaults to 10.</param>
        void Send(string receiverUserId, string templateId, Dictionary<string, string> vars, int timeout = 10);

        /// <summary>
        /// Sends a push notification to a user providing title and body message.
        /// </summary>
        /// <param name="receiverUserId">User identifier.</param>
        /// <param name="templateId">The id of the Pushy template to use.</param>
        /// <param name="title">A title for the push notification.</param>
        /// <param name="body">A message for the push notification.</param>
        /// <param name="tags">An array of tags to query at send time.</param>
        /// <param name="timeout">Timeout in seconds. Defaults to 10.</param>
        void Send(string receiverUserId, string templateId, string title, string body, String[] tags, int timeout = 10);
    }
}

namespace Alsanor.RawContent
{
    public interface IAssetGroupDownloaderService
    {
        /// <summary>
        /// Gets a value indicating whether the asset group is ready.
        /// </summary>
        bool IsAssetGroupReady(string assetGroup);

        /// <summary>
        /// Returns the progress of the asset group.
        /// </summary>
        /// <param name="assetGroup">The asset group.</param>
        /// <returns>The download progress of the asset group.</returns>
        float GetAssetGroupProgress(string assetGroup);

        /// <summary>
        /// Requests an asset group.
        /// </summary>
        void RequestAssetGroup(string assetGroup);
    }
}

namespace Alsanor.RawContent
{
    public interface IAssetLoader
    {

        /// <summary>
        /// NotNull marks the returned operation as never null. Callers can await it without a null
        /// check and read IsError and LastError to detect failure.
        /// </summary>
        [NotNull]
        ILoadOperation<T> LoadAsset<T>(
            string assetGroup, string path)
            where T : ILoadable, new();
    }
}

namespace Alsanor.RawContent
{
    /// <summary>
    /// The new() constraint requires T to have a public parameterless constructor. It is repeated
    /// on IAssetLoader.LoadAsset so that T can be passed through.
    /// </summary>
    public interface ILoadOperation<T> where T : ILoadable, new()
    {
        T Result { get; }
        bool IsDone { get; }
        bool IsError { get; }
        string LastError { get; }

        System.Collections.IEnumerator Await();
    }
}

namespace Alsanor.RawContent
{
    /// <summary>
    /// Performs the logging to the console, shortens the code in the rest of the logical modules
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// This interface shares its name with UnityEngine.ILogger. A file that imports both
        /// UnityEngine and Alsanor.RawContent has to qualify whichever one it means.
        /// </summary>
        void Log(object message, UnityEngine.Object context = null);

        void LogWarning(object message, UnityEngine.Object context = null);

        void LogError(object message, UnityEngine.Object context = null);

        void LogException(Exception exception, UnityEngine.Object context = null);
    }
}

namespace Alsanor.RawContent
{
    public interface IManifestService
    {
        void Bootstrap(IEnumerable<string> masterManifestUrls);
        bool IsFullySetup();
    }
}

namespace Alsanor.RawContent.CoroutinesHost
{
    /// <summary>
    /// Reuseable coroutines host interface
    /// </summary>
    public interface ICoroutinesHost
    {
        /// <summary>
        /// These signatures match MonoBehaviour.StartCoroutine(IEnumerator) and
        /// MonoBehaviour.StopCoroutine(Coroutine). A MonoBehaviour subclass can therefore satisfy
        /// this interface with its inherited methods.
        /// </summary>
        Coroutine StartCoroutine(System.Collections.IEnumerator routine);

        void StopCoroutine(Coroutine routine);
    }
}

namespace Alsanor.RawContent.Downloading
{
    public interface IDownloadService
    {
        bool IsIdle();

        bool IsDownloadScheduled(string url);

        float GetProgressForDownload(string url);

        void DownloadFile(string url, IDownloadStorage storage, string[] fallbackUrls);

        void StopAllDownloads();
    }
}

namespace Alsanor.RawContent.Listing
{
    public interface IContentListing
    {
        List<string> GetAssetGroups();

        string[] GetBaseUrls();

        IManifest GetManifestForGroup(string assetGroup);
    }
}

namespace Alsanor.RawContent.Listing
{
    public interface IContentListingProvider
    {
        IEnumerable<IContentListing> GetContentListings();
    }
}

namespace Alsanor.RawContent.Listing
{
    public interface IManifest
    {
        string GetAssetGroup();

        IEnumerable<string> GetAllAssetSourcePaths();

        IEnumerable<string> GetAllValueJsonSourcePaths();

        string GetAssetUrl(string sourcePath);

        string GetValueJson(string sourcePath);
    }
}

namespace Alsanor.RawContent.Loading
{
    public interface IDynamicLoadOperation
    {
        object UntypedResult { get; }
        bool IsDone { get; }
        bool IsError { get; }
        string LastError { get; }

        IEnumerator Await();
    }
}

namespace Alsanor.RawContent.Storage
{
    public interface IDownloadStorage
    {
        string GetFileUrlForDownload(string sourceUrl);

        bool HasFile(string sourceUrl);

        void WriteFile(string sourceUrl, byte[] data);

        string ReadFileAsText(string sourceUrl);

        void DeleteFile(string sourceUrl);

        void ForceDeleteAllFiles();

        IEnumerator RemoveUnusedFilesRoutine(List<string> whitelistSourceUrls);
    }
}

namespace Alsanor.Services.ConfigServiceV2
{
    public enum FetchResult
    {
        /// <summary>
        /// Failed is 0, so a FetchResult that is never assigned reads as Failed.
        /// </summary>
        Failed,
        Unchanged,
        Success
    }

    public interface IReadableConfigSource
    {
        PersistedConfigData Read();
        string Hash { get; }
        string AbTests { get; }
    }

    public interface ISbsConfigMergeStrategy
    {
        /// <summary>
        /// Merges two configurations into one
        /// </summary>
        /// <param name='currentJson'>
        /// The current json to merge with
        /// </param>
        /// <param name='fetchedJson'>
        /// The json fresh from the servers to merge with
        /// </param>
        string Merge(string currentJson, string fetchedJson);
    }

    public interface ISbsConfigService
    {
        /// <summary>
        /// Returns the very latest configuration available, as a string
        /// </summary>
        string GetLatestJson ();
        
        /// <summary>
        /// Fetches the latest configuration from the server
        /// </summary>
        /// <param name='timeout'>
        /// The timeout for our request
        /// </param>
        IEnumerator<SbsConfigService.Result> Fetch (int timeout = 15);

        /// <summary>
        /// Fetches the latest authenticated configuration from the server
        /// </summary>
        /// <param name='timeout'>
        /// The timeout for our request
        /// </param>
        IEnumerator<SbsConfigService.Result> FetchAuthenticated (int timeout = 15);

        /// <summary>
        /// Clears the config cache.
        /// </summary>
        void ClearConfigCache ();

        /// <summary>
        /// When set, we will not attempt fetches at all.
        /// </summary>
        bool BundledOnly { get; set; }

        /// <summary>
        /// Fetches the A/B test config
        /// </summary>
        IEnumerator<AbTestConfig> GetAbTestConfig();

        /// <summary>
        /// Set A/B tests through request
        /// </summary>
        void ForceAbTests(String abTestString);

        string AbTests { get; }
    }

    /// <summary>
    /// This is a separate type from the non-generic ISbsConfigService; the type parameter keeps the
    /// two names apart, and neither extends the other.
    /// </summary>
    public interface ISbsConfigService<T>
    {
        T GetLatest();
    }

    public interface ISbsConfigValidation
    {
        bool VerifySBSResponse(string body, string signature, string signatureAlgo, string publicKey);
    }

    public interface IWritableConfigSource
    {
        void Write(PersistedConfigData data);
    }
}

namespace Alsanor.Services.ErrorAnalytics
{
    public interface IParsedExceptionUpdater
    {
        void UpdateParsedException(ParsedException parsedException);
    }
}

namespace Alsanor.Services.ErrorAnalytics.Internal
{
    /// <summary>
    /// MetaKeyOverflowError is joined at compile time into "__SDK_EA_overflow_error".
    /// MaxMetaDataSize and MaxParseableExceptionLogSize count characters, not bytes.
    /// </summary>
    public static class Constants
    {
        ///<summary>
        /// Prefix for data added by us.
        ///</summary>
        public const string MetaPrefix = "__SDK_EA_";

        ///<summary>
        /// Key used to overflow the meta data max
        ///</summary>
        public const string MetaKeyOverflowError = MetaPrefix + "overflow_error"; 

        ///<summary>
        /// Maximum number of characters for meta data
        ///</summary>
        public const int MaxMetaDataSize = 1500;

        ///<summary>
        /// Number of characters to log when the exception is parseable and we are logging
        ///</summary>
        public const int MaxParseableExceptionLogSize = 200; 

        public const string UserMetaDataObjectsKey = "SerializedObjects";
    }

    public interface IReporter : IConsumer
    {
        IEnumerator ReportStart(string payload, Alsanor.Services.ErrorAnalytics.Payload.Information.Sbs sbsInfo, Alsanor.Services.ErrorAnalytics.Payload.Information.App appInfo, string customUserId);
        /// <summary>
        /// IReporter extends IConsumer, so every reporter also exposes Consume(string). That lets
        /// it be handed directly to IProducerStrategy.Consume or Map.
        /// </summary>
        IEnumerator ReportError(string payload, Alsanor.Services.ErrorAnalytics.Payload.Information.Sbs sbsInfo, Alsanor.Services.ErrorAnalytics.Payload.Information.App appInfo, string customUserId);
        IEnumerator DeliverReportsInBackground();
    }
}

namespace Alsanor.Services.GimpedIdentity
{
    public delegate void AuthenticationResultHandler(bool success);

    /// <summary>
    /// Values 0 to 3 line up name by name with Identity.IdentityResult. MergeSuccessUserIdChanged
    /// (4) has no counterpart there, so casting it through int to the other enum yields a value
    /// with no defined name.
    /// </summary>
    public enum IdentityResult
    {
        AssociationSuccess,
        AssociationError,
        MergeSuccess,
        MergeError,
        MergeSuccessUserIdChanged
    }
}

namespace Alsanor.Services.Identity
{
    public enum IdentityResult
    {
        AssociationSuccess,
        AssociationError,
        MergeSuccess,
        MergeError
    }
}

namespace Alsanor.Services.KeyValueStore
{
    public interface ISbsKeyValueStore
    {
        IEnumerator<SbsWriteResult> WriteJsonToBucket(string bucket, string json, int formatVersion, SbsMergeHandler mergeHandler, string etag = null);

        /// <summary>
        /// This overload takes the same parameters as WriteJsonToBucket, in the same order.
        /// </summary>
        IEnumerator<SbsWriteResult> WriteToBucket(
            string bucket,
            string data, // JSON encoded
            int formatVersion,
            SbsMergeHandler mergeHandler,
            string etag = null);

        /// <summary>
        /// Both sbsUserId and timeoutInSeconds are optional, so callers can pass just the bucket.
        /// </summary>
        IEnumerator<SbsReadResult> ReadFromBucket(string bucket, string sbsUserId = null, int timeoutInSeconds = -1);

        /// <summary>
        /// Clears the request cache completely and makes sure that the next
        /// request will be a regular one (and not a conditional one)
        /// </summary>
        void ClearRequestCache();
    }

    /// <summary>
    /// The handler receives the local data first and the server data second, and returns the data
    /// to keep.
    /// </summary>
    public delegate ISbsData SbsMergeHandler (ISbsData myData, ISbsData serverData);

    public delegate void SbsMergeOperationHandler(SbsMergeOperation mergeOperation);

    public struct SbsReadResult
    {
        public ISbsData Data;

        // Required by Sbs
        public string ETag;
    }

    ///<summary>
    /// Represents the result of a an SBS kv write operation.
    ///</summary>
    ///<remarks> The etag is required by Sbs when dealing with a conditional write.</remarks>
    public struct SbsWriteResult
    {
        // is the the web server request (it says nothing about if the data was written or not).
        public bool Success;

        // Always there if the operation was a success. Can be null in a failure.
        public ISbsData MergedSbsData;

        // Always there if the operation was a success. Can be null in a failure.
        public string ETag;
    }
}

namespace Alsanor.Services.Payment
{
    public interface ISbsPaymentValidation
    {
        IEnumerator<PaymentValidationResult> ValidateAppStoreReceipt (string receiptInBase64, Dictionary<string, object> trackingData, string transactionId, string bundleId);

        IEnumerator<PaymentValidationResult> ValidateGooglePlayReceipt (string receiptInBase64, string signature, Dictionary<string, object> trackingData);
    }

    public enum PaymentValidationResult
    {
        /// <summary>
        /// Success is 0 and so the default value. A result variable that is never assigned reads as
        /// Success, not Failure or Error.
        /// </summary>
        Success,
        Failure,
        Error,
        AlreadyValidated
    }

    /// <summary>
    /// ToString returns these names exactly as written, in lowercase, so renaming a member changes
    /// any text built from it.
    /// </summary>
    public enum PaymentValidationStores
    {
        ios,
        google
    }
}

namespace Alsanor.Services.Tracking.Constants
{
    /// <summary>
    /// CallId is declared with the same name in Tracking.Constants and TrackingV2.Constants. When
    /// both namespaces are imported, as at the top of this file, an unqualified CallId does not
    /// compile. The same applies to HostId, ILifeCycleReceiver, IParameterProvider, ITrackingSender
    /// and ISessionTrackerData.
    /// </summary>
    public static class CallId
    {
        /// Used to send the first install of the application
        public const string APP_INSTALL = "apa";
        
        /// Used to record the start of a session
        public const string SESSION_START = "pgr";
        
        /// Used to record the end of a session
        public const string SESSION_END = "send";
        
        /// Used to track the start of a round
        public const string ROUND_START = "sor";
        
        /// Used to track the end of a round (several options)
        public const string ROUND_END = "eor";
        
        /// Used to track generic in app events
        public const string EVENT = "event";
        
        /// Used to track funnel steps
        public const string FUNNEL_STEP = "funnel";
        
        /// Used to record hard currency transations
        public const string HARD_CURRENCY_TRANSACTION = "hact";
        
        /// Used for derived attribution, coming from the MAC server.
        public const string DERIVED_ATTRIBUTION = "macd";
        
        /// Used for sbs sdk usage.
        public const string SDK_USAGE = "sdkuse";
    }
}

namespace Alsanor.Services.Tracking.Constants
{
    public static class HostId
    {
        /// Tracking host id for the campaign testinging environment.
        public const string TEST = "test.t.tracking.example/w";
        
        /// Tracking host id for the prototype environment.
        public const string PROTOTYPE = "prot.t.tracking.example/w";
        
        /// Tracking endpoint for client side data
        public const string CLIENT_SIDE = "sdk.t.tracking.example/w";
    }
}

namespace Alsanor.Services.Tracking.LifeCycle
{
    public interface ILifeCycleReceiver
    {
        void Awake();

        void Start();

        void Update(float deltaTime);

        void OnApplicationPause(bool paused);
    }
}

namespace Alsanor.Services.Tracking.Parameters
{
    /// <summary>
    /// Tracking.Parameters and TrackingV2.Parameters both declare Environment, and
    /// System.Environment also exists. In a file that imports System and either Parameters
    /// namespace, an unqualified Environment is ambiguous and must be qualified.
    /// </summary>
    public enum Environment
    {
        /// <summary>
        /// default(Environment) is 0, which is Release, not NotSet. A field or array element that
        /// is never assigned therefore reads as Release, so NotSet has to be set explicitly.
        /// </summary>
        NotSet = -1,
        Release = 0,
        CI = 1,
        Staging = 2,
        Prototype = 3,
        AdHoc = 4
    }

    public interface IParameterProvider
    {
        void AddParametersTo(Dictionary<string, object> data);
    }
}

namespace Alsanor.Services.Tracking.Sender
{
    public interface ITrackingSender
    {
        IEnumerator Queue(string url);
        IEnumerator ConsumeAll();
    }
}

namespace Alsanor.Services.Tracking.SessionTracker
{
    public interface ISessionTrackerData
    {
        int sessionCount { get; }

        int totalPlaytimeSeconds { get; }
    }
}

namespace Alsanor.Services.TrackingCore.Networking
{
    /// <summary>
    /// Represents an entity that consumes elements, likely from a queue or buffer.
    /// </summary>
    public interface IConsumer
    {
        IEnumerator<bool> Consume(string product);
    }
}

namespace Alsanor.Services.TrackingCore.Networking
{
    public interface IProducerStrategy
    {
        /// <summary>
        /// Pushes an item into the internal queue.
        /// </summary>
        /// <param name="input">The item to add.</param>
        IEnumerator Produce(string input);

        /// <summary>
        /// Blocking way to get all the items and push them into a consumer when ready.
        /// </summary>
        /// <param name="consumer">The consumer receiving the items.</param>
        IEnumerator Consume(IConsumer consumer);

        /// <summary>
        /// Non blocking way to get all the items and push them into a consumer when ready.
        /// If an item cannot be consumed, it is skipped.
        /// </summary>
        /// <param name="consumer">The consumer receiving the items.</param>
        IEnumerator Map(IConsumer consumer);

        /// <summary>
        /// Used to determine the number of items to be consumed.
        /// </summary>
        /// <returns>An integer representing the number of items to consume.</returns>
        int AvailableCount();

        /// <summary>
        /// Used to close a strategy when internal buffer is closed.
        /// </summary>
        void Close();

        /// <summary>
        /// Sets the number of items handled per batch.
        /// </summary>
        /// <param name="batchSize">The batch size.</param>
        void SetBatchSize(int batchSize);
    }
}

namespace Alsanor.Services.TrackingCore.Networking
{
    public interface ISender
    {
        /// <summary>
        /// Sends a POST to the specified endpoint.
        /// </summary>
        /// <returns>An IEnumerator provided the server response.</returns>
        /// <param name="endpoint">URL where to send the request.</param>
        /// <param name="body">Body of the request.</param>
        /// <param name="headers">Headers of the request.</param>
        IEnumerator<System.Net.HttpStatusCode> Post(string endpoint, byte[] body, Dictionary<string, string> headers);
    }
}

namespace Alsanor.Services.TrackingV2.Constants
{
    /// <summary>
    /// This class has the same values as Tracking.Constants.CallId, plus AWAKE. Because these are
    /// const, their values are copied into every assembly that uses them, so changing one requires
    /// those callers to be rebuilt.
    /// </summary>
    public static class CallId
    {
        ///Used to start an installation tracking
        public const string AWAKE = "awake";

        /// Used to send the first install of the application
        public const string APP_INSTALL = "apa";
        
        /// Used to record the start of a session
        public const string SESSION_START = "pgr";
        
        /// Used to record the end of a session
        public const string SESSION_END = "send";
        
        /// Used to track the start of a round
        public const string ROUND_START = "sor";
        
        /// Used to track the end of a round (several options)
        public const string ROUND_END = "eor";
        
        /// Used to track generic in app events
        public const string EVENT = "event";
        
        /// Used to track funnel steps
        public const string FUNNEL_STEP = "funnel";
        
        /// Used to record hard currency transations
        public const string HARD_CURRENCY_TRANSACTION = "hact";
        
        /// Used for derived attribution, coming from the MAC server.
        public const string DERIVED_ATTRIBUTION = "macd";
        
        /// Used for sbs sdk usage.
        public const string SDK_USAGE = "sdkuse";
    }
}

namespace Alsanor.Services.TrackingV2.Constants
{
    /// <summary>
    /// Used to identify the destiny of the TrackingCalls
    /// </summary>
    public static class HostId
    {
        /// Tracking host id for the campaign testinging environment.
        public const string TEST = "test.t.tracking.example/w";
        
        /// Tracking host id for the prototype environment.
        public const string PROTOTYPE = "prot.t.tracking.example/w";
        
        /// Tracking endpoint for client side data
        public const string CLIENT_SIDE = "sdk.t.tracking.example/w";
    }
}

namespace Alsanor.Services.TrackingV2.LifeCycle
{
    public interface ILifeCycleReceiver
    {
        void Awake();

        void Start();

        void Update(float deltaTime);

        void OnApplicationPause(bool paused);
    }
}

namespace Alsanor.Services.TrackingV2.Matcher
{
    /// <summary>
    /// Identifies if a tracking call matches
    /// </summary>
    public interface ITrackingCallMatcher
    {
        /// <summary>
        /// Identifies if it matches this particular tracking call message or not.
        /// It can use regular expressions to extract pieces of information from it or do some other filtering operations.
        /// </summary>
        /// <remarks>
        /// For example
        /// <code>
        /// <![CDATA[
        /// bool Match(string trackingCall)
        /// {
        ///     return Regex.Match(trackingCall, "^(.*?)(?=/)").Value == "test.t.tracking.example/w";
        /// }
        /// ]]>
        /// </code>
        /// Will attempt to match that the tracking call is a test host id
        /// </remarks>
        /// <returns>true if it matches, false otherwise</returns>
        /// <param name="trackingCall">Tracking call.</param>
        bool Match(string trackingCall);
    }
}

namespace Alsanor.Services.TrackingV2.Parameters
{
    public enum Environment
    {
        /// <summary>
        /// default(Environment) is 0, which is Release, not NotSet. A field or array element that
        /// is never assigned therefore reads as Release, so NotSet has to be set explicitly.
        /// </summary>
        NotSet = -1,
        Release = 0,
        CI = 1,
        Staging = 2,
        Prototype = 3,
        AdHoc = 4
    }

    public interface IParameterProvider
    {
        void AddParametersTo(Dictionary<string, object> data);
    }
}

namespace Alsanor.Services.TrackingV2.RequestQueue
{
    /// <summary>
    /// This adds ShouldFlush to the TrackingCore producer contract, so any batch strategy must also
    /// implement all of IProducerStrategy.
    /// </summary>
    public interface IBatchProducerStrategy : Alsanor.Services.TrackingCore.Networking.IProducerStrategy
    {
        bool ShouldFlush();
    }
}

namespace Alsanor.Services.TrackingV2.Sender
{
    /// <summary>
    /// Inside this namespace ITrackingSender resolves to the interface declared just below, not to
    /// Tracking.Sender.ITrackingSender, because a name declared in the enclosing namespace wins
    /// over one imported by a using directive.
    /// </summary>
    public interface IBatchTrackingSender : ITrackingSender
    {
        /// <summary>
        /// Note the lowercase name: this member is distinct from
        /// IBatchProducerStrategy.ShouldFlush, so one class implementing both interfaces needs both
        /// methods.
        /// </summary>
        bool shouldFlush();
    }

    public interface ITrackingSender
    {
        IEnumerator Queue(string url);
        IEnumerator ConsumeAll();
    }
}

namespace Alsanor.Services.TrackingV2.SessionTracker
{
    public interface ISessionTrackerData
    {
        int sessionCount { get; }

        int totalPlaytimeSeconds { get; }
    }
}

namespace fenlevio
{
    /// <summary>
    /// These are const strings, so their values are copied into every calling assembly when it is
    /// compiled.
    /// </summary>
    public static class AchievementID
    {
        public const string FINISH_LEVEL_01            = "<ACHIEVEMENT_ID_FINISH_LEVEL_01>";
        public const string FINISH_LEVEL_10            = "<ACHIEVEMENT_ID_FINISH_LEVEL_10>";
        public const string FINISH_LEVEL_20            = "<ACHIEVEMENT_ID_FINISH_LEVEL_20>";
        public const string FINISH_LEVEL_30            = "<ACHIEVEMENT_ID_FINISH_LEVEL_30>";
        public const string FINISH_LEVEL_40            = "<ACHIEVEMENT_ID_FINISH_LEVEL_40>";
        public const string FINISH_LEVEL_50            = "<ACHIEVEMENT_ID_FINISH_LEVEL_50>";
        public const string FINISH_LEVEL_60            = "<ACHIEVEMENT_ID_FINISH_LEVEL_60>";
        public const string FINISH_LEVEL_70            = "<ACHIEVEMENT_ID_FINISH_LEVEL_70>";
        public const string FINISH_LEVEL_80            = "<ACHIEVEMENT_ID_FINISH_LEVEL_80>";
        public const string BUILD_FIRST_RESTAURANT     = "<ACHIEVEMENT_ID_BUILD_FIRST_RESTAURANT>";
        public const string BUILD_FIRST_MONUMENT       = "<ACHIEVEMENT_ID_BUILD_FIRST_MONUMENT>";
        public const string BUILD_FIRST_FACTORY        = "<ACHIEVEMENT_ID_BUILD_FIRST_FACTORY>";
        public const string MAKE_TRADE                 = "<ACHIEVEMENT_ID_MAKE_TRADE>";
        public const string BUILD_ALL_LANDMARKS_SF     = "<ACHIEVEMENT_ID_BUILD_ALL_LANDMARKS_SF>";
        public const string BUILD_ALL_LANDMARKS_PA     = "<ACHIEVEMENT_ID_BUILD_ALL_LANDMARKS_PA>";
        public const string BUILD_ALL_LANDMARKS_HK     = "<ACHIEVEMENT_ID_BUILD_ALL_LANDMARKS_HK>";
        public const string BEAT_ALL_TIERS_FIRST       = "<ACHIEVEMENT_ID_BEAT_ALL_TIERS_FIRST>";
        public const string BEAT_ALL_TIERS_SF          = "<ACHIEVEMENT_ID_BEAT_ALL_TIERS_SF>";
        public const string BEAT_ALL_TIERS_PA          = "<ACHIEVEMENT_ID_BEAT_ALL_TIERS_PA>";
        public const string BEAT_ALL_TIERS_HK          = "<ACHIEVEMENT_ID_BEAT_ALL_TIERS_HK>";
        public const string BEAT_WITH_ZERO             = "<ACHIEVEMENT_ID_BEAT_WITH_ZERO>";
        public const string UNLOCK_POCKETS             = "<ACHIEVEMENT_ID_UNLOCK_POCKETS>";
        public const string UNLOCK_POODLE              = "<ACHIEVEMENT_ID_UNLOCK_POODLE>";
        public const string UNLOCK_PANDA               = "<ACHIEVEMENT_ID_UNLOCK_PANDA>";
        public const string TOMATOES_10K               = "<ACHIEVEMENT_ID_TOMATOES_10K>";
        public const string UNLOCK_FIREBALL            = "<ACHIEVEMENT_ID_UNLOCK_FIREBALL>";
        public const string UNLOCK_PIGEONS             = "<ACHIEVEMENT_ID_UNLOCK_PIGEONS>";
    }

    /// <summary>
    /// Master is 0, so an unassigned AudioGroup reads as Master.
    /// </summary>
    public enum AudioGroup {
        Master, Music, SFX, Voice,
    }
}
