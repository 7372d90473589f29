namespace Alsanor.Services.ConfigService.ABTesting {
  using System;
  using System.Linq;
  using System.Collections.Generic;
  using Alsanor.Services.Utilities;

  public static class SbsABTestPatchConfigFactory {
    public const string DEFAULT_GROUP_STRING = "----------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------------";
    public const int AB_GROUPS_MAX = 255;
    public const char AB_GROUPS_DEFAULT_GROUP = '0';
    public const char AB_GROUPS_EMPTY_GROUP = '-';

    /// <summary>
    /// Builds the complete AB config by using the given list of test descriptions from "sbs".
    /// </summary>
    /// <returns>AbConfig</returns>
    /// <param name="abConfig">List of test descriptions from sbs</param>
    public static SbsAbTestPatches GetPatchConfig(List<SbsAbTestConfig> abConfig, string uniqueId) {
      var patchConfig = new SbsAbTestPatches();

      foreach (var entry in abConfig) {
        AddAbTestToPatchConfig(entry, patchConfig, uniqueId);
      }

      // The highest position among the given tests, or 0 for an empty list.
      patchConfig.MaxRunningTestPosition = abConfig.Count > 0 ? abConfig.Max((c) => c.position) : 0;

      return patchConfig;
    }

    /// <summary>
    /// Builds the complete AB config by using a stored ab group string and the list of tests
    /// which are still available 
    /// </summary>
    /// <param name="abTestGroups">The stored groups.</param>
    /// <param name="abConfig">List of test descriptions from server.</param>
    /// <returns>AbConfig</returns>
    public static SbsAbTestPatches GetPatchConfig(string abTestGroups, List<SbsAbTestConfig> abConfig) {
      var patchConfig = new SbsAbTestPatches();
      // The stored string is indexed by test position, so it must be longer than every position in
      // abConfig.
      var storedTestGroups = abTestGroups.ToCharArray();

      foreach (var entry in abConfig) {
        var testPosition = entry.position;
        // '-' leaves the test unassigned. '0' restores the default group without patches.
        if (storedTestGroups[testPosition] != AB_GROUPS_EMPTY_GROUP) {
          if (storedTestGroups[testPosition] == AB_GROUPS_DEFAULT_GROUP) {
            patchConfig.GroupString[testPosition] = AB_GROUPS_DEFAULT_GROUP;
          }
          else {
            foreach (var group in entry.groups) {
              // Groups match on the first character of their key. A stored character with no
              // matching group records no group and no patches.
              if (group.key[0] == storedTestGroups[testPosition]) {
                patchConfig.GroupString[testPosition] = group.key[0];
                patchConfig.PatchSets.Add(group.patches);
                break;
              }
            }
          }
        }
      }

      patchConfig.MaxRunningTestPosition = abConfig.Count > 0 ? abConfig.Max((c) => c.position) : 0;

      return patchConfig;
    }

    private static void AddAbTestToPatchConfig(SbsAbTestConfig abTestConfig, SbsAbTestPatches patchConfig, string uniqueId) {
      // The bucket depends only on the test key and the player id, so the same player gets the
      // same group on every run.
      var userGroup = getGroupBucketForABTest(abTestConfig.key, abTestConfig.modulo, uniqueId);
      foreach (var group in abTestConfig.groups) {
        // The first group whose remainders contain the bucket wins. If none does, the player gets
        // the default group and no patches.
        if (IsUserGroupInRemainders(userGroup, group.remainders)) {
          patchConfig.SetGroupForABTest(abTestConfig, group.key[0]);
          patchConfig.PatchSets.Add(group.patches);
          return;
        }
      }

      patchConfig.SetGroupForABTest(abTestConfig, AB_GROUPS_DEFAULT_GROUP);
    }

    private static bool IsUserGroupInRemainders(uint userGroup, string remainders) {
      // A comma list of single values or inclusive ranges. For example, "0-4,7" covers buckets 0
      // through 4 and 7.
      var remaindersRanges = remainders.Split(',');
      foreach (var remainder in remaindersRanges) {
        // An empty entry, as from "" or a trailing comma, ends the check as no match.
        if (remainder == string.Empty) {
          return false;
        }

        var rangeString = remainder.Split('-');
        if (rangeString.Length == 1) {
          // A single value is treated as a range from itself to itself.
          rangeString = new[] { rangeString[0], rangeString[0] };
        }

        if (userGroup >= uint.Parse(rangeString[0]) && userGroup <= uint.Parse(rangeString[1])) {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Generates hash based on user id and test identifier.
    /// Used to distribute all users into groups.
    /// </summary>
    /// <param name="testKey">Key of the current test.</param>
    /// <param name="divider">Number of groups.</param>
    /// <returns>Integer from 0 to divider-1</returns>
    private static uint getGroupBucketForABTest(int testKey, int divider, string uniqueId) {
      // The test key is prefixed to the id, so one player hashes differently per test. For
      // example, key 3 with id "abc" hashes "3abc".
      var md5 = CryptoUtils.GetMD5Chars(testKey + uniqueId);
      return bucketForDigest(md5, divider);
    }

    private static uint bucketForDigest(char[] digest, int divider) {
      var result = 0u;
      for (var i = 0; i < 32; i++) {
        // Reduces the 32 hex digits modulo divider one digit at a time, which gives the same
        // remainder as the full number. For example, digits "1f" with divider 10 give
        // (0*16+1)%10=1, then (1*16+15)%10=1, and 0x1f=31 is also 1 mod 10.
        result = ((result * 16) + (uint)CryptoUtils.HexCharToHexInt(digest[i])) % (uint)divider;
      }

      return result;
    }
  }
}
