/*
 * Abstract base for a one-step data migration of an object of type T from one format version to
 * the next. A CI-only check verifies that a list of migrations forms an unbroken chain from
 * version 1 to the latest version.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace fenlevio.application {

    public abstract class BaseMigration<T> where T : class {

        public abstract int FromFormatVersion { get; }
        public abstract int ToFormatVersion { get; }

        public abstract void Execute(T data);

        /// <summary>
        /// Calls to this method are compiled only when SPIRIT_BUBBLES_CI is defined. An empty list
        /// passes only if the latest version is 1 or less. Example: 1→2 then 2→3 with latest 3
        /// passes, while 1→2 then 3→4 fails at index 0.
        /// </summary>
        [Conditional("SPIRIT_BUBBLES_CI")]
        public static void CI_SanityCheckMigrations(List<BaseMigration<T>> migrations, int latestFormatVersion) {
            if (migrations.Count == 0) {
                if (latestFormatVersion > 1) {
                    throw new UnityEngine.UnityException("No migration, but formatVersion > 1");
                }
                return;
            }

            if (migrations[0].FromFormatVersion != 1) {
                throw new UnityEngine.UnityException("Migrations must start at format version 1");
            }
            if (migrations[migrations.Count - 1].ToFormatVersion != latestFormatVersion) {
                throw new UnityEngine.UnityException("Format version should end at current format version: " + latestFormatVersion);
            }
            // Each migration's ToFormatVersion must equal the next one's FromFormatVersion; the
            // index in the message is the first of the mismatched pair.
            for (int i = 0; i < migrations.Count - 1; i++) {
                if (migrations[i].ToFormatVersion != migrations[i + 1].FromFormatVersion) {
                    throw new UnityEngine.UnityException("Format versions of subsequent migrations do not match: " + i);
                }
            }
        }
    }
}
