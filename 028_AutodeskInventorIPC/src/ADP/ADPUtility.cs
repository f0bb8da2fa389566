using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Inventor.IPC.ADP
{
  /// <summary>
  /// Is the part of code that calls the Term from the PowerExtensions.
  /// </summary>
  public class ADPUtility
  {
    /// <summary>
    /// To get whether ADP is enabled or not
    /// </summary>
    public static ADPEnableState EnableState
    {
      get
      {
        try
        {
          if (ADPEnableState.eNotInitialized == _EnableState)
          {
            // Asks the host once; the result is kept for all later calls.
            if (GetADPEnabled())
            {
              _EnableState = ADPEnableState.eEnabled;
            }
            else
            {
              _EnableState = ADPEnableState.eDisabled;
            }
          }
        }
        catch (Exception)
        {
          // Any exception set state to disabled
          _EnableState = ADPEnableState.eDisabled;
        }

        return _EnableState;
      }
    }

    private static ADPEnableState _EnableState = ADPEnableState.eNotInitialized;

    /// <summary>
    /// To send the component facet; it is cached by the CommTerm and sent when
    /// the notification arrives.
    /// </summary>
    /// <param name="facetName"></param>
    /// <param name="attributes"></param>
    public static void SendADPComponentFacet(string facetName, IDictionary<string, string> attributes)
    {
      // Throws if no term has been created yet.
      ADPCommTerm.Current.OnSendADPComponentFacet(facetName, attributes);
    }

    /// <summary>
    /// To check if ADP is enabled for the machine on which the command is run.
    /// </summary>
    /// <returns></returns>
    public static bool GetADPEnabled()
    {
      return ADPCommTerm.Current.OnGetADPEnabled();
    }
  }
}
