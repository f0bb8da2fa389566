using AddinNETFramework;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace Autodesk.InventorAddins.Common
{
    /// <summary>
    /// Options that control HTTP request behavior.
    /// </summary>
    public sealed class HttpOptions
    {
        /// <summary>
        /// Number of retry attempts after the initial request (0 = no retries).
        /// </summary>
        public int MaxRetryAttempts { get; set; } = 3;

        /// <summary>
        /// Initial backoff delay in milliseconds before the first retry.
        /// </summary>
        public int InitialBackoffMs { get; set; } = 1000;

        /// <summary>
        /// Multiplier applied to delay on each retry.
        /// </summary>
        public double BackoffMultiplier { get; set; } = 2.0;

        /// <summary>
        /// Maximum delay in milliseconds between retries.
        /// </summary>
        public int MaxBackoffMs { get; set; } = 8000;

        /// <summary>
        /// When true, only HTTPS URIs are accepted. Default is true for security.
        /// Set to false only for local development when a TLS endpoint is not available.
        /// </summary>
        public bool RequireHttps { get; set; } = true;

        /// <summary>
        /// Request timeout. Defaults to 5 minutes to handle large uploads.
        /// </summary>
        public TimeSpan Timeout { get; set; } = TimeSpan.FromMinutes(5);

        /// <summary>
        /// When true, automatically adds an OAuth bearer token from the active A360 login.
        /// </summary>
        public bool UseAutoBearerToken { get; set; }
    }

    /// <summary>
    /// Result of an HTTP request.
    /// </summary>
    public sealed class HttpResult
    {
        /// <summary>
        /// True if the HTTP response indicates success (2xx status code).
        /// </summary>
        public bool IsSuccess { get; set; }

        /// <summary>
        /// HTTP status code, if a response was received.
        /// </summary>
        public HttpStatusCode StatusCode { get; set; }

        /// <summary>
        /// Response body as a string, or empty on failure.
        /// </summary>
        public string Body { get; set; }

        /// <summary>
        /// Exception if the request failed (e.g., network error, timeout, cancellation).
        /// </summary>
        public Exception Exception { get; set; }
    }

    /// <summary>
    /// Provides HTTP operations for HTTPS endpoints with timeout and retry support.
    /// Reuses a single HttpClient for the helper's lifetime to avoid socket exhaustion.
    /// </summary>
    public sealed class HttpHelper : IDisposable
    {
        /// <summary>
        /// SetOptions replaces this object as a whole. A request in flight reads the field at each
        /// step, so a change mid-request applies to its later attempts.
        /// </summary>
        private HttpOptions _options;
        private readonly HttpClient _httpClient;
        private bool _disposed;

        /// <summary>
        /// Creates an HTTP helper. The single HttpClient is shared for the lifetime of this instance.
        /// </summary>
        /// <param name="options">Options; if null, default HttpOptions are used.</param>
        public HttpHelper(HttpOptions options = null)
        {
            // Cloned so later edits to the caller's object do not affect this helper.
            _options = CloneOptions(options);
            _httpClient = CreateHttpClient();
        }

        /// <summary>
        /// Sets options used by subsequent requests.
        /// </summary>
        public void SetOptions(HttpOptions options)
        {
            ThrowIfDisposed();
            _options = CloneOptions(options);
        }

        /// <summary>
        /// Sends an HTTP request asynchronously with optional retry for transient failures.
        /// </summary>
        /// <param name="request">Request message (caller retains ownership of request).</param>
        /// <param name="cancellationToken">Optional cancellation token.</param>
        /// <returns>Result with IsSuccess, StatusCode, Body, and Exception.</returns>
        public async Task<HttpResult> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken = default(CancellationToken))
        {
            ThrowIfDisposed();

            // Bad input comes back as a failed result. Only a disposed helper throws.
            if (request == null || request.RequestUri == null)
            {
                return new HttpResult
                {
                    IsSuccess = false,
                    StatusCode = default(HttpStatusCode),
                    Body = string.Empty,
                    Exception = new ArgumentException("Request URI is required.")
                };
            }

            // The token goes on the caller's own request, so every attempt copies it. An
            // Authorization header that is already present is left alone.
            HttpResult tokenError = TryApplyAutoBearerToken(request, _options);
            if (tokenError != null)
            {
                return tokenError;
            }

            if (_options.RequireHttps && !IsSecureUrl(request.RequestUri))
            {
                return new HttpResult
                {
                    IsSuccess = false,
                    StatusCode = default(HttpStatusCode),
                    Body = string.Empty,
                    Exception = new InvalidOperationException("Rejected insecure URL scheme (must be https://).")
                };
            }

            // With the defaults (1000 ms, x2.0, cap 8000), the retries wait 1000, 2000 and 4000
            // ms. Further waits stay at 8000.
            int delayMs = _options.InitialBackoffMs;
            HttpResult lastResult = null;
            byte[] retryBodyBytes = null;
            MediaTypeHeaderValue retryContentType = null;

            // Only string and byte-array bodies are buffered once, so every attempt gets a fresh
            // copy of the same bytes. Other content is sent as it stands on the first attempt.
            if (request.Content != null && CanRetrySameRequestBody(request))
            {
                retryBodyBytes = await request.Content.ReadAsByteArrayAsync(cancellationToken).ConfigureAwait(false);
                // Content-Type is the only content header carried into the rebuilt body.
                retryContentType = request.Content.Headers.ContentType;
            }

            // Attempts run from 0 to MaxRetryAttempts, so 3 means up to 4 sends. A negative value
            // sends nothing.
            for (int attempt = 0; attempt <= _options.MaxRetryAttempts; attempt++)
            {
                if (attempt > 0)
                {
                    // This wait sits outside the try, so cancelling during it throws to the caller
                    // instead of returning a result.
                    await Task.Delay(delayMs, cancellationToken).ConfigureAwait(false);
                    // The cast truncates. A multiplier below 1 shrinks the delay on each retry.
                    delayMs = Math.Min((int)(delayMs * _options.BackoffMultiplier), _options.MaxBackoffMs);
                }

                try
                {
                    // An HttpRequestMessage can be sent only once, so each attempt builds its own.
                    using (HttpRequestMessage attemptRequest = CreateAttemptRequest(request, retryBodyBytes, retryContentType, attempt))
                    {
                        using (CancellationTokenSource cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
                        {
                            // ResponseContentRead means the timeout covers both the send and
                            // buffering the response body.
                            cts.CancelAfter(_options.Timeout);
                            using (HttpResponseMessage response = await _httpClient.SendAsync(attemptRequest, HttpCompletionOption.ResponseContentRead, cts.Token).ConfigureAwait(false))
                            {
                                string body = response.Content != null
                                    ? await response.Content.ReadAsStringAsync().ConfigureAwait(false)
                                    : string.Empty;

                                lastResult = new HttpResult
                                {
                                    IsSuccess = response.IsSuccessStatusCode,
                                    StatusCode = response.StatusCode,
                                    Body = body ?? string.Empty
                                };

                                // A non-transient error such as 404 returns at once, with
                                // IsSuccess false and no Exception.
                                if (response.IsSuccessStatusCode || !IsTransientHttpStatus((int)response.StatusCode))
                                {
                                    return lastResult;
                                }

                                if (attempt == _options.MaxRetryAttempts)
                                {
                                    return lastResult;
                                }

                                // Unbuffered bodies cannot be resent, so a transient status is
                                // returned as it stands.
                                if (!CanRetrySameRequestBody(request))
                                {
                                    return lastResult;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex) when (attempt < _options.MaxRetryAttempts && CanRetrySameRequestBody(request))
                {
                    // Retry on transient errors
                    lastResult = new HttpResult
                    {
                        IsSuccess = false,
                        StatusCode = default(HttpStatusCode),
                        Body = string.Empty,
                        Exception = ex
                    };
                    continue;
                }
                catch (Exception ex)
                {
                    return new HttpResult
                    {
                        IsSuccess = false,
                        StatusCode = default(HttpStatusCode),
                        Body = string.Empty,
                        Exception = ex
                    };
                }
            }

            // Every final attempt returns from inside the loop, so this fallback is reached only
            // when the loop never runs.
            return lastResult ?? new HttpResult
            {
                IsSuccess = false,
                StatusCode = default(HttpStatusCode),
                Body = string.Empty,
                Exception = new InvalidOperationException("HTTP request failed after retries.")
            };
        }

        /// <summary>
        /// Posts multipart form data to a URL (e.g., file upload). Uses a shared HttpClient; supports per-part headers via the content.
        /// </summary>
        /// <param name="url">HTTPS endpoint URL.</param>
        /// <param name="createMultipartContent">Factory that creates the multipart content; it is called again for each retry. Parts can use content.Headers.Add for per-part headers.</param>
        /// <param name="headers">Optional request headers.</param>
        /// <param name="cancellationToken">Optional cancellation token.</param>
        /// <returns>Result with IsSuccess, StatusCode, Body, and Exception.</returns>
        public async Task<HttpResult> PostMultipartAsync(Uri url, Func<HttpContent> createMultipartContent, IDictionary<string, string> headers = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            ThrowIfDisposed();

            if (url == null)
            {
                return new HttpResult
                {
                    IsSuccess = false,
                    StatusCode = default(HttpStatusCode),
                    Body = string.Empty,
                    Exception = new ArgumentException("Upload URL is required.")
                };
            }

            if (createMultipartContent == null)
            {
                return new HttpResult
                {
                    IsSuccess = false,
                    StatusCode = default(HttpStatusCode),
                    Body = string.Empty,
                    Exception = new ArgumentException("Multipart content factory is required.")
                };
            }

            if (_options.RequireHttps && !IsSecureUrl(url))
            {
                return new HttpResult
                {
                    IsSuccess = false,
                    StatusCode = default(HttpStatusCode),
                    Body = string.Empty,
                    Exception = new InvalidOperationException("Rejected insecure URL scheme (must be https://).")
                };
            }

            int delayMs = _options.InitialBackoffMs;
            HttpResult lastResult = null;

            for (int attempt = 0; attempt <= _options.MaxRetryAttempts; attempt++)
            {
                if (attempt > 0)
                {
                    await Task.Delay(delayMs, cancellationToken).ConfigureAwait(false);
                    delayMs = Math.Min((int)(delayMs * _options.BackoffMultiplier), _options.MaxBackoffMs);
                }

                try
                {
                    // The factory is called once per attempt, and each attempt's content and
                    // request are disposed after it.
                    using (HttpContent multipartContent = createMultipartContent())
                    using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url) { Content = multipartContent })
                    {
                        // Content headers such as Content-Type are rejected by request headers and
                        // dropped, so set them on the parts.
                        ApplyHeaders(request, headers);

                        // Unlike SendAsync, the token is looked up on every attempt. Losing the
                        // login between retries ends the upload with a token error.
                        HttpResult tokenError = TryApplyAutoBearerToken(request, _options);
                        if (tokenError != null)
                        {
                            return tokenError;
                        }

                        using (CancellationTokenSource cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
                        {
                            cts.CancelAfter(_options.Timeout);
                            using (HttpResponseMessage response = await _httpClient.SendAsync(request, HttpCompletionOption.ResponseContentRead, cts.Token).ConfigureAwait(false))
                            {
                                string body = response.Content != null
                                    ? await response.Content.ReadAsStringAsync().ConfigureAwait(false)
                                    : string.Empty;

                                lastResult = new HttpResult
                                {
                                    IsSuccess = response.IsSuccessStatusCode,
                                    StatusCode = response.StatusCode,
                                    Body = body ?? string.Empty
                                };

                                if (response.IsSuccessStatusCode || !IsTransientHttpStatus((int)response.StatusCode))
                                {
                                    return lastResult;
                                }

                                if (attempt == _options.MaxRetryAttempts)
                                {
                                    return lastResult;
                                }
                                // Retry transient upload failure by creating new multipart content on next loop iteration.
                            }
                        }
                    }
                }
                catch (Exception ex) when (attempt < _options.MaxRetryAttempts)
                {
                    lastResult = new HttpResult
                    {
                        IsSuccess = false,
                        StatusCode = default(HttpStatusCode),
                        Body = string.Empty,
                        Exception = ex
                    };
                    continue;
                }
                catch (Exception ex)
                {
                    return new HttpResult
                    {
                        IsSuccess = false,
                        StatusCode = default(HttpStatusCode),
                        Body = string.Empty,
                        Exception = ex
                    };
                }
            }

            return lastResult ?? new HttpResult
            {
                IsSuccess = false,
                StatusCode = default(HttpStatusCode),
                Body = string.Empty,
                Exception = new InvalidOperationException("Upload failed after retries.")
            };
        }

        private static void ApplyHeaders(HttpRequestMessage request, IDictionary<string, string> headers)
        {
            if (headers == null)
            {
                return;
            }

            foreach (KeyValuePair<string, string> kv in headers)
            {
                // A key that is already present gets the new value appended, not replaced.
                request.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
            }
        }

        /// <summary>
        /// Returns true if the URI uses the https scheme.
        /// </summary>
        public static bool IsSecureUrl(Uri uri)
        {
            return uri != null && uri.Scheme.Equals(Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns true for status codes that indicate a transient failure worth retrying (e.g., 429, 5xx).
        /// </summary>
        public static bool IsTransientHttpStatus(int statusCode)
        {
            // 429 and 500–599 are retried. Every other status, 408 included, is returned
            // immediately.
            return statusCode == 429 || (statusCode >= 500 && statusCode < 600);
        }

        /// <summary>
        /// Releases the underlying HttpClient. Call when the helper is no longer needed.
        /// </summary>
        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            // The flag is set first, so repeat calls return early.
            _disposed = true;
            _httpClient.Dispose();
        }

        private static HttpOptions CloneOptions(HttpOptions options)
        {
            if (options == null)
            {
                return new HttpOptions();
            }

            // Every property must be copied here. A property added to HttpOptions but missed here
            // silently reverts to its default.
            return new HttpOptions
            {
                MaxRetryAttempts = options.MaxRetryAttempts,
                InitialBackoffMs = options.InitialBackoffMs,
                BackoffMultiplier = options.BackoffMultiplier,
                MaxBackoffMs = options.MaxBackoffMs,
                RequireHttps = options.RequireHttps,
                Timeout = options.Timeout,
                UseAutoBearerToken = options.UseAutoBearerToken
            };
        }

        private static HttpResult TryApplyAutoBearerToken(HttpRequestMessage request, HttpOptions options)
        {
            if (!options.UseAutoBearerToken)
            {
                return null;
            }

            // A caller-supplied Authorization header wins, and no token lookup is made.
            if (request.Headers.Authorization != null)
            {
                return null;
            }

            string accessToken;
            if (!TryGetOAuth2AccessToken(out accessToken))
            {
                return new HttpResult
                {
                    IsSuccess = false,
                    StatusCode = default(HttpStatusCode),
                    Body = string.Empty,
                    Exception = new InvalidOperationException("OAuth bearer token is not available.")
                };
            }

            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
            return null;
        }

        private static bool TryGetOAuth2AccessToken(out string accessToken)
        {
            accessToken = string.Empty;

            A360LoginManager loginManager = A360LoginManager.GetInstance();
            if (loginManager == null || !loginManager.IsLoginValid())
            {
                return false;
            }

            string token = loginManager.GetOAuth2AccessToken();
            if (string.IsNullOrWhiteSpace(token))
            {
                return false;
            }

            // Strips an optional "Bearer " prefix so the header does not become "Bearer Bearer
            // abc". For example, " Bearer abc " becomes "abc".
            accessToken = token.Trim();
            if (accessToken.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
            {
                accessToken = accessToken.Substring("Bearer ".Length).Trim();
            }

            // Fails if nothing is left after trimming.
            return accessToken.Length > 0;
        }

        private static HttpClient CreateHttpClient()
        {
            // net48 has no SocketsHttpHandler (nor its pooled-connection lifetime).
            var handler = new HttpClientHandler();

            // Disposing the client also disposes the handler and its connection pool.
            var client = new HttpClient(handler, disposeHandler: true);
            // Each request applies its own timeout from the options.
            client.Timeout = System.Threading.Timeout.InfiniteTimeSpan;
            return client;
        }

        private void ThrowIfDisposed()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(nameof(HttpHelper));
            }
        }

        private static bool CanRetrySameRequestBody(HttpRequestMessage request)
        {
            if (request.Content == null)
            {
                // No body means there is nothing to resend.
                return true;
            }

            // StringContent derives from ByteArrayContent, so subclasses such as
            // FormUrlEncodedContent pass as well.
            return request.Content is StringContent || request.Content is ByteArrayContent;
        }

        private static HttpRequestMessage CreateAttemptRequest(HttpRequestMessage request, byte[] retryBodyBytes, MediaTypeHeaderValue retryContentType, int attempt)
        {
            HttpRequestMessage attemptRequest = new HttpRequestMessage(request.Method, request.RequestUri);

            // Only request headers are copied. Version and Options take their defaults on each
            // attempt.
            foreach (KeyValuePair<string, IEnumerable<string>> header in request.Headers)
            {
                attemptRequest.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }

            if (retryBodyBytes != null)
            {
                ByteArrayContent byteContent = new ByteArrayContent(retryBodyBytes);
                if (retryContentType != null)
                {
                    byteContent.Headers.ContentType = retryContentType;
                }

                attemptRequest.Content = byteContent;
                return attemptRequest;
            }

            if (attempt == 0 && request.Content != null)
            {
                // Content that was not buffered is attached to the first attempt only.
                attemptRequest.Content = request.Content;
            }

            return attemptRequest;
        }
    }
}
