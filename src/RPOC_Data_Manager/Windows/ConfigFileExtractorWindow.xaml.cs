namespace RPOC_Data_Manager.Windows
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.IO;
    using System.Collections.ObjectModel;

    /// <summary>
    /// A file extractor windows to extract a user's or developer's file.
    /// </summary>
    public partial class ConfigFileExtractorWindow : Window 
    {
        public ObservableCollection<ConfigFileExtractor> fileList { get; set; }
        public string folderPath1 { get; set; }
        public string folderPath2 { get; set; }
        public ConfigFileExtractor selectedPath { get; set; }

        /// <summary>
        /// A file extractor constructor with up to 2 default paths.
        /// </summary>
        /// <param name="owner">This Window's owner</param>
        /// <param name="folderDir1">One of the default folder path to be extracted.</param>
        /// <param name="folderDir2">Second default folder path to be extracted.</param>
        public ConfigFileExtractorWindow(System.Windows.Window owner, string folderDir1 ,string folderDir2 = null)
        {
            this.Owner = owner;
            this.folderPath1 = folderDir1;
            this.folderPath2 = folderDir2;
            this.fileList = new System.Collections.ObjectModel.ObservableCollection<ConfigFileExtractor>();
            // Files are read before InitializeComponent; a missing folder throws from
            // Directory.GetFiles and the window is not built.
            this.openFiles();
            InitializeComponent(); 
            this.lbList.ItemsSource = this.fileList;
        }
        public void openFiles()
        {
            if(this.folderPath1 != null)
            {
                foreach (string xml in Directory.GetFiles(this.folderPath1, "*.xml"))
                {
                    fileList.Add(new ConfigFileExtractor(xml));
                }
            }

            if(this.folderPath2 != null)
            {
                foreach (string xml in Directory.GetFiles(this.folderPath2, "*.xml"))
                {
                    fileList.Add(new ConfigFileExtractor(xml));
                }
            }
        }
        /// <summary>
        /// Return the path of the file selected.
        /// </summary>
        private void SelectBtn_Click(object sender, RoutedEventArgs e)
        {
            // With nothing selected the dialog stays open, so true with no selection means Default.
            if (this.lbList.SelectedItem == null)
                return;
            this.selectedPath = this.lbList.SelectedItem as ConfigFileExtractor;
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// Return nothing.
        /// </summary>
        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// Returns true with selectedPath unchanged, so the caller must tell this apart from a
        /// normal selection.
        /// </summary>
        private void DefaultBtn_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(this, "The default parameter definition is used whenever there is no project opened." +
                                               "There can only be one. Are you sure you want to update the default definition file?",
                                               "Edit Default Definition File", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No)
            {
                return;
            }
            this.DialogResult = true;
            this.Close();
        }

        private void lbList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-clicks outside a row have a non-file DataContext and are ignored.
            var cell = e.OriginalSource as FrameworkElement;
            if(cell.DataContext != null && cell.DataContext is ConfigFileExtractor)
            {
                this.selectedPath = cell.DataContext as ConfigFileExtractor;
                this.DialogResult = true;
                this.Close();
            }
        }
    }
}
