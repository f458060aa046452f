// Stand-in for Sirenix.OdinInspector: only the namespace, which two usings name; no Odin attribute is used.
using System;

namespace Sirenix.OdinInspector
{
    public sealed class ShowInInspectorAttribute : Attribute { }
}
