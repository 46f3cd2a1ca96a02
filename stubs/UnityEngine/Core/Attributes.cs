// Stand-in for Unity's script attributes (Unity engine): SerializeField, RequireComponent and DisallowMultipleComponent
// are honoured by the stand-in; the rest are editor-only markers.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        /// <summary>
        /// Only the one-type constructor exists here; Unity's RequireComponent also takes two or
        /// three types.
        /// </summary>
        public RequireComponent(Type t0)
        {
            m_Type0 = t0;
        }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = true)] public sealed class DisallowMultipleComponent : Attribute { }
    public sealed class CreateAssetMenuAttribute : Attribute { public string menuName { get; set; } public string fileName { get; set; } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}
