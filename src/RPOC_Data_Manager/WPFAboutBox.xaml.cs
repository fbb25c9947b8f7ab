using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Xml;
using System.Diagnostics;
using System.Windows.Data;
using RPOC_Data_Manager.Utilities;

namespace RPOC_Data_Manager
{
    /// <summary>
    /// A Windows Presentation Foundation (WPF) class to provide a simple standard AboutBox for your application.
    /// </summary>
    /// <remarks>
    /// See the WPFAboutBox resource dictionary (AboutBox.xaml) in this project for a sample Xml section that provides About Box data.
    /// </remarks>
    public partial class WPFAboutBox : Window
    {
        private XmlDocument xmlDoc;

        #region XmlTemplate property XAML path references
        // Localization: you will need to adjust these property name values to reflect the new language version of the property names 

        private const string propertyNameTitle       = "Title";
        private const string propertyNameDescription = "Description";
        private const string propertyNameProduct     = "Product";
        private const string propertyNameCopyright   = "Copyright";
        private const string propertyNameCompany     = "Company";

        // Note: you will need to adjust these property XAML path reference values to reflect the new language version of the property names.
        // Also, if you rename the attributes in the Xml in the Resources section,
        // you will also need to adjust the Xml TemplateElement attribute values, or the About Box will display blank values!
        private const string xPathRoot        = "ApplicationInfo/";
        private const string xPathTitle       = "ApplicationInfo/Title";
        private const string xPathVersion     = "ApplicationInfo/Version";
        private const string xPathDescription = "ApplicationInfo/Description";
        private const string xPathProduct     = "ApplicationInfo/Product";
        private const string xPathCopyright   = "ApplicationInfo/Copyright";
        private const string xPathCompany     = "ApplicationInfo/Company";
        private const string xPathLink        = "ApplicationInfo/Link";
        private const string xPathLinkUri     = "ApplicationInfo/Link/@Uri";
        #endregion

        public ApplicationState applicationState { get; set; }

        /// <summary>
        /// The state instance is fetched before InitializeComponent, so bindings created while the
        /// XAML loads can already see it.
        /// </summary>
        protected WPFAboutBox()
        {
            applicationState = ApplicationState.GetInstance();

            InitializeComponent();
        }

        /// <summary>
        /// Create this WPFAboutBox using the simplest constructor - no parameters needed for this version,
        /// since we are relying on extracting the information from the executing assembly.
        /// However, you can use the other, overloaded, constructor to supply your own application data.
        /// </summary>
        /// <param name="parent">Parent Window for this dialog</param>
        public WPFAboutBox(Window parent): this()
        {
            this.Owner = parent;                           
        }


        /// <summary>
        /// Only non-empty links are opened with the shell; other navigation requests are left
        /// unhandled.
        /// </summary>
        private void hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            if (e.Uri != null && !String.IsNullOrEmpty(e.Uri.OriginalString))
            {
                System.Diagnostics.Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
                e.Handled = true;
            }
        }

        #region AssemblyInfo property helpers

        #region  Constructor helpers

        public string ProductTitle
        {
            get
            {
                string result = this.CalculatePropertyValue<AssemblyTitleAttribute>(propertyNameTitle, WPFAboutBox.xPathTitle);

                // If application does not have a title specified, use the name of the executable
                if(String.IsNullOrEmpty(result))
                {
                    // CodeBase is a URI string, but taking the file name from it still returns the
                    // executable name.
                    result = System.IO.Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
                }
                return result;
            }
        }


        public string Version
        {
            get
            {
                string result = String.Empty;

                // The version always comes from the executing assembly; the resource fallback only
                // runs if that value is null.
                Version version = Assembly.GetExecutingAssembly().GetName().Version;
                if(version != null)
                {
                    result = version.ToString();
                }
                else
                {
                    // Localize for other language versions (of .NET) here ...
                    result = this.GetLogicalResourceString(WPFAboutBox.xPathVersion);
                }

                return result;
            }
        }

        #endregion

        #region CalculatePropertyValue Helpers

        public string Description
        {
            get { return this.CalculatePropertyValue<AssemblyDescriptionAttribute>(WPFAboutBox.propertyNameDescription, WPFAboutBox.xPathDescription); }
        }

