/*
 * Plays platform-level validations on the UIA thread and appends their results to CaseResult.
 * Platform general validations branch to a module version check, performance metrics validations
 * pull an XML dump, and any other validation goes to the base player. Scoped actions are accepted
 * only as ScopedActionValidation: the begin hook resets it, and the end hook stops it and appends
 * its ValidationResult tagged with the scope's AutomationId.
 */
using Autodesk.Inventor.UiaModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.Inventor.UiaPlayer;

[UISource(AutomationObjectSource.Platform)]
class PlatformActionPlayer : ScopedActionPlayer
{
    public PlatformActionPlayer()
        : base("Platform")
    {
        RunOnThread = UiaThread.UIA;
    }

    protected override void _Play(ActionValidation action)
    {
        switch (action)
        {
            case PlatformGeneralValidation v:
                _PlayPlatformGeneralValidation(v);
                break;
            case PerformanceMetricsValidation always:
                // The dump is taken on the Inventor thread, and its string is returned to this
                // UIA-thread player.
                string performanceMetricsXML = ManagedActionPlayer.ExecuteOnInventorThread(() => UiaTerm.Instance.DumpPerformanceMetricsResult());
                CaseResult.Append(new PerformanceMetricsResult
                {
                    PerformanceMetricsXML = performanceMetricsXML,
                });
                break;
            default:
                base._Play(action);
                break;
        }
    }

    void _PlayPlatformGeneralValidation(PlatformGeneralValidation v)
    {
        switch (v)
        {
            case ModulesVersionValidation mvv:
                _ValidateModulesVersion(mvv);
                break;
        }
    }

    void _ValidateModulesVersion(ModulesVersionValidation v)
    {
        // Development builds append an empty result that carries only the AutomationId.
        if(PlatformUtility.IsDevelopmentBuild())
        {
            ModulesVersionResult emptyResult = new ModulesVersionResult();
            emptyResult.AutomationId = v.AutomationId;
            CaseResult.Append(emptyResult);
            return;
        }

        List<string> processModules = PlatformUtility.GetAllProcessModules();
        List<string> exeFolderModules = PlatformUtility.GetAllExeFolderModules();

        // Union removes exact duplicate paths, compared case-sensitively, so a module found in
        // both lists is reported once.
        List<string> modules = processModules.Union(exeFolderModules).ToList();

        List<ModulesVersionResult.ModuleVersion> versions = new List<ModulesVersionResult.ModuleVersion>();
        // One task per module gathers its facts; the lock is needed because the tasks add to the
        // shared list concurrently.
        modules.ForEach(x => Task.Run(() => {
            var moduleVersion = new ModulesVersionResult.ModuleVersion
            {
                FileName = x,
                Version = PlatformUtility.GetFileVersion(x),
                SignatureIssuer = PlatformUtility.GetSignIssuer(x),
            };
            lock(versions)
            {
                versions.Add(moduleVersion);
            }
        }));

        // Polls every 100 ms until the list holds one entry per module; entries end up in
        // completion order.
        while (versions.Count < modules.Count)
            Thread.Sleep(100);

        ModulesVersionResult res = new ModulesVersionResult(versions);
        res.AutomationId = v.AutomationId;

        CaseResult.Append(res);
    }

    protected override void _Play(ScopedAction action)
    {
        // Scoped work happens in the begin and end hooks, so this only rejects other scoped action
        // types.
        if (!(action is ScopedActionValidation))
            throw new PlayerException("Only support the scoped action validation so far!");
    }

    protected override void _BeginPlayScopedAction(ScopedAction action, UserActionBase nextAction)
    {
        if (action is ScopedActionValidation v)
        {
            v.Reset();
            return;
        }
        throw new PlayerException("Only support the scoped action validation so far!");
    }

    protected override void _EndPlayScopedAction(ScopedAction action, UserActionBase failedAction)
    {
        if (action is ScopedActionValidation v)
        {
            v.Stop();

            var vr = v.ValidationResult;
            if (vr != null)
            {
                vr.AutomationId = action.AutomationId;
                CaseResult.Append(vr);
            }
            return;
        }
        throw new PlayerException("Only support the scoped action validation so far!");
    }

}
