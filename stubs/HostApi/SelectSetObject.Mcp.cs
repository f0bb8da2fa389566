// Stand-in for the CAD host's API: selecting several objects at once, and taking one out (one that is not selected
// is refused).
namespace Inventor
{
    public partial class SelectSetObject
    {
        public void SelectMultiple(ObjectCollection Entities)
        {
            foreach (object entity in Entities)
            {
                Select(entity);
            }
        }

        public void Remove(object Entity)
        {
            if (!m_selected.Remove(Entity))
            {
                throw new System.ArgumentException("The object is not selected.");
            }
        }
    }
}
