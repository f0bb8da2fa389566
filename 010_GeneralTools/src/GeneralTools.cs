/*
 * Spell-checks Inventor text objects by copying them into a hidden Word document and writing the
 * corrected text back. StartCommand first checks the registry for Word. It then either runs at
 * once on a text object already in the select set, or waits for a pick through
 * SelectEvents_OnSelect; both routes reach CheckSpellProc through ExecuteCommand. CheckSpellProc
 * parses each object's formatted text as XML, types it into Word with matching fonts and puts a
 * placeholder in place of embedded elements. It runs Word's checker, then rebuilds formatted text
 * from the corrected characters and their fonts. A helper class polls on a timer for Word's dialog
 * window and brings it to the front.
 */
using System;
using System.Data;
using System.Runtime.CompilerServices;

using System.Drawing;
using System.Windows.Forms;
using System.Collections.Specialized;
using System.Xml;
using System.Runtime.InteropServices;
using System.Reflection;
using Microsoft.VisualBasic;
using Microsoft.Office.Interop;
using Microsoft.Office.Interop.Word;
using Inventor;
using Microsoft.Win32;

using Color = System.Drawing.Color;
using TextBox = System.Windows.Forms.TextBox;
using Label = System.Windows.Forms.Label;
using ComboBox = System.Windows.Forms.ComboBox;
using ListBox = System.Windows.Forms.ListBox;
using CheckBox = System.Windows.Forms.CheckBox;
using Button = System.Windows.Forms.Button;
using DataGridView = System.Windows.Forms.DataGridView;
using Microsoft.VisualBasic.CompilerServices;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic.FileIO;
using System.Threading;
using System.Timers;


namespace GeneralTools
{
	/// <summary>
	/// State is shared across calls: m_CheckSelectSet picks the source of objects,
	/// m_JustSelectedEntities holds a pick, and strDefaultName holds the current object's style
	/// font for both typing and MakeStyleXML.
	/// </summary>
	internal class CheckSpellCmd : Command
	{
		/// <summary>
		/// True makes CheckSpellProc read the active document's select set; false makes it read
		/// m_JustSelectedEntities, which SelectEvents_OnSelect sets just before clearing this flag.
		/// </summary>
		private bool m_CheckSelectSet;

		private Inventor.ObjectsEnumerator m_JustSelectedEntities;

		/// <summary>
		/// Text typed into Word in place of each embedded element; the rebuild scan looks for this
		/// same 16-character text and skips over it.
		/// </summary>
		private const string strPropertyValue = "<Property Value>";

		/// <summary>
		/// Divisor from Word point size to the FontSize attribute; typing multiplies by 10 the
		/// other way, so FontSize 0.35 becomes 3.5 points and 3.5 / 10 gives 0.35 again.
		/// </summary>
		private const float conSizeTime = 10f;

		/// <summary>
		/// Font name of the current object's text style; a run whose font matches it gets no Font
		/// attribute when rebuilt.
		/// </summary>
		private string strDefaultName;
        /// <summary>
        /// Runs MonitorSpellingCheckDlg.Init while Word's checker dialog is open.
        /// </summary>
        private System.Threading.Thread mThread;

		public CheckSpellCmd()
		{
		}

		/// <summary>
		/// The flag is set true before the pre-selection test, so a pre-selected object makes
		/// ExecuteCommand read the select set; otherwise the command waits for selection events.
		/// </summary>
		public override void StartCommand()
		{
			base.StartCommand();
			if (!IsWordInstalled())
			{
				Microsoft.VisualBasic.Interaction.MsgBox("You need to install microsoft Word first.", MsgBoxStyle.Exclamation, null);
				Globals.InventorApplication.StatusBarText = "You need to install microsoft Word first.";
				return;
			}
			m_CheckSelectSet = true;
			if (TextIsPreSelected())
			{
				ExecuteCommand();
				return;
			}
			SubscribeToEvent(InteractionTypeEnum.kSelection);
		}

		/// <summary>
		/// Runs the whole check synchronously and then stops the command, so each start processes
		/// one selection.
		/// </summary>
		public override void ExecuteCommand()
		{
			StartSpellChecker();
			StopCommand();
		}

