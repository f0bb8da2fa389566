// Test double of the Windows open-file dialog (comdlg32): the test picks the files beforehand
// (PickFiles, a folder and its file names separated by NULs), GetOpenFileName hands them back once
// in the OPENFILENAME buffer as the Explorer-style multi-select answer and returns 0 when nothing is picked.
#include <string.h>

struct OPENFILENAME_
{
    int nStructSize;
    long long hWndOwner;
    void *hInstance;
    const char *sFilter;
    const char *sCustomFilter;
    int nMaxCustFilter;
    int nFilterIndex;
    char *sFile;
    int nMaxFile;
};

static char picked[65536];
static int pickedLength;

void PickFiles(const char *answer, int length)
{
    pickedLength = length < (int)sizeof picked - 2 ? length : (int)sizeof picked - 2;
    memcpy(picked, answer, pickedLength);
}

int GetOpenFileName(struct OPENFILENAME_ *ofn)
{
    int length = pickedLength;
    pickedLength = 0;
    if (length == 0 || length + 3 > ofn->nMaxFile)
        return 0;
    memcpy(ofn->sFile, picked, length);
    memset(ofn->sFile + length, 0, 3);
    return 1;
}

int CommDlgExtendedError(void)
{
    return 0;
}
