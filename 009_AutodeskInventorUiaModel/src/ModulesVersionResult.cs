/*
 * Reports the version and signature status of a list of modules as nested XML. Serialize writes a
 * ModulesVersionResult element holding a VersionResult summary, which gives counts of modules
 * without a version or a signature issuer and lists the names of those modules, followed by an All
 * element that lists every module with its three fields. A null list, as left by the parameterless
 * constructor, yields zero counts and a NOT_TESTED marker in place of module entries.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Xml;
using System.Windows.Media.Animation;
using System.Windows.Automation;
using System.Windows.Threading;
using System.Xml.Serialization;
using System.Windows.Documents;
using System.Reflection;
using System.Linq;

namespace Autodesk.Inventor.UiaModel
{
    public class ModulesVersionResult : ValidationResult
    {
        public class ModuleVersion
        {
            public string FileName { get; set; }
            public string Version { get; set; }
            public string SignatureIssuer { get; set; }
        }

        /// <summary>
        /// Null means no modules were collected. An empty list gives the same zero counts but
        /// writes an empty All element with no NOT_TESTED marker.
        /// </summary>
        List<ModuleVersion> _Versions;

        public ModulesVersionResult()
        {
            _Versions = null;
        }

        public ModulesVersionResult(List<ModuleVersion> versions)
        {
            _Versions = versions;
        }

        public  override void Serialize(XmlWriter writter)
        {
            _WriteEnclosedElement(writter, "ModulesVersionResult", delegate (XmlWriter top)
            {
                _WriteEnclosedElement(top, "VersionResult", delegate (XmlWriter x)
                {
                    if (!string.IsNullOrEmpty(AutomationId))
                    {
                        x.WriteAttributeString("AutomationId", AutomationId);
                    }
                    if (_Versions == null)
                    {
                        x.WriteAttributeString("Unversioned_Count", "0");
                        x.WriteAttributeString("Unsigned_Count", "0");
                        return;
                    }
                    // A module counts as unversioned or unsigned when that field is null or empty.
                    // With module A (version 1.0, no issuer) and module B (no version, no issuer),
                    // the counts are 1 and 2.
                    int unversionedCount = _Versions.Count(y => string.IsNullOrEmpty(y.Version));
                    x.WriteAttributeString("Unversioned_Count", unversionedCount.ToString());
                    int unsignedCount = _Versions.Count(y => string.IsNullOrEmpty(y.SignatureIssuer));
                    x.WriteAttributeString("Unsigned_Count", unsignedCount.ToString());
                    // The Unversioned and Unsigned child elements are written only when their
                    // count is positive, so a reader must handle their absence.
                    if (unversionedCount > 0)
                    {
                        _WriteEnclosedElement(x, "Unversioned", delegate (XmlWriter u)
                        {
                            _Versions.ForEach(z => { if (string.IsNullOrEmpty(z.Version)) { u.WriteElementString("Module", z.FileName); } });
                        });
                    }
                    if (unsignedCount > 0)
                    {
                        _WriteEnclosedElement(x, "Unsigned", delegate (XmlWriter u)
                        {
                            _Versions.ForEach(z => { if (string.IsNullOrEmpty(z.SignatureIssuer)) { u.WriteElementString("Module", z.FileName); } });
                        });
                    }
                });
                _WriteEnclosedElement(top, "All", delegate (XmlWriter x)
                {
                    if (_Versions == null)
                    {
                        x.WriteAttributeString("NOT_TESTED", "This test case doesn't run in Development build");
                        return;
                    }
                    // Each module becomes a Module element with Name, Version and Signature
                    // attributes, in list order.
                    _Versions.ForEach(z =>
                        _WriteEnclosedElement(x, "Module", delegate (XmlWriter leaf)
                        {
                            leaf.WriteAttributeString("Name", z.FileName);
                            leaf.WriteAttributeString("Version", z.Version);
                            leaf.WriteAttributeString("Signature", z.SignatureIssuer);
                        }));
                });
            });
        }
    }
}
