/*
 * Runs one cloud translation of an item from request to local file. It reads a namespace from the
 * WIP service, builds an export request from the output type and optional advanced options,
 * fetches the item's design description, and registers the export with the derivatives service. It
 * then polls the export manifest on a background task under a time limit and downloads the
 * finished derivative into the output folder. An identifier computed from the advanced options is
 * embedded in the export request and later used to pick the matching manifest entry. Failures
 * inside the main try block come back as a Failed response, and an unusable export object as
 * NotSupported.
 */
using System;
using System.Threading;
using System.IO;
using Autodesk.Extensions;
using Autodesk.DriveTranslation.Authentication;
using Autodesk.DriveTranslation.RemoteServices;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Derivatives.Client.Entities.DesignDescription;
using System.Globalization;

namespace Autodesk.DriveTranslation
{
    /// <summary>
    /// translatonhelper
    /// </summary>
    internal class TranslationHelper
    {
        /// <summary>
        /// Both clients come from the same authentication: _wipClient supplies the namespace and
        /// the design description, _dsClient registers exports, reads manifests and streams
        /// derivative content.
        /// </summary>
        private readonly WipServiceConnection _wipClient;
        private readonly DerivativesServiceConnection _dsClient;
        /// <summary>
        /// Upper bound in seconds on the whole wait after triggering, 7200 s being two hours; with
        /// a poll every 5000 ms that allows about 1440 status checks.
        /// </summary>
        private const double check_status_timeOut = 7200d;
        private const int check_status_requestInterval = 5000;

        /// <summary>
        /// The factory results are checked for null right after creation, so a helper is never left
        /// holding a missing client.
        /// </summary>
        public TranslationHelper(IAuthentication authentication)
        {
            _wipClient = WipConnectionFactory.Create(authentication);
            _dsClient = DerivativeConnectionFactory.Create(authentication);

            Check.IsNotNull(_wipClient, nameof(_wipClient));
            Check.IsNotNull(_dsClient, nameof(_dsClient));
        }

        /// <summary>
        /// The steps run in a fixed order because each feeds the next: the namespace goes to every
        /// derivatives call, advancedOptionsId selects the manifest entry while polling, and the
        /// manifest's Urn names the file to download.
        /// </summary>
        public TranslationResponse TranslateItem(
            string itemUrn,
            string fileName,
            string outputType,
            string outputFolderPath,
            IEnumerable<KeyValuePair<string, string>> customParameters,
            CancellationToken cancellationToken)
        {


            //get acm namespace
            var acmNamespace = _wipClient.GetSystemData(cancellationToken)?.AcmNamespace;
            // GetSystemData runs before the try block, so an exception from it reaches the caller;
            // only a null namespace is turned into a Failed response here.
            if(acmNamespace == null)
            {
                //failed to get the namespace
                return new TranslationResponse 
                {
                    LocalPath = null,
                    Status = TranslationResponse.TranslationStatus.Failed
                };
            }

            try
            {
                //check custom parameters
                string advancedOptions = null;
                string channel = null;
                bool force = false;

                if (customParameters != null)
                {
                    // Keys match case-insensitively, unknown keys are ignored, and a repeated key
                    // keeps its last value.
                    foreach (var p in customParameters)
                    {
                        if (p.Key.Equals("advanced", StringComparison.OrdinalIgnoreCase))
                        {
                            advancedOptions = p.Value;
                        }
                        else if (p.Key.Equals("channel", StringComparison.OrdinalIgnoreCase))
                        {
                            channel = p.Value;
                        }
                        else if (p.Key.Equals("force", StringComparison.OrdinalIgnoreCase))
                        {
                            // Only the text "true", in any case, sets force; values such as "1" or
                            // "yes" leave it false.
                            force = p.Value.Equals("true", StringComparison.OrdinalIgnoreCase);
                        }
                    }
                }

                //create export object
                string advancedOptionsId = null;
                var exportTo = BuildExportObject(outputType, advancedOptions, out advancedOptionsId);
                // An empty object comes back when the advanced options parse to something other
                // than a JSON object, such as "[1]", and is reported as NotSupported; text that is
                // not valid JSON throws instead and ends as Failed.
                if (exportTo == null || exportTo.Count == 0)
                {
                    //failed to get the export object
                    //meaning the translation is not supporte
                    return new TranslationResponse
                    {
                        LocalPath = null,
                        Status = TranslationResponse.TranslationStatus.NotSupported
                    };
                }

                //get design description
                var designDescription = GetDesignDescription(itemUrn, cancellationToken);
                if (designDescription == null)
                {
                    throw new TranslationException("Failed to get design description of the item.");
                }

                //trigger the translation
                var res = TriggerTranslation(itemUrn, designDescription, exportTo, force, channel, acmNamespace, cancellationToken);
                // The registration counts as accepted only when its result is "Success" or
                // "Created", ignoring case; a null result, from a missing response or body, is a
                // failure.
                if (res == null || (!res.Equals("Success", StringComparison.OrdinalIgnoreCase) && !res.Equals("Created", StringComparison.OrdinalIgnoreCase)))
                {
                    throw new TranslationException("Failed to trigger the translation.");
                }

                //wait for complete
                var waitCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
                // Polling runs on a thread-pool task so this thread can wait with a time limit;
                // waitCts is linked to the caller's token, so either the caller cancelling or the
                // timeout below stops the loop.
                var tWaitForTranslationComplete = System.Threading.Tasks.Task.Run(() =>
                {
                    return WaitForTranslationComplete(itemUrn.ToString(), outputType, advancedOptionsId, acmNamespace, waitCts.Token);
                });

                // The wait is bounded here because the polling loop never ends on its own. On
                // timeout the background task is cancelled as well.
                if (!tWaitForTranslationComplete.Wait(TimeSpan.FromSeconds(check_status_timeOut), cancellationToken))
                {
                    // Cancelling the linked source makes the polling loop throw at its next
                    // cancellation check, so it does not keep calling the service after this
                    // method has given up.
                    waitCts.Cancel();
                    throw new TranslationException($"Timeout! Translation could not finish within {check_status_timeOut} second.");
                }
                waitCts.Dispose();

                // If the polling task faulted, for example on a service exception, Result rethrows
                // it wrapped in an AggregateException, which the catch below turns into Failed.
                var manifest = tWaitForTranslationComplete.Result;
                // The loop also returns on "failed" and "timeout", so only a "success" status,
                // ignoring case, continues to the download.
                if (manifest.Status?.Equals("success", StringComparison.OrdinalIgnoreCase) != true)
                {
                    //'Failed', 'Timeout'
                    throw new TranslationException($"Some error occurs during the translation. Error status is '{manifest.Status}'");
                }

                //download the result
                var derivativeUrn = manifest.Urn;
                if (string.IsNullOrEmpty(derivativeUrn)) {
                    throw new TranslationException("Could not get the derivative URN for downloading.");
                }
                if (!Directory.Exists(outputFolderPath))
                {
                    Directory.CreateDirectory(outputFolderPath);
                }

                //there is no extension information, so we need to append from manifest
                var localfile = Path.Combine(outputFolderPath, Path.GetFileNameWithoutExtension(fileName) + Path.GetExtension(derivativeUrn));
                // The name keeps the caller's base name and takes the extension from the
                // derivative URN: fileName "bracket.f3d" with a URN ending in "output.stp" saves
                // as "bracket.stp" in outputFolderPath.
                var dRes = DownloadDerivative(derivativeUrn, localfile, acmNamespace, cancellationToken);
                if (!dRes)
                {
                    throw new TranslationException($"Failed to download the derivative '{derivativeUrn}'.");
                }

                return new TranslationResponse
                {
                    LocalPath = localfile,
                    Status = TranslationResponse.TranslationStatus.Success
                };

            }
            catch
            {
                return new TranslationResponse
                {
                    LocalPath = null,
                    Status = TranslationResponse.TranslationStatus.Failed
                };
            }
        }

