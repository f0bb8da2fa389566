/*
 * Lets outside observers hook into form activity. Each internal On method raises its matching
 * public event with this object as sender and the caller's argument object. A handler can set the
 * argument's OverriddenByObserver or HandledByObserver flag, and the raising code can read that
 * flag back after the call returns. When no handler is subscribed, the On methods do nothing.
 */
using Autodesk.iLogic.UiBuilderCore.Data;
using Inventor;

namespace iLogic.UiBuilderConnect;

public class FormEvents
{
    public event EventHandler<GetParameterValueEventArgs>? GetParameterValue;
    public event EventHandler<GetiPropertyValueEventArgs>? GetiPropertyValue;
    public event EventHandler<ValuesChangeEventArgs>? ValuesChange;
    public event EventHandler<DelayedRuleModeEventArgs>? DelayedRuleMode;
    public event EventHandler? FormClosing;
    public string? ObserverOverrideValue { get; internal set; }

    internal void OnGetParameterValue(GetParameterValueEventArgs e)
    {
        GetParameterValue?.Invoke(this, e);
    }

    internal void OnGetiPropertyValue(GetiPropertyValueEventArgs e)
    {
        GetiPropertyValue?.Invoke(this, e);
    }

    internal void OnValuesChange(ValuesChangeEventArgs e)
    {
        ValuesChange?.Invoke(this, e);
    }
    internal void OnDelayedRuleMode(DelayedRuleModeEventArgs e)
    {
        DelayedRuleMode?.Invoke(this, e);
    }

    internal void OnFormClosing(EventArgs e)
    {
        FormClosing?.Invoke(this, e);
    }
}

public class GetParameterValueEventArgs(string parameterName)
    : EventArgs
{
    public string ParameterName { get; private set; } = parameterName;

    /// <summary>
    /// Set by a handler to report that it supplied the value. Every subscriber receives the same
    /// argument object, so a later handler sees a flag set by an earlier one.
    /// </summary>
    public bool OverriddenByObserver { get; set; }
}

public class GetiPropertyValueEventArgs(iPropertyIdentifier iPropertyName)
    : EventArgs
{
    public iPropertyIdentifier iPropertyName { get; private set; } = iPropertyName;

    public bool OverriddenByObserver { get; set; }
}

public class ValuesChangeEventArgs(IEnumerable<KeyValuePair<string, string>> parameters, IEnumerable<KeyValuePair<iPropertyIdentifier, object>> iProperties, Document document)
    : EventArgs
{
    public IEnumerable<KeyValuePair<string, string>> Parameters { get; private set; } = parameters;

    public IEnumerable<KeyValuePair<iPropertyIdentifier, object>> iProperties { get; private set; } = iProperties;

    public bool HandledByObserver { get; set; }

    /// <summary>
    /// Unlike the two value lists, Document has a public setter, so a handler can replace it.
    /// </summary>
    public Document Document { get; set; } = document;
}

public class DelayedRuleModeEventArgs : EventArgs
{
    
    public bool HandledByObserver { get; set; }
}
