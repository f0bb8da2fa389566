/*
 * Exception type for Derivatives service failures; it passes the HTTP response, a message and an
 * error summary to the fluent REST exception base.
 */
using System;
using System.Net.Http;
using System.Runtime.Serialization;
using Autodesk.Http.Fluent.Implementation;

namespace Autodesk.Derivatives.Client
{
    [Serializable]
    public class DerivativesException : FluentRestException
    {
        public DerivativesException(HttpResponseMessage input, string message, string errorSummary) : base(input, message, errorSummary)
        {
        }

        protected DerivativesException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
