/*
 * Test routines for Inventor COM objects. ComRcwTest calls ComRcwUtil.RcwRefCount repeatedly while
 * it fetches the application, the active document, the document's parameters and a parameter's
 * parent, and keeps each result in a local. TestRefCount shows one result and then calls
 * TestParent. IlogicTestA walks documents, assembly occurrences and parameter values without
 * acting on them. IlogicTestB builds user parameters and document rules from generated text, and
 * walks referenced documents.
 */
using System;
using Inventor;
using Microsoft.VisualBasic;

namespace iLogic
{
    [Microsoft.VisualBasic.CompilerServices.StandardModule]
    public static class ComRcwTest
    {
        public static void TestRefCount(Inventor.Application app)
        {
            int refCount = 0;
            int i;

            // Only the value from the 500th call is kept; the earlier results are overwritten.
            for (i = 1; i <= 500; i++)
            {
                refCount = ComRcwUtil.RcwRefCount((object)app);
            }

            System.Windows.Forms.MessageBox.Show("Current ref count for Inventor.Application object: " + refCount.ToString());

            // MessageBox.Show is modal, so TestParent runs only after the box is closed.
            TestParent(app);
        }

        public static void TestParent(Inventor.Application app)
        {
            Document myDoc;

            // get current document
            myDoc = app.ActiveDocument;

            Application parentApp;
            // get parent application

            parentApp = (myDoc.Parent as Application);
            // The "as" cast yields null when the document's parent is not an Application, and then
            // nothing below runs.
            if (!(parentApp == null))
            {
                int j = ComRcwUtil.RcwRefCount(app);
                int k = ComRcwUtil.RcwRefCount(parentApp);
                var apu = ((Inventor.Document)(app.ActiveDocument)).DisplayName;
                // Taking values for the document before and after DocGetParams, after the
                // parameter loop, and after reading the parameter's parent gives x, y and i1 to i4
                // for comparison across those steps.
                int x = ComRcwUtil.RcwRefCount(myDoc);
                int y = ComRcwUtil.RcwRefCount(myDoc);

                // get doc's parameters
                Parameters p;
                p = CadDocUtil.DocGetParams(myDoc);

                int i1 = ComRcwUtil.RcwRefCount(myDoc);
                int i2 = ComRcwUtil.RcwRefCount(myDoc);

                // find parameter u0

                Parameter uparam = null;
                // The loop does not stop at a match, so if several parameters are named "u0" the
                // last one is kept.
                foreach (Parameter param in p)
                {
                    if (param.Name == "u0")
                    {
                        uparam = param;
                    }
                }

                int i3 = ComRcwUtil.RcwRefCount(myDoc);

                if ((uparam == null))
                {
                    return;
                }
                else
                {
                    // get parent document
                    Document z = ((Document)uparam.Parent);
                    int i4 = ComRcwUtil.RcwRefCount(myDoc);
                }
            }
        }
    }

    [Microsoft.VisualBasic.CompilerServices.StandardModule]
    internal static class IlogicTestA
    {
        public static void ShowDocVersion(Inventor.Document doc)
        {
            var vCreat = doc.SoftwareVersionCreated.DisplayName;
            var vSaved = doc.SoftwareVersionSaved.DisplayName;
            System.Windows.Forms.MessageBox.Show("File created with version: " + vCreat + "\r\n" + "--File saved with version: " + vSaved);
        }

        public static void ListDocuments(Inventor.Application app)
        {
            var docsAll = app.Documents;
            // The body is empty, so the documents are only enumerated.
            foreach (Document d in docsAll)
            {
            }
        }

        public static void ListComponents(Inventor.Document doc)
        {
            Inventor.AssemblyDocument assyDoc = null;
            Inventor.AssemblyComponentDefinition asmCmpD = null;
            Inventor.ComponentOccurrences occs = null;

            // A document that is not an assembly, or has no component definition, returns without
            // enumerating anything.
            assyDoc = (doc as Inventor.AssemblyDocument);
            if ((assyDoc == null))
            {
                return;
            }
                else
            {
                asmCmpD = assyDoc.ComponentDefinition;
                if ((asmCmpD == null))
                {
                    return;
                }
                else
                {
                    occs = asmCmpD.Occurrences;
                    foreach (ComponentOccurrence c in occs)
                    {
                    }
                }
            }
        }

        public static void TouchAllParams(Inventor.Application app)
        {
            int touchedCount = 0;
            foreach (Document dd in app.Documents)
            {
                var pa = CadDocUtil.DocGetParams(dd);
                if (!(pa == null))
                {
                    touchedCount = (touchedCount + 1);
                    foreach (Parameter j in pa)
                    {
                        // Each parameter's Value is read, and the result is not used.
                        var mm = j.Value;
                    }
                }
            }
        }
    }

    [Microsoft.VisualBasic.CompilerServices.StandardModule]
    internal static class IlogicTestB
    {
        /// <summary>
        /// Returns -1 when the document yields no parameters and 0 otherwise. It adds n_rules + 1
        /// user parameters of 25.4 in. For each i of 1 or more, it adds a rule assigning paramT0
        /// plus i. For example, n_rules = 2 adds paramT0, paramT1 and paramT2. It also adds rules
        /// RuleB1 "paramT1 = paramT0 + 1" and RuleB2 "paramT2 = paramT0 + 2".
        /// </summary>
        internal static int CreateManyRules(Inventor.Application inventorApplication, StandardAddInServer iLogicAddin, Inventor.Document doc, int n_rules)
        {
            var pr = CadDocUtil.DocGetParams(doc);
            if ((pr == null))
            {
                return -1;
            }

            var userPar = pr.UserParameters;

            int i = 0;

            string pNametest = null;
            string rulest = "";
            string rNamet = null;
            i = 0;
            // The bound is inclusive. A negative n_rules adds nothing and still returns 0.
            while (i <= n_rules)
            {
                // params
                pNametest = "paramT" + System.Convert.ToString(i);
                var param1 = userPar.AddByValue(pNametest, 25.4, "in");
                if (i > 0)
                {
                    rNamet = "RuleB" + System.Convert.ToString(i);
                    string ruleText1 = pNametest + " = " + rulest + " + " + System.Convert.ToString(i) + Constants.vbCrLf;

                    // rules
                    var ruleOpts = new RuleOptions();
                    var errs = new global::iLogic.RuleEvalErrorList();
                    global::iLogic.RuleStorage.DocumentRuleListUtil.AddRule(doc, rNamet, false, ruleText1, ruleOpts, true, errs);
                }
                // This runs after the i > 0 branch, so rulest holds "paramT0" from the first pass
                // on. Every rule then refers to that first parameter.
                if (i == 0)
                {
                    rulest = pNametest;
                }
                i = (i + 1);
            }

            // The rule browser is refreshed once, after all rules are added.
            iLogicRuleBrowserNotify.Refresh();
            return 0;
        }
        public static void ListReferencedFiles(Inventor.Document doc)
        {
            // A null document returns before its references are enumerated.
            if ((doc == null))
            {
                return;
            }

            foreach (Document r in doc.AllReferencedDocuments)
            {
            }
        }
    }
}
