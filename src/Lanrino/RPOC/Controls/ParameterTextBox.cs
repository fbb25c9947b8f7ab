using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Lanrino.RPOC.Parameters;


namespace Lanrino.RPOC.Controls
{
    /// <summary>
    /// Tracks whether the user really edited the value. displayChangeOnly stays true until typing
    /// or a deleting key, and on focus loss it decides between cancelling and validating.
    /// </summary>
    public class ParameterTextBox : TextBox {

        public bool IsEmpty {
            get { return isEmpty; }
        }

        public bool DisplayChangeOnly {
            get { return displayChangeOnly; }
        }

        private bool displayChangeOnly = true;
        private bool isEmpty = true;

        public ParameterTextBox()
            : base() {
            
            // Paste and cut would change the text without passing through the handlers below that
            // clear displayChangeOnly.
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Paste, null, CancelCommand));

            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Cut, null, CancelCommand));
        }

        private static void CancelCommand(object sender, CanExecuteRoutedEventArgs e)
        {

            e.CanExecute = false;

            e.Handled = true;

        }


        /// <summary>
        /// called when the data has been input into the textbox, this then
        /// stops the textbox from displaying what the user has changed the value too.  This way
        /// if the data entered is incorrect no ugly popups appear.
        /// </summary>
        /// <param name="e">the arguments associated with the text input</param>
        protected override void OnPreviewTextInput(TextCompositionEventArgs e) {
            // Read-only boxes swallow typed input before the edit flag is touched.
            if (this.IsReadOnly) {
                e.Handled = true;
                return;
            }

            if (displayChangeOnly) {
                displayChangeOnly = false;
            }

            base.OnPreviewTextInput(e);
        }

        /// <summary>
        /// Called when the text box has been focused.  This then checks if the value of the text box has been
        /// changed.  If it has it will display the changes, if not then it will reset the viewable information back to
        /// whatever value is currently stored in the data model
        /// </summary>
        /// <param name="e">event arguments associated withthe focus event</param>
        protected override void OnGotFocus(RoutedEventArgs e) {
            base.OnGotFocus(e);

            // DataContext must be a ParameterView, and any other context throws an
            // InvalidCastException here.
            Parameter par = ((RPOC_Data_Manager.ParameterViews.ParameterView)DataContext).param;

            // An unchanged parameter starts a fresh edit session, while a pending change leaves
            // the flag as it was.
            if (!par.HasChanged) {
                displayChangeOnly = true;
            }

            // "NA" is shown as an empty box, ready for entry.
            if (par.Value == "NA") {
                Text = "";
            } else {
                Text = par.Value;
            }
        }

        /// <summary>
        /// A yucky method to be called when the focus leaves the text component.  
        /// If the user has not actually changed the value, then reset the changed value so that the 
        /// value of the data model is what is displayed next time the focus comes back.
        /// If the user has modified the data, then check to see if the data is valid.
        /// </summary>
        /// <param name="e">event arguments for the focus change</param>
        protected override void OnLostFocus(RoutedEventArgs e) {
            base.OnLostFocus(e);

            Parameter par = ((RPOC_Data_Manager.ParameterViews.ParameterView)DataContext).param;
            // Nothing was edited during this focus, so the parameter reverts to the model value.
            if (displayChangeOnly) {
                //reset to whats in the data model
                par.cancelChange(true);
            } else {
                //do validations
                ValidationResult result = ParameterTextBoxRule.manualValidate(par);
                if (!result.IsValid) {
                    //create an invalid situation, thought it seemed silly we actually have to use most of the pieces
                    //in this class just in order to get our own custom rule to run correctly.  Its essentially like telling
                    //the validation structure, "go do your thing now!"
                    MultiBindingExpression be = BindingOperations.GetMultiBindingExpression(this, TextProperty);
                    ValidationError error = new ValidationError(new ParameterTextBoxRule(), be);
                    error.ErrorContent = result.ErrorContent;
                    Validation.MarkInvalid(be, error);
                }
            }
        }

        /// <summary>
        /// called before the user presses a key, right now it just checks for delete or back
        /// on a non-empty text box
        /// </summary>
        /// <param name="e">the event to determine the key that was pressed</param>
        protected override void OnPreviewKeyDown(KeyEventArgs e) {
            base.OnPreviewKeyDown(e);

            int selectionStart = this.SelectionStart;
            // Delete counts only with a character after the caret, and Backspace only with one
            // before it or a selection. Keys that remove nothing leave the box marked unedited.
            if ((e.Key == Key.Delete && selectionStart < this.Text.Length) ||
                (e.Key == Key.Back && (selectionStart > 0 || this.SelectionLength > 0))) {
                if (displayChangeOnly) {
                    displayChangeOnly = false;
                }
            }
        }
    }
}
