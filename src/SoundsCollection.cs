/*
 * Serializable asset data that maps string ids to lists of audio clips and groups those pairs into
 * one collection asset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SoundAndClipPair
{
    public string id;
    public List<AudioClip> clips = new List<AudioClip>( 1 );
}

public class SoundsCollection : ScriptableObject
{
    public List<SoundAndClipPair> sounds;
}
