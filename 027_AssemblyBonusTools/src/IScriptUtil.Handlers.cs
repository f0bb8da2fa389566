namespace AssemblyBonusTools;

/// <summary>
/// The change processor's events reach this command's handlers for one request: ChangeProcessor_OnTerminate
/// disconnects them.
/// </summary>
public partial class IScriptUtil
{
    public void ConnectProcessorHandler()
    {
        // A request that never ran left its handlers connected; they are attached once.
        DisConnectProcessorHandler();
        m_ChangeProcessor.OnExecute += ChangeProcessor_OnExecute;
        m_ChangeProcessor.OnTerminate += ChangeProcessor_OnTerminate;
        m_ChangeProcessor.OnWriteToScript += ChangeProcessor_OnWriteToScript;
    }

    public void DisConnectProcessorHandler()
    {
        m_ChangeProcessor.OnExecute -= ChangeProcessor_OnExecute;
        m_ChangeProcessor.OnTerminate -= ChangeProcessor_OnTerminate;
        m_ChangeProcessor.OnWriteToScript -= ChangeProcessor_OnWriteToScript;
    }
}
