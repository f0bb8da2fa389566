// Stand-in for DevExpress WinForms (DevExpress.Utils): attaches behaviours (drag and drop) to controls.
namespace DevExpress.Utils.Behaviors
{
    using System.ComponentModel;
    using System.Windows.Forms;

    public class BehaviorManager : Component, System.ComponentModel.ISupportInitialize
    {
        public BehaviorManager()
        {
        }

        public BehaviorManager(IContainer container)
        {
            container.Add(this);
        }

        public void SetBehaviors(Control control, Behavior[] behaviors)
        {
            foreach (Behavior behavior in behaviors)
            {
                behavior.Attach(control);
            }
        }

        // The designer's initialization brackets: nothing waits for them here.
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