		/// <summary>
		/// Inventor collections are 1-based. The first pick that is a note, text box or dimension
		/// runs the check on the whole enumerator, so other picked items are processed too; if no
		/// pick matches, a message is shown and the command keeps waiting.
		/// </summary>
		public override void SelectEvents_OnSelect(Inventor.ObjectsEnumerator JustSelectedEntities, Inventor.SelectionDeviceEnum SelectionDevice, Inventor.Point ModelPosition, Inventor.Point2d ViewPosition, Inventor.View View)
		{
            int count = JustSelectedEntities.Count;
			for (int i = 1; i <= count; i = checked(i + 1))
			{
				object selectedObject = RuntimeHelpers.GetObjectValue(JustSelectedEntities[i]);
				if (selectedObject is DrawingNote | selectedObject is Inventor.TextBox | selectedObject is GeneralDimension)
				{
					m_CheckSelectSet = false;
					m_JustSelectedEntities = JustSelectedEntities;
					ExecuteCommand();
					return;
				}
			}
			Microsoft.VisualBasic.Interaction.MsgBox("Please select a text object.", MsgBoxStyle.ApplicationModal, null);
		}

		/// <summary>
		/// Returns true if any select-set item is a note, text box, text box proxy or dimension;
		/// AddToContextMenu also calls it, and it sets m_CheckSelectSet as a side effect.
		/// </summary>
		private bool TextIsPreSelected()
		{
			SelectSet selectSet = Globals.InventorApplication.ActiveDocument.SelectSet;
			checked
			{
				int count = selectSet.Count;
                for (int idx = 1; idx <= count; idx++)
				{
					object selectedObject = RuntimeHelpers.GetObjectValue(selectSet[idx]);
					if (selectedObject is DrawingNote | selectedObject is Inventor.TextBox | selectedObject is TextBoxProxy | selectedObject is GeneralDimension)
					{
						m_CheckSelectSet = true;
						return true;
					}
				}
			}
            return false;
		}

		/// <summary>
		/// Treats Word as installed when the Word.Application ProgID key exists under
		/// HKEY_CLASSES_ROOT; the key is closed before returning.
		/// </summary>
		private bool IsWordInstalled()
		{
			RegistryKey registryKey = Registry.ClassesRoot.OpenSubKey("Word.Application");
			bool result;
			
			if ((registryKey == null))
			{
				result = false;
			}
			else
			{
				result = true;
			}
			if (registryKey != null)
			{
				registryKey.Close();
			}
			return result;
		}

		private void StartSpellChecker()
		{
			CheckSpellProc();
		}

