// Stand-in for Windows' open-file dialog (comdlg32 GetOpenFileName): no window here, so it asks on standard
// input, as the host stand-in's file dialog does. It prints the dialog's title and reads the file names, one
// a line (one only unless the dialog allows several); an empty line or the end of input ends the list, and
// none is a cancel. The answer is written into the caller's buffer as the Explorer-style dialog writes it:
// one file as its full name; several as their folder (that of the first) followed by their names.
#include <string.h>
#include <unistd.h>

#define OFN_ALLOWMULTISELECT 0x200

// OPENFILENAME as the caller lays it out (strings in the caller's 8-bit character set), up to the flags.
struct OpenFileName
{
    int structSize;
    long long owner;
    void *instance;
    const char *filter;
    const char *customFilter;
    int maxCustomFilter;
    int filterIndex;
    char *file;
    int maxFile;
    const char *fileTitle;
    int maxFileTitle;
    const char *initialDir;
    const char *title;
    int flags;
};

static void Say(const char *text)
{
    if (write(1, text, strlen(text)) < 0)
        return;
}

// One line of standard input, read byte by byte so that nothing after it is taken from the program.
static int ReadLine(char *line, int size)
{
    int length = 0;
    char c;
    while (read(0, &c, 1) == 1 && c != '\n')
    {
        if (c != '\r' && length < size - 1)
            line[length++] = c;
    }
    line[length] = 0;
    return length;
}

// Appends text and its NUL to the answer; false when the caller's buffer is too small.
static int Put(struct OpenFileName *ofn, int *used, const char *text, int length)
{
    if (*used + length + 2 > ofn->maxFile)
        return 0;
    memcpy(ofn->file + *used, text, length);
    ofn->file[*used + length] = 0;
    *used += length + 1;
    return 1;
}

int GetOpenFileName(struct OpenFileName *ofn)
{
    char first[4096], line[4096];
    const char *slash;
    int multiple = (ofn->flags & OFN_ALLOWMULTISELECT) != 0, count = 0, used = 0;
    Say(ofn->title != NULL && ofn->title[0] ? ofn->title : "Open");
    Say(multiple ? ": the files to open, one a line, an empty line ends\n" : ": the file to open\n");
    if (ReadLine(first, sizeof first) == 0)
        return 0;
    while (multiple && ReadLine(line, sizeof line) > 0)
    {
        if (count++ == 0)
        {
            // A second file: the answer starts with the first one's folder and name.
            slash = strrchr(first, '/');
            if (!(slash == NULL ? Put(ofn, &used, ".", 1) : Put(ofn, &used, first, slash == first ? 1 : (int)(slash - first)))
                || !Put(ofn, &used, slash == NULL ? first : slash + 1, (int)strlen(slash == NULL ? first : slash + 1)))
                return 0;
        }
        slash = strrchr(line, '/');
        if (!Put(ofn, &used, slash == NULL ? line : slash + 1, (int)strlen(slash == NULL ? line : slash + 1)))
            return 0;
    }
    if (count == 0 && !Put(ofn, &used, first, (int)strlen(first)))
        return 0;
    // The list ends with an empty entry; the caller looks for it as a 16-bit zero.
    ofn->file[used] = ofn->file[used + 1] = 0;
    return 1;
}

int CommDlgExtendedError(void)
{
    return 0;
}
