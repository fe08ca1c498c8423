/*
 * Class-only attribute that stores a model type for the decorated class in a public field, which
 * is read back through reflection.
 */
using System;

namespace Lanvarex.Wfa.DataStructures.CustomAttributes {
    [AttributeUsage(AttributeTargets.Class)]
    public class CorrespondingModelAttribute : Attribute {
        public Type ModelType;

        public CorrespondingModelAttribute(Type modelType) {
            ModelType = modelType;
        }
    }
}
