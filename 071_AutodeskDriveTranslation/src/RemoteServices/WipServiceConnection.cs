/*
 * Wraps IWipDmClient in blocking calls. The system data is cached on this instance after the first
 * successful fetch, while each design-description call goes to the service.
 */
using Autodesk.Http.Fluent;
using Autodesk.WipDm.Client;
using Autodesk.WipDm.Client.Entities;
using Autodesk.Extensions;
using Autodesk.DriveTranslation.Common;
using System.Threading;

namespace Autodesk.DriveTranslation.RemoteServices {
    internal sealed class WipServiceConnection {
        private readonly IWipDmClient _wipClient;
        private SystemData _cachedSystemData;

        internal WipServiceConnection(IWipDmClient wipClient) {
            _wipClient = wipClient;
        }

        internal SystemData GetSystemData(CancellationToken cancellationToken) {
            // Later calls return the cached object without a request, so their cancellation token
            // is unused and the data is never refreshed. If the body comes back null, the cache
            // stays empty and the next call fetches again.
            if (_cachedSystemData == null) {
                JsonResponse<SystemData> systemDataJsonResponse = _wipClient.GetSystemData(cancellationToken).GetSynchronousResult();
                _cachedSystemData = systemDataJsonResponse.Body;
            }

            return _cachedSystemData;
        }
        internal string GetDesignDescription(string strUrn, string requestId, CancellationToken cancellationToken) {
            // A null URN fails this check before any request is sent.
            Check.IsNotNull(strUrn, nameof(strUrn));

            var request = new GetDesignDescriptionRequest {
                RequestId = requestId,
                Urn = strUrn
            };

            return _wipClient.GetDesignDescription(request, cancellationToken).GetSynchronousResult().Body;
        }
    }
}
