/*
 * Marks a tool class as active or inactive for a named environment, using two semicolon-separated
 * lists where the disabler list overrides the enabler list.
 */
namespace Autodesk.Inventor.McpFramework;

using System;
using System.Linq;

[AttributeUsage(AttributeTargets.Class, Inherited = false)]
public class InvMcpToolQualifierAttribute : Attribute
{
    public string? EnvEnabler { get; set; }
    public string? EnvDisabler { get; set; }

    /// <summary>
    /// The disabler is checked first, so a name listed in both is off; e.g. enabler "A;B" with
    /// disabler "b" gives false for "B".
    /// </summary>
    public bool IsEnabledIn(string env)
    {
        if (_IsInDisabler(env))
        {
            return false;
        }
        return _IsInEnabler(env);
    }

    private bool _IsInEnabler(string env)
    {
        if (string.IsNullOrEmpty(EnvEnabler))
        {
            return true; // No enabler means all good
        }
        return _IsIn(env, EnvEnabler);
    }

    private bool _IsInDisabler(string env)
    {
        if (string.IsNullOrEmpty(EnvDisabler))
        {
            return false; // No disabler means all good
        }
        return _IsIn(env, EnvDisabler);
    }

    /// <summary>
    /// Matches whole entries case-insensitively and drops empty entries from ";;", but does not
    /// trim them, so " A" won't match "A".
    /// </summary>
    private bool _IsIn(string env, string envs)
    {
        return envs
            .Split(new char[]{';'}, StringSplitOptions.RemoveEmptyEntries)
            .Contains(env, StringComparer.OrdinalIgnoreCase);
    }
}
