/*
 * Returns whether a proposed new value for an item's property is acceptable.
 */
namespace Lanrino.RPOC.PropertyEditorLib
{
    using System.ComponentModel;

    public interface IVerifiable
    {
        bool Verify(object item, PropertyDescriptor descriptor, object new_value);
    }
}
