// Stand-in for the host's WinSupport.dll: the start-up call the standalone tools make before their first window.
// There is nothing to set up on this machine; it reports success as the real call does when it works.
int InitializeAsc(void)
{
    return 1;
}
