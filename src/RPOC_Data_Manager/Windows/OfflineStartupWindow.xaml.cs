/*
 * Lets the user pick how an offline session starts and reports the choice through dialogResult,
 * which stays EXIT unless Next is pressed. It also exposes the program's version, taken from the
 * running assembly or, failing that, from an XML resource.
 */
using System;
using System.Reflection;
using System.Xml;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace RPOC_Data_Manager.Windows
{
    public partial class OfflineStartUpWindow : Window
    {
        public string WindowTitle
        {
            get
            {
                return "Offline Start Up";
            }
        }

        public static readonly DependencyProperty StartTypeProperty = 
            DependencyProperty.Register("StartType", typeof(StartupType), typeof(OfflineStartUpWindow));
        public StartupType StartType
        {
            get
            {
                return (StartupType)GetValue(StartTypeProperty);
            }
            set
            {
                SetValue(StartTypeProperty, value);
            }
        }


        /// <summary>
        /// Only Next changes this, so Cancel or closing the window any other way reports EXIT to
        /// the caller.
        /// </summary>
        public StartupType dialogResult = StartupType.EXIT;

        public OfflineStartUpWindow(Window owner)
        {
            Owner = owner;
            // StartType starts as EXISTING; Next copies whatever it holds at that moment into
            // dialogResult.
            StartType = StartupType.EXISTING;
            InitializeComponent();
        }

        private void NextButton_Click(object sender, RoutedEventArgs e)
        {
            dialogResult = StartType;
            Close();
            e.Handled = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
            e.Handled = true;
        }

        #region Version Info
        private const string xPathRoot = "ApplicationInfo/";
        private const string xPathVersion = xPathRoot + "Version";

        public string Version
        {
            get
            {
                string version = string.Empty;

                // The assembly version is preferred, and the XML lookup is reached only when it is
                // null.
                Version appVersion = Assembly.GetExecutingAssembly().GetName().Version;
                if (appVersion != null)
                    version = appVersion.ToString();
                else
                    version = GetLogicalResourceString(xPathVersion);

                return version;
            }
        }

        private XmlDocument xmlDoc;

        /// <summary>
        /// Looked up once and cached. While the aboutProvider resource is missing, xmlDoc stays
        /// null and each call looks again.
        /// </summary>
        protected virtual XmlDocument ResourceXmlDocument
        {
            get
            {
                if (xmlDoc == null)
                {
                    XmlDataProvider provider = TryFindResource("aboutProvider") as XmlDataProvider;

                    if (provider != null)
                        xmlDoc = provider.Document;
                }

                return xmlDoc;
            }
        }

        /// <summary>
        /// Returns the attribute value or element inner text of the first node the XPath matches,
        /// and an empty string when the document or the node is missing.
        /// </summary>
        protected virtual string GetLogicalResourceString(string xpathQuery)
        {
            string retVal = string.Empty;

            XmlDocument doc = ResourceXmlDocument;
            if (doc != null)
            {
                XmlNode node = doc.SelectSingleNode(xpathQuery);

                if (node != null)
                {
                    if (node is XmlAttribute)
                        retVal = node.Value;
                    else
                        retVal = node.InnerText;
                }
            }

            return retVal;
        }
        #endregion
    }
}
