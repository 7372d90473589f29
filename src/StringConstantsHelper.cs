/*
 * Verifies, in builds defining SPIRIT_BUBBLES_CI, that a string equals some public static string
 * field of a type, and throws UnityException otherwise.
 */
using System;
using System.Reflection;

using UnityEngine;

namespace fenlevio {
    public static class StringConstantsHelper {
        [System.Diagnostics.Conditional("SPIRIT_BUBBLES_CI")]
        public static void AssertThatMatchingFieldExists (Type type, string fieldValue) {
            var fields = type.GetFields(BindingFlags.Static | BindingFlags.Public);
            foreach (FieldInfo field in fields) {
                // Non-string fields become null and are skipped, so a null fieldValue never
                // matches.
                var value = field.GetValue(null) as string;
                if (value != null && value == fieldValue) {
                    return;
                }
            }

            throw new UnityException(string.Format("Field with value {0} not found in class {1}", fieldValue, type.ToString()));
        }
    }
}
