// Stand-in for the CAD host's API: a balloon tip; no frame shows it here: it counts how often it was shown.
namespace Inventor
{
    using System;

    public class BalloonTipObject : BalloonTip
    {
        private readonly Action m_delete;

        internal BalloonTipObject(string title, string message, Action delete)
        {
            Title = title;
            Message = message;
            m_delete = delete;
        }

        public string Title { get; }
        public string Message { get; }
        public int Displayed { get; private set; }

        public void Display(string Anchor) => Displayed++;

        public void Delete() => m_delete();
    }
}
