namespace RPOC_Data_Manager.Windows
{
    using System;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using Lanrino.RPOC.ParameterDefinitions;
    using Microsoft.Win32;
    using System.Xml;
    using System.Xml.Serialization;
    using RPOC_Data_Manager.Utilities;

    /// <summary>
    /// A custom Parameter Definition Editor class that
    /// directly edits the parameter definitions within the definition set opened. Provides some templates
    /// to help populate a new parameter definitions.
    /// </summary>
    public partial class ParameterDefinitionEditorWindow : Window
    {
        /// <summary>
        /// Bound by the XAML lists through DataContext = this; reassigning it does not notify the
        /// bindings.
        /// </summary>
        public Lanrino.RPOC.ParameterDefinitions.ParameterDefinitionSet m_Parameters { get; set; }
        private ConfigFileExtractor FilePath { get; set; }

        public ApplicationState applicationState { get; set; }
        /// <summary>
        /// Newline-joined text of the selected template's selections, bound two-way to tbSelections
        /// and split back on LostFocus.
        /// </summary>
        public String tempSelectionBuffer { get; set; }
        /// <summary>
        /// Most recently added definition; its name, security, template and description seed the
        /// next added definition.
        /// </summary>
        private Lanrino.RPOC.ParameterDefinitions.ParameterDefinition lastAdd = null;
        private Lanrino.RPOC.ParameterDefinitions.ParameterTemplate lastAddTemp = null;
        /// <summary>
        /// True only when the search text parses to a number with no existing definition, so Enter
        /// adds and Delete is suppressed.
        /// </summary>
        private Boolean canAddParam = false;
        private Boolean canAddTemp = false;

        /// <summary>
        /// Parameter Definition Editor Window constructor.
        /// </summary>
        /// <param name="owner">This Window's owner.</param>
        /// <param name="filePath">Full file path of an Parameter Definition File.</param>
        /// <param name="allowSaving">Boolean parameter to allow saving or not.</param>
        public ParameterDefinitionEditorWindow(System.Windows.Window owner, ConfigFileExtractor filePath, bool allowSaving)
        {
            this.Owner = owner;
            this.FilePath = filePath;
            this.DataContext = this;

            // The file is loaded before InitializeComponent so the bindings see m_Parameters on
            // first layout; if loading fails an empty set is edited.
            this.openFileBtn_Click(null, null);
            if (this.m_Parameters == null)
                this.m_Parameters = new ParameterDefinitionSet();
            // sort Templates.
            (this.m_Parameters.Templates as ParameterTemplateSet).quickSort();

            // Template lookup uses binarySearch, so Templates must stay sorted by name; this
            // relies on the quickSort above.
            InitializeComponent();
            this.lbTable.SelectedIndex = 0;
            if(this.lbTable.Items.Count > 0)
                this.lbTemplate.SelectedItem = (this.m_Parameters.Templates as ParameterTemplateSet).binarySearch((this.lbTable.Items[0] as ParameterDefinition).Template);
            this.saveFileBtn.IsEnabled = allowSaving;
        }

