/*
 * Drives the prompter registry (Module), its helpers and the dialog's PrompterModel through
 * reflection: the helpers below look up internal types by full name in the assembly of
 * InvPrompterDefinition and invoke their members with every binding flag. xUnit builds a new
 * instance for every test, so the constructor loads PrompterSet.xml from the test's base folder
 * into the static registry before each one. Tests read definitions back with Find and change them
 * through Module's static methods. Others build models with New and check how setting
 * ButtonResponse, OptionIndex and Restrictions moves the default response and the enabled states
 * of responses and options.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Inventor.Prompter;
using Autodesk.Inventor.TaskDialog;
using Xunit;

namespace Prompter.Tests
{
    /// <summary>
    /// The prompter's registry (Module) and the dialog's model (PrompterModel), on the shipped
    /// PrompterSet.xml. The public ModuleInterface and the dialogs hold WPF types, which mono lacks,
    /// so the tests call the internal classes that ModuleInterface calls.
    /// </summary>
    public class P041_PrompterTests
    {
        /// <summary>
        /// The assembly that holds the internal prompter types; every reflective lookup in this
        /// class goes to it.
        /// </summary>
        static readonly Assembly Part = typeof(InvPrompterDefinition).Assembly;
        /// <summary>
        /// Static and instance, public and non-public together, so one set of flags serves static
        /// calls on Module and Helper as well as internal constructors and properties of the
        /// models.
        /// </summary>
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

        /// <summary>
        /// Prefixes the namespace and passes true so that a type that isn't found throws at lookup
        /// instead of returning null.
        /// </summary>
        static Type PartType(string name) => Part.GetType("Autodesk.Inventor.Prompter." + name, true);
        /// <summary>
        /// Calls a static method with a null target; GetMethod returns null for an absent name, so
        /// that case ends in a NullReferenceException, and it throws AmbiguousMatchException when
        /// the name is overloaded.
        /// </summary>
        static object Call(string type, string method, params object[] args) => PartType(type).GetMethod(method, Any).Invoke(null, args);
        /// <summary>
        /// Looks the property up on the runtime type of target, so internal properties of the model
        /// and of its response and option rows are reachable.
        /// </summary>
        static object Get(object target, string property) => target.GetType().GetProperty(property, Any).GetValue(target);
        static void Set(object target, string property, object value) => target.GetType().GetProperty(property, Any).SetValue(target, value);
        /// <summary>
        /// Activator picks the constructor by the runtime types of args, with the same flags, so
        /// internal constructors are found; PrompterModel is built here both from a definition and
        /// from a PrompterType.
        /// </summary>
        static object New(string type, params object[] args) => Activator.CreateInstance(PartType(type), Any, null, args, null);

        /// <summary>
        /// Returns null for an unknown id, as the last assertion of the first test expects.
        /// </summary>
        static InvPrompterDefinition Find(string id) => (InvPrompterDefinition)Call("Module", "FindPrompter", id);

        /// <summary>
        /// Runs before each test because xUnit makes a new instance per test.
        /// </summary>
        public P041_PrompterTests()
        {
            Call("Module", "LoadPrompterSet", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PrompterSet.xml"));
        }

        /// <summary>The enabled state of each response of a model, by response id.</summary>
        static Dictionary<PrompterResponseValue, bool> Enabled(object model) =>
            ((System.Collections.IEnumerable)Get(model, "Responses")).Cast<object>()
                .ToDictionary(r => (PrompterResponseValue)Get(r, "Id"), r => (bool)Get(r, "IsEnabled"));

        /// <summary>
        /// Checks what the shipped file gives: keys, the title and inline parts of MissingFont, and
        /// the default button, close button and text overrides of two others.
        /// </summary>
        [Fact]
        public void LoadedSetGivesTitleTextLinksAndButtons()
        {
            // Checked as a subset, so the file may hold more prompters than these three; the count
            // must still equal the number of keys.
            var keys = (string[])Call("Module", "GetPrompterKeys");
            Assert.Subset(new HashSet<string>(keys), new HashSet<string> { "SaveChangesOnClose", "MissingFont", "UpdateReferences" });
            Assert.Equal(keys.Length, (int)Call("Module", "GetPrompterCount"));

            // MissingFont's title is the bare placeholder {0}, and its text keeps {0} and {1}
            // unfilled for the caller's values.
            var font = Find("MissingFont");
            Assert.True(font.IsBuiltIn);
            Assert.Equal("{0}", font.Title);
            Assert.Equal(PrompterType.MB_OK, font.Buttons);
            // Inline order: a text run, a line break that carries an indent of 1, then a hyperlink
            // with its own text and link.
            Assert.Equal(new[] { typeof(TextItem), typeof(NewLine), typeof(HyperlinkItem) }, font.Inlines.Select(x => x.GetType()));
            Assert.Equal("The font {1} is not installed; text in {0} is shown in another font.", ((TextItem)font.Inlines[0]).Text);
            Assert.Equal(1, ((NewLine)font.Inlines[1]).Indent);
            var link = (HyperlinkItem)font.Inlines[2];
            Assert.Equal(("Installing fonts", "https://help.invalid/fonts?name={1}"), (link.Text, link.Link));

            Assert.Equal(PrompterResponseValue.IDNO, Find("UpdateReferences").DefaultButton);
            Assert.Equal(XButtonValueEnum.DISABLED, Find("UpdateReferences").XButton);
            // Only No has an overridden label; Yes has none and gives null rather than a fallback
            // label.
            Assert.Equal("_Discard", Find("SaveChangesOnClose").GetOverriddenResponseText(PrompterResponseValue.IDNO));
            Assert.Null(Find("SaveChangesOnClose").GetOverriddenResponseText(PrompterResponseValue.IDYES));
            Assert.Null(Find("NoSuchPrompter"));
        }

        [Fact]
        public void ChangedDefinitionReadsBack()
        {
            // On SaveChangesOnClose, MB_DEFBUTTON3 names the third response, Cancel. The stored
            // message-box value and the response derived from it both read back.
            Assert.True((bool)Call("Module", "PutPrompterDefaultButton", "SaveChangesOnClose", PrompterDefaultButton.MB_DEFBUTTON3));
            Assert.Equal(PrompterDefaultButton.MB_DEFBUTTON3, Find("SaveChangesOnClose").MessageBoxDefaultButton);
            Assert.Equal(PrompterResponseValue.IDCANCEL, Find("SaveChangesOnClose").DefaultButton);

            // The restriction mask is stored as given and read back unchanged.
            Assert.True((bool)Call("Module", "SetPrompterRestrictions", "MissingFont", 0x1421u));
            Assert.Equal(0x1421u, Find("MissingFont").Restrictions);

            // For an unknown id both setters return false and throw nothing.
            Assert.False((bool)Call("Module", "PutPrompterDefaultButton", "NoSuchPrompter", PrompterDefaultButton.MB_DEFBUTTON2));
            Assert.False((bool)Call("Module", "SetPrompterRestrictions", "NoSuchPrompter", 0u));
        }

        [Fact]
        public void DefaultButtonPastTheButtonsIsTheFirst()
        {
            // MissingFont has the single OK button, so MB_DEFBUTTON2 points past its buttons and
            // the default falls back to the first, IDOK.
            Call("Module", "PutPrompterDefaultButton", "MissingFont", PrompterDefaultButton.MB_DEFBUTTON2);
            Assert.Equal(PrompterResponseValue.IDOK, Find("MissingFont").DefaultButton);
        }

        [Fact]
        public void CustomPrompterIsCreatedAndDeleted()
        {
            // 48 is the warning icon; any enum of that value stands for WPF's MessageBoxImage here.
            object Create() => Call("Module", "CreatePrompter", "AddIn.Confirm", "Add-in", (TypeCode)48, "Replace %s?",
                "Replace a part", "AddInHelp", PrompterType.MB_OKCANCEL, PrompterDefaultButton.MB_DEFBUTTON2, 0x7777u);

            // CreatePrompter returns the API definition it registers, and Find gives back that
            // same object.
            var created = Assert.IsType<InvPrompterDefinitionAPI>(Create());
            Assert.Same(created, Find("AddIn.Confirm"));
            Assert.False(created.IsBuiltIn);
            Assert.Equal(("Replace %s?", "Replace a part", "AddInHelp"), (created.PromptText, created.OptionBoxText, created.HelpTopic));
            // MB_DEFBUTTON2 on an OK/Cancel prompt makes Cancel the default response.
            Assert.Equal(PrompterResponseValue.IDCANCEL, created.DefaultButton);
            // A second create with an id that is already taken returns null.
            Assert.Null(Create());

            // A built-in prompter isn't removed by this call, which returns false. The custom one
            // is removed once, after which Find gives null and a second delete returns false.
            Assert.False((bool)Call("Module", "DeleteCustomPrompter", "SaveChangesOnClose"));
            Assert.True((bool)Call("Module", "DeleteCustomPrompter", "AddIn.Confirm"));
            Assert.Null(Find("AddIn.Confirm"));
            Assert.False((bool)Call("Module", "DeleteCustomPrompter", "AddIn.Confirm"));
        }

        [Fact]
        public void SavedResponseIsGivenBackOnTheNextAsk()
        {
            // ShowPrompt hands the response and option the host saved to the dialog's model: that
            // button is the default, and unless the user picks another, it is the answer.
            var model = New("PrompterModel", Find("SaveChangesOnClose"));
            // Stands in for ShowPrompt, which sets the saved response and option on a model built
            // from the definition.
            Set(model, "ButtonResponse", PrompterResponseValue.IDNO);
            Set(model, "OptionIndex", 2);

            Assert.Equal(PrompterResponseValue.IDNO, Get(model, "ButtonResponse"));
            // Exactly one response is marked default, and it is the saved IDNO.
            var defaults = ((System.Collections.IEnumerable)Get(model, "Responses")).Cast<object>().Where(r => (bool)Get(r, "IsDefault"));
            Assert.Equal(PrompterResponseValue.IDNO, Get(Assert.Single(defaults), "Id"));
            // Responses follow the button order Yes, No, Cancel, so index 1 is No, which carries
            // the overridden label.
            Assert.Equal("_Discard", Get(((System.Collections.IList)Get(model, "Responses"))[1], "Text"));

            // The option goes back to the host as its index.
            Assert.Equal(PrompterOptionEnum.NotThisSession, Call("Helper", "PrompterOptionIndexToOptionValue", Get(model, "OptionIndex")));
            // Index 2 and NotThisSession convert into each other in both directions.
            Assert.Equal(2, Call("Helper", "PrompterOptionValueToIndex", PrompterOptionEnum.NotThisSession));
        }

        [Fact]
        public void RestrictionsEnableOptionsAndButtons()
        {
            // An ad hoc Yes/No/Cancel prompt: 0x2421 allows the option "not this session" (0x2000) and,
            // with it, only the second button (0x20).
            var model = New("PrompterModel", PrompterType.MB_YESNOCANCEL);
            Set(model, "Restrictions", 0x2421u);
            // One enabled flag per option, in option order.
            var options = ((System.Collections.IEnumerable)Get(model, "Options")).Cast<object>().Select(o => (bool)Get(o, "IsEnabled"));
            Assert.Equal(new[] { true, false, true, false }, options);

            // With option 2 chosen, only the middle button of Yes/No/Cancel stays enabled; back at
            // option 0 all three are enabled again.
            Set(model, "OptionIndex", 2);
            Assert.Equal(new[] { false, true, false }, Enabled(model).Values);
            Set(model, "OptionIndex", 0);
            Assert.All(Enabled(model).Values, Assert.True);
        }

        [Fact]
        public void DisablersAndDisabledOptionsHonoured()
        {
            // On SaveChangesOnClose, option 1 disables Cancel while Yes stays enabled, and option
            // 0 enables Cancel again.
            var model = New("PrompterModel", Find("SaveChangesOnClose"));
            Set(model, "OptionIndex", 1);
            Assert.False(Enabled(model)[PrompterResponseValue.IDCANCEL]);
            Assert.True(Enabled(model)[PrompterResponseValue.IDYES]);
            Set(model, "OptionIndex", 0);
            Assert.True(Enabled(model)[PrompterResponseValue.IDCANCEL]);

            // Built from MissingFont's definition, the model has its second option disabled.
            var font = New("PrompterModel", Find("MissingFont"));
            var options = ((System.Collections.IEnumerable)Get(font, "Options")).Cast<object>().Select(o => (bool)Get(o, "IsEnabled"));
            Assert.Equal(new[] { true, false, true, true }, options);

            // The customization page offers only what the definition allows.
            var setting = New("CustomizeablePrompterDefinition", Find("SaveChangesOnClose"), PrompterResponseValue.IDCANCEL, PrompterOptionEnum.NeverAgain);
            // GetMethod without flags finds public instance methods only. The setting rejects
            // Cancel even though it was built with it, and OK, which this prompter lacks; it
            // rejects OncePerOper and accepts Always.
            Assert.False((bool)setting.GetType().GetMethod("IsResponseValueSupported").Invoke(setting, new object[] { PrompterResponseValue.IDCANCEL }));
            Assert.False((bool)setting.GetType().GetMethod("IsResponseValueSupported").Invoke(setting, new object[] { PrompterResponseValue.IDOK }));
            Assert.False((bool)setting.GetType().GetMethod("IsOptionValueSupported").Invoke(setting, new object[] { PrompterOptionEnum.OncePerOper }));
            Assert.True((bool)setting.GetType().GetMethod("IsOptionValueSupported").Invoke(setting, new object[] { PrompterOptionEnum.Always }));
        }

        [Fact]
        public void LegacySettingIdMigratesToItsPrompter()
        {
            // As ModuleInterface.MigrateLegacySettingId looks it up.
            string Migrate(string legacyId) => ((Dictionary<string, InvPrompterDefinition>)Call("Module", "GetAllPrompters"))
                .FirstOrDefault(x => (bool)Call("LegacySettingsMigrator", "Matches", x.Value, legacyId)).Key;

            // A legacy id maps to its prompter's key. A current key or an empty string matches
            // nothing, and FirstOrDefault then yields a default pair whose Key is null.
            Assert.Equal("SaveChangesOnClose", Migrate("PromptSaveChanges"));
            Assert.Equal("UpdateReferences", Migrate("promptupdaterefs"));
            Assert.Null(Migrate("UpdateReferences"));
            Assert.Null(Migrate(""));
        }
    
        /// <summary>
        /// The converter is found through TypeDescriptor, the way an attribute value in a set file
        /// would be read.
        /// </summary>
        [Fact]
        public void TaskDialogButtonSetsReadFromNames()
        {
            // How a task dialog's CommonButtons attribute is read (task dialogs themselves hold WPF images).
            var converter = System.ComponentModel.TypeDescriptor.GetConverter(typeof(ECommonButton));
            // Names are split on '|', matched without regard to case, and their flags ORed
            // together.
            Assert.Equal(ECommonButton.YES | ECommonButton.CANCEL,
                converter.ConvertFromInvariantString("yes|Cancel"));
            // Converting back gives upper-case names joined by '|'.
            Assert.Equal("OK|CLOSE", converter.ConvertToInvariantString(ECommonButton.OK | ECommonButton.CLOSE));
            // One unknown name among known ones makes the whole conversion throw an
            // ArgumentException or a subclass of it.
            Assert.ThrowsAny<ArgumentException>(() => converter.ConvertFromInvariantString("YES|MAYBE"));
        }
    }
}