		/// <summary>
		/// Returns false when either font is null, and true only when name, size, underline, bold
		/// and italic all match. Names are compared case-sensitively. The rebuild loop uses this to
		/// find where one style run ends.
		/// </summary>
		private bool CheckStyle(ref Microsoft.Office.Interop.Word.Font Present, ref Microsoft.Office.Interop.Word.Font Standard)
		{
			bool result;
			if (Present == null | Standard == null)
			{
				result = false;
			}
			else if (Operators.CompareString(Present.Name, Standard.Name, false) != 0 | (float)Present.Size != (float)Standard.Size | Present.Underline != Standard.Underline | (float)Present.Bold != (float)Standard.Bold | (float)Present.Italic != (float)Standard.Italic)
			{
				result = false;
			}
			else
			{
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Builds an opening StyleOverride tag with only the attributes that differ from the
		/// defaults: font against strDefaultName, size against 10 points. For a bold 10-point run
		/// in the default font it gives "&lt;StyleOverride Bold='True'&gt;"; when nothing differs
		/// it returns an empty string, which callers treat as no open override.
		/// </summary>
		private string MakeStyleXML(ref Microsoft.Office.Interop.Word.Font Style)
		{
			string text = "";
			if (Operators.CompareString(Style.Name, strDefaultName, false) != 0)
			{
				text = text + " Font='" + Style.Name + "'";
			}
			if ((float)Style.Size != 10f)
			{
				text = text + " FontSize='" + (Style.Size / conSizeTime).ToString(System.Globalization.CultureInfo.InvariantCulture) + "'";
			}
			if ((WdUnderline)Style.Underline != 0)
			{
				text += " Underline='True'";
			}
			// Word reports true as -1, so any nonzero value counts as bold, and the same holds for
			// italic and underline.
			if ((float)Style.Bold != 0f)
			{
				text += " Bold='True'";
			}
			if ((float)Style.Italic != 0f)
			{
				text += " Italic='True'";
			}
			if (Operators.CompareString(text, "", false) != 0)
			{
				text = "<StyleOverride" + text + ">";
			}
			return text;
		}

		/// <summary>
		/// For each selected text object: load its formatted text as XML, type it into an emptied
		/// Word document, run the checker, and, if the text changed, rebuild the formatted text
		/// character by character and set it back. The finally block closes the document and quits
		/// Word when nothing else is open.
		/// </summary>
		private void CheckSpellProc()
		{
			Microsoft.Office.Interop.Word.Application application = null;
			Microsoft.Office.Interop.Word.Document document = null;
			SelectSet selectSet;
			Array selectedObjects;
			int index;
			int objectCount;
			try
			{
				selectSet = null;
				if (m_CheckSelectSet)
				{
					selectSet = Globals.InventorApplication.ActiveDocument.SelectSet;
				}
				if (application == null)
				{
					// A new Word instance is created hidden, so the user sees only the checker
					// dialog.
					application = new Microsoft.Office.Interop.Word.ApplicationClass();
				}
				application.Visible = false;
				checked
				{
					Microsoft.Office.Interop.Word.Document newDocument;
					try
					{
						Microsoft.Office.Interop.Word.Documents documents = application.Documents;
						object template = Missing.Value;
						object newTemplate = Missing.Value;
						object documentType = Missing.Value;
						object visible = Missing.Value;
						// Adds a blank document with every optional argument left missing; on
						// failure a message is shown and the method returns, and the finally block
						// still runs with document null.
						newDocument = documents.Add(ref template, ref newTemplate, ref documentType, ref visible);
					}
					catch (Exception ex)
					{
						ProjectData.SetProjectError(ex);
						Microsoft.VisualBasic.Interaction.MsgBox("Add word document to exist application failed", MsgBoxStyle.ApplicationModal, null);
						ProjectData.ClearProjectError();
						return;
					}
					document = newDocument;
					application.WindowState = WdWindowState.wdWindowStateNormal;
					// The window is set to normal state and moved far above the top of the screen,
					// so it can take focus for the checker without being seen.
					application.Top = -3000;
					application.ActiveWindow.SetFocus();
					int lastSelected;
					if (m_CheckSelectSet)
					{
						objectCount = selectSet.Count;
						// The array gets one extra slot so its indices match the 1-based Inventor
						// collections; slot 0 is left empty.
						selectedObjects = Array.CreateInstance(typeof(object), objectCount + 1);
						lastSelected = objectCount;
						for (index = 1; index <= lastSelected; index++)
						{
							selectedObjects.SetValue(RuntimeHelpers.GetObjectValue(selectSet[index]), index);
						}
					}
					else
					{
						objectCount = m_JustSelectedEntities.Count;
						selectedObjects = Array.CreateInstance(typeof(object), objectCount + 1);
						int lastPicked = objectCount;
						for (index = 1; index <= lastPicked; index++)
						{
							selectedObjects.SetValue(RuntimeHelpers.GetObjectValue(m_JustSelectedEntities[index]), index);
						}
					}
					int lastObject = objectCount;
					// For each object, strDefaultName is first resolved through late binding along
					// a path that depends on the type. An object without a Style.Font path is
					// skipped by the continue.
					for (index = 1; index <= lastObject; index++)
					{
						object selectedObject = RuntimeHelpers.GetObjectValue(selectedObjects.GetValue(index));
						if (selectedObject is GeneralDimension)
						{
							strDefaultName = Conversions.ToString(NewLateBinding.LateGet(NewLateBinding.LateGet(NewLateBinding.LateGet(selectedObject, null, "Style", new object[0], null, null, null), null, "TextStyle", new object[0], null, null, null), null, "Font", new object[0], null, null, null));
						}
						else if (selectedObject is GeneralNote)
						{
							strDefaultName = Conversions.ToString(NewLateBinding.LateGet(NewLateBinding.LateGet(selectedObject, null, "TextStyle", new object[0], null, null, null), null, "Font", new object[0], null, null, null));
						}
						else if (selectedObject is LeaderNote)
						{
							strDefaultName = Conversions.ToString(NewLateBinding.LateGet(NewLateBinding.LateGet(NewLateBinding.LateGet(selectedObject, null, "DimensionStyle", new object[0], null, null, null), null, "TextStyle", new object[0], null, null, null), null, "Font", new object[0], null, null, null));
						}
						else
						{
							try
							{
								strDefaultName = Conversions.ToString(NewLateBinding.LateGet(NewLateBinding.LateGet(selectedObject, null, "Style", new object[0], null, null, null), null, "Font", new object[0], null, null, null));
							}
							catch (Exception ex)
							{
								ProjectData.SetProjectError(ex);
								ProjectData.ClearProjectError();
								continue;
							}
						}
						// Only these three types are rewritten; other objects only update
						// strDefaultName.
						if (selectedObject is DrawingNote | selectedObject is Inventor.TextBox | selectedObject is GeneralDimension)
						{
							XmlDocument xmlDocument = new XmlDocument();
							if (selectedObject is GeneralDimension)
							{
								// FormattedText is wrapped in a TextBoxString root so that mixed
								// text and elements parse as one XML document; text that does not
								// parse throws to the outer catch.
								xmlDocument.LoadXml(Conversions.ToString(Operators.AddObject(Operators.AddObject("<TextBoxString>", NewLateBinding.LateGet(NewLateBinding.LateGet(selectedObject, null, "Text", new object[0], null, null, null), null, "FormattedText", new object[0], null, null, null)), "</TextBoxString>")));
							}
							else
							{
								xmlDocument.LoadXml(Conversions.ToString(Operators.AddObject(Operators.AddObject("<TextBoxString>", NewLateBinding.LateGet(selectedObject, null, "FormattedText", new object[0], null, null, null)), "</TextBoxString>")));
							}
							Microsoft.Office.Interop.Word.Document currentDocument = document;
							Microsoft.Office.Interop.Word.Document contentDocument = currentDocument;
							object clearStart = Missing.Value;
							object clearEnd = Missing.Value;
							Microsoft.Office.Interop.Word.Range range = contentDocument.Range(ref clearStart, ref clearEnd);
							object deleteUnit = Missing.Value;
							object deleteCount = Missing.Value;
							// Clears the Word document so that the range holds only this object's
							// text before typing.
							range.Delete(ref deleteUnit, ref deleteCount);
							Microsoft.Office.Interop.Word.Selection selection = application.Selection;
							XmlNode xmlNode = null;
							// Only the root's direct children are walked; for a StyleOverride
							// node, its first child and its combined inner text decide what is
							// typed.
							XmlNodeList childNodes = xmlDocument.ChildNodes[0].ChildNodes;
							StringCollection stringCollection = new StringCollection();
							Microsoft.Office.Interop.Word.Range characters;
							Microsoft.Office.Interop.Word.Range nextCharacter;
							long lastNode = childNodes.Count - 1;
							for (long nodeIndex = 0L; nodeIndex <= lastNode; nodeIndex += 1L)
							{
								xmlNode = childNodes.Item((int)nodeIndex);
								// Each font property is reset to its default and then overridden
								// from the node's attribute. A missing attribute, or a text node
								// with no attributes, throws a NullReferenceException that is
								// swallowed, so the default stays.
								selection.Font.Name = strDefaultName;
								try
								{
									XmlAttribute xmlAttribute = xmlNode.Attributes["Font"];
									selection.Font.Name = xmlAttribute.InnerText;
								}
								catch (Exception ex)
								{
									ProjectData.SetProjectError(ex);
									ProjectData.ClearProjectError();
								}
								selection.Font.Size = 10f;
								try
								{
									XmlAttribute xmlAttribute = xmlNode.Attributes["FontSize"];
									// The attribute is read with the invariant culture, so "0.35"
									// becomes 3.5 points whatever the locale.
									selection.Font.Size = Convert.ToSingle(xmlAttribute.InnerText, System.Globalization.CultureInfo.InvariantCulture) * 10f;
								}
								catch (Exception ex)
								{
									ProjectData.SetProjectError(ex);
									ProjectData.ClearProjectError();
								}
								selection.Font.Bold = 0;
								try
								{
									XmlAttribute xmlAttribute = xmlNode.Attributes["Bold"];
									if (xmlAttribute.InnerText.Equals("True"))
									{
										selection.Font.Bold = -1;
									}
								}
								catch (Exception ex)
								{
									ProjectData.SetProjectError(ex);
									ProjectData.ClearProjectError();
								}
								selection.Font.Italic = 0;
								try
								{
									XmlAttribute xmlAttribute = xmlNode.Attributes["Italic"];
									if (xmlAttribute.InnerText.Equals("True"))
									{
										selection.Font.Italic = -1;
									}
								}
								catch (Exception ex)
								{
									ProjectData.SetProjectError(ex);
									ProjectData.ClearProjectError();
								}
								selection.Font.Underline = WdUnderline.wdUnderlineNone;
								try
								{
									XmlAttribute xmlAttribute = xmlNode.Attributes["Underline"];
									if (xmlAttribute.InnerText.Equals("True"))
									{
										selection.Font.Underline = (WdUnderline)(-1);
									}
								}
								catch (Exception ex)
								{
									ProjectData.SetProjectError(ex);
									ProjectData.ClearProjectError();
								}
								// Br becomes a paragraph mark. Any other element except
								// StyleOverride becomes the placeholder, and its OuterXml is saved
								// in order for reinsertion. Text, and StyleOverride content, is
								// typed as inner text, and an empty node is typed as a single
								// space.
								if (xmlNode.Name.Equals("Br"))
								{
                                    selection.TypeText("\r");
								}
								else if (!xmlNode.Name.Equals("StyleOverride") & !xmlNode.Name.Equals("#text"))
								{
									selection.TypeText("<Property Value>");
									stringCollection.Add(xmlNode.OuterXml);
								}
								else if (xmlNode.HasChildNodes)
								{
									if (!xmlNode.FirstChild.Name.Equals("StyleOverride") & !xmlNode.FirstChild.Name.Equals("#text"))
									{
										selection.TypeText("<Property Value>");
										stringCollection.Add(xmlNode.FirstChild.OuterXml);
									}
									else if (Operators.CompareString(xmlNode.InnerText, "", false) == 0)
									{
										selection.TypeText(" ");
									}
									else
									{
										selection.TypeText(xmlNode.InnerText);
									}
								}
								else if (Operators.CompareString(xmlNode.InnerText, "", false) == 0)
								{
                                    selection.TypeText(" ");
								}
								else
								{
                                    selection.TypeText(xmlNode.InnerText);
								}
							}
							Microsoft.Office.Interop.Word.Document originalDocument = document;
							object textStart = Missing.Value;
							object textEnd = Missing.Value;
							// Kept to compare with the text after the check, so an unchanged
							// object is not rewritten.
							string originalText = originalDocument.Range(ref textStart, ref textEnd).Text;

							// The monitor thread starts before CheckGrammar, which blocks while
							// Word's dialog is open. Init only starts a timer, so Join returns
							// quickly, and the timer keeps polling on its own threads until it
							// finds the dialog.
							MonitorSpellingCheckDlg monitorSpellingCheckDlg = new MonitorSpellingCheckDlg();
							this.mThread = new Thread(new ThreadStart(monitorSpellingCheckDlg.Init));
							this.mThread.Start();

							document.CheckGrammar();

							this.mThread.Join();
							monitorSpellingCheckDlg.m_timer.Stop();
							Microsoft.Office.Interop.Word.Document correctedDocument = document;
							object checkedStart = Missing.Value;
							object checkedEnd = Missing.Value;
							string checkedText = correctedDocument.Range(ref checkedStart, ref checkedEnd).Text;
							application.Visible = false;
							// Rebuilds only when the text changed and is not a single character,
							// which is treated as an empty document.
							if (checkedText.Length != 1 & Operators.CompareString(checkedText, originalText, false) != 0)
							{
								string currentStyle = "";
								string formattedText = "";
								long charIndex = 1L;
								long propertyIndex = 0L;
								// The first character's override is computed up front and written
								// only when character 1 is emitted.
								Microsoft.Office.Interop.Word.Font style = (characters = document.Characters[(int)charIndex]).Font;
								string firstStyle = MakeStyleXML(ref style);
								characters.Font = style;
								currentStyle = firstStyle;
								long characterCount = document.Characters.Count;
								for (charIndex = 1L; charIndex <= characterCount; charIndex += 1L)
								{
									if (Operators.CompareString(document.Characters[(int)charIndex].Text, "\r", false) == 0)
									{
										// At the first character the override from firstStyle has
										// not been written yet, so it is dropped without a closing tag.
										if (Operators.CompareString(currentStyle, "", false) != 0)
										{
											if (charIndex > 1L)
											{
												formattedText += "</StyleOverride>";
											}
											currentStyle = "";
										}
										formattedText += "<Br/>";
									}
									else if (Operators.CompareString(document.Characters[(int)charIndex].Text, "<", false) == 0 & charIndex + "<Property Value>".Length <= document.Characters.Count)
									{
										if (checkedText.Substring((int)(charIndex - 1L), "<Property Value>".Length).Equals("<Property Value>"))
										{
											if (Operators.CompareString(currentStyle, "", false) != 0 & charIndex > 1L)
											{
												formattedText += "</StyleOverride>";
												currentStyle = "";
											}
											style = (characters = document.Characters[(int)charIndex]).Font;
											string propertyStyle = MakeStyleXML(ref style);
											characters.Font = style;
											currentStyle = propertyStyle;
											formattedText += currentStyle;
											charIndex += "<Property Value>".Length - 1;
											// Saved elements are consumed in typing order, each
											// wrapped in its own override and closed at once.
											formattedText += stringCollection[(int)propertyIndex];
											propertyIndex += 1L;
											if (Operators.CompareString(currentStyle, "", false) != 0)
											{
												formattedText += "</StyleOverride>";
												currentStyle = "";
											}
										}
										else
										{
											// At character 1 the pending first override is emitted
											// before the character itself.
											if (Operators.CompareString(currentStyle, "", false) != 0 & charIndex == 1L)
											{
												formattedText += currentStyle;
											}
											formattedText += document.Characters[(int)charIndex].Text;
										}
									}
									else
									{
										if (Operators.CompareString(currentStyle, "", false) != 0 & charIndex == 1L)
										{
											formattedText += currentStyle;
										}
										formattedText += document.Characters[(int)charIndex].Text;
									}
									// Compare each character with the next one. When the
									// formatting changes, or a line break or placeholder closed the
									// override, close the open override and start a new one for the
									// next character.
									if (charIndex < document.Characters.Count)
									{
										style = (characters = document.Characters[(int)charIndex]).Font;
										Microsoft.Office.Interop.Word.Font nextFont = (nextCharacter = document.Characters[(int)(charIndex + 1L)]).Font;
										bool sameStyle = CheckStyle(ref style, ref nextFont);
										nextCharacter.Font = nextFont;
										characters.Font = style;
										if (!sameStyle | Operators.CompareString(currentStyle, "", false) == 0)
										{
											if (Operators.CompareString(currentStyle, "", false) != 0)
											{
												formattedText += "</StyleOverride>";
												currentStyle = "";
											}
											nextFont = (nextCharacter = document.Characters[(int)(charIndex + 1L)]).Font;
											string nextStyle = MakeStyleXML(ref nextFont);
											nextCharacter.Font = nextFont;
											currentStyle = nextStyle;
											formattedText += currentStyle;
										}
									}
									else if (Operators.CompareString(currentStyle, "", false) != 0)
									{
										formattedText += "</StyleOverride>";
										currentStyle = "";
									}
								}
								// Dimensions take their formatted text through their Text object;
								// the other types are set directly.
								if (selectedObject is GeneralDimension)
								{
									NewLateBinding.LateSetComplex(NewLateBinding.LateGet(selectedObject, null, "Text", new object[0], null, null, null), null, "FormattedText", new object[]
									{
										formattedText
									}, null, null, false, true);
								}
								else
								{
									NewLateBinding.LateSet(selectedObject, null, "FormattedText", new object[]
									{
										formattedText
									}, null, null);
								}
							}
							selectedObjects.SetValue(RuntimeHelpers.GetObjectValue(selectedObject), index);
						}
					}
					return;
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				// Any failure shows a message and ends the run; the finally block still releases
				// Word.
				MessageBox.Show("An error has occured: ", "Spell Checker");
				ProjectData.ClearProjectError();
				return;
			}
			finally
			{
				
				if (document != null)
				{
					// Marking the document saved lets Close run without a save prompt.
					document.Saved = true;
					if (application != null)
					{
						application.Visible = false;
					}
					Microsoft.Office.Interop.Word.Document closingDocument = document;
					object saveChanges = Missing.Value;
					object originalFormat = Missing.Value;
					object routeDocument = Missing.Value;
					closingDocument.Close(ref saveChanges, ref originalFormat, ref routeDocument);
				}
				if (application != null)
				{
					// Word is quit only when this document was its last; otherwise the instance is
					// left running and made visible.
					if (application.Documents.Count == 0)
					{
						Microsoft.Office.Interop.Word.Application quittingApplication = application;
						object saveChanges = Missing.Value;
						object originalFormat = Missing.Value;
						object routeDocument = Missing.Value;
						quittingApplication.Quit(ref saveChanges, ref originalFormat, ref routeDocument);
						application = null;
					}
					else
					{
						application.Visible = true;
					}
				}
			}
		}

		/// <summary>
		/// The context menu entry appears only when a text object is already selected.
		/// </summary>
		public override bool AddToContextMenu()
		{
			return TextIsPreSelected();
		}
	}
    /// <summary>
    /// Polls every 100 ms for a top-level window with the given class name and brings it to the
    /// foreground, stopping after the first hit.
    /// </summary>
    public class MonitorSpellingCheckDlg
    {
        private const Int32 WM_GETTEXT = 0xD;

        [AccessedThroughProperty("m_timer")]
        private System.Timers.Timer _m_timer;

        public void Init()
        {
            // Elapsed handlers run on pool threads, so polling continues after the thread that
            // called Init has ended.
            this.m_timer = new System.Timers.Timer(100);
            this.m_timer.Elapsed += OnTimedEvent;
            this.m_timer.Enabled = true;
            this.m_timer.Start();
        }
        private void OnTimedEvent(System.Object source, EventArgs e)
        {
            long hWnd1;
            // Class name to search for; the null window name matches any title.
            string Dawg = "bosa_sdm_msword";
            string NoSpell = null;
            hWnd1 = FindWindow(ref Dawg, ref NoSpell);

            // Zero means no such window exists yet, so the timer keeps running and polls again.
            if (hWnd1 != 0)
            {
                SetForegroundWindow(hWnd1);
                this.m_timer.Enabled = false;
                this.m_timer.Stop();
            }
        }

        [DllImport("user32", EntryPoint = "FindWindowA", CharSet = CharSet.Ansi, SetLastError = true, ExactSpelling = true)]
        static extern long FindWindow(
        [MarshalAs(UnmanagedType.VBByRefStr)]
        ref String lpClassName,
        [MarshalAs(UnmanagedType.VBByRefStr)]
        ref String lpWindowName);

        [DllImport("user32", EntryPoint = "SetForegroundWindow", CharSet = CharSet.Ansi, SetLastError = true, ExactSpelling = true)]
        static extern long SetForegroundWindow(long hwnd);

        internal virtual System.Timers.Timer m_timer
        {
            get
            {
                return this._m_timer;
            }
            // Synchronized locks the instance, so the setter cannot run at the same time on two
            // threads.
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._m_timer = value;
            }
        }
    }

}
