/*
 * Thrown by WfaSiblingIdManager when every sibling id from SiblingId1 upward is occupied; it
 * offers the three usual Exception constructors.
 */
using System;

namespace Lanvarex.Wfa.DataStructures.Exceptions {
    public class NoFreeWfaSiblingIdFoundException : Exception {
        public NoFreeWfaSiblingIdFoundException() {
        }

        public NoFreeWfaSiblingIdFoundException(string message) : base(message) {
        }

        public NoFreeWfaSiblingIdFoundException(string message, Exception innerException) : base(message, innerException) {
        }
    }
}