        /// <summary>
        /// build the export object
        /// </summary>
        /// <param name="exportType"></param>
        /// <param name="rawOptions"></param>
        /// <param name="optionsIdentifier"></param>
        /// <returns></returns>
        private static JObject BuildExportObject(string exportType, string rawOptions, out string optionsIdentifier)
        {
            // Without options, advancedOption stays null, optionsIdentifier stays null, and the
            // request carries "advanced": null.
            JObject advancedOption = null;
            optionsIdentifier = null;

            //parse rawOptions to advanced object
            if (!string.IsNullOrEmpty(rawOptions))
            {
                //amend the options
                advancedOption = JToken.Parse(rawOptions) as JObject;
                // JToken.Parse throws on text that is not valid JSON; only valid JSON that is not
                // an object reaches this branch.
                if (advancedOption == null)
                {
                    //failed to parse the options
                    return new JObject();
                }
                var optionsStr = advancedOption.ToString();
                var bytes = Encoding.UTF8.GetBytes(optionsStr);
                // The identifier is the Base64 of the re-serialized options with '=' padding
                // trimmed; for "{}" the bytes 7B 7D encode to "e30=", giving "e30". Since it comes
                // from the parsed object, whitespace in rawOptions does not change it, but key
                // order does.
                optionsIdentifier = Convert.ToBase64String(bytes, Base64FormattingOptions.None).TrimEnd('=');

                // The identifier is added after it is computed, so it covers only the caller's
                // options; the service keeps it in the manifest entry, where DesignManifestParser
                // reads it back as OptionsKey.
                advancedOption.Add(DesignManifestItem.advanced_options_key, JToken.FromObject(optionsIdentifier));
            }

            var to = new JObject
            {
                new JProperty("type", JToken.FromObject(exportType)),
                new JProperty("advanced", advancedOption)
            };
            // Resulting shape: {"to":[{"type":exportType,"advanced":options}]}, a single target
            // per request.
            var exportObj = new JObject
            {
                new JProperty("to", new JArray() { to }),
            };
            return exportObj;
        }

