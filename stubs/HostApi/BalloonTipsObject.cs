// Stand-in for the CAD host's API: the balloon tips by internal name; an unknown name is refused, as a second tip under a name is.
namespace Inventor
{
    using System;
    using System.Collections.Generic;

    public class BalloonTipsObject : BalloonTips
    {
        private readonly Dictionary<string, BalloonTipObject> m_tips = new Dictionary<string, BalloonTipObject>();

        public BalloonTip this[string InternalName] =>
            m_tips.TryGetValue(InternalName, out BalloonTipObject tip) ? tip : throw new ArgumentException("No balloon tip named " + InternalName);

        public BalloonTip Add(string InternalName, string Title, string Message)
        {
            if (m_tips.ContainsKey(InternalName))
            {
                throw new ArgumentException("A balloon tip named " + InternalName + " exists");
            }
            var tip = new BalloonTipObject(Title, Message, () => m_tips.Remove(InternalName));
            m_tips.Add(InternalName, tip);
            return tip;
        }
    }
}