        /// <summary>
        /// Open file and import data.
        /// </summary>
        /// <param name="sender">Object who has triggered this method.</param>
        /// <param name="e">Event Arguments.</param>
        private void openFileBtn_Click(object sender, RoutedEventArgs e)
        {
            FileStream myFileStream = null;
            try
            {
                // The stream is closed by hand on both paths instead of by a using block, so every
                // exit must close it.
                myFileStream = new FileStream(this.FilePath.FullPath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                XmlSerializer xmlSerial = new XmlSerializer(typeof(ParameterDefinitionSet));
                XmlReaderSettings readerSettings = new XmlReaderSettings();
                // DTDs are ignored and no resolver is set, so the file cannot pull in external
                // entities.
                readerSettings.DtdProcessing = DtdProcessing.Ignore;
                readerSettings.XmlResolver = null;
                this.m_Parameters = (xmlSerial.Deserialize(XmlReader.Create(myFileStream, readerSettings)) as ParameterDefinitionSet);
                myFileStream.Close();

                // Ensure that the loaded parameter file is cleaned!
                this.m_Parameters.Clean();

                // A non-empty result means some definitions name a template that could not be
                // linked; loading still goes on.
                if (this.m_Parameters.linkDefiniton2Template().Count > 0)
                    MessageBox.Show("Link 2 Template Problem!");

            }
            catch (Exception x)
            {
                // The stream may be null if the FileStream constructor itself threw.
                if (myFileStream != null)
                {
                    myFileStream.Close();
                }

                System.Windows.MessageBox.Show("Parameter Definition parsing Error or " + x.Message + "\nCannot load parameter definition.", "Load Parameter Definition", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Close this window.
        /// </summary>
        ///  <param name="sender">Object who has triggered this method.</param>
        /// <param name="e">Event Arguments.</param>
        private void CloseBtn_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// Automatically displays the relevant selections.
        /// </summary>
        ///  <param name="sender">Object who has triggered this method.</param>
        /// <param name="e">Event Arguments.</param>
        private void lbTemplate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.lbTemplate != null && this.lbTemplate.SelectedItem != null)
            {
                ParameterTemplate each = this.lbTemplate.SelectedItem as ParameterTemplate;
                if (each.Selections != null && each.Selections.Count > 0)
                {
                    // Joins selections with CRLF and no trailing separator, e.g. ["A","B","C"]
                    // gives "A\r\nB\r\nC".
                    tempSelectionBuffer = each.Selections[0];
                    if (each.Selections.Count > 1)
                    {
                        tempSelectionBuffer += "\r\n";
                        int i = 1;
                        for (; i < each.Selections.Count - 1; i++)
                        {
                            tempSelectionBuffer += each.Selections[i];
                            tempSelectionBuffer += "\r\n";
                        }

                        tempSelectionBuffer += each.Selections[i];
                    }
                }
                else
                {
                    tempSelectionBuffer = "";
                }

                // The binding is rebuilt on each selection so the text box shows the buffer
                // freshly filled above.
                Binding SelectionBind = new Binding();
                SelectionBind.Source = this;
                SelectionBind.Path = new PropertyPath("tempSelectionBuffer");
                SelectionBind.Mode = BindingMode.TwoWay;
                SelectionBind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                BindingOperations.SetBinding(this.tbSelections, TextBox.TextProperty, SelectionBind);

                // Clears the definition selection when the chosen template differs from the
                // selected definition's template, so the two lists do not show a mismatched pair.
                if(this.lbTable.SelectedItem != null && (this.lbTemplate.SelectedItem as ParameterTemplate).Name.CompareTo((this.lbTable.SelectedItem as ParameterDefinition).Template) != 0)
                    this.lbTable.SelectedIndex = -1;
                this.TempSearch.Text = (this.lbTemplate.SelectedItem as ParameterTemplate).Name;
            }
        }

        /// <summary>
        /// New selections are applied now.
        /// </summary>
        ///  <param name="sender">Object who has triggered this method.</param>
        /// <param name="e">Event Arguments.</param>
        private void tbSelections_LostFocus(object sender, RoutedEventArgs e)
        {
            if (this.lbTemplate != null && this.lbTemplate.SelectedItem != null)
            {
                ParameterTemplate each = this.lbTemplate.SelectedItem as ParameterTemplate;
                if (each.Selections != null)
                {
                    // The old list is discarded and replaced, not edited in place.
                    each.Selections.Clear();
                    each.Selections = null;
                }

                if (!string.IsNullOrEmpty(tempSelectionBuffer))
                {
                    // Splits on CRLF or bare LF; an empty buffer leaves the template with no
                    // selections.
                    string[] sels = tempSelectionBuffer.Split(new String[] { "\r\n", "\n" }, StringSplitOptions.None);
                    each.Selections = new ObservableCollection<string>(sels);
                }
            }
        }

        /// <summary>
        /// A method used to clean the template.
        /// </summary>
        /// <param name="sender">Object who has triggered this method.</param>
        /// <param name="e">Event Arguments.</param>
        private void DataGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                // With at most one row left in the grid, deleting it also cleans the whole
                // template.
                if ((sender as DataGrid).Items.Count <= 1)
                {
                    (this.lbTemplate.SelectedItem as ParameterTemplate).Clean();
                } 
            }
        }

