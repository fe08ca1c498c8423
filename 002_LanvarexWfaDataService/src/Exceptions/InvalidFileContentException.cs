/*
 * Exception raised when file content is rejected, such as a serialized model whose type attribute
 * names a type that is not an XmlModel.
 */
using System;

namespace Lanvarex.Wfa.DataService.Exceptions
{
    public class InvalidFileContentException : Exception
    {
        public InvalidFileContentException()
        {
        }

        public InvalidFileContentException(string message)
            : base(message)
        {
        }

        public InvalidFileContentException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
