/*
 * Colours the VB rule editor's syntax highlighting and supplies the two name tests the VB token
 * tagger uses. Initialize installs those tests: a type counts as iLogic if its name starts with
 * "Autodesk.iLogic.", and a ThisRule member counts if its name is among the predefined object
 * names. ChangeLanguageScheme picks one of twelve colour tables by scheme and by the current dark
 * or light theme. It then registers each table entry as a classification style, swaps in a new
 * tagger provider on the language, records the scheme, and recolours the shared find-match and
 * find-scope backgrounds. GetCurrentLightColor later reads the light table of whichever scheme was
 * last applied.
 */
using ActiproSoftware.Products.SyntaxEditor;
using ActiproSoftware.Text;
using ActiproSoftware.Text.Implementation;
using ActiproSoftware.Text.Languages.DotNet;
using ActiproSoftware.Text.Languages.DotNet.Implementation;
using ActiproSoftware.Text.Languages.DotNet.Reflection;
using ActiproSoftware.Text.Lexing.Implementation;
using ActiproSoftware.Text.Languages.VB;
using ActiproSoftware.Text.Languages.VB.Implementation;
using ActiproSoftware.Text.Scanners;
using ActiproSoftware.Text.Utility;
using ActiproSoftware.Windows;
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Highlighting;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Highlighting.Implementation;
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt;
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;
using Autodesk.iLogic.CommonUI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace Autodesk.iLogic.RuleEditor
{
    internal static class SyntaxEditorColorScheme
    {
        /// <summary>
        /// Written only by ChangeLanguageScheme and read by GetCurrentLightColor. Before the first
        /// scheme change it holds the enum default, kClassic (value 0).
        /// </summary>
        private static SyntaxEditorColorScheme.ColorSchemes _currentScheme;

        /// <summary>
        /// Replaces the static delegates on VBTokenTagger, so it affects every tagger in the
        /// process. It is called once at startup through
        /// SyntaxEditorLanguageFramework.InitializeColorScheme.
        /// </summary>
        internal static void Initialize()
        {
            VBTokenTagger.IsiLogicTypeName = new Func<string, bool>(SyntaxEditorColorScheme.IsiLogicTypeName);
            VBTokenTagger.IsiLogicMemberName = new Func<string, string, bool>(SyntaxEditorColorScheme.IsiLogicMemberName);
        }

        /// <summary>
        /// The test is a case-sensitive prefix match on the full type name, so
        /// "Autodesk.iLogic.Foo" passes and "autodesk.ilogic.Foo" or "System.String" do not. A null
        /// name throws.
        /// </summary>
        private static bool IsiLogicTypeName(string name)
        {
            return name.StartsWith("Autodesk.iLogic.");
        }

        /// <summary>
        /// For the ThisRule type, compared ignoring case so "thisrule" also matches, the member
        /// must be in the case-insensitive predefined name set. For any other type only the type
        /// name is checked and the member name is ignored, so every member of an "Autodesk.iLogic."
        /// type passes.
        /// </summary>
        private static bool IsiLogicMemberName(string typeName, string memberName)
        {
            if (string.Equals(typeName, SyntaxEditorColorScheme.ThisRuleTypeName, StringComparison.OrdinalIgnoreCase))
            {
                return ThisRulePredefinedObjects.ObjectNames.Contains(memberName);
            }
            else
            {
                return SyntaxEditorColorScheme.IsiLogicTypeName(typeName);
            }
        }

        /// <summary>
        /// A fresh provider is built on every call, and RegisterAll puts the standard .NET
        /// classification types in its registry first. The table entries are then registered on top
        /// with overwrite set, so a key that already exists takes the scheme colour.
        /// </summary>
        public static void ChangeLanguageScheme(ISyntaxLanguage lang, SyntaxEditorColorScheme.ColorSchemes newScheme)
        {
            DotNetClassificationTypeProvider t = new DotNetClassificationTypeProvider();
            t.RegisterAll();
            
            // The theme is read at call time, so a later theme switch needs another call to take
            // effect. Both maps hold all six enum values, so the lookup never misses for a
            // declared scheme.
            IDictionary<string, Color> map = CommonUI.UI.ThemeState.IsDarkTheme ? darkMap[newScheme] : lightMap[newScheme];

            foreach (var item in map)
            {
                // The table key serves as both the classification key and its description. The
                // keys must therefore match the classification names the tagger emits, such as
                // "Identifier_iLogic" and "InventorParameter". The colour becomes the foreground,
                // and the null second argument leaves the background unset.
                ClassificationType vbox_this = new ClassificationType(item.Key, item.Key);
                t.Registry.Register(vbox_this, new HighlightingStyle(new Color?(item.Value), null), true);
            }
            ((IServiceLocator)lang).UnregisterService<VBTokenTaggerProvider>();
            ((IServiceLocator)lang).RegisterService<VBTokenTaggerProvider>(new VBTokenTaggerProvider(t));
            // Set after the new tagger provider is registered, so GetCurrentLightColor reflects
            // the scheme now in use.
            SyntaxEditorColorScheme._currentScheme = newScheme;
            // RegisterAll makes sure the find-match and find-scope classification types exist
            // before their styles are fetched from the ambient registry below.
            DisplayItemClassificationTypeProvider displayItemClassificationTypeProvider = new DisplayItemClassificationTypeProvider();
            displayItemClassificationTypeProvider.RegisterAll();


            // Overwrite style for specific classification type.
            
            IHighlightingStyle highlightingStyle = AmbientHighlightingStyleRegistry.Instance[displayItemClassificationTypeProvider.FindMatchHighlight];
            // These styles come from the process-wide ambient registry and are changed in place,
            // so the new backgrounds apply to every editor, not only this language.
            IHighlightingStyle highlightingStyle2 = AmbientHighlightingStyleRegistry.Instance[displayItemClassificationTypeProvider.FindScopeHighlight];

            // The match background uses alpha 200, so the text beneath still shows through. The
            // scope background uses alpha 255, which is fully opaque.
            if (CommonUI.UI.ThemeState.IsDarkTheme)
            {
                highlightingStyle.Background = Color.FromArgb(200, 130, 70, 0);
                highlightingStyle2.Background = Color.FromArgb(255, 48, 48, 48);
            }
            else
            {
                highlightingStyle.Background = Color.FromArgb(200, 244, 167, 33);
                highlightingStyle2.Background = Color.FromArgb(255, 231, 235, 247);
            }
        }

        /// <summary>
        /// Always reads the light table, even when the dark theme is active, and falls back to
        /// black for a key it does not hold. For example, after ChangeLanguageScheme(lang,
        /// kModern), "Keyword" returns (255, 0, 140, 255) and "Number" returns Colors.Black.
        /// </summary>
        internal static Color GetCurrentLightColor(string classificationKey)
        {
            Color _result;
            
            if (SyntaxEditorColorScheme.lightMap[SyntaxEditorColorScheme._currentScheme].TryGetValue(classificationKey,out _result))
            {
                return _result;
            }
            return Colors.Black;
        }

        /// <summary>
        /// Each of the twelve tables holds the same six keys with full alpha, and each becomes a
        /// classification style in ChangeLanguageScheme. Adding a key to one table only colours
        /// that classification for the schemes whose table contains it.
        /// </summary>
        private static SortedDictionary<string, Color> classic = new SortedDictionary<string, Color>
        {
            {
                "Comment",
                Color.FromArgb(byte.MaxValue, 128, 128, 128)
            },
            {
                "Identifier",
                Color.FromArgb(byte.MaxValue, 128, 0, 0)
            },
            {
                "Keyword",
                Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0)
            },
            {
                "String",
                Color.FromArgb(byte.MaxValue, 0, 128, 128)
            },
            {
                "InventorParameter",
                Color.FromArgb(byte.MaxValue, 0, 0, byte.MaxValue)
            },
            {
                "Identifier_iLogic",
                Color.FromArgb(byte.MaxValue, 128, 0, 128)
            }
        };

        /// <summary>
        /// Light table for kModern. Identifier and Identifier_iLogic share black here, so iLogic
        /// names are not set apart by colour in this scheme.
        /// </summary>
        private static SortedDictionary<string, Color> modern = new SortedDictionary<string, Color>
        {
            {
                "Comment",
                Color.FromArgb(byte.MaxValue, 0, 128, 0)
            },
            {
                "Identifier",
                Color.FromArgb(byte.MaxValue, 0, 0, 0)
            },
            {
                "Keyword",
                Color.FromArgb(byte.MaxValue, 0, 140, byte.MaxValue)
            },
            {
                "String",
                Color.FromArgb(byte.MaxValue, 128, 0, 0)
            },
            {
                "InventorParameter",
                Color.FromArgb(byte.MaxValue, 0, 0, byte.MaxValue)
            },
            {
                "Identifier_iLogic",
                Color.FromArgb(byte.MaxValue, 0, 0, 0)
            }
        };



        /// <summary>
        /// Dark counterpart of classic, picked for kClassic when the dark theme is on.
        /// </summary>
        private static SortedDictionary<string, Color> classicDark = new SortedDictionary<string, Color>
        {
            {
                "Comment",
                Color.FromArgb(byte.MaxValue, 178, 178, 181)
            },
            {
                "Identifier",
                Color.FromArgb(byte.MaxValue, 219, 150, 82)
            },
            {
                "Keyword",
                Color.FromArgb(byte.MaxValue, 206, 92, 149)
            },
            {
                "String",
                Color.FromArgb(byte.MaxValue, 53, 177, 115)
            },
            {
                "InventorParameter",
                Color.FromArgb(byte.MaxValue, 81, 120, 200)
            },
            {
                "Identifier_iLogic",
                Color.FromArgb(byte.MaxValue, 157, 107, 206)
            }
        };

        /// <summary>
        /// Dark table for kModern, where Identifier and Identifier_iLogic again share one colour.
        /// </summary>
        private static SortedDictionary<string, Color> modernDark = new SortedDictionary<string, Color>
        {
            {
                "Comment",
                Color.FromArgb(byte.MaxValue, 58, 200, 106)
            },
            {
                "Identifier",
                Color.FromArgb(byte.MaxValue, 245, 245, 245)
            },
            {
                "Keyword",
                Color.FromArgb(byte.MaxValue, 0, 170, 255)
            },
            {
                "String",
                Color.FromArgb(byte.MaxValue, 219, 150, 82)
            },
            {
                "InventorParameter",
                Color.FromArgb(byte.MaxValue, 81, 120, 200)
            },
            {
                "Identifier_iLogic",
                Color.FromArgb(byte.MaxValue, 245, 245, 245)
            }
        };

        /// <summary>
        /// Light table for kXHigh.
        /// </summary>
        private static SortedDictionary<string, Color> XHighLight = new SortedDictionary<string, Color>
{
    {
        "Comment",
        Color.FromArgb(byte.MaxValue, 33, 99, 2)
    },
    {
        "Identifier",
        Color.FromArgb(byte.MaxValue, 112, 60, 170)
    },
    {
        "Keyword",
        Color.FromArgb(byte.MaxValue, 156, 33, 145)
    },
    {
        "String",
        Color.FromArgb(byte.MaxValue, 173, 24, 5)
    },
    {
        "InventorParameter",
        Color.FromArgb(byte.MaxValue, 0, 63, 114)
    },
    {
        "Identifier_iLogic",
        Color.FromArgb(byte.MaxValue, 54, 93, 96)
    }
};



        /// <summary>
        /// Dark table for kXHigh.
        /// </summary>
        private static SortedDictionary<string, Color> XHighDark = new SortedDictionary<string, Color>
{
    {
        "Comment",
        Color.FromArgb(byte.MaxValue, 140, 191, 104)
    },
    {
        "Identifier",
        Color.FromArgb(byte.MaxValue, 205, 161, 254)
    },
    {
        "Keyword",
        Color.FromArgb(byte.MaxValue, 255, 133, 185)
    },
    {
        "String",
        Color.FromArgb(byte.MaxValue, 255, 137, 122)
    },
    {
        "InventorParameter",
        Color.FromArgb(byte.MaxValue, 108, 223, 255)
    },
    {
        "Identifier_iLogic",
        Color.FromArgb(byte.MaxValue, 132, 201, 189)
    }
};

        /// <summary>
        /// Light table for kXDefault.
        /// </summary>
        private static SortedDictionary<string, Color> XDefaultLight = new SortedDictionary<string, Color>
{
    {
        "Comment",
        Color.FromArgb(byte.MaxValue, 113, 128, 140)
    },
    {
        "Identifier",
        Color.FromArgb(byte.MaxValue, 76, 33, 177)
    },
    {
        "Keyword",
        Color.FromArgb(byte.MaxValue, 173, 62, 164)
    },
    {
        "String",
        Color.FromArgb(byte.MaxValue, 173, 24, 5)
    },
    {
        "InventorParameter",
        Color.FromArgb(byte.MaxValue, 3, 98, 140)
    },
    {
        "Identifier_iLogic",
        Color.FromArgb(255, 62, 128, 135)
    }
};

        /// <summary>
        /// Dark table for kXDefault.
        /// </summary>
        private static SortedDictionary<string, Color> XDefaultDark = new SortedDictionary<string, Color>
{
    {
        "Comment",
        Color.FromArgb(byte.MaxValue, 128, 140, 152)
    },
    {
        "Identifier",
        Color.FromArgb(byte.MaxValue, 217, 187, 255)
    },
    {
        "Keyword",
        Color.FromArgb(byte.MaxValue, 255, 123, 177)
    },
    {
        "String",
        Color.FromArgb(byte.MaxValue, 255, 130, 111)
    },
    {
        "InventorParameter",
        Color.FromArgb(byte.MaxValue, 108, 223, 255)
    },
    {
        "Identifier_iLogic",
        Color.FromArgb(byte.MaxValue, 172, 241, 228)
    }
};


        /// <summary>
        /// Light table for kMaza.
        /// </summary>
        private static SortedDictionary<string, Color> MazaLight = new SortedDictionary<string, Color>
{
    {
        "Comment",
        Color.FromArgb(byte.MaxValue, 160, 160, 170)
    },
    {
        "Identifier",
        Color.FromArgb(byte.MaxValue, 219, 150, 82)
    },
    {
        "Keyword",
        Color.FromArgb(byte.MaxValue, 206, 92, 149)
    },
    {
        "String",
        Color.FromArgb(byte.MaxValue, 53, 177, 115)
    },
    {
        "InventorParameter",
        Color.FromArgb(byte.MaxValue, 81, 120, 200)
    },
    {
        "Identifier_iLogic",
        Color.FromArgb(byte.MaxValue, 157, 107, 206)
    }
};
        /// <summary>
        /// Dark table for kMaza.
        /// </summary>
        private static SortedDictionary<string, Color> MazaDark = new SortedDictionary<string, Color>
{
    {
        "Comment",
        Color.FromArgb(byte.MaxValue, 127, 137, 151)
    },
    {
        "Identifier",
        Color.FromArgb(byte.MaxValue, 225, 175, 74)
    },
    {
        "Keyword",
        Color.FromArgb(byte.MaxValue, 206, 92, 149)
    },
    {
        "String",
        Color.FromArgb(byte.MaxValue, 59, 210, 58)
    },
    {
        "InventorParameter",
        Color.FromArgb(byte.MaxValue, 104, 158, 212)
    },
    {
        "Identifier_iLogic",
        Color.FromArgb(byte.MaxValue, 157, 107, 206)
    }
};
        /// <summary>
        /// Light table for kVisualStudio.
        /// </summary>
        private static SortedDictionary<string, Color> VSLight = new SortedDictionary<string, Color>
{
    {
        "Comment",
        Color.FromArgb(byte.MaxValue, 160, 160, 170)
    },
    {
        "Identifier",
        Color.FromArgb(byte.MaxValue, 126, 93, 23)
    },
    {
        "Keyword",
        Color.FromArgb(byte.MaxValue, 192, 0, 227)
    },
    {
        "String",
        Color.FromArgb(byte.MaxValue, 178, 0, 2)
    },
    {
        "InventorParameter",
        Color.FromArgb(byte.MaxValue, 0, 10, 134)
    },
    {
        "Identifier_iLogic",
        Color.FromArgb(byte.MaxValue, 0, 129, 156)
    }
};
        /// <summary>
        /// Dark table for kVisualStudio.
        /// </summary>
        private static SortedDictionary<string, Color> VSDark = new SortedDictionary<string, Color>
{
    {
        "Comment",
        Color.FromArgb(byte.MaxValue, 127, 137, 151)
    },
    {
        "Identifier",
        Color.FromArgb(byte.MaxValue, 220, 221, 164)
    },
    {
        "Keyword",
        Color.FromArgb(byte.MaxValue, 208, 130, 196)
    },
    {
        "String",
        Color.FromArgb(byte.MaxValue, 217, 142, 115)
    },
    {
        "InventorParameter",
        Color.FromArgb(byte.MaxValue, 137, 222, 255)
    },
    {
        "Identifier_iLogic",
        Color.FromArgb(byte.MaxValue, 0, 204, 175)
    }
};
        /// <summary>
        /// Maps each scheme to its light-theme table. It is used by ChangeLanguageScheme when the
        /// theme is light and always by GetCurrentLightColor. A scheme added to the enum needs an
        /// entry here and in darkMap, or the lookups throw KeyNotFoundException.
        /// </summary>
        private static Dictionary<SyntaxEditorColorScheme.ColorSchemes, SortedDictionary<string, Color>> lightMap = new Dictionary<SyntaxEditorColorScheme.ColorSchemes, SortedDictionary<string, Color>>() 
        {
            {
                SyntaxEditorColorScheme.ColorSchemes.kClassic,
                SyntaxEditorColorScheme.classic
            },
            {
                SyntaxEditorColorScheme.ColorSchemes.kModern,
                SyntaxEditorColorScheme.modern
            },
            {
                SyntaxEditorColorScheme.ColorSchemes.kXDefault,
                SyntaxEditorColorScheme.XDefaultLight
            },
            {
                SyntaxEditorColorScheme.ColorSchemes.kXHigh,
                SyntaxEditorColorScheme.XHighLight
            },
            {
                SyntaxEditorColorScheme.ColorSchemes.kMaza,
                SyntaxEditorColorScheme.MazaLight
            },
            {
                SyntaxEditorColorScheme.ColorSchemes.kVisualStudio,
                SyntaxEditorColorScheme.VSLight
            }
        };

        /// <summary>
        /// Maps each scheme to its dark-theme table, used only by ChangeLanguageScheme when
        /// IsDarkTheme is true.
        /// </summary>
        private static Dictionary<SyntaxEditorColorScheme.ColorSchemes, SortedDictionary<string, Color>> darkMap = new Dictionary<SyntaxEditorColorScheme.ColorSchemes, SortedDictionary<string, Color>>()
        {
            {
                SyntaxEditorColorScheme.ColorSchemes.kClassic,
                SyntaxEditorColorScheme.classicDark
            },
            {
                SyntaxEditorColorScheme.ColorSchemes.kModern,
                SyntaxEditorColorScheme.modernDark
            },
            {
                SyntaxEditorColorScheme.ColorSchemes.kXDefault,
                SyntaxEditorColorScheme.XDefaultDark
            },
            {
                SyntaxEditorColorScheme.ColorSchemes.kXHigh,
                SyntaxEditorColorScheme.XHighDark
            },
            {
                SyntaxEditorColorScheme.ColorSchemes.kMaza,
                SyntaxEditorColorScheme.MazaDark
            },
            {
                SyntaxEditorColorScheme.ColorSchemes.kVisualStudio,
                SyntaxEditorColorScheme.VSDark
            }
        };

        /// <summary>
        /// Keys both lookup maps, and kClassic is the default value of _currentScheme.
        /// </summary>
        public enum ColorSchemes
        {
            kClassic,
            kModern,
            kXDefault,
            kXHigh,
            kMaza,
            kVisualStudio
        }
        /// <summary>
        /// Settable, so the type name that IsiLogicMemberName treats as ThisRule can change. It is
        /// compared ignoring case.
        /// </summary>
        internal static string ThisRuleTypeName { get; set; } = "ThisRule";
    }
}
