/*
 * Declares a GetEnumerator source without making the type IEnumerable<T> itself.
 */
namespace Lanrino.RPOC.PropertyEditorLib
{
    using System.Collections;
    using System.Collections.Generic;

    public interface AltEnumerable<T>
    {
        IEnumerator<T> GetEnumerator();
    }
}
