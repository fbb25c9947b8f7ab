/*
 * A connection dialog: on load it lists the machine's COM serial ports and splits the saved RTU
 * address into four text boxes. Connect joins the boxes back into a dotted address, copies
 * ConnectType into dialogResult and closes. Cancel only closes. The port, the address and the
 * connection type reach the rest of the program through applicationState and dialogResult, which
 * the owner reads after the window closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.IO.Ports;
using RPOC_Data_Manager.Utilities;

namespace RPOC_Data_Manager
{
    /// <summary>
    /// Interaction logic for ConnectWindow.xaml
    /// </summary>
    public partial class ConnectWindow : Window
    {
        /// <summary>
        /// Dependency properties back ConnectType, PortNames and ModeChoice so that the window's
        /// bindings can read and follow them.
        /// </summary>
        public static readonly DependencyProperty ConnectTypeProperty =
            DependencyProperty.Register("ConnectType", typeof(ConnectionType), typeof(ConnectWindow));
        
        public static readonly DependencyProperty PortNamesProperty =
            DependencyProperty.Register("PortNames", typeof(List<string>), typeof(ConnectWindow));

        public static readonly DependencyProperty ModeChoiceProperty =
            DependencyProperty.Register("ModeChoice", typeof(bool), typeof(ConnectWindow));

        // Used to return results to the owner window.
        public ConnectionType dialogResult;

        public ApplicationState applicationState { get; set; }

        public ConnectionType ConnectType
        {
            get
            {
                return (ConnectionType)GetValue(ConnectTypeProperty);
            }
            set
            {
                SetValue(ConnectTypeProperty, value);
            }
        }

        public List<String> PortNames
        {
            get
            {
                return (List<String>)GetValue(PortNamesProperty);
            }
            set
            {
                SetValue(PortNamesProperty, value);
            }
        }

        public Boolean ModeChoice
        {
            get
            {
                return (Boolean)GetValue(ModeChoiceProperty);
            }
            set
            {
                SetValue(ModeChoiceProperty, value);
            }
        }


        public ConnectWindow(Window owner, bool showModeChoice = true)
        {
            Owner = owner;
            // The saved serial port and RTU address are read from this object and written back to
            // it.
            applicationState = ApplicationState.GetInstance();
            ModeChoice = showModeChoice;

            InitializeComponent();
        }

        private void RefreshPorts_Click(object sender, RoutedEventArgs e)
        {
            LoadPortNames();
            e.Handled = true;
        }

        private void LoadPortNames()
        {
            // Setting PortNames to a new list, rather than editing the old one, raises a change on
            // the dependency property.
            PortNames = new List<string>(SerialPort.GetPortNames());
            int i = 0;
            // Only names that begin with "COM" are kept. The index moves on only when nothing is
            // removed, since RemoveAt shifts the next name into slot i.
            while(i < PortNames.Count){
                if (!PortNames[i].Substring(0,3).Equals("COM")){
                    PortNames.RemoveAt(i);
                } else {
                    i++;
                }
            }

            // Names are sorted by length first and then as strings, so COM1, COM10, COM2 become
            // COM1, COM2, COM10.
            PortNames.Sort(delegate(string x, string y)
            {
                if (x.Length < y.Length)
                    return -1;
                else if (x.Length > y.Length)
                    return 1;
                else
                    return x.CompareTo(y);
            });
            
            // If the saved port is gone, the first port in the list is used, and the port box is
            // told, since applicationState does not notify. On an empty list the saved port is
            // left as it was.
            if(PortNames.Count > 0 && !PortNames.Contains(applicationState.Serial_Port)){
                applicationState.Serial_Port = PortNames[0];
                Serial_Port.GetBindingExpression(ComboBox.SelectedItemProperty).UpdateTarget();
            }
        }

        private void ConnectButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // While UnitAddress holds a validation error, the dialog shows a message and stays
                // open.
                if (Validation.GetHasError(UnitAddress))
                {
                    MessageBox.Show("Some fields in the dialog have invalid values.", "Validation Error",
                        MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else
                {
                    // OK, the dialog has valid data. Set some output values and return.
                    
                    applicationState.RTUAddress = txtIP1.Text + "." + txtIP2.Text + "." + txtIP3.Text + "." + txtIP4.Text;

                    // Only this path writes dialogResult. Cancel leaves it as it was.
                    dialogResult = ConnectType;
                    Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "IP Address Error",
                MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // The click is marked handled on every path, including after an exception was shown.
            e.Handled = true;
        }

        private void ConnectWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                LoadPortNames();
                // An address with fewer than four dot-separated parts throws when the boxes are
                // filled. The catch below shows the error, and ConnectType is then not set to
                // MONITOR.
                String[] tempString = applicationState.RTUAddress.Split('.');
                txtIP1.Text = tempString[0];
                txtIP2.Text = tempString[1];
                txtIP3.Text = tempString[2];
                txtIP4.Text = tempString[3];

                // Each load starts the dialog in MONITOR mode, whatever was chosen before.
                ConnectType = ConnectionType.MONITOR;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "IP Address Error",
                MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void CancelConnectButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
            e.Handled = true;
        }
    }
}
