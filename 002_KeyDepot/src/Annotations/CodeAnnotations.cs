using System;

namespace KeyDepot.Annotations
{
    /// <summary>
    /// Indicates that the marked element can never be null.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class NotNullAttribute : Attribute { }

    /// <summary>
    /// Indicates that the marked parameter or method names a path relative to a base path.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
    public class PathReferenceAttribute : Attribute { }
}