        /// <summary>
        /// Create an empty transforms list for the template selected.
        /// </summary>
        /// <param name="sender">Object who has triggered this method.</param>
        /// <param name="e">Event Arguments.</param>
        private void addTransform_Click(object sender, RoutedEventArgs e)
        {
            if(this.lbTemplate.SelectedItem != null)
            {
                (this.lbTemplate.SelectedItem as ParameterTemplate).Transforms = new ObservableCollection<VXForm>();
                // Clearing the selection and selecting the template again forces the bound views
                // to re-read it after its Transforms object is replaced.
                int index = this.lbTemplate.SelectedIndex;
                this.lbTemplate.SelectedIndex = -1;
                this.lbTemplate.SelectedIndex = index;
            }
        }

        /// <summary>
        /// Link the template to the parameter definition in the parameter view.
        /// </summary>
        /// <param name="sender">Object who has triggered this method.</param>
        /// <param name="e">Event Arguments.</param>
        private void lbTable_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(this.lbTable.SelectedItem != null)
            {
                ParameterDefinition param = this.lbTable.SelectedItem as ParameterDefinition;
                this.lbTemplate.SelectedItem = (this.m_Parameters.Templates as ParameterTemplateSet).binarySearch(param.Template);

                this.ParamSearch.Text = param.Number.ToString();
            }
        }

