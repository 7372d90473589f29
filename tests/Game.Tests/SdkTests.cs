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
            public IEnumerator<SbsResponse> Send(SbsRequest sbsRequest)
            {
                requests++;
                yield return new SbsResponse { StatusCode = status, BodyString = "{\"error\":{\"error_message\":\"bad token\"}}" };
            }
        }

        static PushyRegisterResult Register(ISbsNetworking networking, params string[] tags)
        {
            PushyRegisterResult result = null;
            var service = new PushyService(networking, SBS.Authentication, new PlayerPrefsStorage());
            Coroutines.Start(service.Register("user-1", "token-1", "en", tags).ContinueWith(r => { result = r; }));
            Assert.True(PlayerLoop.RunUntil(() => result != null, 10));
            return result;
        }

        [Fact]
        public void PushRegistrationChainCatchesTheFailedRequestAndContinuesWithTheResponse()
        {
            PlayerLoop.Reset();
            var offline = Register(SBS.Networking, "a");
            Assert.False(offline.IsSuccess);
            Assert.Equal("/pushy/register most likely timed out", offline.ErrorMessage);

            var server = new PushServer { status = SbsNetworkingStatusCode.BadRequest };
            Assert.Equal("bad token", Register(server, "a").ErrorMessage);
            server.status = SbsNetworkingStatusCode.NoContent;
            Assert.True(Register(server, "a", "b").IsSuccess);
            // The stored registration answers the same data (tags in any order) without a request.
            Assert.True(Register(server, "b", "a").IsSuccess);
            Assert.Equal(2, server.requests);
        }

        static string Md5(string text) { return RawContentHelpers.GetMd5Hash(System.Text.Encoding.UTF8.GetBytes(text)); }

        /// <summary>Serves a group holding hat1/data.bin as file_MD5.bin; tampered bytes do not match the name's MD5.</summary>
        static string ServeGroup(string cdn, string group, byte[] data, bool tampered)
        {
            var name = group + "_" + RawContentHelpers.GetMd5Hash(data) + ".bin";
            File.WriteAllBytes(Path.Combine(cdn, name), tampered ? new byte[] { 9 } : data);
            var manifest = "{\"assetGroup\":\"" + group + "\",\"assets\":{\"keys\":[\"hat1/data.bin\"],\"values\":[\"" + name + "\"]},\"valueJsons\":{\"keys\":[],\"values\":[]}}";
            var manifestName = group + "_" + Md5(manifest) + ".json";
            File.WriteAllText(Path.Combine(cdn, manifestName), manifest);
            return "\"" + group + "\"" + ":\"/" + manifestName + "\"";
        }

        [Fact]
        public void RawContentIsDownloadedCheckedByItsMd5StoredAndLoaded()
        {
            PlayerLoop.Reset();
            DefaultRawLoader.TearDown();
            var cdn = Path.Combine(Application.persistentDataPath, "cdn");
            Directory.CreateDirectory(cdn);
            var data = new byte[] { 1, 2, 3, 4, 5 };
            var hats = ServeGroup(cdn, "hats", data, false).Split(':');
            var caps = ServeGroup(cdn, "caps", data, true).Split(':');
            var master = "{\"cdnBaseUrls\":[\"" + new Uri(cdn).AbsoluteUri + "\"],\"manifests\":{\"keys\":[" + hats[0] + "," + caps[0] + "],\"values\":[" + hats[1] + "," + caps[1] + "]}}";
            var masterName = "master_" + Md5(master) + ".json";
            File.WriteAllText(Path.Combine(cdn, masterName), master);

            DefaultRawLoader.Bootstrap(new[] { new Uri(Path.Combine(cdn, masterName)).AbsoluteUri });
            DefaultRawLoader.RequestAssetGroup("hats");
            DefaultRawLoader.RequestAssetGroup("caps");
            Assert.True(PlayerLoop.RunUntil(() => DefaultRawLoader.IsAssetGroupReady("hats"), 3000));
            var op = DefaultRawLoader.LoadAsset<SdkBlob>("hats", "hat1");
            Assert.True(PlayerLoop.RunUntil(() => op.IsDone, 600));
            Assert.False(op.IsError, op.LastError);
            Assert.Equal(data, op.Result.bytes);
            // Bytes that do not match the MD5 in their name are not stored: that group never gets ready.
            Assert.False(PlayerLoop.RunUntil(() => DefaultRawLoader.IsAssetGroupReady("caps"), 600));
        }
    }
}
