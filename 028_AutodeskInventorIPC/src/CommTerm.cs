using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Autodesk.Inventor.IPC
{
  /// <summary>
  /// Binds methods marked with MessageHandlerAttribute to their attribute names.
  /// </summary>
  public class CommTerm : CommTermBase
  {
    private List<string> _RegisteredMessageIds = new List<string>();

    /// <summary>
    /// Protected constructor, should be only used by inherited class
    /// </summary>
    /// <param name="outputMessageChannel"></param>
    /// 
    protected CommTerm(IMessageChannel outputMessageChannel) : base(outputMessageChannel)
    {
    }

    /// <summary>
    /// To Register all the message handlers
    /// </summary>
    public void Register()
    {
      List<KeyValuePair<string, d_MessageHandler>> allHandlers = _CollectAllHandlers();
      _RegisterHandlers(allHandlers);
    }

    /// <summary>
    /// To unregister all the message handlers
    /// </summary>
    public void Unregister()
    {
      // Only names in _RegisteredMessageIds are removed; Register adds each name it registers.
      _RegisteredMessageIds.ForEach(x => UnregisterHandler(x));
      _RegisteredMessageIds.Clear();
    }

    /// <summary>
    /// To collect all the handlers
    /// </summary>
    /// <returns></returns>
    private List<KeyValuePair<string, d_MessageHandler>> _CollectAllHandlers()
    {
      List<KeyValuePair<string, d_MessageHandler>> hanlders = new List<KeyValuePair<string, d_MessageHandler>>();
      // Includes private and static methods of the runtime type, so subclasses' handlers are found
      // too.
      MethodInfo[] mis = this.GetType().GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Instance);
      foreach (var mi in mis)
      {
        var attrs = mi.GetCustomAttributes(typeof(MessageHandlerAttribute));
        if (null == attrs)
        {
          continue;
        }

        // One method may carry several attributes and so serve several message names.
        foreach (MessageHandlerAttribute attr in attrs)
        {
          KeyValuePair<string, d_MessageHandler> hanlder = _ExtractHandler(attr, mi);
          // An empty key marks a method whose signature did not fit d_MessageHandler; it is
          // skipped.
          if (!string.IsNullOrEmpty(hanlder.Key))
          {
            hanlders.Add(hanlder);
          }
        }
      }

      return hanlders;
    }

    /// <summary>
    /// To extract the handler
    /// </summary>
    /// <param name="attr"></param>
    /// <param name="mi"></param>
    /// <returns></returns>
    private KeyValuePair<string, d_MessageHandler> _ExtractHandler(MessageHandlerAttribute attr, MethodInfo mi)
    {
      // Static methods bind without a target; instance methods bind to this object.
      if (mi.IsStatic)
      {
        try
        {
          d_MessageHandler handler = mi.CreateDelegate(typeof(d_MessageHandler)) as d_MessageHandler;
          return new KeyValuePair<string, d_MessageHandler>(attr.Name, handler);
        }
        catch (Exception)
        {
          return new KeyValuePair<string, d_MessageHandler>("", null);
        }
      }
      else
      {
        try
        {
          d_MessageHandler handler = mi.CreateDelegate(typeof(d_MessageHandler), this) as d_MessageHandler;
          return new KeyValuePair<string, d_MessageHandler>(attr.Name, handler);
        }
        catch (Exception)
        {
          return new KeyValuePair<string, d_MessageHandler>("", null);
        }
      }
    }

    /// <summary>
    /// To register all the handlers
    /// </summary>
    /// <param name="handlers"></param>
    /// <returns></returns>
    private bool _RegisterHandlers(List<KeyValuePair<string, d_MessageHandler>> handlers)
    {
      // Every handler is tried; a name already taken does not stop the later ones.
      bool allRegistered = true;
      foreach (var x in handlers)
      {
        if (RegisterHandler(x.Key, x.Value))
        {
          _RegisteredMessageIds.Add(x.Key);
        }
        else
        {
          allRegistered = false;
        }
      }
      return allRegistered;
    }
  }

  /// <summary>
  /// To mark a method as a message handler
  /// </summary>
  [AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = true)]
  public class MessageHandlerAttribute : Attribute
  {
    /// <summary>
    /// Default Constructor
    /// </summary>
    public MessageHandlerAttribute()
    {
    }

    /// <summary>
    /// the second constructor, which takes Name as input
    /// </summary>
    /// <param name="name"></param>
    public MessageHandlerAttribute(string name)
    {
      Name = name;
    }

    /// <summary>
    /// the name getter/setter
    /// </summary>
    public string Name
    {
      get; set;
    }
  }

  /// <summary>
  /// To mark a class as a CommTerm
  /// </summary>
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
  public class CommTermAttribute : Attribute
  {
    public CommTermAttribute()
    {
    }

    public CommTermAttribute(string name)
    {
      Name = name;
    }

    public string Name
    {
      get; set;
    }
  }
}
