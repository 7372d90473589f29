/*
 * Supplies AudioClip loading to the dynamic asset loading system: GetTargetType reports AudioClip
 * as the type this module serves, and CreateLoadOperation wraps each URL in a nested load
 * operation. That operation builds a UnityWebRequestMultimedia audio request whose AudioType is
 * picked from the URL's ending. Once the request finishes, the UnityWebRequestLoadOperation base
 * calls GetResult, which turns it into an AudioClip through DownloadHandlerAudioClip.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

namespace Alsanor.RawContent.Loading
{
    public class AudioClipAssetLoadModule : BaseAssetLoadModule
    {
        //------------//
        // PUBLIC API //
        //------------//

        public AudioClipAssetLoadModule()
        {
        }

        public override Type GetTargetType()
        {
            return typeof(AudioClip);
        }

        public override IDynamicLoadOperation CreateLoadOperation(string url)
        {
            return new AudioClipLoadOperation(url);
        }

        //-----------------------//
        // LOAD OPERATION CLASSS //
        //-----------------------//

        class AudioClipLoadOperation : UnityWebRequestLoadOperation<AudioClip>
        {
            //------------//
            // PUBLIC API //
            //------------//

            public AudioClipLoadOperation(string url)
                : base(url)
            {
            }

            protected override UnityWebRequest CreateRequest(string url)
            {
                AudioType audioType = AudioType.OGGVORBIS;

                // EndsWith is case-sensitive and sees the whole URL, so "song.mp3" becomes MPEG
                // but "song.MP3" or "song.mp3?v=2" keep the OGG Vorbis default.
                if (url.EndsWith("mp3"))
                {
                    audioType = AudioType.MPEG;
                }
                else if (url.EndsWith("wav"))
                {
                    audioType = AudioType.WAV;
                }

                return UnityWebRequestMultimedia.GetAudioClip(url, audioType);
            }

            protected override AudioClip GetResult()
            {
                return ParseAudioClipFromWebRequest(_request);
            }

            static AudioClip ParseAudioClipFromWebRequest(UnityWebRequest www)
            {
                return DownloadHandlerAudioClip.GetContent(www);
            }
        }
    }
}
