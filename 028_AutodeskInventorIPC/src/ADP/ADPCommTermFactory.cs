namespace Autodesk.Inventor.IPC.ADP
{
  class ADPCommTermFactory : CommTermFactory
  {
    /// <summary>
    /// The instance of the ADP CommTerm Factory.
    /// Call the Register so that the CommTermFactory.Find can find this factory.
    /// </summary>
    public ADPCommTermFactory() : base("ADPManager")
    {
      Register();
    }

    /// <summary>
    /// Create only if the ADPCommTerm is not created already.
    /// </summary>
    /// <param name="outputTransfer"></param>
    /// <returns></returns>
    public override IMessageChannel Create(IMessageChannel outputTransfer)
    {
      // Only one term exists per process; later calls reuse it and ignore the new output channel.
      if (null == ADPCommTerm.Current)
      {
        ADPCommTerm.Current = new ADPCommTerm(outputTransfer);
      }
      return ADPCommTerm.Current.InputMessageTransfer;
    }
  }
}
