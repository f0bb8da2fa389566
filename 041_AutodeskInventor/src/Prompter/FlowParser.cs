/*
 * Turns a short message string into display content: a root xml element, p paragraphs and a links
 * become text, line breaks and hyperlinks. Output goes two ways at once: plain text gathered in
 * Text and, when a TextBlock was given, inlines added to it. NewLine and EndLine share
 * m_lineStarted, so each line is closed once and Text gets newline characters only between lines.
 * A message that is not well-formed XML is added unchanged as one line.
 */
using System.Text;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Xml.Linq;

namespace Autodesk.Inventor.Prompter
{
    public class FlowParser
    {
        private readonly StringBuilder m_text = new StringBuilder();
        public string Text
        {
            get
            {
                return m_text.ToString();
            }
        }

        /// <summary>
        /// May be null. Every TextBlock write uses ?., so the parser can build Text alone.
        /// </summary>
        private readonly TextBlock m_textBlock;
        public FlowParser(TextBlock textBlock)
        {
            m_textBlock = textBlock;
        }

        private bool IsSame(XName a, string b)
        {
            // With a null argument the result is true only when both are null. Otherwise local
            // names are compared ignoring case, so <P> and <p> match.
            if (a == null || b == null)
                return a == (object)b;
            return string.Equals(a.LocalName, b, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// True while a line is open, meaning EndLine still owes the TextBlock a LineBreak.
        /// </summary>
        private bool m_lineStarted;

        private void NewLine()
        {
            EndLine();
            // No newline is added before the first line, so Text does not start with a blank line.
            // For <xml><p>A</p><p>B</p></xml>, Text becomes A, a newline and B, while the
            // TextBlock gets A, LineBreak, B, LineBreak.
            if (m_text.Length > 0)
                m_text.AppendLine();
            m_lineStarted = true;
        }
        private void Add(string text)
        {
            if (text == null)
                return;

            // Text outside a paragraph opens a line on demand.
            if (!m_lineStarted)
                this.NewLine();

            m_text.Append(text);
            m_textBlock?.Inlines.Add(text);
        }

        private void Add(Hyperlink hl)
        {
            if (hl == null)
                return;

            if (!m_lineStarted)
                this.NewLine();

            m_textBlock?.Inlines.Add(hl);
        }

        private void AddLine(string text)
        {
            NewLine();
            Add(text);
            EndLine();
        }

        private void EndLine()
        {
            // LineBreaks go only to the TextBlock. Text gets its newline characters from NewLine.
            if (m_lineStarted)
                m_textBlock?.Inlines.Add(new LineBreak());
            m_lineStarted = false;
        }

        private void AddLink(XElement a)
        {
            Hyperlink h = new Hyperlink(new Run(a.Value));
            XAttribute hrefattrib = a.Attributes().FirstOrDefault(attr => IsSame("href", attr.Name.LocalName));
            if (hrefattrib != null)
            {
                try
                {
                    // Uri(string) throws for relative or malformed values. The catch leaves
                    // NavigateUri null, which sends the link text through the plain-text path
                    // below.
                    h.NavigateUri = new Uri(hrefattrib.Value);
                }
                catch { }
            }
            if (h.NavigateUri == null)
            {
                Add(a.Value);
            }
            else
            {
                // Add(Hyperlink) touches only the TextBlock, so the link text is appended to Text
                // here, after Add has started the line.
                Add(h);
                m_text.Append(a.Value);
            }
        }

        private void AddParagraph(XElement p)
        {
            NewLine();
            foreach (XNode node in p.Nodes())
            {
                switch (node.NodeType)
                {
                    case System.Xml.XmlNodeType.Text:
                        // XText.Value gives the plain characters, so & comes out as itself.
                        Add(((XText)node).Value);
                        break;
                    case System.Xml.XmlNodeType.Element:
                        Add(node as XElement);
                        break;
                }
            }
            this.EndLine();
        }
        private void AddBody(XElement body)
        {
            foreach (XNode node in body.Nodes())
            {
                switch (node.NodeType)
                {
                    case System.Xml.XmlNodeType.Text:
                        Add(((XText)node).Value);
                        break;
                    case System.Xml.XmlNodeType.Element:
                        Add(node as XElement);
                        break;
                }
            }
            this.EndLine();
        }

        private void Add(XElement elm)
        {
            if (elm == null)
                return;

            // Elements other than a, p and xml are dropped along with their content.
            if (IsSame(elm.Name, "a"))
            {
                AddLink(elm);
            }
            else if (IsSame(elm.Name, "p"))
            {
                AddParagraph(elm);
            }
            else if (IsSame(elm.Name, "xml"))
            {
                AddBody(elm);
            }
        }

        public void Parse(string msg)
        {
            if (msg == null)
                return;

            try
            {
                // Errors from parsing or building are caught, and the raw message is then added as
                // one line.
                XElement body = XElement.Parse(msg);
                Add(body);
            }
            catch (Exception)
            {
                AddLine(msg);
            }
        }
    }

}
