// Stand-in for the maker's backend key-value store (Alsanor.Services.KeyValueStore): buckets kept in local files under
// Application.persistentDataPath. It lives in src because it implements ISbsKeyValueStore from Helpshift_All_DevSig.cs.
using System;
using System.Collections.Generic;
using System.IO;
using Alsanor.Core.Data;
using UnityEngine;

namespace Alsanor.Core.Data
{
    /// <summary>
    /// A stored value with the format version of its schema.
    /// </summary>
    public class SbsRichData : ISbsData
    {
        public SbsRichData(string data, int formatVersion)
        {
            Data = data;
            FormatVersion = formatVersion;
        }

        public string Data { get; set; }
        public int FormatVersion { get; set; }
    }
}

namespace Alsanor.Services.KeyValueStore
{
    public class SbsKeyValueStoreData : ISbsData
    {
        public string Data { get; set; }
        public int FormatVersion { get; set; }
    }

    /// <summary>
    /// One friend's bucket, found by the friend's Facebook id.
    /// </summary>
    public class SbsKeyValueStoreFbData
    {
        public string fb_id;
        public SbsKeyValueStoreData data;
    }

    /// <summary>
    /// The server side of a merge, handed to merge listeners.
    /// </summary>
    public class SbsMergeOperation
    {
        public ISbsData MyData;
        public ISbsData ServerData;
        public ISbsData MergedData;
    }

    /// <summary>
    /// Each bucket is one file: format version, ETag and data. A conditional write whose ETag is not
    /// the stored one merges with the stored data through the merge handler, as the server would.
    /// </summary>
    public class SbsKeyValueStore : ISbsKeyValueStore
    {
        [Serializable]
        private class StoredBucket
        {
            public int formatVersion;
            public string etag;
            public string data;
        }

        private static string Folder
        {
            get { return Path.Combine(Application.persistentDataPath, "SbsKeyValueStore"); }
        }

        private static string FileFor(string bucket)
        {
            return Path.Combine(Folder, bucket + ".json");
        }

        private static StoredBucket Load(string bucket)
        {
            var file = FileFor(bucket);
            return File.Exists(file) ? JsonUtility.FromJson<StoredBucket>(File.ReadAllText(file)) : null;
        }

        public IEnumerator<SbsWriteResult> WriteJsonToBucket(string bucket, string json, int formatVersion,
            SbsMergeHandler mergeHandler, string etag = null)
        {
            return WriteToBucket(bucket, json, formatVersion, mergeHandler, etag);
        }

        public IEnumerator<SbsWriteResult> WriteToBucket(string bucket, string data, int formatVersion,
            SbsMergeHandler mergeHandler, string etag = null)
        {
            ISbsData toWrite = new SbsRichData(data, formatVersion);
            var stored = Load(bucket);
            if (stored != null && etag != stored.etag && mergeHandler != null)
            {
                toWrite = mergeHandler(toWrite, new SbsRichData(stored.data, stored.formatVersion));
            }
            var written = new StoredBucket
            {
                formatVersion = toWrite.FormatVersion,
                data = toWrite.Data,
                etag = Guid.NewGuid().ToString("N")
            };
            Directory.CreateDirectory(Folder);
            File.WriteAllText(FileFor(bucket), JsonUtility.ToJson(written));
            yield return new SbsWriteResult
            {
                Success = true,
                MergedSbsData = new SbsRichData(written.data, written.formatVersion),
                ETag = written.etag
            };
        }

        /// <summary>
        /// Only this player's buckets exist; an empty bucket reads as null data.
        /// </summary>
        public IEnumerator<SbsReadResult> ReadFromBucket(string bucket, string sbsUserId = null, int timeoutInSeconds = -1)
        {
            var stored = Load(bucket);
            yield return new SbsReadResult
            {
                Data = stored == null ? null : new SbsRichData(stored.data, stored.formatVersion),
                ETag = stored == null ? null : stored.etag
            };
        }

        /// <summary>
        /// Friends' buckets live on the server, which is not there: no friend data.
        /// </summary>
        public IEnumerator<List<SbsKeyValueStoreFbData>> ReadFromBucketWithFacebookIds(string bucket, List<string> facebookIds)
        {
            yield return new List<SbsKeyValueStoreFbData>();
        }

        public void ClearRequestCache()
        {
        }
    }
}
