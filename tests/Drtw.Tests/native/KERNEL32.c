// Test double of the Windows version query (kernel32 GetVersionEx) that the open-file dialog code asks
// first: it answers as a current Windows (NT platform, version 10.0).
int GetVersionEx(int *info)
{
    info[1] = 10;
    info[2] = 0;
    info[4] = 2;
    return 1;
}
