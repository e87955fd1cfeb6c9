/*
 * Defines an application-specific exception whose public constructors pass a message, and
 * optionally an inner exception, straight to the base Exception.
 */
using System;
using System.Runtime.Serialization;

namespace SyroMex
{
    class HogException : Exception
    {
        private HogException()
        { }

        public HogException( string errorMessage )
            : base( errorMessage )
        { }

        public HogException( string errorMessage, Exception inner )
            : base( errorMessage, inner )
        { }

        protected HogException( SerializationInfo si, StreamingContext sc )
            : base( si, sc )
        { }
    }
}
