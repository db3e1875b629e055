/*
 * Declares two serializable exception types for the readers, each with the usual constructor set:
 * parameterless, message only, message plus inner exception, and a protected constructor that
 * rebuilds the exception from serialized data.
 */
using SydaVan.SwiftBase.Readers.KBCSV;
using System;
using System.Runtime.Serialization;

namespace SydaVan.SwiftBase.Readers.Exceptions
{
    [Serializable]
    public class FieldCountConflictException : Exception
    {
        public FieldCountConflictException()
        {
        }

        public FieldCountConflictException(string message)
            : base(message)
        {
        }

        public FieldCountConflictException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Rebuilds the exception from SerializationInfo when it is deserialized; the base class
        /// restores message and inner exception.
        /// </summary>
        protected FieldCountConflictException(
          SerializationInfo info,
          StreamingContext context)
          : base(info, context)
        {
        }
    }

    [Serializable]
    public class UnicodeDataException: Exception
    {
        public UnicodeDataException()
        {

        }

        public UnicodeDataException(string message)
            : base(message)
        {

        }

        public UnicodeDataException(string message, Exception innerException)
            : base(message, innerException)
        {

        }

        /// <summary>
        /// Serialization constructor, matching the one above.
        /// </summary>
        protected UnicodeDataException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {

        }
    }
}
