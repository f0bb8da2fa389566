using Autodesk.DriveTranslation.Authentication;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Autodesk.DriveTranslation
{
    /// <summary>
    /// This class provides file translation services utilising 
    /// the Autodesk Webservices (Desktop Connector and Forge Viewer).
    /// </summary>
    public class TranslationService
    {
        private readonly A360LoginManager _authentication;
        private readonly TranslationHelper _translationHelper;

        /// <summary>
        /// Initializes a new instance of the TranslationService class Instance
        /// </summary>
        public TranslationService()
        {
            _authentication = A360LoginManager.GetInstance();
            _translationHelper = new TranslationHelper(_authentication);
        }

        /// <summary>
        /// Translate Item on Cloud and return local file path.
        /// </summary>
        /// <param name="itemUrn">URN string for target cloud file</param>
        /// <param name="fileName">output file name</param>
        /// <param name="outputType">Output Type of translation, eg: stp, stl</param>
        /// <param name="outputFolderPath">Output Folder Local Path</param>
        /// <param name="customParameters">Custom parameters, eg: 'advanced', 'channel'.</param>
        /// <returns></returns>
        public TranslationResponse TranslateItem(
            string itemUrn,
            string fileName,
            string outputType,
            string outputFolderPath,
            IEnumerable<KeyValuePair<string, string>> customParameters)
        {
            // Signs on before every call so the helper's connections work with the current login.
            EnsureLogin();
            // Uses no cancellation, so a translation can be stopped only by the two-hour timeout.
            return _translationHelper.TranslateItem(itemUrn, fileName, outputType, outputFolderPath, customParameters, CancellationToken.None);
        }

        private void EnsureLogin()
        {
            _authentication.SignOn();
        }
    }
}
