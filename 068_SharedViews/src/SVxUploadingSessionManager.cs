/*
 * Process-wide registry that maps upload ids to their sessions through one static instance, so
 * callers can add, find and remove sessions by id.
 */
using System.Collections.Generic;
using System.Linq;

namespace SharedViews
{
    class SVxUploadingSessionManager
    {
        static SVxUploadingSessionManager _instance = new SVxUploadingSessionManager();

        Dictionary<string, SVxUploadingSession> _sessions = new Dictionary<string, SVxUploadingSession>();

        private SVxUploadingSessionManager() { }

        public static SVxUploadingSessionManager Instance { get { return _instance; } }

        public void Add(string uploadId, SVxUploadingSession session)
        {
            // Dictionary.Add throws on a duplicate id, and that is not caught here.
            _sessions.Add(uploadId, session);
        }

        public void Remove(string uploadId)
        {
            try
            {
                // Disposes the session, which deletes its files, before dropping it; an unknown id
                // throws and is silently ignored.
                _sessions[uploadId].Dispose();
                _sessions.Remove(uploadId);
            }
            catch { }
        }

        public void Remove(SVxUploadingSession session)
        {
            try
            {
                // Does not dispose; an unregistered session yields a null key, whose Remove throws
                // and is swallowed.
                var pair = _sessions.FirstOrDefault(x => x.Value == session);
                _sessions.Remove(pair.Key);
            }
            catch { }
        }

        public SVxUploadingSession? Find(string uploadId)
        {
            SVxUploadingSession session = null;
            return _sessions.TryGetValue(uploadId, out session) ? session : null;
        }

    }
}
