/*
 * A narrower DerivativesException for registration failures; callers can catch it separately from
 * other service errors, and it still carries the same response, message and summary.
 */
using System;
using System.Net.Http;
using System.Runtime.Serialization;

namespace Autodesk.Derivatives.Client
{
    [Serializable]
    public class RegistrationFailedException : DerivativesException
    {
        public RegistrationFailedException(HttpResponseMessage input, string message, string errorSummary) : base(input, message, errorSummary)
        {
        }

        protected RegistrationFailedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
