using System;
using System.Collections.Generic;

namespace Autodesk.Inventor.IPC.ADP
{
  class ADPCommTerm : CommTermEx
  {
    /// <summary>
    /// Static variable that is set in the CommTermFactory.
    /// </summary>
    public static ADPCommTerm Current
    { get; set; }

    /// <summary>
    /// Registered under the method name NotifyADPIndication.
    /// </summary>
    [MessageHandlerEx]
    private void NotifyADPIndication()
    {
      if (null != Current)
      {
        // Goes through Current, not this, so it acts on the single shared term.
        Current.OnADPNotification();
      }
    }

    #region Fields

    private List<Tuple<string, object[]>> _CacheTermMessages = new List<Tuple<string, object[]>>();

    #endregion

    public ADPCommTerm(IMessageChannel outputMessageChannel) : base(outputMessageChannel)
    {
      // Handlers are registered during construction, before Current is assigned by the factory.
      Register();
    }

    #region Methods

    /// <summary>
    /// To send ADP Component Facet
    /// </summary>
    /// <param name="facetName"></param>
    /// <param name="attributes"></param>
    public void OnSendADPComponentFacet(string facetName, IDictionary<string, string> attributes)
    {
      // The enable check may itself send GetADPEnabled the first time.
      if (!_IsADPUtilityAvailable())
      {
        return;
      }

      List<string> attrValues = new List<string>();
      if (null != attributes)
      {
        foreach (var c in attributes)
        {
          attrValues.Add(c.Key);
          // The dictionary is flattened to key, value pairs so it goes out as one string list.
          attrValues.Add(c.Value);
        }
      }
      _SendMessageAsynchronously("SendADPComponentFacet", new object[] { facetName, attrValues });
    }

    /// <summary>
    /// To tell the Manager, if the ADP is enabled or disabled
    /// </summary>
    /// <returns></returns>
    public bool OnGetADPEnabled()
    {
      return _SendMessage("GetADPEnabled").ReadBoolean();
    }

    /// <summary>
    /// Handler to notifying server to empty message cache that may contain facet
    /// information.
    /// </summary>
    public void OnADPNotification()
    {
      if (_CacheTermMessages.Count == 0)
      {
        return;
      }

      try
      {
        foreach (var message in _CacheTermMessages)
        {
          if (message.Item2 != null)
          {
            // A cached null array sends just the name.
            _SendMessage(message.Item1, message.Item2);
          }
          else
          {
            _SendMessage(message.Item1);
          }
        }
      }
      catch (Exception)
      {
      }
      finally
      {
        // The cache is cleared even after a failed send, so unsent messages are dropped, not
        // retried.
        _CacheTermMessages.Clear();
      }
    }

    /// <summary>
    /// This message caches all the ADP facets that are to be sent on the next notification.
    /// </summary>
    /// <param name="messageName"></param>
    /// <param name="objs"></param>
    private void _SendMessageAsynchronously(string messageName, params object[] objs)
    {
      Tuple<string, object[]> message = null;
      try
      {
        message = new Tuple<string, object[]>(messageName, objs);
        _CacheTermMessages.Add(message);
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Check if the ADPUtility is Available or not
    /// </summary>
    private bool _IsADPUtilityAvailable()
    {
      return ADPEnableState.eEnabled == ADPUtility.EnableState;
    }

    #endregion
  }
}
