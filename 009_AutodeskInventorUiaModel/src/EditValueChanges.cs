/*
 * Groups consecutive value-changing actions into one UserActionGroup; it adds no behaviour, so the
 * grouping checks and flattening come entirely from the base class.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Automation;
using System.Windows.Threading;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Runtime.CompilerServices;

namespace Autodesk.Inventor.UiaModel
{
    public class EditValueChanges : UserActionGroup
    {
        public EditValueChanges()
        {
        }
        
        public EditValueChanges(UserActionBase first, UserActionBase second) : base(first, second)
        {
        }
    }
}
