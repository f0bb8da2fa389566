/*
 * Preset modes: follow the behavior mode, by index, or by id.
 */
using System;

namespace Autodesk.UIModel
{
    public enum EPresetMode
    {
        FollowBehaviorMode = 0,
        Index = 1,
        Id = 2
    }
}
