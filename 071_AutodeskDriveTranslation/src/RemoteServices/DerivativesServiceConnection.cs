/*
 * Wraps IDerivativesClient in three blocking calls: registering a design for export, reading the
 * raw export manifest, and copying derivative content into a caller's stream. Each call builds a
 * request with an AcmSession, which carries the caller's namespace with CheckGroups set to true,
 * and waits on the client task through GetSynchronousResult. Because of that wait, exceptions from
 * the client surface directly to the caller.
 */
using Autodesk.Derivatives.Client;
using Autodesk.Derivatives.Client.Entities;
using Autodesk.Derivatives.Client.Entities.DesignDescription;
using Autodesk.DriveTranslation.Common;
using Autodesk.Http.DevPortal;
using Autodesk.Http.Fluent;
using Autodesk.Http.Pipeline;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;


namespace Autodesk.DriveTranslation.RemoteServices {
    internal sealed class DerivativesServiceConnection {
        /// <summary>
        /// This value is parsed into a Guid and passed as the manifest Filter in
        /// GetExportManifestRaw.
        /// </summary>
        private const string conversion_manifest_guid = "cc03c1d0-3c6b-4302-8fb0-9d814b76bcdf";

        private readonly IDerivativesClient _dsClient;


        internal DerivativesServiceConnection(IDerivativesClient dsClient) {
            _dsClient = dsClient;
        }

        /// <summary>
        /// The register body carries the URN, the design description and the channel, with exportTo
        /// placed under RegisterType.Export. bForce becomes the request's Force flag.
        /// </summary>
        public RegisterDesignResult RegisterExportDesign(string urn, DesignDescriptionRoot designDescription, JObject exportTo, bool bForce, string channel, string acmNamespace, CancellationToken cancellationToken) {

            var body = new RegisterDesignBody {
                Design = urn,
                DesignDescription = designDescription,
                Channel = channel,
                RegisterType = new RegisterType {
                    Export = exportTo
                }
            };

            var registerRequest = new RegisterDesignRequest {
                AcmSession = new AcmSession() {
                    Namespace = acmNamespace,
                    CheckGroups = true
                },
                Force = bForce,
                Body = body
            };

            return _dsClient.RegisterDesign(registerRequest, cancellationToken: cancellationToken).GetSynchronousResult();
        }

        public string GetExportManifestRaw(string urn, string acmNamespace, CancellationToken cancellationToken) {
            var request = new GetManifestRequest() {
                AcmSession = new AcmSession() {
                    Namespace = acmNamespace,
                    CheckGroups = true
                },
                Urn = urn,
                Filter = new Guid(conversion_manifest_guid)
            };

            // The manifest is returned as the unparsed response body, so the caller does its own
            // JSON handling.
            return _dsClient.GetManifestRaw(request, cancellationToken: cancellationToken).GetSynchronousResult().Body;
        }

        /// <summary>
        /// Returns false when the response has no body, and true once the body has been copied. The
        /// outputStream is written from its current position, and it is neither rewound nor
        /// disposed here, so it stays owned by the caller.
        /// </summary>
        public bool GetDerivativeContent(string urn, Stream outputStream, string acmNamespace, CancellationToken cancellationToken) {
            var request = new GetDerivativeContentRequest() {
                AcmSession = new AcmSession() {
                    Namespace = acmNamespace,
                    CheckGroups = true
                },
                Urn = urn
            };

            var response = _dsClient.GetDerivativeContent(request, cancellationToken: cancellationToken).GetSynchronousResult();

            Stream responseStream = response.Body;
            if (responseStream == null) {
                return false;
            }
            // The finally block disposes the response stream even when CopyTo throws, for example
            // on a write failure in outputStream.
            try {
                responseStream.CopyTo(outputStream);
            } finally {
                responseStream.Dispose();
            }
            return true;
        }
    }
}
