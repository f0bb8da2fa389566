/*
 * Saves content sent by the Assistant panel to a file the user picks. Handle checks the arguments,
 * then inside InventorContext.Invoke turns the content into bytes according to mimeType, derives a
 * suggested file name and extension filter, shows a save dialog and writes the bytes. Outcomes are
 * reported in outResult through success together with error, cancelled or filePath, and failures
 * are recorded there instead of being thrown.
 */
using Autodesk.ADPDesktopSDK;
using Autodesk.Inventor;
using Autodesk.Inventor.McpFramework;
using System;
using System.IO;
using Microsoft.Win32;

namespace Autodesk.Inventor.AssistantAddin.Adaptors
{
    internal static class AssistantFileSave
    {
        internal static int Handle(JsonValue args, out JsonValue outResult)
        {
            // Starts empty so the early returns and the exception path still have an object to
            // fill.
            outResult = new JsonValue();

            // Argument failures return 0 with success false and an error message.
            if (args == null || args.IsNull)
            {
                _SetFailure(outResult, "file_save: missing arguments.");
                return 0;
            }

            string content = AssistantUtil.GetStringField(args, "content");
            if (string.IsNullOrEmpty(content))
            {
                _SetFailure(outResult, "file_save: content is missing or empty.");
                return 0;
            }

            string filename = AssistantUtil.GetStringField(args, "filename");
            string mimeType = AssistantUtil.GetStringField(args, "mimeType");
            JsonValue saveResult;

            try
            {
                saveResult = new JsonValue();

                // Decoding, the dialog and the write all run inside the delegate; its failures are
                // written to saveResult, which becomes the result only after Invoke returns.
                int retCode = InventorContext.Invoke(invApp =>
                {
                    byte[] bytes;
                    if (!string.IsNullOrWhiteSpace(mimeType))
                    {
                        // Text-like types are written as UTF-8: " Text/CSV " normalizes to
                        // "text/csv" and is saved as text, while "application/pdf" content must be
                        // valid base64.
                        var normalizedMime = mimeType.Trim().ToLowerInvariant();
                        if (normalizedMime.StartsWith("text/", StringComparison.Ordinal) ||
                            normalizedMime == "application/json" ||
                            normalizedMime == "application/csv")
                        {
                            bytes = System.Text.Encoding.UTF8.GetBytes(content);
                        }
                        else
                        {
                            try
                            {
                                bytes = Convert.FromBase64String(content);
                            }
                            catch (FormatException)
                            {
                                _SetFailure(
                                    saveResult,
                                    "file_save: content is not valid base64 for a binary export.");
                                return 0;
                            }
                        }
                    }
                    else
                    {
                        // With no mimeType, content that decodes as base64 is written as those
                        // bytes; only content that fails base64 decoding falls back to text.
                        try
                        {
                            bytes = Convert.FromBase64String(content);
                        }
                        catch (FormatException)
                        {
                            // Text fallback is allowed only when no control character other than
                            // CR, LF or tab appears.
                            var looksPrintable = true;
                            foreach (var ch in content)
                            {
                                if (char.IsControl(ch) && ch != '\r' && ch != '\n' && ch != '\t')
                                {
                                    looksPrintable = false;
                                    break;
                                }
                            }

                            if (!looksPrintable)
                            {
                                _SetFailure(
                                    saveResult,
                                    "file_save: content is not valid base64 for a binary export.");
                                return 0;
                            }

                            bytes = System.Text.Encoding.UTF8.GetBytes(content);
                        }
                    }

                    // Only the last path segment is kept, so "C:\tmp\report.csv" suggests
                    // "report.csv"; a blank or directory-only name becomes "download".
                    string saveFileName = string.IsNullOrWhiteSpace(filename)
                        ? "download"
                        : Path.GetFileName(filename.Trim());

                    if (string.IsNullOrEmpty(saveFileName))
                    {
                        saveFileName = "download";
                    }

                    // A name without an extension gets one derived from mimeType when the helper
                    // returns one.
                    if (!Path.HasExtension(saveFileName))
                    {
                        var ext = AssistantUtil.GetFileExtensionForMimeType(mimeType);
                        if (!string.IsNullOrEmpty(ext))
                        {
                            saveFileName += ext;
                        }
                    }

                    var extension = Path.GetExtension(saveFileName);
                    if (string.IsNullOrEmpty(extension))
                    {
                        extension = AssistantUtil.GetFileExtensionForMimeType(mimeType);
                    }

                    // With extension ".csv" the filter is "*.csv|*.csv|*.*|*.*"; with none, only
                    // the all-files pattern is offered.
                    var dialogFilter = string.IsNullOrEmpty(extension)
                        ? "*.*|*.*"
                        : $"*{extension}|*{extension}|*.*|*.*";

                    var saveDialog = new SaveFileDialog
                    {
                        FileName = saveFileName,
                        Filter = dialogFilter,
                        AddExtension = true,
                        OverwritePrompt = true
                    };

                    // ShowDialog returns a nullable bool, so anything but true, including null,
                    // counts as cancelled.
                    var dialogResult = saveDialog.ShowDialog();
                    if (dialogResult != true)
                    {
                        saveResult["success"] = false;
                        saveResult["cancelled"] = true;
                        return 0;
                    }

                    // Writes to the path the user chose, which may differ from the suggested name;
                    // OverwritePrompt has already asked about an existing file.
                    File.WriteAllBytes(saveDialog.FileName, bytes);
                    saveResult["success"] = true;
                    saveResult["filePath"] = saveDialog.FileName;
                    LoggerService.Trace(
                        nameof(AssistantFileSave),
                        $"Saved export to '{saveDialog.FileName}' ({bytes.Length} bytes, mime={mimeType ?? "n/a"})");
                    return 0;
                });

                outResult = saveResult;
                return retCode;
            }
            catch (Exception e)
            {
                // An exception from Invoke, such as a failed write, leaves the initial result in
                // place and records its message there.
                LoggerService.Error(nameof(AssistantFileSave), $"file_save failed: {e}");
                _SetFailure(outResult, e.Message);
                return 0;
            }
        }

        /// <summary>
        /// Adds success false and the error message to the given object in place.
        /// </summary>
        private static void _SetFailure(JsonValue outResult, string message)
        {
            outResult["success"] = false;
            outResult["error"] = message;
        }
    }
}
