namespace Selmevex.Core.Component.UI.Interfaces.DataObjects
{
    /// <summary>
    /// A characteristic of an inspection plan: its number (its place in the plan, from 1), its name and nominal
    /// value, the characteristic it belongs to (null at the top), and its neighbours in the plan.
    /// </summary>
    public class InspectionCharacteristic : ObservableObject
    {
        private int m_number;
        private string m_name;
        private string m_nominal;

        public InspectionCharacteristic(string name, InspectionCharacteristic parent)
        {
            m_name = name;
            Parent = parent;
        }

        public InspectionCharacteristic Parent { get; }
        public InspectionCharacteristic Previous { get; internal set; }
        public InspectionCharacteristic Next { get; internal set; }

        public int Number
        {
            get { return m_number; }
            internal set { Set(ref m_number, value); }
        }

        public string Name
        {
            get { return m_name; }
            set { Set(ref m_name, value); }
        }

        public string Nominal
        {
            get { return m_nominal; }
            set { Set(ref m_nominal, value); }
        }
    }
}
