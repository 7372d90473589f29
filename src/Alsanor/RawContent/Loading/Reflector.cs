/*
 * Reads the raw-content attributes off types by reflection and caches the result per type, so each
 * type is scanned at most once for the life of the process. ReflectClass returns the class-level
 * path, and ReflectFields returns each field carrying a non-empty load path paired with its
 * FieldInfo; later calls return the cached object.
 */
namespace Alsanor.RawContent.Loading
{
    using System;
    using System.Collections.Generic;
    using JetBrains.Annotations;

    public static class Reflector
    {
        private static readonly Dictionary<Type, DeferredLoadFieldInfo[]> cachedFieldInfos =
            new Dictionary<Type, DeferredLoadFieldInfo[]>();

        private static readonly Dictionary<Type, DeferredValuesClassInfo> cachedClassInfos =
            new Dictionary<Type, DeferredValuesClassInfo>();

        /// <summary>
        /// Scratch buffer shared by every ReflectFields call and emptied right after it is copied
        /// into the result array, so two calls must not fill it at once.
        /// </summary>
        private static readonly List<DeferredLoadFieldInfo> _reusableList = new List<DeferredLoadFieldInfo>(1024);

        public static DeferredValuesClassInfo ReflectClass(Type type)
        {
            DeferredValuesClassInfo classInfo;
            if (cachedClassInfos.TryGetValue(type, out classInfo))
            {
                return classInfo;
            }

            // Stays null when the type has no DeferredValues attribute; that null result is cached
            // too, so the type is not scanned again.
            string relativeUri = null;
            {
                // Passing false leaves out attributes declared on base types, so a subclass does
                // not pick up its parent's path.
                var customAttributes = type.GetCustomAttributes(false);
                foreach (var attribute in customAttributes)
                {
                    if (attribute is DeferredValues)
                    {
                        relativeUri = ((DeferredValues) attribute).Path;
                    }
                }
            }
            {
                var info = new DeferredValuesClassInfo
                {
                    RelativeUri = relativeUri
                };
                cachedClassInfos[type] = info;
                return info;
            }
        }

        public static DeferredLoadFieldInfo[] ReflectFields(Type type)
        {
            DeferredLoadFieldInfo[] fieldInfos;
            if (cachedFieldInfos.TryGetValue(type, out fieldInfos))
            {
                return fieldInfos;
            }

            var fieldOfType = type.GetFields(System.Reflection.BindingFlags.Instance |
                                             System.Reflection.BindingFlags.NonPublic |
                                             System.Reflection.BindingFlags.Public |
                                             System.Reflection.BindingFlags.FlattenHierarchy);
            foreach (var fieldInfo in fieldOfType)
            {
                var customAttributes = fieldInfo.GetCustomAttributes(false);
                foreach (var attribute in customAttributes)
                {
                    if (attribute is DeferredLoad)
                    {
                        var deferredLoad = ((DeferredLoad) attribute);
                        var relativePath = deferredLoad.Path;
                        // Fields marked with a null or empty path are left out, which keeps
                        // RelativeUri non-null in every stored entry.
                        if (!String.IsNullOrEmpty(relativePath))
                        {
                            _reusableList.Add(new DeferredLoadFieldInfo {RelativeUri = relativePath, FieldInfo = fieldInfo});
                        }
                    }
                }
            }

            {
                // A type with no marked fields yields and caches an empty array rather than null.
                var info = _reusableList.ToArray();
                _reusableList.Clear();
                cachedFieldInfos[type] = info;
                return info;
            }
        }

        public struct DeferredLoadFieldInfo
        {
            [NotNull] public string RelativeUri;
            [NotNull] public System.Reflection.FieldInfo FieldInfo;
        }

        public struct DeferredValuesClassInfo
        {
            [CanBeNull] public string RelativeUri;
        }
    }
}