        /// <summary>
        ///  Get the Design Description
        /// </summary>
        /// <param name="itemUrn"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        private DesignDescriptionRoot GetDesignDescription(string itemUrn, CancellationToken cancellationToken)
        {
            // Each call produces a new request id: a fixed prefix followed by a fresh GUID.
            string GetRequestId()
            {
                string inputString = Guid.NewGuid().ToString();
                return "Fusion_AnyCAD_"+inputString;
            }

            var value = _wipClient.GetDesignDescription(itemUrn, GetRequestId(), cancellationToken);
            // The parser returns null on any failure, which TranslateItem turns into a
            // TranslationException.
            var res = Autodesk.DriveTranslation.DesignDescriptionParser.Parse(value);
            return res;
        }

        /// <summary>
        /// Call the API to trigger the backend translation
        /// </summary>
        /// <param name="itemUrn"></param>
        /// <param name="designDescription"></param>
        /// <param name="exportTo"></param>
        /// <param name="bForce"></param>
        /// <param name="channel"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        private string TriggerTranslation(string itemUrn, 
            DesignDescriptionRoot designDescription, 
            JObject exportTo, bool bForce, string channel, string acmNamespace, CancellationToken cancellationToken)
        {
            var re = _dsClient.RegisterExportDesign(itemUrn, designDescription, exportTo, bForce, channel, acmNamespace, cancellationToken);
            // Yields null when the service returned no response or no body, which TranslateItem
            // treats as a failed trigger.
            var res = re?.Body?.Result;
            return res;
        }

        /// <summary>
        /// Returns the first manifest entry whose status is terminal; a null entry or any other
        /// status, such as one still in progress, waits check_status_requestInterval and polls
        /// again, and only cancellation ends the loop otherwise.
        /// </summary>
        private DesignManifestItem WaitForTranslationComplete(
            string itemUrn,
            string exportType,
            string optionsId,
            string acmNamespace,
            CancellationToken cancellationToken)
        {
            // Polls until a terminal status is seen. Cancellation is checked before each poll and
            // inside the service calls; the sleep itself cannot be cancelled.
            while (true)
            {
                cancellationToken.ThrowIfCancellationRequested();
                var manifest = GetTranslationStatus(itemUrn, exportType, optionsId, acmNamespace, cancellationToken);
                if (manifest?.Status != null)
                {
                    //the manifest has a definitional Status
                    if (manifest.Status.Equals("success", StringComparison.OrdinalIgnoreCase) ||
                        manifest.Status.Equals("failed", StringComparison.OrdinalIgnoreCase) ||
                        manifest.Status.Equals("timeout", StringComparison.OrdinalIgnoreCase))
                    {
                        //finished
                        return manifest;
                    }
                }
                //continue to wait
                System.Threading.Thread.Sleep(check_status_requestInterval);
            }
        }

        private DesignManifestItem GetTranslationStatus(
            string itemUrn,
            string exportType,
            string optionsId,
            string acmNamespace,
            CancellationToken cancellationToken)
        {
            // The manifest is fetched whole and filtered locally by role and options id; ToString
            // on a string returns that same string.
            var rawJson = _dsClient.GetExportManifestRaw(itemUrn.ToString(CultureInfo.InvariantCulture), acmNamespace, cancellationToken);

            var manifestItems = Autodesk.DriveTranslation.DesignManifestParser.Parse(rawJson, exportType, optionsId);
            if(manifestItems == null || !manifestItems.Any())
            {
                return null;
            }
            else if (manifestItems.Count() == 1)
            {
                // A single match is returned whatever its OptionsKey.
                return manifestItems.First();
            }
            else
            {
                //search the manifest with no options created by ANYCAD,
                //this is not supported by A360. if you set a whole '{}' option when authoring the file,
                //the option created by ANYCAD will still be '{}'
                if (optionsId == null)
                {
                    // With several matches and no options id, the first entry without an
                    // OptionsKey wins: two "stp" resources, one tagged "e30" and one untagged,
                    // yield the untagged one. Several matches with an options id give null, which
                    // the polling loop treats as not ready.
                    foreach (var m in manifestItems)
                    {
                        if (m.OptionsKey == null)
                        {
                            return m;
                        }
                    }
                }
            }
            return null;
        }

        private bool DownloadDerivative(string derivativeUrn, string saveAs, string acmNamespace, CancellationToken cancellationToken)
        {
            // FileMode.Create overwrites an existing file of that name; the stream is closed when
            // the method returns, whether the download succeeded or not.
            using (System.IO.FileStream stream = new System.IO.FileStream(saveAs, FileMode.Create, FileAccess.Write))
            {
                // The URN is percent-encoded before it is passed on, so characters such as ':' and
                // '/' become "%3A" and "%2F".
                var urn = Uri.EscapeDataString(derivativeUrn);
                var res = _dsClient.GetDerivativeContent(urn, stream, acmNamespace, cancellationToken);

                return res;
            }
        }

    }
}
