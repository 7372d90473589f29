namespace Alsanor.Services.ConfigService.ABTesting {
  using Foundation.Json;
  using System.Collections.Generic;
  using System;

  /// <summary>
  /// Service to change the SBS-Configuration od the game according to the AB-Test-Configuration.
  /// </summary>
  public static class SbsABConfigPatcher {
    public const string AB_CONFIG_START_STRING = "$";
    public const char AB_CONFIG_SPLIT_CHAR = '.';

    public static void RewriteConfig(JSONNode config, List<List<SbsAbTestPatchConfig>> patchSets) {
      // Sets are applied in list order, so a later set overwrites a path written by an earlier
      // one. A null config or a null list does nothing.
      if (config != null && patchSets != null) {
        foreach (var patch in patchSets) {
          RewriteConfig(config, patch);
        }
      }
    }

    public static void RewriteConfig(JSONNode config, List<SbsAbTestPatchConfig> patches) {
      if (config != null && patches != null) {
        foreach (var patch in patches) {
          RewritePatch(patch, config);
        }
      }
    }

    private static void RewritePatch(SbsAbTestPatchConfig patch, JSONNode config) {
      var patchKey = patch.key ?? string.Empty;
      var patchValue = patch.value;
      JSONNode patchJson = null;

      try {
        // Deserialize json node to support numbers and booleans. But strings will remain quotet
        var json = "[" + patchValue + "]";
        patchJson = ((JSONArray)JSON.Deserialize(json))[0];
      }
      catch(System.Exception e) {
        // A value that fails to parse is used as its raw text.
        patchJson = patchValue;
      }
      // remove wildcard syntax, since its not supported atm.
      if(patchKey != null && patchJson != null) {
        // For example, "$.a.*.b" becomes "$.a.b".
        patchKey = patchKey.Replace(".*", string.Empty);
        var pathKeys = patchKey.Split(AB_CONFIG_SPLIT_CHAR);

        // Only keys rooted at "$" with at least one segment after it are applied. For example,
        // "$.shop.price" splits into "$", "shop" and "price".
        if(pathKeys != null && pathKeys.Length > 1 && pathKeys[0].Equals(AB_CONFIG_START_STRING)) {
          FindConfigLeafAndRewrite(config, pathKeys, patchJson);
        }
      }
    }

    private static void FindConfigLeafAndRewrite(JSONNode current, string[] keys, JSONNode value) {
      // Starts at 1 to skip the "$" root. The walk stops at the first missing segment, so a patch
      // never creates new keys.
      for(int i = 1; i < keys.Length; i++) {
        var child = GetChildForKey(current, keys[i]);
        if(child == null) {
          break;
        } else {
          // Since you cant write a leaf (like a string or number) to a json node. Just the parent comes in question
          // we need to check if the next path will be the config leaf
          if(i == (keys.Length - 1)) {
            RewriteValue(current, keys[i], value);
          } else {
            current = child;
          }
        }
      }
    }

    private static JSONNode GetChildForKey(JSONNode node, string key) {
      //since we check for the whole json config for patching, we are not sure, if the key points to an list
      if(node.IsCollection()) {
        int index;
        if(int.TryParse(key, out index) && ((ICollection<JSONNode>)node.AsCollection()).Count > index) {
          return node.AsCollection()[index];
        }
      }
      if(node.IsDictionary() && node.AsDictionary()[key] != null) {
        return node.AsDictionary()[key];
      }
      return null;
    }

    private static void RewriteValue(JSONNode node, string key, JSONNode value) {
      //since we check for the whole json config for patching, we are not sure, if the key points to an list
      if(node.IsCollection()) {
        int index;
        if(int.TryParse(key, out index) && ((ICollection<JSONNode>)node.AsCollection()).Count > index) {
          node.AsCollection()[index] = value;
        }
      } else if(node.IsDictionary() && node.AsDictionary()[key] != null) {
        node.AsDictionary()[key] = value;
      }
    }
  }
}
