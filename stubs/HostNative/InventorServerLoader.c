// Stand-in for the host's InventorServerLoader.dll: it would start the host's server in its own process and
// hand back its COM interface. No such server exists on this machine, so it fails (E_FAIL) with no interface.
int LoadInventorServerOutOfProc(void **dispatch)
{
    *dispatch = 0;
    return (int)0x80004005;
}
