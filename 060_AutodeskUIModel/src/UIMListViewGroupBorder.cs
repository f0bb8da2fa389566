/*
 * Declares a Border subclass with no members of its own.
 */
using System.Windows.Controls;

namespace Autodesk.UIModel;

public class UIMListViewGroupBorder : Border
{
}
