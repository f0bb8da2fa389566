using Autodesk.Extensions;
using Autodesk.Extensions.Json;
using Autodesk.Extensions.Logging;
using Autodesk.Http.Fluent;
using Autodesk.Http.Fluent.Implementation;
using Autodesk.WipDm.Client.Entities;
using Autodesk.WipDm.Client.Entities.Internal;
using Autodesk.WipDm.Client.Logging;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.WipDm.Client
{
    /// <summary>
    /// Typed client for the design-data service. Every call that takes a request follows the same
    /// steps: check inputs, open a logging scope for the request, send it, and turn failures into
    /// exceptions through the marshaller.
    /// </summary>
    public class WipDmClient : IWipDmClient, IDisposable
    {
        /// <summary>
        /// These names become the structured property names in the log templates. Renaming one
        /// changes the field that log queries have to search on.
        /// </summary>
        public static readonly string UrnLog = "WipDmUrn";
        public static readonly string NamesLog = "WipDmNames";
        public static readonly string UrnsLog = "WipDmUrns";
        public static readonly string RelUrnsLog = "WipDmTelUrns";
        public static readonly string PageUrlLog = "WipDmPageUrl";
        public static readonly string AllowMimeTypeLog = "WipDmAllowMimeType";
        public static readonly string VfCreationCountLog = "WipDmVfCreationCount";
        public static readonly string StaticCreationCountLog = "WipDmStaticCreationCount";
        public static readonly string RelCreationCountLog = "WipDmRelCreationCount";
        public static readonly string RelUpdateCountLog = "WipDmRelUpdateCount";
        public static readonly string RelDeletionCountLog = "WipDmRelDeletionCount";
        public static readonly string TargetUrnLog = "WipDmTargetUrn";
        public static readonly string JobIdLog = "WipDmJobId";

        /// <summary>
        /// This client is owned by this instance and is disposed with it, so the same instance
        /// should not be handed to anything that outlives this object.
        /// </summary>
        private readonly IFluentRestClient _client;
        private readonly ILogger _logger;

        public WipDmClient(ILogger<WipDmClient> logger, IFluentRestClient client)
        {
            _client = client;
            _logger = logger;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Only the managed client is released here. With disposing false, nothing is touched,
        /// because the client may already have been finalized.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ((IDisposable)_client).Dispose();
            }
        }

        #region Lineages

        /// <summary>
        /// get lineage by materialized path.
        /// </summary>
        /// <param name="request">The lineage path to get.</param>
        /// <param name="ctx">Optional cancellation token.</param>
        /// <returns>The requested lineage (with latest version).</returns>
        public async Task<JsonResponse<VersionAndLineage>> GetLineage(GetLineageRequest request, CancellationToken ctx)
        {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.Urn, nameof(request.Urn));

            // The using declaration keeps the scope open until the method returns, after the
            // await. Both the request log and any failure logged inside the call carry the request
            // id.
            using var _ = _logger.BeginScope(new RequestIdLogScope(request));
            try
            {
                // The doubled braces in the interpolated template leave a literal placeholder. For
                // example, {{{UrnLog}}} becomes "{WipDmUrn}", so the URN is logged as a named
                // property and not pasted into the text.
                return await _client
                    .BuildRequest(new CallerLocation(nameof(GetLineage)), _logger, LogId.GetLineage, $"Getting lineage {{{UrnLog}}}", request.Urn)
                    .GET
                    .AddPathFragment("lineages")
                    .AddPathFragment(WebUtility.UrlEncode(request.Urn))
                    .SendingNoBody
                    .WithDefaultWipDmOptions(request)
                    .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                    .GetResponseAsync<VersionAndLineage>(ctx)
                    .ConfigureAwait(false);
            }
            catch (Exception e) when (e.AddWipRequest(request))
            {
                throw;
            }
        }

        /// <summary>
        /// Get the versions of a given lineage.
        /// </summary>
        /// <param name="request">Request containing the lineage URN to query.</param>
        /// <param name="ctx">Optional cancellation token.</param>
        /// <returns>List of versions of selected lineage.</returns>
        public async Task<JsonResponse<GetLineageVersionsResponse>> GetLineageVersions(GetLineageVersionsRequest request, CancellationToken ctx)
        {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.Urn, nameof(request.Urn));

            using var _ = _logger.BeginScope(new RequestIdLogScope(request));
            try
            {
                return await _client
                    .BuildRequest(new CallerLocation(nameof(GetLineageVersions)), _logger, LogId.GetLineageVersions, $"Getting lineage {{{UrnLog}}} versions", request.Urn)
                    .GET
                    .AddPathFragment("lineages")
                    .AddPathFragment(WebUtility.UrlEncode(request.Urn))
                    .AddPathFragment("versions")
                    .QueryItem("offset", request.Offset)
                    .QueryItem("limit", request.Limit)
                    .QueryItem("sort", request.Sort.HasValue ? Enum<SortDirection>.ToString<JsonEnumStringAttribute>(request.Sort.Value) : null)
                    .SendingNoBody
                    .WithDefaultWipDmOptions(request)
                    .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                    .GetResponseAsync<GetLineageVersionsResponse>(ctx)
                    .ConfigureAwait(false);
            }
            catch (Exception e) when (e.AddWipRequest(request))
            {
                throw;
            }
        }

        /// <summary>
        /// Get a page of versions of a given lineage.
        /// </summary>
        /// <param name="request">Request containing the URL of the page to fetch.</param>
        /// <param name="ctx">Optional cancellation token.</param>
        /// <returns>List of versions of selected lineage.</returns>
        public async Task<JsonResponse<GetLineageVersionsResponse>> GetLineageVersionsPage(GetNextPageRequest request, CancellationToken ctx)
        {
            Check.IsNotNull(request, nameof(request));
            // A page URL made only of whitespace is rejected here as well as null, because it
            // would give an empty relative URL.
            Check.IsNotNullOrWhitespace(request.PageUrl, nameof(request.PageUrl));

            using var _ = _logger.BeginScope(new RequestIdLogScope(request));
            try
            {
                // The page URL comes from an earlier response and is appended as-is, so the offset
                // and limit it carries are kept. No path or query is rebuilt here.
                return await _client
                    .BuildRequest(new CallerLocation(nameof(GetLineageVersionsPage)), _logger, LogId.GetLineageVersionsPage, $"Getting lineage versions at page {{{PageUrlLog}}}", request.PageUrl)
                    .GET
                    .AddRelativeUrl(request.PageUrl)
                    .SendingNoBody
                    .WithDefaultWipDmOptions(request)
                    .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                    .GetResponseAsync<GetLineageVersionsResponse>(ctx)
                    .ConfigureAwait(false);
            }
            catch (Exception e) when (e.AddWipRequest(request))
            {
                throw;
            }
        }

        /// <summary>
        /// Creates versioned files and lineages and assigns current policy to any lineages that do not have their own.
        /// Version numbers greater than 1 will create new versions of existing lineages with the same dfsUrn.
        /// All versions in a request will be given the same version number. If more than one version number is provided,
        /// that indicates different versions for different lineage. This requires that this collection be truly
        /// heterogenous and not just different names.
        /// </summary>
        /// <param name="request">Request containing version and lineage details.</param>
        /// <param name="ctx">Optional cancellation token.</param>
        /// <returns>Response detailing results.</returns>
        public async Task<JsonResponse<CreateVersionedFilesResponse>> CreateVersionedFiles(CreateVersionedFilesRequest request, CancellationToken ctx)
        {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.VersionsAndLineages, nameof(request.VersionsAndLineages));
            // An empty list is rejected before any network call.
            Check.IsPositive(request.VersionsAndLineages.Count, nameof(request.VersionsAndLineages.Count));

            using var _ = _logger.BeginScope(new RequestIdLogScope(request));
            try
            {
                return await _client
                    .BuildRequest(
                        new CallerLocation(nameof(CreateVersionedFiles)),
                        _logger,
                        LogId.CreateVersionedFiles,
                        $"Creating {{{VfCreationCountLog}}} versioned files, named {{{NamesLog}}}, and {{{RelCreationCountLog}}} relationships, with mime type changes set to {{{AllowMimeTypeLog}}}",
                        request.VersionsAndLineages.Count,
                        string.Join(",", request.VersionsAndLineages.Select(x => x.VersionedFile.Name)),
                        request.Relationships.Count,
                        request.AllowMimeTypeChange)
                    .POST
                    .AddPathFragment("versionedfiles")
                    .SendingJsonBody(request)

                    .WithDefaultWipDmOptions(request)
                    .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                    .GetResponseAsync<CreateVersionedFilesResponse>(ctx)
                    .ConfigureAwait(false);
            }
            catch (Exception e) when (e.AddWipRequest(request))
            {
                throw;
            }
        }

        /// <summary>
        /// Creates static files and any other forges.
        /// Any forge in the request that is not considered a static forge will be ignored.
        /// </summary>
        /// <param name="request">Request containing static and relationship details.</param>
        /// <param name="ctx">Optional cancellation token.</param>
        /// <returns>Response detailing results.</returns>
        public async Task<JsonResponse<CreateStaticsResponse>> CreateStatics(CreateStaticsRequest request, CancellationToken ctx)
        {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.Statics, nameof(request.Statics));
            // An empty list of statics is rejected locally.
            Check.IsPositive(request.Statics.Count, nameof(request.Statics.Count));

            using var _ = _logger.BeginScope(new RequestIdLogScope(request));
            try
            {
                return await _client
                    .BuildRequest(
                        new CallerLocation(nameof(CreateStatics)),
                        _logger,
                        LogId.CreateStatics,
                        $"Creating {{{StaticCreationCountLog}}} statics, and {{{RelCreationCountLog}}} relationships",
                        request.Statics.Count,
                        request.Relationships.Count)
                    .POST
                    .AddPathFragment("statics")
                    .SendingJsonBody(request)

                    .WithDefaultWipDmOptions(request)
                    .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                    .GetResponseAsync<CreateStaticsResponse>(ctx)
                    .ConfigureAwait(false);
            }
            catch (Exception e) when (e.AddWipRequest(request))
            {
                throw;
            }
        }

        /// <summary>
        /// Delete static files.
        /// </summary>
        /// <param name="request">Request containing static URNs to delete.</param>
        /// <param name="ctx">Optional cancellation token.</param>
        /// <returns>List of relationship IDs referencing any deleted items that could not be deleted because of outside relationships (only applicable if ForceDelete=false).</returns>
        public async Task<JsonResponse<IEnumerable<Relationship>>> DeleteStatics(DeleteStaticsRequest request, CancellationToken ctx)
        {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.StaticUrns, nameof(request.StaticUrns));
            Check.IsPositive(request.StaticUrns.Count, nameof(request.StaticUrns.Count));

            using var _ = _logger.BeginScope(new RequestIdLogScope(request));
            try
            {
                return await _client
                    .BuildRequest(new CallerLocation(nameof(DeleteStatics)), _logger, LogId.DeleteStatics, $"Deleting statics {{{UrnsLog}}}", string.Join(",", request.StaticUrns))
                    .POST
                    .AddPathFragment("statics")
                    .AddPathFragment("delete")
                    .SendingJsonBody(new DeleteStaticsRequestForSerialization { ForceDelete = request.ForceDelete, Statics = request.StaticUrns.Select(x => new Static { Urn = x }) })

                    .WithDefaultWipDmOptions(request)
                    .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                    .GetResponseAsync<IEnumerable<Relationship>>(ctx)
                    .ConfigureAwait(false);
            }
            catch (Exception e) when (e.AddWipRequest(request))
            {
                throw;
            }
        }

        /// <summary>
        /// Update a collection of versioned files and/or lineages. The calling user must be in Edit Mode for any versioned files or lineages affected.
        /// Any items in the collections provided that do not exist will be ignored and not created. Any properties of the items that are marked as read-only in the API
        /// will also be ignored. Updating lineages may cause versioned files within lineages to also be updated, including forcing synchronization of properties for
        /// all versioned files within a lineage. Updating versioned files may cause lineages to be updated, including forcing synchronization of properties for all
        /// versioned files within a lineage.
        /// </summary>
        /// <param name="request">Request containing versioned file details for update.</param>
        /// <param name="ctx">Optional cancellation token.</param>
        /// <returns>Response detailing results of Update.</returns>
        public async Task<JsonResponse<UpdateVersionedFilesResponse>> UpdateVersionedFiles(UpdateVersionedFilesRequest request, CancellationToken ctx)
        {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.VersionedFileDetail, nameof(request.VersionedFileDetail));
            Check.IsNotNull(request.VersionedFileDetail.LineageAndVersions, nameof(request.VersionedFileDetail.LineageAndVersions));
            // The nested collection is checked step by step, so a null at any level reports the
            // name of that level.
            Check.IsPositive(request.VersionedFileDetail.LineageAndVersions.Count, nameof(request.VersionedFileDetail.LineageAndVersions.Count));

            using var _ = _logger.BeginScope(new RequestIdLogScope(request));
            try
            {
                return await _client
                    .BuildRequest(new CallerLocation(nameof(UpdateVersionedFiles)), _logger, LogId.UpdateVersionedFiles, $"Updating versioned files {{{UrnsLog}}}", string.Join(",", request.VersionedFileDetail.LineageAndVersions.Select(x => x.VersionedFile.Urn)))
                    .PUT
                    .AddPathFragment("versionedfiles")
                    .SendingJsonBody(request)

                    .WithDefaultWipDmOptions(request)
                    .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                    .GetResponseAsync<UpdateVersionedFilesResponse>(ctx)
                    .ConfigureAwait(false);
            }
            catch (Exception e) when (e.AddWipRequest(request))
            {
                throw;
            }
        }

        /// <summary>
        /// Get a versioned file and its lineage.
        /// </summary>
        /// <param name="request">Request containing versioned file urn.</param>
        /// <param name="ctx">Optional cancellation token.</param>
        /// <returns>A versioned file and its lineage.</returns>
        public async Task<JsonResponse<GetVersionedFileInfo>> GetVersionedFile(GetVersionedFileRequest request, CancellationToken ctx)
        {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.Urn, nameof(request.Urn));

            using var _ = _logger.BeginScope(new RequestIdLogScope(request));
            try
            {
                return await _client
                    .BuildRequest(new CallerLocation(nameof(GetVersionedFile)), _logger, LogId.GetVersionedFile, $"Getting versioned file {{{UrnLog}}}", request.Urn)
                    .GET
                    .AddPathFragment("versionedfiles")
                    .AddPathFragment(WebUtility.UrlEncode(request.Urn))
                    .SendingNoBody
                    .WithDefaultWipDmOptions(request)
                    .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                    .GetResponseAsync<GetVersionedFileInfo>(ctx)
                    .ConfigureAwait(false);
            }
            catch (Exception e) when (e.AddWipRequest(request))
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the Design Description file for the versioned file, if one.
        /// </summary>
        /// <param name="request">Request containing versioned file urn.</param>
        /// <param name="ctx">Optional cancellation token.</param>
        /// <returns>A design description file.</returns>
        public async Task<StringResponse> GetDesignDescription(GetDesignDescriptionRequest request, CancellationToken ctx = default)
        {
            Check.IsNotNull(request, nameof(request));
            // A literal name is passed here, so the reported parameter name reads "request.Urn"
            // and not just "Urn".
            Check.IsNotNull(request.Urn, "request.Urn");

            using var _ = _logger.BeginScope(new RequestIdLogScope(request));
            try
            {
                return await _client
                    .BuildRequest(new CallerLocation(nameof(GetDesignDescription)), _logger, LogId.GetDesignDescription, $"Getting design description {{{UrnLog}}}", request.Urn)
                    .GET
                    .AddPathFragment("versionedfiles")
                    .AddPathFragment(WebUtility.UrlEncode(request.Urn))
                    .AddPathFragment("designdescription")
                    .SendingNoBody
                    .WithDefaultWipDmOptions(request)
                    .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                    .GetResponseAsStringAsync(ctx)
                    .ConfigureAwait(false);
            }
            catch (Exception e) when (e.AddWipRequest(request))
            {
                throw;
            }
        }
        #endregion Lineages

        #region Relationships

        /// <summary>
        /// Count the number of relationships between objects that match the query. This call performs a graph traversal as determined by the FROM and TO queries independently, calculates
        /// the distinct counts of the end points of those queries independently, and returns those counts.
        /// </summary>
        /// <param name="request">Request containing query.</param>
        /// <param name="ctx">Optional cancellation token.</param>
        /// <returns>Response with relationship counts.</returns>
        public async Task<JsonResponse<CountRelationshipsResponse>> CountRelationships(CountRelationshipsRequest request, CancellationToken ctx)
        {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.Query, nameof(request.Query));

            using var _ = _logger.BeginScope(new RequestIdLogScope(request));
            try
            {
                return await _client
                    .BuildRequest(
                        new CallerLocation(nameof(CountRelationships)),
                        _logger,
                        LogId.CountRelationships,
                        $"Getting relationship counts on {{{UrnsLog}}}",
                        string.Join(",", request.Query.StartNodeUrns))
                    .POST
                    .AddPathFragment("relationships")
                    .AddPathFragment("count")
                    .SendingJsonBody(request.Query)

                    .WithDefaultWipDmOptions(request)
                    .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                    .GetResponseAsync<CountRelationshipsResponse>(ctx)
                    .ConfigureAwait(false);
            }
            catch (Exception e) when (e.AddWipRequest(request))
            {
                throw;
            }
        }

        /// <summary>
        /// Create relationships between entities. The entities referenced in each relationship must already exist in the database and each relationship must be unique.
        /// In other words, a one-relationship exists for the same From, To, and relationship Type one already exists, it will not create a new relationship.
        /// Relationships do not affect user locks, but the calling user will need to Enter Edit Mode to affect them.
        /// Is possible that relationships will be partially created. In being partial, either some requested relationships failed to create, thus some might not be created at all, or they were
        /// so created, but not changed as specified. The BehaviorFlags returned in the response will indicate hints for the failures using flags. If the BehaviorFlags say their are details in the
        /// response, then you should search for non-null RelationshipOperationResult instances in the response.
        /// </summary>
        /// <param name="request">Request containing relationship details to create.</param>
        /// <param name="ctx">Optional cancellation token.</param>
        /// <returns>Response with details about results of creation.</returns>
        public async Task<EmptyResponse> CreateRelationships(CreateRelationshipsRequest request, CancellationToken ctx)
        {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.Relationships, nameof(request.Relationships));
            // An empty relationship list is rejected locally.
            Check.IsPositive(request.Relationships.Count, nameof(request.Relationships.Count));

            using var _ = _logger.BeginScope(new RequestIdLogScope(request));
            try
            {
                return await _client
                    .BuildRequest(
                        new CallerLocation(nameof(CreateRelationships)),
                        _logger,
                        LogId.CreateRelationships,
                        $"Creating {{{RelCreationCountLog}}} relationships on {{{RelUrnsLog}}}",
                        request.Relationships.Count,
                        string.Join(",", request.Relationships.Select(x => x.ToUrn + " " + x.FromUrn + " " + x.Type.ToString())))
                    .POST
                    .AddPathFragment("relationships")
                    .SendingJsonBody(request.Relationships.ToArray())

                    .WithDefaultWipDmOptions(request)
                    .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                    .SendAsync(ctx)
                    .ConfigureAwait(false);
            }
            catch (Exception e) when (e.AddWipRequest(request))
            {
                throw;
            }
        }

        /// <summary>
        /// Updates a set of relationships.
        /// </summary>
        /// <param name="request">Request containing relationship details to update.</param>
        /// <param name="ctx">Optional cancellation token.</param>
        /// <returns>Response with details about results of update.</returns>
        public async Task<EmptyResponse> UpdateRelationships(UpdateRelationshipsRequest request, CancellationToken ctx)
        {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.Relationships, nameof(request.Relationships));
            Check.IsPositive(request.Relationships.Count, nameof(request.Relationships.Count));

            using var _ = _logger.BeginScope(new RequestIdLogScope(request));
            try
            {
                return await _client
                    .BuildRequest(
                        new CallerLocation(nameof(UpdateRelationships)),
                        _logger,
                        LogId.UpdateRelationships,
                        $"Updating {{{RelUpdateCountLog}}} relationships on {{{RelUrnsLog}}}",
                        request.Relationships.Count,
                        string.Join(",", request.Relationships.Select(x => x.ToUrn + " " + x.FromUrn + " " + x.Type.ToString())))
                    .PUT
                    .AddPathFragment("relationships")
                    .SendingJsonBody(request.Relationships.ToArray())

                    .WithDefaultWipDmOptions(request)
                    .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                    .SendAsync(ctx)
                    .ConfigureAwait(false);
            }
            catch (Exception e) when (e.AddWipRequest(request))
            {
                throw;
            }
        }

        /// <summary>
        /// Deletes relationships. This does not delete entities that the relationships reference, just the relationships themselves.
        /// </summary>
        /// <param name="request">Request containing relationship details to delete.</param>
        /// <param name="ctx">Optional cancellation token.</param>
        /// <returns>Response with details about results of deletion.</returns>
        public async Task<EmptyResponse> DeleteRelationships(DeleteRelationshipsRequest request, CancellationToken ctx)
        {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.Relationships, nameof(request.Relationships));
            Check.IsPositive(request.Relationships.Count, nameof(request.Relationships.Count));

            using var _ = _logger.BeginScope(new RequestIdLogScope(request));
            try
            {
                return await _client
                    .BuildRequest(
                        new CallerLocation(nameof(DeleteRelationships)),
                        _logger,
                        LogId.DeleteRelationships,
                        $"Deleting {{{RelDeletionCountLog}}} relationships on {{{RelUrnsLog}}}",
                        request.Relationships.Count,
                        string.Join(",", request.Relationships.Select(x => x.ToUrn + " " + x.FromUrn + " " + x.Type.ToString())))
                    .POST
                    .AddPathFragment("relationships")
                    .AddPathFragment("delete")
                    .SendingJsonBody(request.Relationships.ToArray())

                    .WithDefaultWipDmOptions(request)
                    .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                    .SendAsync(ctx)
                    .ConfigureAwait(false);
            }
            catch (Exception e) when (e.AddWipRequest(request))
            {
                throw;
            }
        }

        /// <summary>
        /// Execute a graph query for objects and the relationships between them.
        /// </summary>
        /// <param name="request">Request containing query.</param>
        /// <param name="ctx">Optional cancellation token.</param>
        /// <returns>Response with relationships that match the query and versioned files and lineages that are on the relationships.</returns>
        public async Task<JsonResponse<RelationshipQueryResults>> QueryRelationships(QueryRelationshipsRequest request, CancellationToken ctx)
        {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.Query, nameof(request.Query));

            using var _ = _logger.BeginScope(new RequestIdLogScope(request));
            try
            {
                return await _client
                    .BuildRequest(new CallerLocation(nameof(QueryRelationships)), _logger, LogId.QueryRelationships, $"Querying relationships and entities on {{{UrnsLog}}}", request.Query.StartNodeUrns)
                    .POST
                    .AddPathFragment("relationships")
                    .AddPathFragment("query2")
                    .SendingJsonBody(request.Query)

                    .WithDefaultWipDmOptions(request)
                    .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                    .GetResponseAsync<RelationshipQueryResults>(ctx)
                    .ConfigureAwait(false);
            }
            catch (Exception e) when (e.AddWipRequest(request))
            {
                throw;
            }
        }

        /// <summary>
        /// Execute a graph query for objects and the relationships between them.
        /// </summary>
        /// <param name="request">Request containing query.</param>
        /// <param name="ctx">Optional cancellation token.</param>
        /// <returns>Response with relationships list that match the query.</returns>
        public async Task<JsonResponse<List<Relationship>>> QueryRelationshipsLight(QueryRelationshipsLightRequest request, CancellationToken ctx)
        {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.Query, nameof(request.Query));

            using var _ = _logger.BeginScope(new RequestIdLogScope(request));
            try
            {
                return await _client
                    .BuildRequest(new CallerLocation(nameof(QueryRelationshipsLight)), _logger, LogId.QueryRelationshipsLight, $"Querying relationships on {{{UrnsLog}}}", request.Query.StartNodeUrns)
                    .POST
                    .AddPathFragment("relationships")
                    .AddPathFragment("query")
                    .SendingJsonBody(request.Query)

                    .WithDefaultWipDmOptions(request)
                    .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                    .GetResponseAsync<List<Relationship>>(ctx)
                    .ConfigureAwait(false);
            }
            catch (Exception e) when (e.AddWipRequest(request))
            {
                throw;
            }
        }

        /// <summary>
        /// Get relationships outgoing and/or incoming to/from the provided entity.
        /// </summary>
        /// <param name="request">Request containing entity URN and direction.</param>
        /// <param name="ctx">Optional cancellation token.</param>
        /// <returns>Response containing relationships outgoing from (and/or incoming to) the requested URN.</returns>
        public async Task<JsonResponse<RelationshipQueryResults>> GetRelationships(GetRelationshipsRequest request, CancellationToken ctx)
        {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.Urn, nameof(request.Urn));

            using var _ = _logger.BeginScope(new RequestIdLogScope(request));
            try
            {
                return await _client
                    .BuildRequest(new CallerLocation(nameof(GetRelationships)), _logger, LogId.GetRelationships, $"Getting relationships for {{{UrnLog}}}", request.Urn)
                    .GET
                    .AddPathFragment("relationships")
                    .AddPathFragment(WebUtility.UrlEncode(request.Urn))
                    .QueryItem("includes", request.Direction.HasValue ? Enum<RelationshipQueryDirection>.ToString<JsonEnumStringAttribute>(request.Direction.Value) : null)
                    .SendingNoBody
                    .WithDefaultWipDmOptions(request)
                    .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                    .GetResponseAsync<RelationshipQueryResults>(ctx)
                    .ConfigureAwait(false);
            }
            catch (Exception e) when (e.AddWipRequest(request))
            {
                throw;
            }
        }
        #endregion Relationships

        #region Admin

        /// <summary>
        /// Delete lineages and any versions of the lineage in any folder.
        /// </summary>
        /// <param name="request">Request containing lineage URNs to delete.</param>
        /// <param name="ctx">Optional cancellation token.</param>
        /// <returns>Response containing details of deletion.</returns>
        public async Task<JsonResponse<DeleteLineagesResponse>> DeleteLineages(DeleteLineagesRequest request, CancellationToken ctx)
        {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.LineageUrns, nameof(request.LineageUrns));
            Check.IsPositive(request.LineageUrns.Count, nameof(request.LineageUrns.Count));

            using var _ = _logger.BeginScope(new RequestIdLogScope(request));
            try
            {
                return await _client
                    .BuildRequest(new CallerLocation(nameof(DeleteLineages)), _logger, LogId.DeleteLineages, $"Deleting lineages {{{UrnsLog}}}", request.LineageUrns)
                    .POST
                    .AddPathFragment("lineages")
                    .AddPathFragment("delete")
                    .SendingJsonBody(new DeleteLineagesRequestForSerialization { ForceDelete = request.ForceDelete, Lineages = request.LineageUrns.Select(x => new Lineage { Urn = x }) })

                    .WithDefaultWipDmOptions(request)
                    .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                    .GetResponseAsync<DeleteLineagesResponse>(ctx)
                    .ConfigureAwait(false);
            }
            catch (Exception e) when (e.AddWipRequest(request))
            {
                throw;
            }
        }

        /// <summary>
        /// The deleted lineages and any versioned files they contain will be permanently deleted, spanning all recycle bins.
        /// Non existing URNs passed to this method are ignored.
        /// </summary>
        /// <param name="request">Request containing lineage URNs to purge.</param>
        /// <param name="cancellationToken">Optional cancellation token.</param>
        /// <returns>Response containing details of deletion.</returns>
        public async Task<JsonResponse<PurgeLineagesResponse>> PurgeLineages(PurgeLineagesRequest request, CancellationToken cancellationToken = default(CancellationToken))
        {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.LineageUrns, nameof(request.LineageUrns));
            Check.IsPositive(request.LineageUrns.Count, nameof(request.LineageUrns.Count));

            using var _ = _logger.BeginScope(new RequestIdLogScope(request));
            try
            {
                return await _client
                    .BuildRequest(new CallerLocation(nameof(PurgeLineages)), _logger, LogId.PurgeLineages, $"Purging lineages {{{UrnsLog}}}", request.LineageUrns)
                    .POST
                    .AddPathFragment("lineages")
                    .AddPathFragment("purge")
                    .QueryItem("forcePurge", request.ForcePurge)
                    .SendingJsonBody(request.LineageUrns)

                    .WithDefaultWipDmOptions(request)
                    .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                    .GetResponseAsync<PurgeLineagesResponse>(cancellationToken)
                    .ConfigureAwait(false);
            }
            catch (Exception e) when (e.AddWipRequest(request))
            {
                throw;
            }
        }

        /// <summary>
        /// Update a collection of lineages. The calling user must be in Edit Mode for any lineages affected. Any properties of the items that are marked as read-only in the API will also be ignored.
        /// Updating lineages will cause all versioned files within its to also be updated, including forcing synchroization of properties for all versioned files within a lineage.
        /// </summary>
        /// <param name="request">Request containing lineage details for update.</param>
        /// <param name="ctx">Optional cancellation token.</param>
        /// <returns>Response containing results of Update. Lineages that do not exist will just be ignored.</returns>
        public async Task<JsonResponse<UpdateLineagesResponse>> UpdateLineages(UpdateLineagesRequest request, CancellationToken ctx)
        {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.Lineages, nameof(request.Lineages));
            Check.IsPositive(request.Lineages.Count, nameof(request.Lineages.Count));

            using var _ = _logger.BeginScope(new RequestIdLogScope(request));
            try
            {
                return await _client
                    .BuildRequest(new CallerLocation(nameof(UpdateLineages)), _logger, LogId.UpdateLineages, $"Updating lineages {{{UrnsLog}}}", string.Join(",", request.Lineages.Select(x => x.Urn)))
                    .PUT
                    .AddPathFragment("lineages")
                    .SendingJsonBody(request)

                    .WithDefaultWipDmOptions(request)
                    .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                    .GetResponseAsync<UpdateLineagesResponse>(ctx)
                    .ConfigureAwait(false);
            }
            catch (Exception e) when (e.AddWipRequest(request))
            {
                throw;
            }
        }

        /// <summary>
        /// Delete versioned files and any lineages they contain, if they are not referenced in a forge or domain collection. The only version of a lineage can be deleted only if true is passed
        /// in the forceDelete parameter in the request. If true is not passed in forceDelete for such a versioned file, it will not be deleted. If any versioned files or lineages were moved to the recycle bin,
        /// the timeUntilPermanentDeletion property in the respective service return objects will be set to a positive integer indicating the duration that must elapse before the file or lineage will be
        /// permanently erased from the back end storage provider.
        /// </summary>
        /// <param name="request">The list of URNS to delete, possibly.</param>
        /// <param name="ctx">Optional cancellation token.</param>
        /// <returns>Async Task instance providing the operation.</returns>
        public async Task<EmptyResponse> DeleteVersionedFiles(DeleteVersionedFilesRequest request, CancellationToken ctx)
        {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.VersionedFileUrns, nameof(request.VersionedFileUrns));
            Check.IsPositive(request.VersionedFileUrns.Count, nameof(request.VersionedFileUrns.Count));

            using var _ = _logger.BeginScope(new RequestIdLogScope(request));
            try
            {
                return await _client
                    .BuildRequest(new CallerLocation(nameof(DeleteVersionedFiles)), _logger, LogId.DeleteVersionedFiles, $"Deleting versioned files {{{UrnsLog}}}", request.VersionedFileUrns)
                    .POST
                    .AddPathFragment("versionedfiles")
                    .AddPathFragment("delete")
                    .SendingJsonBody(new DeleteVersionedFilesRequestForSerialization { ForceDelete = request.ForceDelete, VersionedFiles = request.VersionedFileUrns.Select(x => new VersionedFile { Urn = x }) })

                    .WithDefaultWipDmOptions(request)
                    .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                    .SendAsync(ctx)
                    .ConfigureAwait(false);
            }
            catch (Exception e) when (e.AddWipRequest(request))
            {
                throw;
            }
        }
        #endregion Admin

        #region Folders

        /// <summary>
        /// Returns the SystemData information, suitable for inserting in the persistence layer
        /// </summary>
        /// <param name="ctx">Optional cancellation token.</param>
        /// <returns>SystemData information.</returns>
        public async Task<JsonResponse<SystemData>> GetSystemData(CancellationToken ctx)
        {
            // This call takes no request, so it has no request scope, no default options and no
            // exception filter.
            _logger.LogDebug(LogId.GetSystemData, "Getting system data");

            var r = await _client
                .BuildRequest(LogId.GetSystemData)
                .GET
                .AddPathFragment("system")
                .SendingNoBody
                .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                .GetResponseAsync<SystemData>(ctx)
                .ConfigureAwait(false);
            return r;
        }

        /// <summary>
        /// Get a folder.
        /// </summary>
        /// <param name="request">Request containing folder URN.</param>
        /// <param name="ctx">Optional cancellation token.</param>
        /// <returns>Information about a folder.</returns>
        public async Task<JsonResponse<Folder>> GetFolder(GetFolderRequest request, CancellationToken ctx)
        {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.Urn, nameof(request.Urn));

            using var _ = _logger.BeginScope(new RequestIdLogScope(request));
            try
            {
                return await _client
                    .BuildRequest(new CallerLocation(nameof(GetFolder)), _logger, LogId.GetFolder, $"Getting folder {{{UrnLog}}}", request.Urn)
                    .GET
                    .AddPathFragment("folders")
                    .AddPathFragment(WebUtility.UrlEncode(request.Urn))
                    .SendingNoBody
                    .WithDefaultWipDmOptions(request)
                    .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                    .GetResponseAsync<Folder>(ctx)
                    .ConfigureAwait(false);
            }
            catch (Exception e) when (e.AddWipRequest(request))
            {
                throw;
            }
        }

        /// <summary>
        /// Get a folder by its location on a path, creating any folders in the path that do not exist.
        /// </summary>
        /// <param name="request">Request containing starting folder URN and path to get folder by.</param>
        /// <param name="ctx">Optional cancellation token.</param>
        /// <returns>Information about the requested folder.</returns>
        public async Task<JsonResponse<GetOrCreateFolderPathResponse>> GetOrCreateFolderPath(GetOrCreateFolderPathRequest request, CancellationToken ctx)
        {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.StartingFolderUrn, nameof(request.StartingFolderUrn));
            Check.IsNotNull(request.Path, nameof(request.Path));

            using var _ = _logger.BeginScope(new RequestIdLogScope(request));
            try
            {
                return await _client
                    .BuildRequest(new CallerLocation(nameof(GetOrCreateFolderPath)), _logger, LogId.GetOrCreateFolderPath, $"Getting folder by path {{Path}} relative to {{{UrnLog}}}", request.Path, request.StartingFolderUrn)
                    .POST
                    .AddPathFragment("folders")
                    .AddPathFragment(WebUtility.UrlEncode(request.StartingFolderUrn))
                    .AddPathFragment("paths")
                    .QueryItem("path", WebUtility.UrlEncode(request.Path))
                    .SendingNoBody

                    .WithDefaultWipDmOptions(request)
                    .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                    .GetResponseAsync<GetOrCreateFolderPathResponse>(ctx)
                    .ConfigureAwait(false);
            }
            catch (Exception e) when (e.AddWipRequest(request))
            {
                throw;
            }
        }

        /// <summary>
        /// Gets the contents of a folder.
        /// </summary>
        /// <param name="request">Request containing folder URN and paging information.</param>
        /// <param name="ctx">Optional cancellation token.</param>
        /// <returns>Page of folder contents, hidden items are not included unless requested.</returns>
        public async Task<JsonResponse<GetFolderContentsResponse>> GetFolderContents(GetFolderContentsRequest request, CancellationToken ctx)
        {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.Urn, nameof(request.Urn));

            using var _ = _logger.BeginScope(new RequestIdLogScope(request));
            try
            {
                return await _client
                    .BuildRequest(new CallerLocation(nameof(GetFolderContents)), _logger, LogId.GetFolderContents, $"Getting contents of folder {{{UrnLog}}}", request.Urn)
                    .GET
                    .AddPathFragment("folders")
                    .AddPathFragment(WebUtility.UrlEncode(request.Urn))
                    .AddPathFragment("contents")
                    .QueryItem("includeHidden", request.IncludeHidden)
                    .QueryItem("offset", request.Offset)
                    .QueryItem("limit", request.Limit)
                    .SendingNoBody

                    .WithDefaultWipDmOptions(request)
                    .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                    .GetResponseAsync<GetFolderContentsResponse>(ctx)
                    .ConfigureAwait(false);
            }
            catch (Exception e) when (e.AddWipRequest(request))
            {
                throw;
            }
        }

        /// <summary>
        /// Get a page of the contents of a folder.
        /// </summary>
        /// <param name="request">Request containing URL of a page to fetch.</param>
        /// <param name="ctx">Optional cancellation token.</param>
        /// <returns>Page of folder contents, hidden items are not included unless requested.</returns>
        public async Task<JsonResponse<GetFolderContentsResponse>> GetFolderContentsPage(GetNextPageRequest request, CancellationToken ctx)
        {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNullOrWhitespace(request.PageUrl, nameof(request.PageUrl));

            using var _ = _logger.BeginScope(new RequestIdLogScope(request));
            try
            {
                return await _client
                    .BuildRequest(new CallerLocation(nameof(GetFolderContentsPage)), _logger, LogId.GetFolderContentsPage, $"Getting folder contents at page {{{PageUrlLog}}}", request.PageUrl)
                    .GET
                    .AddRelativeUrl(request.PageUrl)
                    .SendingNoBody
                    .WithDefaultWipDmOptions(request)
                    .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                    .GetResponseAsync<GetFolderContentsResponse>(ctx)
                    .ConfigureAwait(false);
            }
            catch (Exception e) when (e.AddWipRequest(request))
            {
                throw;
            }
        }

        /// <summary>
        /// Query the contents of a folder. This gives substantially more flexibility over GetFolderContents at the expense of performance.
        /// </summary>
        /// <param name="request">Request containing URL of a page to fetch.</param>
        /// <param name="ctx">Optional cancellation token.</param>
        /// <returns>Page of folder contents, hidden items are not included unless requested.</returns>
        public async Task<JsonResponse<GetFolderContentsResponse>> QueryFolderContents(QueryFolderContentsRequest request, CancellationToken ctx)
        {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.Urn, nameof(request.Urn));

            using var _ = _logger.BeginScope(new RequestIdLogScope(request));
            try
            {
                return await _client
                    .BuildRequest(new CallerLocation(nameof(QueryFolderContents)), _logger, LogId.QueryFolderContents, $"Querying contents of folder {{{UrnLog}}}", request.Urn)
                    .POST
                    .AddPathFragment("folders")
                    .AddPathFragment(WebUtility.UrlEncode(request.Urn))
                    .AddPathFragment("contents")
                    .AddPathFragment("query")
                    .SendingJsonBody(request)

                    .WithDefaultWipDmOptions(request)
                    .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                    .GetResponseAsync<GetFolderContentsResponse>(ctx)
                    .ConfigureAwait(false);
            }
            catch (Exception e) when (e.AddWipRequest(request))
            {
                throw;
            }
        }

        /// <summary>
        /// Creates one or more folders. The folders are added to the caller's bookmarks. Any unmarked properties on the passed in Supplemental Data folders collection
        /// will be ignored. The forge and class URNs and the security groups collection and all service defined properties are also ignored.
        /// </summary>
        /// <param name="request">Request containing folder details to create.</param>
        /// <param name="ctx">Optional cancellation token.</param>
        /// <returns>Response with newly created folders.</returns>
        public async Task<JsonResponse<List<Folder>>> CreateFolders(CreateFoldersRequest request, CancellationToken ctx)
        {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.Folders, nameof(request.Folders));

            using var _ = _logger.BeginScope(new RequestIdLogScope(request));
            try
            {
                return await _client
                    .BuildRequest(new CallerLocation(nameof(CreateFolders)), _logger, LogId.CreateFolders, $"Creating folders named {{{NamesLog}}}", string.Join(",", request.Folders.Select(x => x.Name)))
                    .POST
                    .AddPathFragment("folders")
                    .SendingJsonBody(request.Folders.ToArray())

                    .WithDefaultWipDmOptions(request)
                    .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                    .GetResponseAsync<List<Folder>>(ctx)
                    .ConfigureAwait(false);
            }
            catch (Exception e) when (e.AddWipRequest(request))
            {
                throw;
            }
        }

        /// <summary>
        /// Updates a collection of folders. If a folder does not exist, it is ignored. Since they are folders, the calling user must be in Edit Mode as well.
        /// Any read-only properties and URNs and IDs that specify the class are ignored.
        /// </summary>
        /// <param name="request">Request containing folder details to update.</param>
        /// <param name="ctx">Optional cancellation token.</param>
        /// <returns>Response with folders updated.</returns>
        public async Task<JsonResponse<List<Folder>>> UpdateFolders(UpdateFoldersRequest request, CancellationToken ctx)
        {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.Folders, nameof(request.Folders));

            using var _ = _logger.BeginScope(new RequestIdLogScope(request));
            try
            {
                return await _client
                    .BuildRequest(new CallerLocation(nameof(UpdateFolders)), _logger, LogId.UpdateFolders, $"Updating folders {{{UrnsLog}}}", string.Join(",", request.Folders.Select(x => x.Urn)))
                    .PUT
                    .AddPathFragment("folders")
                    .SendingJsonBody(request.Folders.ToArray())

                    .WithDefaultWipDmOptions(request)
                    .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                    .GetResponseAsync<List<Folder>>(ctx)
                    .ConfigureAwait(false);
            }
            catch (Exception e) when (e.AddWipRequest(request))
            {
                throw;
            }
        }

        /// <summary>
        /// Moves the folder to the recycle bin.
        /// </summary>
        /// <param name="request">Request containing folders to delete.</param>
        /// <param name="ctx">Optional cancellation token.</param>
        /// <returns>Async Task instance.</returns>
        public async Task<EmptyResponse> DeleteFolders(DeleteFoldersRequest request, CancellationToken ctx)
        {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.FolderUrns, nameof(request.FolderUrns));
            Check.IsPositive(request.FolderUrns.Count, nameof(request.FolderUrns.Count));

            using var _ = _logger.BeginScope(new RequestIdLogScope(request));
            try
            {
                return await _client
                    .BuildRequest(new CallerLocation(nameof(DeleteFolders)), _logger, LogId.DeleteFolders, $"Deleting folders {{{UrnsLog}}}", request.FolderUrns)
                    .POST
                    .AddPathFragment("folders")
                    .AddPathFragment("delete")
                    .SendingJsonBody(new DeleteFoldersRequestForSerialization { ForceDelete = request.ForceDelete, CascadeDelete = request.CascadeDelete, Folders = request.FolderUrns.Select(x => new Folder { Urn = x }) })

                    .WithDefaultWipDmOptions(request)
                    .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                    .SendAsync(ctx)
                    .ConfigureAwait(false);
            }
            catch (Exception e) when (e.AddWipRequest(request))
            {
                throw;
            }
        }

        /// <summary>
        /// Move a collection of folders to a destination folder. NOTE: Any subfolders of sourceFolderUrn will be moved as well.
        /// </summary>
        /// <param name="request">Request with folder details to move.</param>
        /// <param name="ctx">Optional cancellation token.</param>
        /// <returns>Response with details of results of move operation.</returns>
        public async Task<JsonResponse<List<MoveFolderJob>>> MoveFolders(MoveFoldersRequest request, CancellationToken ctx)
        {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.TargetUrn, nameof(request.TargetUrn));
            Check.IsNotNull(request.SourceFolderUrns, nameof(request.SourceFolderUrns));

            using var _ = _logger.BeginScope(new RequestIdLogScope(request));
            try
            {
                return await _client
                    .BuildRequest(new CallerLocation(nameof(MoveFolders)), _logger, LogId.MoveFolders, $"Moving folders {{{UrnsLog}}} to {{{TargetUrnLog}}}", string.Join(",", request.SourceFolderUrns), request.TargetUrn)
                    .POST
                    .AddPathFragment("folders")
                    .AddPathFragment("move")
                    .QueryItem("targetUrn", request.TargetUrn)
                    .QueryItem("overwritePolicies", request.OverwritePolicies)
                    .SendingJsonBody(request.SourceFolderUrns.Select(x => x.ToString()).ToArray())

                    .WithDefaultWipDmOptions(request)
                    .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                    .GetResponseAsync<List<MoveFolderJob>>(ctx)
                    .ConfigureAwait(false);
            }
            catch (Exception e) when (e.AddWipRequest(request))
            {
                throw;
            }
        }

        /// <summary>
        /// Get a job.
        /// </summary>
        /// <param name="request">Request containing job to fetch.</param>
        /// <param name="ctx">Optional cancellation token.</param>
        /// <returns>Response with details of job.</returns>
        public async Task<JsonResponse<GetJobResponse>> GetJob(GetJobRequest request, CancellationToken ctx)
        {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.JobId, nameof(request.JobId));

            using var _ = _logger.BeginScope(new RequestIdLogScope(request));
            try
            {
                return await _client
                    .BuildRequest(new CallerLocation(nameof(GetJob)), _logger, LogId.GetJob, $"Getting status for job {{{JobIdLog}}}", request.JobId)
                    .GET
                    .AddPathFragment("jobs")
                    .AddPathFragment(request.JobId)
                    .SendingNoBody
                    .WithDefaultWipDmOptions(request)
                    .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                    .GetResponseAsync<GetJobResponse>(ctx)
                    .ConfigureAwait(false);
            }
            catch (Exception e) when (e.AddWipRequest(request))
            {
                throw;
            }
        }

        /// <summary>
        /// Copies the needed objects for the folder to the destination folder.
        /// </summary>
        /// <param name="request">Request with details for copy of folder.</param>
        /// <param name="ctx">Optional cancellation token.</param>
        /// <returns>Response with details of results of copy.</returns>
        public async Task<JsonResponse<CopyFolderResponse>> CopyFolder(CopyFolderRequest request, CancellationToken ctx)
        {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.TargetUrn, nameof(request.TargetUrn));
            Check.IsNotNull(request.SourceFolderUrn, nameof(request.SourceFolderUrn));

            using var _ = _logger.BeginScope(new RequestIdLogScope(request));
            try
            {
                return await _client
                    .BuildRequest(new CallerLocation(nameof(CopyFolder)), _logger, LogId.CopyFolder, $"Copying folder {{{UrnLog}}} to {{{TargetUrnLog}}}", request.SourceFolderUrn, request.TargetUrn)
                    .POST
                    .AddPathFragment("folders")
                    .AddPathFragment(WebUtility.UrlEncode(request.SourceFolderUrn))
                    .AddPathFragment("copy")
                    .QueryItem("targetUrn", request.TargetUrn)
                    .QueryItem("newName", WebUtility.UrlEncode(request.NewName))
                    .QueryItem("newTitle", WebUtility.UrlEncode(request.NewTitle))
                    .SendingNoBody
                    .WithDefaultWipDmOptions(request)
                    .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                    .GetResponseAsync<CopyFolderResponse>(ctx)
                    .ConfigureAwait(false);
            }
            catch (Exception e) when (e.AddWipRequest(request))
            {
                throw;
            }
        }

        /// <summary>
        /// If the user has permission to do so, moves the objects to the requested folder.
        /// </summary>
        /// <param name="request">Request containing details fo move objects.</param>
        /// <param name="ctx">Optional cancellation token.</param>
        /// <returns>Response with deteails of results of operation.</returns>
        public async Task<JsonResponse<MoveObjectsResponse>> MoveObjects(MoveObjectsRequest request, CancellationToken ctx)
        {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.VersionedFiles, nameof(request.VersionedFiles));
            Check.IsNotNull(request.StaticFiles, nameof(request.StaticFiles));

            using var _ = _logger.BeginScope(new RequestIdLogScope(request));
            try
            {
                // Each versioned file's Lineage is dereferenced for the log, so a null lineage
                // fails while the message is being built.
                return await _client
                    .BuildRequest(
                        new CallerLocation(nameof(MoveObjects)),
                        _logger,
                        LogId.MoveObjects,
                        $"Moving entities {{{UrnsLog}}}",
                        string.Join(",", request.VersionedFiles.Select(x => x.Lineage.Urn).Concat(request.StaticFiles.Select(x => x.Urn))))
                    .POST
                    .AddPathFragment("move")
                    .SendingJsonBody(request)

                    .WithDefaultWipDmOptions(request)
                    .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                    .GetResponseAsync<MoveObjectsResponse>(ctx)
                    .ConfigureAwait(false);
            }
            catch (Exception e) when (e.AddWipRequest(request))
            {
                throw;
            }
        }

        /// <summary>
        /// Creates a FileStore URN that can be used when uploading files to Autodesk in the clear. The Forma API will normally encrypt content before saving, but this
        /// URN may be used to signal Forma to save the content in the clear. Any file stored with this URN will never be able to be encrypted or accessed outside of the
        /// system. This method does not require authentication.
        /// </summary>
        /// <param name="request">Request containing enable logging option.</param>
        /// <param name="ctx">Optional cancellation token.</param>
        /// <returns>File store URN in clear text of the form 'urn:adsk.filestore:' followed by the generated file ID.</returns>
        public async Task<StringResponse> CreateFileStoreUrn(CreateFileStoreUrnRequest request, CancellationToken ctx)
        {
            Check.IsNotNull(request, nameof(request));

            using var _ = _logger.BeginScope(new RequestIdLogScope(request));
            try
            {
                return await _client
                    .BuildRequest(new CallerLocation(nameof(CreateFileStoreUrn)), _logger, LogId.CreateFileStoreUrn, $"Creating file store URN")
                    .POST
                    .AddPathFragment("filestore")
                    .AddPathFragment("urn")
                    .SendingJsonBody(request)

                    .WithDefaultWipDmOptions(request)
                    .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                    .WithHeader(Constants.AcceptHeader, Constants.AcceptPlainText)
                    .GetResponseAsStringAsync(ctx)
                    .ConfigureAwait(false);
            }
            catch (Exception e) when (e.AddWipRequest(request))
            {
                throw;
            }
        }

        /// <summary>
        /// Obtains a download URL for any file with a File URN. File URNs are returned from various API calls and can be stored and re-used for relatively long periods.
        /// However, access keys contained in URLs returned by this call are designed to be short-lived. For that reason, the access methods provided by this call
        /// should only be used to provide the URL to the client browser for the purposes of retrieving the file.
        /// </summary>
        /// <param name="request">Request containing file URN to get access for and parameters.</param>
        /// <param name="ctx">Optional cancellation token.</param>
        /// <returns>URL for file access.</returns>
        public async Task<StringResponse> GetDownloadUrl(GetDownloadUrlRequest request, CancellationToken ctx)
        {
            Check.IsNotNull(request, nameof(request));

            using var _ = _logger.BeginScope(new RequestIdLogScope(request));
            try
            {
                // The only input check is on the request itself. The URN, the file name and the
                // other options are passed on as given.
                return await _client
                    .BuildRequest(new CallerLocation(nameof(GetDownloadUrl)), _logger, LogId.GetDownloadUrl, $"Get download url {{{UrnLog}}}", request.Urn)
                    .POST
                    .AddPathFragment("downloadurl")
                    .AddPathFragment(WebUtility.UrlEncode(request.Urn))
                    .QueryItem("filename", WebUtility.UrlEncode(request.FileName))
                    .QueryItem("contentType", request.ContentType)
                    .QueryItem("inline", request.Inline)
                    .QueryItem("expiration", request.Expiration)
                    .QueryItem("singleUse", request.SingleUse)
                    .QueryItem("access", request.Access.HasValue ? Enum<UrlAccess>.ToString<JsonEnumStringAttribute>(request.Access.Value) : null)
                    .SendingNoBody

                    .WithDefaultWipDmOptions(request)
                    .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                    .GetResponseAsStringAsync(ctx)
                    .ConfigureAwait(false);
            }
            catch (Exception e) when (e.AddWipRequest(request))
            {
                throw;
            }
        }

        /// <summary>
        /// Gets the additional customer-defined key-value metadata attached to any entities represented by the given URNs. Any unknown URNs are ignored.
        /// Use this to fetch the metadata once per entity required by your data model, with the maximum amount of entities per request.
        /// Then use the returned information so you do not have to fetch it again later.
        ///
        /// The contents of the entity are not returned, just any:
        /// Generic properties that are name-value pairs.
        /// Special Autodesk-defined properties that have different names, but are returned in the same collection as the Generic properties.
        /// Custom metadata, consisting of:
        /// The client-defined data (string key/value pairs) associated with the object (custom keys must be lower-cased to be returned properly).
        /// The last time the object was updated on the server, which is separate from the sync service.
        /// The container type of the object.
        /// An optional name for the schema of the object.
        /// An optional description for the schema of the object.
        /// </summary>
        /// <param name="request">Request containing entity Urns.</param>
        /// <param name="ctx">Optional cancellation token.</param>
        /// <returns>Response containg entity data.</returns>
        public async Task<JsonResponse<List<AggregateResult>>> AggregateEntities(AggregateEntitiesRequest request, CancellationToken ctx)
        {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.Entities, nameof(request.Entities));

            using var _ = _logger.BeginScope(new RequestIdLogScope(request));
            try
            {
                // An empty entity list is allowed and is sent as is.
                return await _client
                    .BuildRequest(new CallerLocation(nameof(AggregateEntities)), _logger, LogId.AggregateEntities, $"Aggregating entities {{{UrnsLog}}}", string.Join(",", request.Entities.Select(x => x.EntityUrn)))
                    .POST
                    .AddPathFragment("entities")
                    .AddPathFragment("aggregate")
                    .SendingJsonBody(request.Entities)

                    .WithDefaultWipDmOptions(request)
                    .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                    .GetResponseAsync<List<AggregateResult>>(ctx)
                    .ConfigureAwait(false);
            }
            catch (Exception e) when (e.AddWipRequest(request))
            {
                throw;
            }
        }

        /// <summary>
        /// Gets all the properties and metadata for 1 to many entities in one call.
        /// </summary>
        /// <param name="request">Request containing entity URNs.</param>
        /// <param name="ctx">Optional cancellation token.</param>
        /// <returns>Entity information mapped to URNs, a null value in the return for a particular URN means it could not be found or the service threw an exception when processing it.</returns>
        public async Task<JsonResponse<GetEntitiesResponse>> GetEntities(GetEntitiesRequest request, CancellationToken ctx)
        {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.Urns, nameof(request.Urns));

            using var _ = _logger.BeginScope(new RequestIdLogScope(request));
            try
            {
                return await _client
                    .BuildRequest(new CallerLocation(nameof(GetEntities)), _logger, LogId.GetEntities, $"Getting entities data for {{{UrnsLog}}}", request.Urns)
                    .POST
                    .AddPathFragment("entities")
                    .AddPathFragment("get")
                    .SendingJsonBody(request.Urns.Select(x => x.ToString()))

                    .WithDefaultWipDmOptions(request)
                    .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                    .GetResponseAsync<GetEntitiesResponse>(ctx)
                    .ConfigureAwait(false);
            }
            catch (Exception e) when (e.AddWipRequest(request))
            {
                throw;
            }
        }

        /// <summary>
        /// Get entities by their path, looking up folders and lineages.
        /// </summary>
        /// <param name="request">Request containing starting folder urn and paths to find.</param>
        /// <param name="ctx">Optional cancellation token.</param>
        /// <returns>Response containing entities by path mapping. Failures to find entities are removed from the mapping returned.</returns>
        public async Task<JsonResponse<Dictionary<string, EntityVariant>>> GetEntitiesByPath(GetEntitiesByPathRequest request, CancellationToken ctx = default)
        {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.StartingFolderUrn, nameof(request.StartingFolderUrn));
            Check.IsNotNull(request.Paths, nameof(request.Paths));

            using var _ = _logger.BeginScope(new RequestIdLogScope(request));
            try
            {
                return await _client
                    .BuildRequest(new CallerLocation(nameof(GetEntitiesByPath)), _logger, LogId.GetEntitiesByPath, $"Getting entitiies by path {{Paths}} relative to {{{UrnLog}}}", request.Paths, request.StartingFolderUrn)
                    .POST
                    .AddPathFragment("entities")
                    .AddPathFragment("paths")
                    .SendingJsonBody(request)

                    .WithDefaultWipDmOptions(request)
                    .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                    .GetResponseAsync<Dictionary<string, EntityVariant>>(ctx)
                    .ConfigureAwait(false);
            }
            catch (Exception e) when (e.AddWipRequest(request))
            {
                throw;
            }
        }

        /// <summary>
        /// Rename an entity.
        /// </summary>
        /// <param name="request">Request containing entity details and new name.</param>
        /// <param name="ctx">Optional cancellation token.</param>
        /// <returns>Resonse containing details of result of operation.</returns>
        public async Task<JsonResponse<RenameEntityResponse>> RenameEntity(RenameEntityRequest request, CancellationToken ctx)
        {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.Urn, nameof(request.Urn));

            Check.IsNotNull(request.NewName, nameof(request.NewName));

            using var _ = _logger.BeginScope(new RequestIdLogScope(request));
            try
            {
                return await _client
                    .BuildRequest(new CallerLocation(nameof(RenameEntity)), _logger, LogId.RenameEntity, $"Renaming entity {{{UrnLog}}} to {{WipNewName}}", request.Urn, request.NewName)
                    .POST
                    .AddPathFragment("entities")
                    .AddPathFragment(WebUtility.UrlEncode(request.Urn))
                    .AddPathFragment("rename")
                    .QueryItem("newName", WebUtility.UrlEncode(request.NewName))
                    .QueryItem("newTitle", WebUtility.UrlEncode(request.NewTitle))
                    .QueryItem("newLineageTitle", WebUtility.UrlEncode(request.NewLineageTitle))
                    .SendingJsonBody(new object())

                    .WithDefaultWipDmOptions(request)
                    .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                    .GetResponseAsync<RenameEntityResponse>(ctx)
                    .ConfigureAwait(false);
            }
            catch (Exception e) when (e.AddWipRequest(request))
            {
                throw;
            }
        }

        /// <summary>
        /// Get the parent hierarchy of an entity.
        /// </summary>
        /// <param name="request">Request containing urn of node query parents for.</param>
        /// <param name="ctx">Optional cancellation token.</param>
        /// <returns>Parent hierarchy.</returns>
        public async Task<JsonResponse<IEnumerable<Folder>>> GetFolderParents(GetFolderParentsRequest request, CancellationToken ctx)
        {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.Urn, nameof(request.Urn));

            using var _ = _logger.BeginScope(new RequestIdLogScope(request));
            try
            {
                return await _client
                    .BuildRequest(new CallerLocation(nameof(GetFolderParents)), _logger, LogId.GetFolderParents, $"Getting parent hierarchy of {{{UrnLog}}}", request.Urn)
                    .GET
                    .AddPathFragment("folders")
                    .AddPathFragment(WebUtility.UrlEncode(request.Urn))
                    .AddPathFragment("parents")
                    .SendingNoBody

                    .WithDefaultWipDmOptions(request)
                    .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                    .GetResponseAsync<IEnumerable<Folder>>(ctx)
                    .ConfigureAwait(false);
            }
            catch (Exception e) when (e.AddWipRequest(request))
            {
                throw;
            }
        }

        /// <summary>
        /// Assigns a policy to the specified entities.
        /// </summary>
        /// <param name="request">Request containing setails of request to assign policy to lineages.</param>
        /// <param name="ctx">Optional calcellation token.</param>
        /// <returns>Response containing details on jobs created for the urns.</returns>
        public async Task<JsonResponse<List<NodeJob>>> AssignPolicy(AssignPolicyRequest request, CancellationToken ctx)
        {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.PolicyId, nameof(request.PolicyId));
            Check.IsNotNull(request.Urns, nameof(request.Urns));

            using var _ = _logger.BeginScope(new RequestIdLogScope(request));
            try
            {
                // This template is built by concatenation and not by interpolation. The single
                // braces stay literal, giving the placeholders "{AcmPolicyId}" and "{WipDmUrns}".
                return await _client
                    .BuildRequest(new CallerLocation(nameof(AssignPolicy)), _logger, LogId.AssignPolicy, "Assigning policy {AcmPolicyId} to {" + UrnsLog + "}", request.PolicyId, request.Urns)
                    .POST
                    .AddPathFragment("policies")
                    .AddPathFragment(WebUtility.UrlEncode(request.PolicyId))
                    .AddPathFragment("assign")
                    .SendingJsonBody(request.Urns.Select(x => x.ToString()).ToArray())

                    .WithDefaultWipDmOptions(request)
                    .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                    .GetResponseAsync<List<NodeJob>>(ctx)
                    .ConfigureAwait(false);
            }
            catch (Exception e) when (e.AddWipRequest(request))
            {
                throw;
            }
        }

        /// <summary>
        /// Gets the policies for an entity. Policies are always descendants of a domain.
        /// </summary>
        /// <param name="request">Request containing urn of entity to get metadata for.</param>
        /// <param name="ctx">Optional cancellation token.</param>
        /// <returns>Response containing information about associated polices for entity.</returns>
        public async Task<JsonResponse<IEnumerable<string>>> GetPolicies(GetPoliciesRequest request, CancellationToken ctx)
        {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.Urn, nameof(request.Urn));

            using var _ = _logger.BeginScope(new RequestIdLogScope(request));
            try
            {
                return await _client
                    .BuildRequest(new CallerLocation(nameof(GetPolicies)), _logger, LogId.GetPolicies, $"Getting policies for {{{UrnLog}}}", request.Urn)
                    .GET
                    .AddPathFragment("policies")
                    .AddPathFragment(WebUtility.UrlEncode(request.Urn))
                    .SendingNoBody

                    .WithDefaultWipDmOptions(request)
                    .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                    .GetResponseAsync<IEnumerable<string>>(ctx)
                    .ConfigureAwait(false);
            }
            catch (Exception e) when (e.AddWipRequest(request))
            {
                throw;
            }
        }

        /// <summary>
        /// Update the properties for a group of versioned files, lineages, folders, or statics.
        /// </summary>
        /// <param name="request">Request containing URN and properties update to apply to entities.</param>
        /// <param name="ctx">Optional cancellation token.</param>
        /// <returns>Response containing more detailed entity information.</returns>
        public async Task<JsonResponse<UpdateEntitiesPropertiesResponse>> UpdateEntitiesProperties(UpdateEntitiesPropertiesRequest request, CancellationToken ctx)
        {
            Check.IsNotNull(request, nameof(request));
            Check.IsNotNull(request.EntitiesForUpdate, nameof(request.EntitiesForUpdate));

            using var _ = _logger.BeginScope(new RequestIdLogScope(request));
            try
            {
                return await _client
                    .BuildRequest(new CallerLocation(nameof(UpdateEntitiesProperties)), _logger, LogId.UpdateEntitiesProperties, $"Updating entities properties {{{UrnsLog}}}", string.Join(",", request.EntitiesForUpdate.Select(x => x.NodeUrn)))
                    .POST
                    .AddPathFragment("entities")
                    .AddPathFragment("properties")
                    .SendingJsonBody(request.EntitiesForUpdate)
                    .WithDefaultWipDmOptions(request)
                    .WithExceptionOnFailure(new WipDmExceptionMarshaller())
                    .GetResponseAsync<UpdateEntitiesPropertiesResponse>(ctx)
                    .ConfigureAwait(false);
            }
            catch (Exception e) when (e.AddWipRequest(request))
            {
                throw;
            }
        }

        #endregion Folders
    }
}
