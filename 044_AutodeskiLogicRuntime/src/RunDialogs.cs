using System;
using System.Collections;
using System.Windows.Forms;
using Autodesk.iLogic.RuntimeDialogs;

namespace Autodesk.iLogic.Runtime
{
   /// <summary>
   /// Provides iLogic rules with input dialogs.
   /// </summary>
   public static class RunDialogs
   {

      /// <summary>
      /// Displays an input list dialog box, in which the user may select one of a set of options.
      /// </summary>
      /// <param name="Prompt">String expression displayed as the message in the list box.</param>
      /// <param name="ListItems">An enumerable containing the list items.</param>
      /// <param name="DefaultValue">The item initially selected.</param>
      /// <param name="Title">Title string that appears in the title bar. Defaults to <paramref name="Prompt"/> string.</param>
      /// <param name="ListName">The name of the list that appears in the title.</param>
      /// <param name="Height">Height of the dialog.</param>
      /// <param name="Width">Width of the dialog.</param>
      /// <returns>The selected list item, or null if user clicks the cancel button.</returns>
      public static object InputListBox(string Prompt, IEnumerable ListItems, object DefaultValue,
                                        string Title="", string ListName="", int Height=0, int Width=0)
      {
         // The prompt replaces a null or empty title before the host hook is consulted, so the
         // hook also receives the filled-in title.
         if (string.IsNullOrEmpty(Title))
         {
            Title = Prompt;
         }
         // An installed host handler replaces the built-in dialog entirely, and its result is
         // returned unchanged.
         if (Autodesk.iLogic.Interfaces.RunDialogHost.InputListBox != null)
         {
            return Autodesk.iLogic.Interfaces.RunDialogHost.InputListBox(
               Prompt, ListItems, DefaultValue, Title, ListName, Height, Width);
         }
         // The dialog constructor takes Width before Height, the reverse of this method's
         // parameter order; zero sizes are passed through as given.
         using (var sel = new InputListBoxDialog(Title, ListName, Prompt, ListItems, DefaultValue, Width, Height))
         {
            if (sel.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
               return sel.ChosenItem;
            }
         }
         // Any dialog result other than OK gives null.
         return null;
      }

      /// <inheritdoc cref="InputListBox(string, IEnumerable, object, string, string, int, int)"/> 
      public static object InputListBox(string Prompt, IEnumerable ListItems, object DefaultValue,
                                       string Title, string ListName)
      {
         return InputListBox(Prompt, ListItems, DefaultValue, Title, ListName, 0, 0);
      }

      /// <inheritdoc cref="InputListBox(string, IEnumerable, object, string, string, int, int)"/> 
      public static object InputListBox(string Prompt, IEnumerable ListItems)
      {
         return InputListBox(Prompt, ListItems, null);
      }

      /// <inheritdoc cref="InputListBox(string, IEnumerable, object, string, string, int, int)"/> 
      public static object InputListBox(string Prompt, IEnumerable ListItems, object DefaultValue)
      {
         // An empty title makes the full overload use the prompt as the title.
         return InputListBox(Prompt, ListItems, DefaultValue, "");
      }

      /// <inheritdoc cref="InputListBox(string, IEnumerable, object, string, string, int, int)"/> 
      public static object InputListBox(string Prompt, IEnumerable ListItems, object DefaultValue, string Title)
      {
         // This overload supplies the localized "List" resource as the list name, whereas the full
         // overload defaults it to an empty string.
         return InputListBox(Prompt, ListItems, DefaultValue, Title, Autodesk.iLogic.Runtime.Properties.Resources.List);
      }


      /// <summary>
      /// Displays an input dialog box that prompts the user to select one of two options.
      /// </summary>
      /// <param name="Prompt">String expression that appears as the caption above the radio buttons in the radio button box.</param>
      /// <param name="Button1Label">String expression that appears in the label of the upper radio button.</param>
      /// <param name="Button2Label">String expression that appears in the label of the bottom radio button.</param>
      /// <param name="ChooseButton1">True to select the upper radio button, false to select the bottom radio button.</param>
      /// <param name="Title">String expression that appears in the title bar. Defaults to <paramref name="Prompt"/>.</param>
      /// <returns>True if upper radio button is selected, otherwise false.</returns>
      public static bool InputRadioBox(string Prompt, string Button1Label, string Button2Label, 
                                       bool ChooseButton1, string Title)
      {
         if (string.IsNullOrEmpty(Title))
         {
            Title = Prompt;
         }

         // String == is ordinal and case-sensitive, so "Yes" and "yes" are accepted as different
         // labels. This check runs before the host hook, which therefore never receives identical
         // labels.
         if (Button1Label == Button2Label)
         {
            throw new ArgumentException(string.Format(Autodesk.iLogic.Runtime.Resources.ExceptionMsgs.SecondRadioBoxLabelIsTheSame, Button2Label));
         }

         if (Autodesk.iLogic.Interfaces.RunDialogHost.InputRadioBox != null)
         {
            return Autodesk.iLogic.Interfaces.RunDialogHost.InputRadioBox(Prompt, Button1Label, Button2Label, ChooseButton1, Title);
         }

         // The dialog result is not inspected: the return value is the upper button's checked
         // state when the box closes, however it was closed.
         using (var box = new GenericRadioButtonBox(Title, Prompt, Button1Label, Button2Label, ChooseButton1))
         {
            box.ShowDialog();
            return box.RadioButton1.Checked;
         }
      }


      /// <inheritdoc cref="InputRadioBox(string, string, string, bool, string)"/>
      public static bool InputRadioBox(string Prompt, string Button1Label, string Button2Label)
      {
         // The upper button starts selected, and the empty title falls back to the prompt.
         return InputRadioBox(Prompt, Button1Label, Button2Label, true);
      }

      /// <inheritdoc cref="InputRadioBox(string, string, string, bool, string)"/>
      public static bool InputRadioBox(string Prompt, string Button1Label, string Button2Label, bool ChooseButton1)
      {
         return InputRadioBox(Prompt, Button1Label, Button2Label, ChooseButton1, "");
      }
   }

}
