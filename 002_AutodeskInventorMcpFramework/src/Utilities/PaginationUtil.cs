/*
 * Paginates in-memory lists for MCP tool replies. PaginationRequest clamps the requested page and
 * size, Paginate slices the source by them and computes the metadata, and PaginatedItems carries
 * both as the items and pagination members. For 120 items at size 50 there are 3 pages; page 2
 * skips 50, returns 50 items, and reports next page 3 with 20 remaining.
 */
using System.Text.Json.Serialization;

namespace Autodesk.Inventor.McpFramework.Utilities;

/// <summary>
/// Pagination request for list-returning MCP tools, which emit a uniform
/// <c>{ items, pagination }</c> payload.
/// </summary>
public sealed class PaginationRequest
{
    public const int MaxPageSize = 50;

    [JsonPropertyName("pageNumber")]
    public int PageNumber { get; }

    [JsonPropertyName("pageSize")]
    public int PageSize { get; }

    public PaginationRequest(int pageNumber = 1, int pageSize = MaxPageSize)
    {
        // A page number below 1 becomes 1; a size below 1 falls back to MaxPageSize and larger
        // sizes are capped, so both 0 and 80 give 50.
        PageNumber = pageNumber < 1 ? 1 : pageNumber;
        PageSize = pageSize < 1
            ? MaxPageSize
            : Math.Min(pageSize, MaxPageSize);
    }
}

public sealed class PaginationMetadata
{
    [JsonPropertyName("pageNumber")]
    public int PageNumber { get; init; }

    [JsonPropertyName("pageSize")]
    public int PageSize { get; init; }

    [JsonPropertyName("totalCount")]
    public int TotalCount { get; init; }

    [JsonPropertyName("totalPages")]
    public int TotalPages { get; init; }

    [JsonPropertyName("hasNextPage")]
    public bool HasNextPage { get; init; }

    [JsonPropertyName("nextPageNumber")]
    public int? NextPageNumber { get; init; }

    [JsonPropertyName("remainingCount")]
    public int RemainingCount { get; init; }
}

public sealed class PaginatedItems<T>
{
    [JsonPropertyName("items")]
    public List<T> Items { get; init; } = [];

    [JsonPropertyName("pagination")]
    public PaginationMetadata Pagination { get; init; } = new();
}

/// <summary>
/// Slices an in-memory materialised collection into a page plus a
/// <see cref="PaginationMetadata"/> envelope.
/// </summary>
public static class PaginationUtil
{
    public static PaginatedItems<T> Paginate<T>(IReadOnlyList<T> source, PaginationRequest request)
    {
        PaginationRequest effective = request ?? new PaginationRequest();

        int totalCount = source?.Count ?? 0;
        int pageSize = effective.PageSize;
        // Pages round up, so 101 items at size 50 give 3 pages; a null or empty source gives 0.
        int totalPages = pageSize == 0 || totalCount == 0
            ? 0
            : (int)Math.Ceiling(totalCount / (double)pageSize);

        int pageNumber = Math.Max(1, effective.PageNumber);
        int skip = (pageNumber - 1) * pageSize;

        // A page past the end yields an empty list while the metadata still echoes the requested
        // page, with no next page.
        List<T> items = source is null || totalCount == 0 || skip >= totalCount
            ? []
            : source.Skip(skip).Take(pageSize).ToList();

        // RemainingCount counts the items after this page and never goes negative: page 3 of 120
        // at size 50 gives max(0, 120 - 150) = 0.
        var pagination = new PaginationMetadata
        {
            PageNumber = pageNumber,
            PageSize = pageSize,
            TotalCount = totalCount,
            TotalPages = totalPages,
            HasNextPage = pageNumber < totalPages,
            NextPageNumber = pageNumber < totalPages ? pageNumber + 1 : null,
            RemainingCount = Math.Max(0, totalCount - (pageNumber * pageSize)),
        };

        return new PaginatedItems<T>
        {
            Items = items,
            Pagination = pagination,
        };
    }
}
