/*
 * Tool reply envelope serialized as success, message and data; ResultWithPages adds the pagination
 * metadata that PaginationUtil produces.
 */
using System.Text.Json.Serialization;

namespace Autodesk.Inventor.McpFramework.Utilities;

public class Result<T>
{
    [JsonPropertyName("success")]
    public bool Success { get; set; }
    [JsonPropertyName("message")]
    public string Message { get; set; }
    [JsonPropertyName("data")]
    public T Data { get; set; }
}

public class ResultWithPages<T> : Result<T>
{
    [JsonPropertyName("pagination")]
    public PaginationMetadata Pagination { get; set; }
}
