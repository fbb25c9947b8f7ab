using System;
using System.Windows.Input;

namespace Lanrino.RPOC.Interface8500 {
    // Safe 'wait' cursor. Allocate inside a 'using' and the original cursor will be restored at the end...
    public class WaitCursor : IDisposable {

        private Cursor _previousCursor;

        public WaitCursor() {
            // Saving the previous override lets nested WaitCursors restore in order instead of
            // clearing to the default.
            _previousCursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;
        }

        #region IDisposable Members
        public void Dispose() {
            Mouse.OverrideCursor = _previousCursor;
        }
        #endregion
    }
}
