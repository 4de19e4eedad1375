/*
 * Exception type with the standard set of constructors: none, a message, a message with an inner
 * exception, and the protected constructor used when deserializing it.
 */
using System;
using System.Runtime.Serialization;

namespace Evmeto.IntegrationPack.Oracle.Exceptions
{
    public class ActivityInputException : Exception
	{

		public ActivityInputException()
		{
		}

		public ActivityInputException(string message) : base(message)
		{
		}

		public ActivityInputException(string message, Exception innerException) : base(message, innerException)
		{
		}

		protected ActivityInputException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

	}
}
