using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Autodesk.Inventor.IPC
{
  /// <summary>
  /// Class to invoke the method by denoting the parameters
  /// </summary>
  class CommTermExMethodDelegator
  {
    public CommTermExMethodDelegator(CommTermEx obj, MethodInfo member)
    {
      _Target = obj;
      _MethodInfo = member;
    }

    /// <summary>
    /// Parameters are filled in declaration order; BinaryWriter and BinaryReader parameters take no
    /// bytes from the input.
    /// </summary>
    public void Execute(string messageName, BinaryReader inputParameters, BinaryWriter replies)
    {
      try
      {
        ParameterInfo[] parameters = _MethodInfo.GetParameters();
        object[] convertedInputParameter = new object[parameters.Length];
        for (int i = 0; i < parameters.Length; ++i)
        {
          Type type = parameters[i].ParameterType;
          // convert inputParameters
          if (type == typeof(BinaryWriter))
          {
            convertedInputParameter[i] = replies;
          }
          else if (type == typeof(BinaryReader))
          {
            convertedInputParameter[i] = inputParameters;
          }
          else
          {
            // Each other parameter reads its type from the stream, so the sender must write them
            // in the same order and types.
            convertedInputParameter[i] = inputParameters._Read(type);
          }
        }
        // invoke
        _MethodInfo.Invoke(_Target, convertedInputParameter);
      }
      catch (Exception e)
      {
        CommTermDiagnostics.Record(CommTermDiagnostics.Format(messageName, _MethodInfo, e));

        // A module load failure is only recorded; any other failure is published
        // to the crash report and rethrown.
        if (CommTermDiagnostics.IsLoadFailure(e))
        {
          // A load failure is swallowed, so the caller gets an empty reply rather than an
          // exception.
          return;
        }

        CommTermDiagnostics.PublishToCrashReport(CommTermDiagnostics.FormatSummary(messageName, _MethodInfo, e));

        // Rethrows the original, TargetInvocationException included, keeping its stack.
        throw;
      }
    }

    CommTermEx _Target;
    MethodInfo _MethodInfo;
  }

  /// <summary>
  /// Registers marked methods under their method names and decodes parameters by reflection.
  /// </summary>
  public class CommTermEx : CommTermBase
  {
    private List<string> _RegisteredMessageIds = new List<string>();

    /// <summary>
    /// Protected constructor, should be only used by inherited class
    /// </summary>
    /// <param name="outputMessageChannel"></param>
    /// 
    protected CommTermEx(IMessageChannel outputMessageChannel) : base(outputMessageChannel)
    {
    }

    /// <summary>
    /// To Register all the message handlers
    /// </summary>
    public void Register()
    {
      List<MethodInfo> allHandlers = _CollectAllHandlers();
      _RegisterHandlers(allHandlers);
    }

    /// <summary>
    /// To unregister all the message handlers
    /// </summary>
    public void Unregister()
    {
      _RegisteredMessageIds.ForEach(x => UnregisterHandler(x));
      _RegisteredMessageIds.Clear();
    }

    /// <summary>
    /// To collect all the handlers
    /// </summary>
    /// <returns></returns>
    private List<MethodInfo> _CollectAllHandlers()
    {
      List<MethodInfo> hanlders = new List<MethodInfo>();
      MethodInfo[] mis = this.GetType().GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Instance);
      foreach (var mi in mis)
      {
        var attrs = mi.GetCustomAttributes(typeof(MessageHandlerExAttribute));
        if (null == attrs)
        {
          continue;
        }

        // Overloads share a method name, so only the first registered one survives.
        if (attrs.FirstOrDefault() != null)
        {
          hanlders.Add(mi);
        }
      }

      return hanlders;
    }

    /// <summary>
    /// To register all the handlers
    /// </summary>
    /// <param name="handlers"></param>
    /// <returns></returns>
    private bool _RegisterHandlers(List<MethodInfo> handlers)
    {
      // Every handler is tried, as in CommTerm; a name already taken does not stop the later ones.
      bool allRegistered = true;
      foreach (var x in handlers)
      {
        if (RegisterHandler(x.Name, new CommTermExMethodDelegator(this, x).Execute))
        {
          _RegisteredMessageIds.Add(x.Name);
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
  public class MessageHandlerExAttribute : Attribute
  {
    /// <summary>
    /// Default Constructor
    /// </summary>
    public MessageHandlerExAttribute()
    {
    }

  }
}
