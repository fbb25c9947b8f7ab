/*
 * Reports errors and information to the user in two ways. Static methods show a message box at
 * once, looking coded messages up in Globals string tables. A single shared instance holds an
 * on-screen error line whose property changes notify any bound view. The list overload sorts a
 * batch of errors between one combined popup and that on-screen line, spilling extra on-screen
 * errors into LongErrorMsg, which ShowLongError later displays.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace RPOC_Data_Manager.Utilities
{
    public class ErrorHandler :INotifyPropertyChanged
	{

        /// <summary>
        /// Created lazily by the first GetInstance call and reused afterwards.
        /// </summary>
        static ErrorHandler instance;
        private string m_ErrorMsg = "";
        /// <summary>
        /// A plain field, so changes to it raise no PropertyChanged notification.
        /// </summary>
        public string LongErrorMsg = "";
        private bool m_ShowLongErrMsg;

        const string DATA_MANAGER = "ForeSite Edge Data Manager - ";
        const string DATA_MANAGER_ERROR = "ForeSite Edge Data Manager - Error Message";
        const string DATA_MANAGER_INFO = "ForeSite Edge Data Manager - Information Message";

        public static void ShowError(string errorText)
        {
            if(errorText == null)
            {
                ShowDefaultError();
                return;
            }
            System.Windows.MessageBox.Show(errorText, DATA_MANAGER_ERROR
                , MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public static void ShowError(Globals.errorCode errorCode)
        {
            // Any exception, such as an enum value beyond the end of strErrorCode, falls back to
            // the generic message.
            try
            {
                System.Windows.MessageBox.Show(Globals.strErrorCode[(int)errorCode],
                    DATA_MANAGER_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch
            {
                ShowDefaultError();
            }
        }

        public static void ShowError(string errorText, Window owner)
        {
            if (errorText == null)
            {
                ShowDefaultError();
                return;
            }
            System.Windows.MessageBox.Show(owner, errorText, DATA_MANAGER_ERROR
                , MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public static void ShowError(Globals.errorCode errorCode, Window owner)
        {
            try
            {
                System.Windows.MessageBox.Show(owner, Globals.strErrorCode[(int)errorCode],
                    DATA_MANAGER_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch
            {
                ShowDefaultError();
            }
        }

        public static void ShowError(string strPreErrorText, Globals.errorCode errorCode, string strPostErrorInfo)
        {
            try
            {
                // The three parts are joined with no separators, so callers must supply their own
                // spacing.
                System.Windows.MessageBox.Show(strPreErrorText + Globals.strErrorCode[(int)errorCode] + strPostErrorInfo,
                    DATA_MANAGER_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch
            {
                ShowDefaultError();
            }
        }

        public static void ShowInfo(string infoText)
        {
            if (infoText == null)
            {
                ShowDefaultError();
                return;
            }
            System.Windows.MessageBox.Show(infoText, DATA_MANAGER_INFO
                , MessageBoxButton.OK, MessageBoxImage.Information);
        }

        public static void ShowInfo(Globals.infoCode infoCode)
        {
            try
            {
                System.Windows.MessageBox.Show(Globals.strInfoCode[(int)infoCode],
                    DATA_MANAGER_INFO, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch
            {
                ShowDefaultError();
            }
        }

        private static void ShowDefaultError()
        {
            System.Windows.MessageBox.Show("An unknown error has occurred in the application.", DATA_MANAGER_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public static ErrorHandler GetInstance()
        {
            if (instance == null)
            {
                instance = new ErrorHandler();
            }
            return instance;
        }

        /// <summary>
        /// Private, so GetInstance is the only way to obtain the shared instance.
        /// </summary>
        private ErrorHandler()
        {
        }

        public string ErrorMsg
        {
            get { return m_ErrorMsg; }
            set
            {
                m_ErrorMsg = value;
                this.OnPropertyChanged("ErrorMsg");
            }
        }

        public bool ShowLongErrMsg
        {
            get { return m_ShowLongErrMsg; }
            set
            {
                m_ShowLongErrMsg = value;
                this.OnPropertyChanged("ShowLongErrMsg");
            }
        }

        /// <summary>
        /// Resets through the properties so bound views update; LongErrorMsg itself is left as it
        /// was.
        /// </summary>
        public void ClearError()
        {
            this.ErrorMsg = "";
            this.ShowLongErrMsg = false;
        }

        /// <summary>
        /// POPUP errors are shown immediately and leave ErrorMsg unchanged; any other type replaces
        /// the on-screen message. A null error is ignored.
        /// </summary>
        public void ShowError(DataManagerError errorMessage)
        {
            if (errorMessage != null)
            {
                if (errorMessage.errType == ErrorType.POPUP)
                {
                    System.Windows.MessageBox.Show(errorMessage.Message(), DATA_MANAGER_ERROR, 
                        MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                this.ErrorMsg = errorMessage.Message();
            }
            return;
        }

        /// <summary>
        /// Popups are collected into one box shown after the loop. With maxMsgs 10, the first 10
        /// popup messages each get a line, the 11th adds "More errors exist...", and later ones are
        /// dropped. On-screen errors E1, E2, E3 end with ErrorMsg set to the multiple-errors
        /// notice, LongErrorMsg set to "E1\nE2\nE3\n", and ShowLongErrMsg set to true.
        /// </summary>
        public void ShowError(List<DataManagerError> errorMessages, int maxMsgs = 10)
        {
            if (errorMessages != null && errorMessages.Count > 0 )
            {
                string sPopupErrMsg = "";
                int numPopupErrs = 0;
                int numErrs = 0;
                foreach (DataManagerError error in errorMessages)
                {
                    if (error.errType == ErrorType.POPUP)
                    {
                        if (numPopupErrs >= maxMsgs)
                        {
                            if (numPopupErrs == maxMsgs)
                                sPopupErrMsg = sPopupErrMsg + "More errors exist...";
                        }
                        else
                            sPopupErrMsg = sPopupErrMsg + error.Message() + "\n";
                        numPopupErrs++;
                        continue;
                    }
                    else // error is to be shown on screen, not popup error
                    {
                        // numErrs counts the on-screen errors already handled, so this branch runs
                        // from the second one onward.
                        if (numErrs > 0)  // more than one error on screen where only one can be displayed
                        {

                            if (numErrs == 1)  // first extra error, show user popup to save data and error log
                            {
                                this.ShowLongErrMsg = true;
                                // The first error is moved into the long log before ErrorMsg is
                                // overwritten with the notice.
                                this.LongErrorMsg = this.ErrorMsg + "\n";
                                this.ErrorMsg = "Multiple error responses detected. View error log.";
                            }
                            // LongErrorMsg holds at most maxMsgs messages: the first plus numErrs
                            // 1 to maxMsgs-1. The next error adds the marker once, and later ones
                            // are dropped.
                            if (numErrs >= maxMsgs)
                            {
                                if (numErrs == maxMsgs)
                                    this.LongErrorMsg = this.LongErrorMsg + "\nMore errors exist...";
                            }
                            else
                                this.LongErrorMsg = this.LongErrorMsg + error.Message() + "\n";
                        }
                        else
                            this.ErrorMsg = error.Message();
                        numErrs++;
                     }
                }

                if(sPopupErrMsg != "")
                    System.Windows.MessageBox.Show(sPopupErrMsg, DATA_MANAGER_ERROR, 
                        MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public void ShowLongError()
        {
            // Falls back to the generic message when no long log was built or the flag has been
            // cleared.
            if (!this.ShowLongErrMsg || this.LongErrorMsg == null || this.LongErrorMsg == "")
            {
                ShowDefaultError();
                return;
            }
            System.Windows.MessageBox.Show(this.LongErrorMsg, DATA_MANAGER_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // Copying the delegate first means an unsubscribe between the null check and the call
            // cannot leave a null handler.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
