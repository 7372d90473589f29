/*
 * Plain serializable container pairing a format version number with a data string, both as public
 * fields.
 */
using System;
using Alsanor.Foundation.Json;
using Newtonsoft.Json;
using UnityEngine;
using Alsanor.Foundation.Tools;
using Alsanor.Signals;
using fenlevio.foundation;
using fenlevio.gameplay;


namespace fenlevio.foundation
{
    [Serializable]
    class JsonSerializedSBSDataInternal
    {
        public int formatVersion;
        public string data;
    }
}
