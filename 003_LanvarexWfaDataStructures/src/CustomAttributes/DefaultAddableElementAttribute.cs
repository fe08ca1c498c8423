/*
 * Class-only attribute that names an element type for the decorated class, plus a DisplayName that
 * can be overridden as a named argument.
 */
using System;

namespace Lanvarex.Wfa.DataStructures.CustomAttributes {
    [AttributeUsage(AttributeTargets.Class)]
    public class DefaultAddableElementAttribute : Attribute {
        public Type ElementType;
        public string DisplayName;

        public DefaultAddableElementAttribute(Type elementType) {
            ElementType = elementType;
            // Type.Name has no namespace, and a null type throws here.
            DisplayName = elementType.Name;
        }
    }
}
