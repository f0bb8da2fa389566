using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Inventor.IPC
{
  /// <summary>
  /// A CommTerm Factory, which creates the CommTerm and returns its input channel.
  /// </summary>
  public abstract class CommTermFactory
  {
    /// <summary>
    /// To return the CommTerm object, with Dependency Injection
    /// </summary>
    /// <returns></returns>
    public abstract IMessageChannel Create(IMessageChannel outputTransfer);

    /// <summary>
    /// The Name, by which we know it.
    /// </summary>
    private string _Name = "";

    /// <summary>
    /// Protected constructor with the name
    /// </summary>
    /// <param name="name"></param>
    protected CommTermFactory(string name)
    {
      _Name = name;
    }

    /// <summary>
    /// To return the name of Factory
    /// </summary>
    public string Name
    {
      get { return _Name; }
    }

    /// <summary>
    /// To register to the Factory Finder
    /// </summary>
    /// <returns></returns>
    public bool Register()
    {
      // Factory names are unique; a second factory with the same name is refused.
      if (!_All.Keys.Contains(_Name))
      {
        _All.Add(_Name, this);
        return true;
      }
      return false;
    }

    /// <summary>
    /// To Unregister
    /// </summary>
    public void Unregister()
    {
      // Removes by name, so it can drop another factory registered under the same name.
      _All.Remove(_Name);
    }

    /// <summary>
    /// To create the CommTerm with factory name and output channel
    /// </summary>
    /// <param name="facName"></param>
    /// <param name="outputTransfer"></param>
    /// <returns></returns>
    public static IMessageChannel Create(string facName, IMessageChannel outputTransfer)
    {
      CommTermFactory fac = Find(facName);
      if (fac != null)
      {
        return fac.Create(outputTransfer);
      }
      else
      {
        // An unknown factory name returns null rather than throwing.
        return null;
      }
    }

    /// <summary>
    /// To find the CommTerm with an input name
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static CommTermFactory Find(string name)
    {
      CommTermFactory term = null;
      // A null name throws from the dictionary.
      _All.TryGetValue(name, out term);
      return term;
    }

    /// <summary>
    /// Container with all the CommTerms which are defined
    /// </summary>
    private static Dictionary<string, CommTermFactory> _All = new Dictionary<string, CommTermFactory>();
  }
}
