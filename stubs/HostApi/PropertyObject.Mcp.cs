// Stand-in for the CAD host's API: a property's display name (its name) and deleting it from its set.
namespace Inventor
{
    public partial class PropertyObject
    {
        internal PropertySetObject Owner;

        public void Delete()
        {
            if (Owner == null || !Owner.Properties.Remove(this))
            {
                throw new System.InvalidOperationException(Name + " cannot be deleted.");
            }
        }
        public string DisplayName => Name;
    }
}
