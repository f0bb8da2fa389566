/*
 * A complex item that uses the default image item template.
 */
namespace Autodesk.UIModel
{
    [Class(Name = "UIMImage")]
    public class UIMImage : UIMComplexItem
    {
        public UIMImage():base()
        {
            Template = UITemplate.ImageItemDefault;
        }
    }
}
