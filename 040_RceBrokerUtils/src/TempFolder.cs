/*
 * Represents a uniquely named directory under the system temp path, named by a GUID without
 * dashes. The directory is created at construction or later through Create, and Dispose deletes it
 * together with its contents. Deletion errors are ignored. The finalizer path deletes nothing, so
 * only an explicit Dispose or a using block removes the folder.
 */
using System;
using System.IO;

namespace RceBrokerUtils
{
    class TempFolder : IDisposable
    {
        #region Data Members

        bool _disposedValue = false;

        public string Location 
        {
            get;
            private set;
        }

        #endregion

        public TempFolder(bool create)
        {
            string guid = Guid.NewGuid().ToString("N");
            Location = Path.Combine(Path.GetTempPath(), guid);
            if(create)
            {
                Create();
            }
        }

        public void Create()
        {
            Directory.CreateDirectory(Location);
        }
           
        ~TempFolder() 
        {
            Dispose(false);
        }
            
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs only once; repeated Dispose calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if(!_disposedValue)
            {
                if (disposing)
                {
                    try
                    {
                        if(Location != null && Directory.Exists(Location))
                        {
                            Directory.Delete(Location, true); 
                        }
                    }
                    catch
                    { 
                        // Ignore errors : cleanup is not very critical...
                    }
                }
                _disposedValue = true;
            }
        }
    }
}