        /// <summary>
        /// Whenever the Param field is being changed, a new search is done.
        /// </summary>
        /// <param name="sender">Object who has triggered this method.</param>
        /// <param name="e">Event Arguments.</param>
        private void ParamSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Skipped during construction, before the window is loaded.
            if (this.IsLoaded)
            {
                int paramNum = 0;
                int index = -1;
                if (int.TryParse(this.ParamSearch.Text, out paramNum))
                {
                    // perform a search.
                    index = this.m_Parameters.findParamDefIndex(paramNum);
                    if(index >= 0)
                    {
                        this.lbTable.SelectedItem = this.m_Parameters.Definitions[index];
                        this.lbTable.ScrollIntoView(this.lbTable.SelectedItem);
                        this.canAddParam = false;
                    }
                    else
                    {
                        this.canAddParam = true;
                    }
                }
                else
                {
                    this.canAddParam = false;
                }
            }
        }

        /// <summary>
        /// Only accept numeric.
        /// </summary>
        /// <param name="sender">Object who has triggered this method.</param>
        /// <param name="e">Event Arguments.</param>
        private void ParamSearch_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Checks only the last character of the input, so a multi-character composition passes
            // if it ends in a digit.
            if(!Char.IsDigit(e.Text, e.Text.Length - 1))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Triggered when the Key is going to be pressed!
        /// </summary>
        /// <param name="sender">Object who has triggered this method.</param>
        /// <param name="e">Event Arguments.</param>
        private void ParamSearch_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            int paramNum = 0;
            if (int.TryParse(this.ParamSearch.Text, out paramNum) == true)
            {
                switch (e.Key)
                {
                    case Key.Down:
                        e.Handled = true;
                        paramNum += 1;
                        this.ParamSearch.Text = paramNum.ToString();
                        break;

                    case Key.Up:
                        e.Handled = true;
                        // Up stops at 0, so the number never goes negative; Down has no upper
                        // limit.
                        if (paramNum > 0)
                        {
                            paramNum -= 1;
                        }
                        this.ParamSearch.Text = paramNum.ToString();
                        break;

                    case Key.Delete:
                        e.Handled = true;
                        if (!this.canAddParam)
                        {
                            this.RmvParamBtn_Click(null, null);
                        }
                        break;

                    case Key.Enter:
                        e.Handled = true;
                        if (this.canAddParam)
                        {
                            // add param
                            this.AddParamBtn_Click(null, null);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Adds a parameter definition by number.
        /// </summary>
        /// <param name="sender">Object who has triggered this method.</param>
        /// <param name="e">Event Arguments.</param>
        private void AddParamBtn_Click(object sender, RoutedEventArgs e)
        {
            int paramNum = 0;
            // Numbers must be positive; 0 and non-numeric text are refused.
            if(int.TryParse(this.ParamSearch.Text, out paramNum) == true && paramNum > 0)
            {
                // add new param.
                ParameterDefinition def = new ParameterDefinition();
                def.Number = paramNum;
                if (this.lastAdd != null)
                {
                    def.Name = lastAdd.Name;
                    def.Security = lastAdd.Security;
                    def.Template = lastAdd.Template;
                    def.Description = lastAdd.Description;
                }
                // binaryInsert keeps Definitions sorted by number, which findParamDefIndex relies
                // on.
                this.m_Parameters.binaryInsert(def);
                // Re-runs the search so the new entry is selected and canAddParam becomes false.
                this.ParamSearch_TextChanged(null, null);

                // set the last add param.
                this.lastAdd = def;
            }
            else
            {
                MessageBox.Show("Invalid parameter #. Cannot Add!");
            }
        }

        /// <summary>
        /// Update the template's name.
        /// </summary>
        /// <param name="sender">Object who has triggered this method.</param>
        /// <param name="e">Event Arguments.</param>
        private void tbTemplate_LostFocus(object sender, RoutedEventArgs e)
        {
            // Re-selecting the current definition makes lbTable_SelectionChanged look up its
            // template again after the name edit.
            int index = this.lbTable.SelectedIndex;
            this.lbTable.SelectedIndex = -1;
            this.lbTable.SelectedIndex = index;
        }

        /// <summary>
        /// Update the template's name if return is pressed.
        /// </summary>
        /// <param name="sender">Object who has triggered this method.</param>
        /// <param name="e">Event Arguments.</param>
        private void tbTemplate_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Return:
                    tbTemplate_LostFocus(null, null);
                    break;
            }
        }

        /// <summary>
        /// Autoscroll to the template.
        /// </summary>
        /// <param name="sender">Object who has triggered this method.</param>
        /// <param name="e">Event Arguments.</param>
        private void TempSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            if(this.IsLoaded)
            {
                ParameterTemplate temp = (this.m_Parameters.Templates as ParameterTemplateSet).binarySearch(this.TempSearch.Text);
                if (temp != null)
                {
                    this.lbTemplate.SelectedItem = temp;
                    this.lbTemplate.ScrollIntoView(this.lbTemplate.SelectedItem);
                    this.canAddTemp = false;
                }
                else
                {
                    // Empty text never enables adding a template.
                    this.canAddTemp = this.TempSearch.Text.Length > 0;
                }
            }
        }

        /// <summary>
        /// A preview key press method which adds/removes/updates a template.
        /// </summary>
        /// <param name="sender">Object who has triggered this method.</param>
        /// <param name="e">Event Arguments.</param>
        private void TempSearch_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Down:
                    e.Handled = true;
                    if (this.lbTemplate.SelectedIndex < this.lbTemplate.Items.Count - 1)
                    {
                        this.lbTemplate.SelectedIndex += 1;
                    }
                    if (this.lbTemplate.SelectedItem != null)
                        this.TempSearch.Text = (this.lbTemplate.SelectedItem as ParameterTemplate).Name;
                    break;

                case Key.Up:
                    e.Handled = true;
                    if (this.lbTemplate.SelectedIndex > 0)
                    {
                        this.lbTemplate.SelectedIndex -= 1;
                    }
                    if (this.lbTemplate.SelectedItem != null)
                        this.TempSearch.Text = (this.lbTemplate.SelectedItem as ParameterTemplate).Name;
                    break;

                case Key.Delete:
                    e.Handled = true;
                    if (!this.canAddTemp)
                    {
                        this.RmvTempBtn_Click(null, null);
                    }
                    break;

                case Key.Enter:
                    e.Handled = true;
                    if (this.canAddTemp)
                    {
                        // add template
                        this.AddTempBtn_Click(null, null);
                    }
                    break;
            }
        }

        /// <summary>
        /// Remove a parameter definition.
        /// </summary>
        /// <param name="sender">Object who has triggered this method.</param>
        /// <param name="e">Event Arguments.</param>
        private void RmvParamBtn_Click(object sender, RoutedEventArgs e)
        {
            int ind = this.lbTable.SelectedIndex;
            if(ind >= 0)
            {
                this.m_Parameters.Definitions.RemoveAt(ind);
                // After removal the list is one shorter; removing the last item moves the
                // selection to the new last item, or -1 when the list is empty.
                if (ind == this.lbTable.Items.Count)
                    ind--;
                this.lbTable.SelectedIndex = ind;
            }
        }

        /// <summary>
        /// Remove a template.
        /// </summary>
        /// <param name="sender">Object who has triggered this method.</param>
        /// <param name="e">Event Arguments.</param>
        private void RmvTempBtn_Click(object sender, RoutedEventArgs e)
        {
            int ind = this.lbTemplate.SelectedIndex;
            if(ind >= 0)
            {
                this.m_Parameters.Templates.RemoveAt(ind);
                if (ind == this.lbTemplate.Items.Count)
                    ind--;
                this.lbTemplate.SelectedIndex = ind;
            }
        }

        /// <summary>
        /// Add a template.
        /// </summary>
        /// <param name="sender">Object who has triggered this method.</param>
        /// <param name="e">Event Arguments.</param>
        private void AddTempBtn_Click(object sender, RoutedEventArgs e)
        {
            ParameterTemplate def = null;
            if (this.lastAddTemp != null)
                def = this.lastAddTemp.Clone() as ParameterTemplate;
            else
                def = new ParameterTemplate();

            def.Name = this.TempSearch.Text;

            (this.m_Parameters.Templates as ParameterTemplateSet).binaryInsert(def);

            this.TempSearch_TextChanged(null, null);
            this.lastAddTemp = def;
        }

        /// <summary>
        /// A normal key press method which deletes a parameter definition in a list view.
        /// </summary>
        /// <param name="sender">Object who has triggered this method.</param>
        /// <param name="e">Event Arguments.</param>
        private void lbTable_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Delete:
                    e.Handled = true;
                    this.RmvParamBtn_Click(null, null);
                    break;
            }
        }

        /// <summary>
        /// A normal key press method which deletes a template in a list box.
        /// </summary>
        /// <param name="sender">Object who has triggered this method.</param>
        /// <param name="e">Event Arguments.</param>
        private void lbTemplate_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Delete:
                    e.Handled = true;
                    this.RmvTempBtn_Click(null, null);
                    break;
            }
        }

        /// <summary>
        /// Save file.
        /// </summary>
        /// <param name="sender">Object who has triggered this method.</param>
        /// <param name="e">Event Arguments.</param>
        private void saveFileBtn_Click(object sender, RoutedEventArgs e)
        {
            if (!this.FilePath.isDefault)
            {
                // productVersion must be three dot-separated integers; anything else is refused
                // and the window stays open.
                string[] versions = (this.m_Parameters.productVersion ?? "").Split('.');
                int major, minor, build;
                if (versions.Length < 3 || !int.TryParse(versions[0], out major) || !int.TryParse(versions[1], out minor) || !int.TryParse(versions[2], out build))
                {
                    MessageBox.Show(this, "The product version must be three numbers separated by dots, e.g. 1.2.30.", "Save Definition File", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // Pads each part to two digits to match the file name form, e.g. "1.2.30" becomes
                // "01.02.30".
                string perVersion = major.ToString("D2") + "." + minor.ToString("D2") + "." + build.ToString("D2");

                // Confirmation is asked only when name and version both match the opened file; the
                // default file is never asked about.
                if (this.FilePath.productName.CompareTo(this.m_Parameters.productName) == 0 && perVersion.CompareTo(this.FilePath.productVersion) == 0)
                {
                    if (MessageBox.Show(this, "Product name and product version remain unchanged." +
                                               "Change the version if you would like to create a new file. Otherwise, are you sure you want to override the current file?",
                                               "Override Definition File", MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
                    {
                        return;
                    }
                }
            }
            // The caller does the writing; this window only reports the choice through
            // DialogResult.
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// Creat an empty label for the selected template.
        /// </summary>
        /// <param name="sender">Object who has triggered this method.</param>
        /// <param name="e">Event Arguments.</param>
        private void addLabel_Click(object sender, RoutedEventArgs e)
        {
            if(this.lbTemplate.SelectedItem != null)
            {
                (this.lbTemplate.SelectedItem as ParameterTemplate).LabelDefinition = new ParameterLabel();
                // Same clear-and-reselect as addTransform_Click, to refresh the views after the
                // label is replaced.
                int index = this.lbTemplate.SelectedIndex;
                this.lbTemplate.SelectedIndex = -1;
                this.lbTemplate.SelectedIndex = index;
            }
        }
    }
}
