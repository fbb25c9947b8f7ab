/*
 * Lets an implementer be told when an item is added or modified.
 */
namespace Lanrino.RPOC.PropertyEditorLib
{
    public interface INotifyCollectionChange
    {
        void NotifyAdd(object item);
        void NotifyMod(object item);
    }
}
