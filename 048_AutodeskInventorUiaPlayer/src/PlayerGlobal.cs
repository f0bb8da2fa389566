/*
 * Declares the handler signature that pairs an exception with a user action.
 */
using System;
using Autodesk.Inventor.UiaModel;

namespace Autodesk.Inventor.UiaPlayer
{
    public delegate void d_ExceptionHandler(Exception e, UserActionBase action);
}
