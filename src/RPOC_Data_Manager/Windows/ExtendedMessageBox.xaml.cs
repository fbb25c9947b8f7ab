using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Collections.ObjectModel;
using System.Windows.Interop;

namespace RPOC_Data_Manager.Windows
{
    /// <summary>
    /// Interaction logic for ExtendedMessageBox.xaml
    /// </summary>
    public partial class ExtendedMessageBox : Window
    {
        public static readonly DependencyProperty CaptionProperty =
                                DependencyProperty.Register("Caption", typeof(string), typeof(ExtendedMessageBox));
        public static readonly DependencyProperty ImageSourceProperty =
                                DependencyProperty.Register("ImageSource", typeof(BitmapSource), typeof(ExtendedMessageBox));
        /// <summary>
        /// The field is TextMsgProperty, but the registered property name is MessageBoxText, the
        /// name that the CLR wrapper and bindings use.
        /// </summary>
        public static readonly DependencyProperty TextMsgProperty = 
                                DependencyProperty.Register("MessageBoxText", typeof(string), typeof(ExtendedMessageBox));
        public static readonly DependencyProperty UserRadioSelectionProperty =
                                DependencyProperty.Register("UserRadioSelection", typeof(int), typeof(ExtendedMessageBox));
        public static readonly DependencyProperty UserButtonSelectionProperty =
                                DependencyProperty.Register("UserButtonSelection", typeof(int), typeof(ExtendedMessageBox)); 
            

        public string Caption
        {
            set { SetValue(CaptionProperty, value); }
            get { return (string) GetValue(CaptionProperty); }
        }

        /// <summary>
        /// Labels of the command buttons in display order; a clicked button's position in this list
        /// becomes UserButtonSelection.
        /// </summary>
        public ObservableCollection<string> UserButtons { set; get; }
        public int UserButtonSelection
        {
            set { SetValue(UserButtonSelectionProperty, value); }
            get { return (int)GetValue(UserButtonSelectionProperty); }
        }

        public BitmapSource ImageSource
        {
            set { SetValue(ImageSourceProperty, value); }
            get { return (BitmapSource)GetValue(ImageSourceProperty);  }
        }

        public string MessageBoxText
        {
            set { SetValue(TextMsgProperty, value); }
            get { return (string)GetValue(TextMsgProperty);  }
        }

        /// <summary>
        /// Radio labels shown in the list. No Show overload fills it, so the caller adds them
        /// before calling Show.
        /// </summary>
        public ObservableCollection<string> UserRadios { set; get; }
        public int UserRadioSelection
        {
            set { SetValue(UserRadioSelectionProperty, value); }
            get { return (int)GetValue(UserRadioSelectionProperty); }
        }

        public ExtendedMessageBox(Window owner)
        {
            UserButtons = new ObservableCollection<string>();
            UserRadios = new ObservableCollection<string>();
            // Both indexes start at 0, so closing the window without clicking a button reads the
            // same as choosing the first button.
            UserRadioSelection = UserButtonSelection=0;

            InitializeComponent();
            
            this.Owner = owner;
            // CenterOwner places the dialog by the Owner set just above.
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;

        }

        public void Show(string messageBoxText)
        {
            Caption = "Extended MessageBox";
            MessageBoxText = messageBoxText;
            // The single default button is labelled OK, the enum member's name.
            UserButtons.Add(MessageBoxButton.OK.ToString());
            ImageSource = null;
            ShowDialog();
        }
        public void Show(string messageBoxText, string caption)
        {
            Caption = caption;
            MessageBoxText = messageBoxText;
            UserButtons.Add(MessageBoxButton.OK.ToString());
            ImageSource = null;
            ShowDialog();
        }

        public void Show(string messageBoxText, string caption, string[] messageBoxButtons)
        {
            Caption = caption;
            MessageBoxText = messageBoxText;
            // A null array gives the single OK button, while an empty array gives no buttons at
            // all.
            if (messageBoxButtons != null)
            {
                foreach(string str in messageBoxButtons)
                    UserButtons.Add(str);
            }
            else
            {
                UserButtons.Add(MessageBoxButton.OK.ToString());
            }
            ImageSource = null;
            ShowDialog();
        }

        public void Show(string messageBoxText, string caption, string[] messageBoxButtons, System.Drawing.Icon icon)
        {
            Caption = caption;
            MessageBoxText = messageBoxText;
            if (messageBoxButtons != null)
            {
                foreach (string str in messageBoxButtons)
                    UserButtons.Add(str);
            }
            else
            {
                UserButtons.Add(MessageBoxButton.OK.ToString());
            }

            // The Win32 icon is turned into a BitmapSource through its handle, at the icon's own
            // size. icon must not be null, since its Handle is read.
            ImageSource = Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            ShowDialog();
        }

        /// <summary>
        /// The same handler serves both lists. A click bubbling from a radio inside the ListBox
        /// selects that radio's row, which updates UserRadioSelection through the SelectedIndex
        /// binding. A click on a command button sets UserButtonSelection to its index and closes
        /// the dialog.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (sender != null &&  sender is ListBox)
            {
                ListBox parent = sender as ListBox;
                // The row is the one that holds the clicked radio, so repeated strings are told
                // apart.
                ListBoxItem container = ItemsControl.ContainerFromElement(parent, e.OriginalSource as DependencyObject) as ListBoxItem;
                container.IsSelected = true;
            }
            else
            {
                // The button's container in the button list gives its index.
                DependencyObject button = (sender as FrameworkElement).TemplatedParent;
                UserButtonSelection = ItemsControl.ItemsControlFromItemContainer(button).ItemContainerGenerator.IndexFromContainer(button);
                // Setting DialogResult ends ShowDialog, so Show returns to its caller after this
                // click.
                this.DialogResult = true;
                this.Close(); 
            }
        }
    }

}
