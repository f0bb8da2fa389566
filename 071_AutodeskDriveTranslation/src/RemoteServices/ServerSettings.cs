/*
 * Maps a ServerType to the base URLs of the WIP and derivative services. Only Production and
 * Staging have entries, and both getters fall back to the staging entry for any other type. The
 * staging WIP path switches to a QA variant when the MFGIFQA environment variable is non-empty.
 */
using Autodesk.DriveTranslation.Authentication;
using System;
using System.Collections.Generic;

namespace Autodesk.DriveTranslation.RemoteServices {
    /// <summary>
    /// Because this is a struct, the dictionary stores copies of the settings values.
    /// </summary>
    internal struct ServerPathSettings {
        public string WipServerPath { get; set; }
        public string DerivativeServerPath { get; set; }
    }

    internal static class ServerSettings {
        public static string GetWipServerPath(ServerType serverType) {
            // For example, ServerType.Development misses this lookup and gets the staging WIP
            // path.
            if (ServerPathSettingDict.TryGetValue(serverType, out ServerPathSettings settings)) {
                return settings.WipServerPath;
            } else {
                // Unknown settings return running against staging
                return ServerPathSettingDict[ServerType.Staging].WipServerPath;
            }
        }

        public static string GetDerivativeServerPath(ServerType serverType) {
            if (ServerPathSettingDict.TryGetValue(serverType, out ServerPathSettings settings)) {
                return settings.DerivativeServerPath;
            } else {
                // Unknown settings return running against staging
                return ServerPathSettingDict[ServerType.Staging].DerivativeServerPath;
            }
        }

        static readonly ServerPathSettings _productionSettings = new ServerPathSettings {
            WipServerPath = @"https://developer.api.autodesk.com/wipdata-serv/storage/v3",
            DerivativeServerPath = @"https://developer.api.autodesk.com/derivativeservice/v2"
        };

        /// <summary>
        /// Static fields initialize in declaration order, so _inQA must stay above
        /// _stagingSettings, whose initializer reads _inQA.Value. The environment variable is
        /// therefore read once, during type initialization, and later changes to it have no effect.
        /// </summary>
        static Lazy<bool> _inQA = new Lazy<bool>(() => {
            var environment = Environment.GetEnvironmentVariable("MFGIFQA");
            return !string.IsNullOrEmpty(environment);
        });

        static readonly ServerPathSettings _stagingSettings = new ServerPathSettings {
            WipServerPath = _inQA.Value ? @"https://developer-stg.api.autodesk.com/wipdata-serv-qa/storage/v3"
                                        : @"https://developer-stg.api.autodesk.com/wipdata-serv/storage/v3",
            DerivativeServerPath = @"https://developer-stg.api.autodesk.com/derivativeservice/v2"
        };

        /// <summary>
        /// This field must stay below both settings fields. Declared earlier, it would copy default
        /// structs whose paths are null.
        /// </summary>
        private static readonly Dictionary<ServerType, ServerPathSettings> ServerPathSettingDict = new Dictionary<ServerType, ServerPathSettings> {
            { ServerType.Production, _productionSettings },
            { ServerType.Staging, _stagingSettings }
        };

    }

}
