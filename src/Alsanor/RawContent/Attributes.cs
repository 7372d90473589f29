namespace Alsanor.RawContent
{
    using System;

    /// <summary>
    /// This attribute marks a field to be loaded by content loader at runtime.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    [JetBrains.Annotations.MeansImplicitUse]
    public sealed class DeferredLoad : Attribute
    {
        /// <summary>
        /// May be null or empty; Reflector skips fields with such a path.
        /// </summary>
        public readonly string Path;

        public DeferredLoad(string path)
        {
            Path = path;
        }
    }


    /// <summary>
    /// This attribute marks a class whose values are loaded from the given path.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    [JetBrains.Annotations.MeansImplicitUse]
    public sealed class DeferredValues : Attribute
    {
        /// <summary>
        /// Class-level path. Reflector reports null when the attribute is absent.
        /// </summary>
        public readonly string Path;

        public DeferredValues(string path)
        {
            Path = path;
        }
    }
}