        public string Product
        {
            get { return this.CalculatePropertyValue<AssemblyProductAttribute>(WPFAboutBox.propertyNameProduct, WPFAboutBox.xPathProduct); }
        }

        public string Copyright
        {
            get { return this.CalculatePropertyValue<AssemblyCopyrightAttribute>(WPFAboutBox.propertyNameCopyright, WPFAboutBox.xPathCopyright); }
        }

        public string Company
        {
            get { return this.CalculatePropertyValue<AssemblyCompanyAttribute>(WPFAboutBox.propertyNameCompany, WPFAboutBox.xPathCompany); }
        }

        public string LinkText
        {
            get { return this.GetLogicalResourceString(WPFAboutBox.xPathLink); }
        }

        public string LinkUri
        {
            get { return this.GetLogicalResourceString(WPFAboutBox.xPathLinkUri); }
        }

        /// <summary>
        /// Gets the first instance of T from the entry assembly, or if it is not defined,
        ///	will look for it in the Xml ResourceDictionary.
        /// </summary>
        /// <typeparam name="T">class derived from System.Attribute that defines T.
        /// Example AssemblyCopyrightAttribute, AssemblyTitleAttribute, etc.</typeparam>
        /// <param name="propertyName">typically, this is the constructor parameter (or formal parameter) name defined by this attribute, 
        /// which we are trying to extract.  Sample values are 'Title', 'Copyright', ...</param>
        /// <param name="xpathQuery">as defined in the XAML Resources section XmlDataProvider,
        /// Example: 'ApplicationInfo/Title', 'ApplicationInfo/Copyright', ...</param>
        /// <returns></returns>
        /// <remarks>
        /// T should always define the single constructor formal argument as string type, so we can pull it out of the assembly as a 
        /// T as its constructor parameter type.
        /// </remarks>
        private string CalculatePropertyValue<T>(string propertyName, string xpathQuery)
        {
            string result = String.Empty;

            // Pull this from the assembly.  If it does not exist, pull this off of the Resources and default things as necessary ..
            object[] attribute = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(T), false);
            if (attribute.Length > 0)
            {
                T titleAttribute = (T)attribute[0];

                PropertyInfo property = titleAttribute.GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);

                if (property != null)
                {
                    // The as cast gives null when the property is not a string, and a null result
                    // is not caught by the empty-string check below, so it is returned as null.
                    result = property.GetValue(attribute[0], null) as string;
                }
            }

            // Either we couldn't find a Title attribute in the assembly or it is empty.  So, go get it from the Resources section ...
            if (result == String.Empty)
            {
                result = this.GetLogicalResourceString(xpathQuery);
            }
            return result;
        }

        /// <summary>
        /// Pull this off the ResourceDictionary instead.
        /// </summary>
        /// <remarks>
        /// In .NET, Assembly.GetExecutingAssembly().GetCustomAttributes() will only pull the attributes if it's defined in an assembly property.
        /// This mechanism then doesn't work when this type is placed inside a separate assembly - like inside a framework library project, where
        /// all of the AssemblyInfo.cs is placed inside the client's application oriented Windows project.
        /// So, you need to define the pertinent attributes twice.  Once in the AssemblyInfo.cs, normally, and once in the externalized resource dictionary.
        /// This have the very good benefit of being able to 9localize) those attributes because they are place inside of the ResourceDictionary.
        /// </remarks>
        protected virtual XmlDocument ResourceXmlDocument
        {
            get
            {
                if(xmlDoc == null)
                {
                    // Looked up once and cached. If no "aboutProvider" resource is found, null is
                    // kept and the lookup is tried again on the next read.
                    XmlDataProvider xdp = this.TryFindResource("aboutProvider") as XmlDataProvider;
                    if(xdp != null)
                    {
                        xmlDoc = xdp.Document;
                    }
                }
                return xmlDoc;
            }        
        }

        protected virtual string GetLogicalResourceString(string xpathQuery)
        {
            string result = String.Empty;

            XmlDocument xml = this.ResourceXmlDocument;
            if (xml != null)
            {
                XmlNode node = xml.SelectSingleNode(xpathQuery);
                if (node != null)
                {
                    // Attribute Value or InnerText ?
                    if (node is XmlAttribute)
                    {
                        result = node.Value;
                    }
                    else
                    {
                        result = node.InnerText;
                    }
                }

            }

            return result;
        }

        #endregion

        #endregion
    }
}
