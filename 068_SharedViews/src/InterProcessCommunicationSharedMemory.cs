using System;
using System.Runtime.InteropServices;

namespace SharedViews
{
    /// <summary>
    /// Wraps a named Win32 file mapping backed by the paging file, so processes that open the same
    /// name share its bytes. Callers must initialize before Read or Write.
    /// </summary>
    class InterProcessCommunicationSharedMemory
    {
        // Import the function to send a message to a window
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int Msg, int wParam, IntPtr lParam);

        // Import the function to create a file mapping 
        [DllImport("Kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern IntPtr CreateFileMapping(
           IntPtr    hFile,
           IntPtr    lpAttributes,     // always NULL in Win32 implementation
           uint      flProtect,
           uint      dwMaxSizeHi,
           uint      dwMaxSizeLow,
           string    lpName            // file mapping name
        );

        // Import the function to get a handle to a file mapping 
        [DllImport("Kernel32.dll", CharSet = CharSet.Auto, SetLastError = false)]
        public static extern IntPtr OpenFileMapping(
           int      dwDesiredAccess,
           [MarshalAs(UnmanagedType.Bool)] 
           bool     bInheritHandle,
           string   lpName
        );

        // Import the function to create map a view of a file mapping to the address space of the caller for reading and writing
        [DllImport("Kernel32.dll", CharSet = CharSet.Auto, SetLastError = false)]
        public static extern IntPtr MapViewOfFile(
           IntPtr       hFileMapping,
           uint         dwDesiredAccess,
           uint         dwFileOffsetHigh,
           uint         dwFileOffsetLow,
           uint         dwNumberOfBytesToMap
           );

        // Import the function to unmap a mapped view of a file mapping to the address space of the caller
        [DllImport("Kernel32.dll", CharSet = CharSet.Auto, SetLastError = false)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool UnmapViewOfFile(IntPtr pvBaseAddress);

        // Import the function to close an open object handle
        [DllImport("Kernel32.dll", CharSet = CharSet.Auto, SetLastError = false)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool CloseHandle(IntPtr handle);

        // Import the function to get the last error code of the calling thread
        [DllImport("kernel32")]
        public static extern int GetLastError();

        // Constants
        private const int ERROR_ALREADY_EXISTS = 183;

        // Map options specifies how to access the file mapping object 
        private const int FILE_MAP_COPY       = 0x0001;   // copy on write
        private const int FILE_MAP_WRITE      = 0x0002;
        private const int FILE_MAP_READ       = 0x0004;
        private const int FILE_MAP_ALL_ACCESS = 0x0006;

        // Protection options of a file view to be mapped in the win32 address space, or the protection option of a shared memory object being created via CreateFileMapping
        private const int PAGE_READONLY = 0x02;
        private const int PAGE_READWRITE = 0x04;
        private const int PAGE_WRITECOPY = 0x08;
        private const int PAGE_EXECUTE = 0x10;
        private const int PAGE_EXECUTE_READ = 0x20;
        private const int PAGE_EXECUTE_READWRITE = 0x40;
        private const int SEC_COMMIT = 0x08000000;
        private const int SEC_IMAGE = 0x1000000;
        private const int SEC_NOCACHE = 0x10000000;
        private const int SEC_RESERVE = 0x04000000;

        private const int INVALID_HANDLE_VALUE = (-1);

        // Variables
        private IntPtr m_hSharedMemoryFile = IntPtr.Zero;
        /// <summary>
        /// Start of the mapped view. It is IntPtr.Zero whenever the memory is not initialized.
        /// </summary>
        private IntPtr m_pSharedMemory = IntPtr.Zero;

        private bool m_bAlreadyExists;
        private bool m_bInitialized;

        /// <summary>
        /// Stays 0 until initialization, so before then Read and Write reject any non-empty request
        /// with 2, not 1.
        /// </summary>
        private long m_SharedMemorySize;

        public InterProcessCommunicationSharedMemory()
        {
        }

        /// <summary>
        /// Releases the view and handle if the owner never called CloseSharedMemory.
        /// </summary>
        ~InterProcessCommunicationSharedMemory()
        {
            CloseSharedMemory();
        }

        // Initializing shared memory
        // - fileName: name of file mapping object (for shared memory name)
        // - sharedMemorySize: size of file mapping object (for shared memory size)
        // - Return value
        //     Success: 0
        //     Failure: 
        //          1: invalid fileName argument
        //          2: failed creating shared momory file
        //          3: failed mapping to file view
        public int InitializeSharedMemory(string fileName, long sharedMemorySize)
        {
            if (string.IsNullOrEmpty(fileName)) return 1;

            // Sizes of zero, below zero or above 8 MiB (8 * 1024 * 1024 = 8388608 bytes) all
            // become 8 MiB, so passing 0 never gives an empty mapping.
            if (sharedMemorySize <= 0 || sharedMemorySize > (8 * 1024 * 1024))
                sharedMemorySize = 8 * 1024 * 1024; // set max to 8MB

            m_SharedMemorySize = sharedMemorySize;
            // Create (or open an existing) a file-mapping object that the operating system pages to the system paging file
            m_hSharedMemoryFile = CreateFileMapping(new IntPtr(INVALID_HANDLE_VALUE), IntPtr.Zero, PAGE_READWRITE, 0, (uint)sharedMemorySize, fileName);

            if (m_hSharedMemoryFile == IntPtr.Zero)
            {
                m_bAlreadyExists = false;
                m_bInitialized = false;
                return 2;
            }
            // Verify whether the file-mapping object already exists
            if (Marshal.GetLastWin32Error() == ERROR_ALREADY_EXISTS) 
            {
                // An existing mapping keeps its contents, so a byte another process already wrote
                // is not cleared below.
                m_bAlreadyExists = true;
            }
            else 
            {
                m_bAlreadyExists = false;
            }
            // Create (or open) a view of the memory-mapped file.
            // - memory map specifies data of the beginning depending on file size and value of sharedMemorySize
            // - Shared memory size becomes the file size (System paging file)
            m_pSharedMemory = MapViewOfFile(m_hSharedMemoryFile, FILE_MAP_WRITE, 0, 0, (uint)sharedMemorySize);

            // FILE_MAP_WRITE gives read and write access to the view. On failure the mapping
            // handle is closed, so a failed initialization leaves nothing open.
            if (m_pSharedMemory == IntPtr.Zero)
            {
                m_bInitialized = false;
                CloseHandle(m_hSharedMemoryFile);
                m_hSharedMemoryFile = IntPtr.Zero;

                return 3;
            }

            m_bInitialized = true;
            // Only the first byte is zeroed for a new mapping. The rest starts as zero-filled
            // system memory.
            if (!m_bAlreadyExists) 
            {
                // Clear mapped bytes array
                Marshal.Copy(new Byte[1] { 0 }, 0, m_pSharedMemory, 1);
            }
            return 0;
        }

        public void CloseSharedMemory()
        {
            // Does nothing unless initialized, so repeat calls and the finalizer running after an
            // explicit close have no effect.
            if (m_bInitialized)
            {
                // Close mapped view
                UnmapViewOfFile(m_pSharedMemory);
                m_pSharedMemory = IntPtr.Zero;

                // Close handler to shared memory objects
                CloseHandle(m_hSharedMemoryFile);
                m_hSharedMemoryFile = IntPtr.Zero;

                m_bInitialized = false;
                m_bAlreadyExists = false;
                m_SharedMemorySize = 0;
            }
        }

        // Read shared memory
        // - return
        //     0: success
        //     1: Shared memory is not initialized
        //     2: input size overflow
        public int Read(ref Byte[] destination, int startIndex, int length)
        {
            // startIndex is an offset into the array only, and copying always starts at offset 0
            // of the mapping. The bound is checked against the mapping size, so with size 1 only
            // startIndex 0 with length 1 passes.
            if (startIndex + length > m_SharedMemorySize) return 2;
            if (m_bInitialized)
            {
                Marshal.Copy(m_pSharedMemory, destination, startIndex, length);
            }
            else
            {
                return 1;
            }

            return 0;
        }

        // Write shared memory
        // - return
        //     0: success
        //     1: Shared memory is not initialized
        //     2: input size overflow
        public int Write(Byte[] source, int startIndex, int length)
        {
            // Same rules as Read: startIndex indexes the source array, and the data lands at
            // offset 0 of the mapping.
            if (startIndex + length > m_SharedMemorySize) return 2;
            if (m_bInitialized)
            {
                Marshal.Copy(source, startIndex, m_pSharedMemory, length);
            }
            else
            {
                return 1;
            }

            return 0;
        }
    }
}
