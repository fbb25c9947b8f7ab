/*
 * A modal picker for the two XML files of a merge, a left one and a right one. When a project is
 * open, the left path starts as the current project path; otherwise it shows a placeholder, and
 * the right path always starts as one. Each browse button opens a file dialog and, on OK, stores
 * the path and marks its side as chosen. isFilesSelected turns true once both sides are chosen,
 * for the XAML to bind to. The caller reads LeftPath, RightPath and the public dialogResult field
 * after the window closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Microsoft.Win32;
using RPOC_Data_Manager.Utilities;

namespace RPOC_Data_Manager.Windows
{
    /// <summary>
    /// Interaction logic for MergeFilesSelectionWindow.xaml
    /// </summary>
    public partial class MergeFilesSelectionWindow : Window
    {

        /// <summary>
        /// Shared application state, read for the open project's path and name.
        /// </summary>
        private ApplicationState applicationState { get; set; }

        public static readonly DependencyProperty LeftPathProperty =
                                DependencyProperty.Register("LeftPath", typeof(string), typeof(MergeFilesSelectionWindow));
        public static readonly DependencyProperty RightPathProperty =
                                DependencyProperty.Register("RightPath", typeof(string), typeof(MergeFilesSelectionWindow));
        public static readonly DependencyProperty isFilesSelectedProperty =
                                DependencyProperty.Register("isFilesSelected", typeof(bool), typeof(MergeFilesSelectionWindow));

        /// <summary>
        /// Placeholder shown in a path box until a file is chosen.
        /// </summary>
        private const string defaultFilePath = "<select a file>";

        public string LeftPath
        {
            set { SetValue(LeftPathProperty, value); }
            get { return (string)GetValue(LeftPathProperty); }
        }

        public string RightPath
        {
            set { SetValue(RightPathProperty, value); }
            get { return (string)GetValue(RightPathProperty);  }
        }

        /// <summary>
        /// These record which sides hold a real path; the placeholder never counts.
        /// </summary>
        private bool isLeftFileSelected = false;
        private bool isRightFileSelected = false;
        public bool isFilesSelected
        {
            set { SetValue(isFilesSelectedProperty, value); }
            get { return (bool)GetValue(isFilesSelectedProperty);  }
        }
        
        /// <summary>
        /// Only OK sets this to true; Cancel or closing the window leaves it false. It is a plain
        /// field, separate from Window.DialogResult.
        /// </summary>
        public bool dialogResult = false;

        public MergeFilesSelectionWindow(Window owner)
        {
            this.Owner = owner;
            applicationState = ApplicationState.GetInstance();

            if (applicationState.IsProjectOpen)
            {
                LeftPath = applicationState.CurrentProjectPath;
                isLeftFileSelected = true;
                checkIsFilesSelected();
            }
            else
            {
                LeftPath = defaultFilePath;
            }

            RightPath = defaultFilePath;
            // Starts false because the right side always begins with the placeholder, so both
            // sides cannot be chosen yet.
            isFilesSelected = false;

            InitializeComponent();
        }

        #region List of methods/events

        /// <summary>
        /// set the left path and update the isFilesSelect
        /// </summary>
        private void LeftBrowse_Click(object sender, RoutedEventArgs e)
        {
            string path = Browser();
            if (path != null)
            {
                LeftPath = path;
                isLeftFileSelected = true;
                checkIsFilesSelected();
            }

            // Marks the click handled so it does not bubble further.
            e.Handled = true;
        }

        /// <summary>
        /// set the right path and update the isFilesSelect
        /// </summary>
        private void RightBrowse_Click(object sender, RoutedEventArgs e)
        {
            string path = Browser();
            if (path != null)
            {
                RightPath = path;
                isRightFileSelected = true;
                checkIsFilesSelected();
            }
            e.Handled = true;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
            e.Handled = true;
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            dialogResult = true;
            this.Close();
            e.Handled = true;
        }


        /// <summary>
        /// update the variable isFilesSelect
        /// </summary>
        private void checkIsFilesSelected()
        {
            // This only ever sets the flag to true; nothing here resets it.
            if (isLeftFileSelected == true && isRightFileSelected == true)
            {
                isFilesSelected = true;
            }
        }

        /// <summary>
        /// opens a file browser and returns the path when ok is pressed.  This is for the left and right file browsers.
        /// </summary>
        /// <returns></returns>
        private string Browser()
        {
            OpenFileDialog browser = new OpenFileDialog();
            String initDir;
            // With no project path, the dialog starts in the projects folder under the per-user
            // roaming folder.
            if (applicationState.CurrentProjectPath == null || applicationState.CurrentProjectPath == "")
            {
                initDir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" + Globals.APPLICATION_DIRECTORY + "\\" + Globals.PROJECT_DIRECTORY;
            }
            else
            {
                // TrimEnd removes trailing characters one at a time while each occurs anywhere in
                // the project name. For example, path C:\Data\abc.xml with name abc.xml gives
                // C:\Data\.
                initDir = applicationState.CurrentProjectPath.TrimEnd(applicationState.CurrentProjectName.ToArray());
            }
            browser.InitialDirectory = initDir;
            browser.FileName = "";
            browser.DefaultExt = "xml";
            browser.Filter = "XML Files (*.xml)|*.xml|All Files (*.*)|*.*";

            // ShowDialog returns a nullable bool, and only true means OK. Otherwise null is
            // returned, so the caller keeps its earlier path.
            if (browser.ShowDialog(this) == true)
            {
                return browser.FileName;
            }
            return null;
        }
        #endregion
    }
}
