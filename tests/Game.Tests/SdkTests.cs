/*
 * Tests two SDK parts against local doubles: push registration through a counting fake server, and
 * raw content downloaded from a folder under the persistent data path reached through file URIs.
 * Register builds a new push service for each call over PlayerPrefs storage, so a registration
 * stored by one call can answer the next. ServeGroup and the master JSON name each file after the
 * MD5 of its contents. Load tears the loader down and boots it again, so each call acts as a new
 * session.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Alsanor.Core.Network;
using Alsanor.Coroutines;
using Alsanor.Pushy;
using Alsanor.Pushy.Storage;
using Alsanor.RawContent;
using Alsanor.RawContent.DefaultWorkflow;
using Alsanor.Services;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The manifest's only key, hat1/data.bin, pairs the asset name hat1 passed to LoadAsset with
    /// this field's data.bin.
    /// </summary>
    public class SdkBlob : ILoadable
    {
        [DeferredLoad("data.bin")] public byte[] bytes;
    }

    [Collection("engine")]
    public class SdkTests
    {
        /// <summary>The push server: answers each request with the given status.</summary>
        class PushServer : ISbsNetworking
        {
            public SbsNetworkingStatusCode status;
            public int requests;
            public Exception error;
            /// <summary>
            /// This is an iterator, so its body runs only when the caller first advances it.
            /// requests is counted before error is thrown, and the single response carries the body
            /// whose error_message a failed registration reports.
            /// </summary>
            public IEnumerator<SbsResponse> Send(SbsRequest sbsRequest)
            {
                requests++;
                if (error != null) throw error;
                yield return new SbsResponse { StatusCode = status, BodyString = "{\"error\":{\"error_message\":\"bad token\"}}" };
            }
        }

        /// <summary>
        /// Returns null when the chain hands on no result within the RunUntil limit, as when the
        /// server throws something other than a failed request.
        /// </summary>
        static PushyRegisterResult Register(ISbsNetworking networking, params string[] tags)
        {
            PushyRegisterResult result = null;
            // Each call gets a new service, but its storage goes through PlayerPrefs, so a later
            // call can find an earlier registration.
            var service = new PushyService(networking, SBS.Authentication, new PlayerPrefsStorage());
            Coroutines.Start(service.Register("user-1", "token-1", "en", tags).ContinueWith(r => { result = r; }));
            PlayerLoop.RunUntil(() => result != null, 10);
            return result;
        }

        [Fact]
        public void PushRegistrationChainCatchesTheFailedRequestAndContinuesWithTheResponse()
        {
            PlayerLoop.Reset();
            var offline = Register(SBS.Networking, "a");
            Assert.False(offline.IsSuccess);
            Assert.Equal("/pushy/register most likely timed out", offline.ErrorMessage);

            // Only a failed request is caught: another error ends the chain without a result.
            var server = new PushServer { error = new InvalidOperationException() };
            Assert.Null(Register(server, "a"));
            server.error = null;
            server.status = SbsNetworkingStatusCode.BadRequest;
            Assert.Equal("bad token", Register(server, "a").ErrorMessage);
            server.status = SbsNetworkingStatusCode.NoContent;
            Assert.True(Register(server, "a", "b").IsSuccess);
            // The stored registration answers the same data (tags in any order) without a request.
            Assert.True(Register(server, "b", "a").IsSuccess);
            // Three requests: the throwing one (counted before the throw), BadRequest and
            // NoContent. The fourth registration was answered from storage.
            Assert.Equal(3, server.requests);
        }

        static string Md5(string text) { return RawContentHelpers.GetMd5Hash(System.Text.Encoding.UTF8.GetBytes(text)); }

        /// <summary>Serves a group holding hat1/data.bin as group_MD5.bin (tampered bytes do not match that MD5); gives its manifest file name.</summary>
        static string ServeGroup(string cdn, string group, byte[] data, bool tampered)
        {
            // The blob is named after the MD5 of the true data even when tampered bytes are
            // written, so its name and contents disagree.
            var name = group + "_" + RawContentHelpers.GetMd5Hash(data) + ".bin";
            File.WriteAllBytes(Path.Combine(cdn, name), tampered ? new byte[] { 9 } : data);
            var manifest = "{\"assetGroup\":\"" + group + "\",\"assets\":{\"keys\":[\"hat1/data.bin\"],\"values\":[\"" + name + "\"]},\"valueJsons\":{\"keys\":[],\"values\":[]}}";
            var manifestName = group + "_" + Md5(manifest) + ".json";
            File.WriteAllText(Path.Combine(cdn, manifestName), manifest);
            return manifestName;
        }

        static byte[] Load(string master, string group)
        {
            // Tearing down before bootstrapping makes each call a new session, so the second hats
            // load can be served only from what the first one stored.
            DefaultRawLoader.TearDown();
            DefaultRawLoader.Bootstrap(new[] { master });
            DefaultRawLoader.RequestAssetGroup(group);
            // A group that never gets ready returns null instead of failing the test; the caps
            // case relies on this.
            if (!PlayerLoop.RunUntil(() => DefaultRawLoader.IsAssetGroupReady(group), 600)) return null;
            var op = DefaultRawLoader.LoadAsset<SdkBlob>(group, "hat1");
            Assert.True(PlayerLoop.RunUntil(() => op.IsDone, 600));
            Assert.False(op.IsError, op.LastError);
            return op.Result.bytes;
        }

        [Fact]
        public void RawContentIsDownloadedCheckedByItsMd5StoredAndLoaded()
        {
            PlayerLoop.Reset();
            var cdn = Path.Combine(Application.persistentDataPath, "cdn");
            Directory.CreateDirectory(cdn);
            var data = new byte[] { 1, 2, 3, 4, 5 };
            var hats = ServeGroup(cdn, "hats", data, false);
            var caps = ServeGroup(cdn, "caps", data, true);
            var master = "{\"cdnBaseUrls\":[\"" + new Uri(cdn).AbsoluteUri + "\"],\"manifests\":{\"keys\":[\"hats\",\"caps\"],\"values\":[\"/" + hats + "\",\"/" + caps + "\"]}}";
            var masterPath = Path.Combine(cdn, "master_" + Md5(master) + ".json");
            File.WriteAllText(masterPath, master);
            var masterUrl = new Uri(masterPath).AbsoluteUri;

            Assert.Equal(data, Load(masterUrl, "hats"));
            // The stored file serves the next session without the server's copy.
            File.Delete(Path.Combine(cdn, "hats_" + RawContentHelpers.GetMd5Hash(data) + ".bin"));
            Assert.Equal(data, Load(masterUrl, "hats"));
            // Bytes that do not match the MD5 in their name are not stored: that group never gets ready.
            Assert.Null(Load(masterUrl, "caps"));
        }
    }
}
