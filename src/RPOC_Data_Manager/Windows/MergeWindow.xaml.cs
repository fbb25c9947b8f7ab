/*
 * Compares two saved parameter project files side by side and lets the user step through the
 * parameters that differ. Work starts once the window has loaded. A file selection dialog supplies
 * two paths. Each file is deserialized, tied to its parameter definition set and stripped of
 * parameters that set lacks, and any failure closes the window. updateMergeGrid then walks both
 * parameter lists in step by number, fills the observable row collection shown by the grid
 * according to the show flags, and recomputes the counters. The first and last difference rows and
 * the selected row index drive Next and Previous, which select and focus grid rows through the
 * static visual-tree helpers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Xml.Serialization;

using Lanrino.RPOC.ParameterDefinitions;
using Lanrino.RPOC.Parameters;

using RPOC_Data_Manager.Utilities;
using RPOC_Data_Manager.ParameterViews;

namespace RPOC_Data_Manager.Windows
{
    public partial class MergeWindow : Window
    {
        /// <summary>
        /// Each dependency property here is registered without metadata, so it starts at its type
        /// default (null, false or 0); the constructor sets the ones this window relies on.
        /// </summary>
        public static readonly DependencyProperty LeftPathProperty = 
            DependencyProperty.Register("LeftPath", typeof(string), typeof(MergeWindow));
        public String LeftPath
        {
            get
            {
                return (string)GetValue(LeftPathProperty);
            }
            set
            {
                SetValue(LeftPathProperty, value);
            }
        }

        public static readonly DependencyProperty RightPathProperty =
            DependencyProperty.Register("RightPath", typeof(string), typeof(MergeWindow));
        public String RightPath
        {
            get
            {
                return (string)GetValue(RightPathProperty);
            }
            set
            {
                SetValue(RightPathProperty, value);
            }
        }

        public static readonly DependencyProperty showIdenticalProperty =
            DependencyProperty.Register("showIdentical", typeof(bool), typeof(MergeWindow));
        public bool showIdentical
        {
            get
            {
                return (bool)GetValue(showIdenticalProperty);
            }
            set
            {
                SetValue(showIdenticalProperty, value);
            }
        }

        public static readonly DependencyProperty showUniqueProperty =
            DependencyProperty.Register("showUnique", typeof(bool), typeof(MergeWindow));
        public bool showUnique
        {
            get
            {
                return (bool)GetValue(showUniqueProperty);
            }
            set
            {
                SetValue(showUniqueProperty, value);
            }
        }
        public static readonly DependencyProperty showDifferentProperty =
            DependencyProperty.Register("showDifferent", typeof(bool), typeof(MergeWindow));
        public bool showDifferent
        {
            get
            {
                return (bool)GetValue(showDifferentProperty);
            }
            set
            {
                SetValue(showDifferentProperty, value);
            }
        }

        public static readonly DependencyProperty showROProperty =
            DependencyProperty.Register("showRO", typeof(bool), typeof(MergeWindow));
        public bool showRO
        {
            get
            {
                return (bool)GetValue(showROProperty);
            }
            set
            {
                SetValue(showROProperty, value);
            }
        }

        public static readonly DependencyProperty showRWProperty =
            DependencyProperty.Register("showRW", typeof(bool), typeof(MergeWindow));
        public bool showRW
        {
            get
            {
                return (bool)GetValue(showRWProperty);
            }
            set
            {
                SetValue(showRWProperty, value);
            }
        }

        /// <summary>
        /// Row counts for the current view: they count only rows the filters let through, so a
        /// category whose show flag is off stays at zero.
        /// </summary>
        public static readonly DependencyProperty uniqueParamsProperty =
            DependencyProperty.Register("uniqueParams", typeof(int), typeof(MergeWindow));
        public int uniqueParams
        {
            get
            {
                return (int)GetValue(uniqueParamsProperty);
            }
            set
            {
                SetValue(uniqueParamsProperty, value);
            }
        }

        public static readonly DependencyProperty uniqueLeftProperty =
            DependencyProperty.Register("uniqueLeft", typeof(int), typeof(MergeWindow));
        public int uniqueLeft
        {
            get
            {
                return (int)GetValue(uniqueLeftProperty);
            }
            set
            {
                SetValue(uniqueLeftProperty, value);
            }
        }

        public static readonly DependencyProperty uniqueRightProperty =
            DependencyProperty.Register("uniqueRight", typeof(int), typeof(MergeWindow));
        public int uniqueRight
        {
            get
            {
                return (int)GetValue(uniqueRightProperty);
            }
            set
            {
                SetValue(uniqueRightProperty, value);
            }
        }

        public static readonly DependencyProperty differentParamsProperty =
            DependencyProperty.Register("differentParams", typeof(int), typeof(MergeWindow));
        public int differentParams
        {
            get
            {
                return (int)GetValue(differentParamsProperty);
            }
            set
            {
                SetValue(differentParamsProperty, value);
            }
        }

        public static readonly DependencyProperty totalDifferenceProperty =
            DependencyProperty.Register("totalDifference", typeof(int), typeof(MergeWindow));
        public int totalDifference
        {
            get
            {
                return (int)GetValue(totalDifferenceProperty);
            }
            set
            {
                SetValue(totalDifferenceProperty, value);
            }
        }

        /// <summary>
        /// Grid index of the selected row; -1 means no row, and updateDiffIndexes resets it to that
        /// after each rebuild.
        /// </summary>
        public static readonly DependencyProperty selectedRowProperty =
            DependencyProperty.Register("selectedRow", typeof(int), typeof(MergeWindow));
        public int selectedRow
        {
            get
            {
                return (int)GetValue(selectedRowProperty);
            }
            set
            {
                SetValue(selectedRowProperty, value);
            }
        }

        /// <summary>
        /// 1-based position of the selected row among the difference rows, or 0 when that row is
        /// not a difference; set from findDiffNum.
        /// </summary>
        public static readonly DependencyProperty selectedDiffProperty =
            DependencyProperty.Register("selectedDiff", typeof(int), typeof(MergeWindow));
        public int selectedDiff
        {
            get
            {
                return (int)GetValue(selectedDiffProperty);
            }
            set
            {
                SetValue(selectedDiffProperty, value);
            }
        }

        /// <summary>
        /// Grid indexes of the first and last rows that are different or unique. With no such rows,
        /// firstDiffIndx is the row count and lastDiffIndx is -1, so both navigation guards fail.
        /// </summary>
        public static readonly DependencyProperty firstDiffIndxProperty =
            DependencyProperty.Register("firstDiffIndx", typeof(int), typeof(MergeWindow));
        public int firstDiffIndx
        {
            get
            {
                return (int)GetValue(firstDiffIndxProperty);
            }
            set
            {
                SetValue(firstDiffIndxProperty, value);
            }
        }

        public static readonly DependencyProperty lastDiffIndxProperty =
            DependencyProperty.Register("lastDiffIndx", typeof(int), typeof(MergeWindow));
        public int lastDiffIndx
        {
            get
            {
                return (int)GetValue(lastDiffIndxProperty);
            }
            set
            {
                SetValue(lastDiffIndxProperty, value);
            }
        }

        private ApplicationState applicationState { get; set; }
        public ErrorHandler errHandler { get; set; }

        /// <summary>
        /// The two loaded databases; each stays null until openProjectFile succeeds for its side.
        /// </summary>
        private ParameterUI leftParameterDB;
        private ParameterUI rightParameterDB;

        /// <summary>
        /// Rows shown by the grid, rebuilt by updateMergeGrid; the difference indexes are positions
        /// in this collection and assume the grid lists it in the same order.
        /// </summary>
        public ObservableCollection<MergeParameter> mergeParameters { get; set; }

        public MergeWindow(Window owner)
        {
            Owner = owner;
            applicationState = ApplicationState.GetInstance();
            InitializeComponent();

            mergeParameters = new ObservableCollection<MergeParameter>();
            // mergeGrid exists only after InitializeComponent has run, so the rows can be attached
            // only from here on.
            mergeGrid.ItemsSource = mergeParameters;

            // Initialize databse comparison settings
            showIdentical = false;
            // The defaults show differences and unique rows at every security level but hide
            // identical rows.
            showUnique = showDifferent = true;
            showRO = showRW = true;

            // Initialize database comparison difference parameters
            uniqueParams = differentParams = 0;
            uniqueLeft = uniqueRight = 0;
            totalDifference = 0;

            // Initialize database comparison row or difference indexes
            selectedDiff = 0;
            // -1 means no row is selected; from there, Next starts its search at row 0.
            selectedRow = -1;
            firstDiffIndx = lastDiffIndx = 0;
        }

        /// <summary>
        /// Empties both loaded databases and their definition sets before closing. Each side is
        /// checked for null because Window_Loaded calls this when either file fails: after a left
        /// failure neither side is set, and after a right failure only the left one is.
        /// </summary>
        private void SafeClose()
        {
            // Start clearing database windows
            if (leftParameterDB != null)
            {
                leftParameterDB.Clear();
                if (leftParameterDB.paramDB != null && leftParameterDB.paramDB.parameterDefinitons != null)
                {
                    leftParameterDB.paramDB.parameterDefinitons.Clear();
                }
            }
            if (rightParameterDB != null)
            {
                rightParameterDB.Clear();
                if (rightParameterDB.paramDB != null && rightParameterDB.paramDB.parameterDefinitons != null)
                {
                    rightParameterDB.paramDB.parameterDefinitons.Clear();
                }
            }

            Close();
        }

        /// <summary>
        /// Loads one project file in three stages and returns it ready for comparison, or shows a
        /// message box and returns null at the first failure. Parameters whose number the
        /// definition set lacks are reported and removed. The rest get their definition and are
        /// then sorted with BubbleSort; the walk in updateMergeGrid expects each list in ascending
        /// Number order.
        /// </summary>
        private ParameterUI openProjectFile(string filePath)
        {
            ParameterUI fileParam;
            ParameterDefinitionSet fileParamDef;
            FileStream stream = null;

            // First, open file to check if this is the parameter definitions defined, and if so what version.
            try
            {
                stream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                XmlSerializer serial = new XmlSerializer(typeof(ParameterUI));

                fileParam = (ParameterUI)serial.Deserialize(stream);
                stream.Close();
            }
            catch (Exception except)
            {
                // The stream may already be open when deserializing throws, so it is closed here
                // too.
                if (stream != null) stream.Close();
                MessageBox.Show("File parsing Error or " + except.Message + "\nCannot load file.", "Open File",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
                return null;
            }
            // A file that names no definition set cannot be linked, so it is rejected before the
            // second stage.
            if (fileParam.paramDefVersion == null || fileParam.paramDefVersion == "")
            {
                MessageBox.Show("File does not point to a parameter definition file. Cannot load file.", "Open File",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
                return null;
            }

            // Second, open the parameter definitions defined.
            try
            {
                string theCommonPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

                // The name "defaultParameterDefinition" maps to the default file the main window
                // loads, beside the program; any other name maps to a file of that name with
                // ".xml" in the Parameter Definitions subfolder.
                if (fileParam.paramDefVersion == Globals.defaultParamDefFile)
                {
                    stream = new FileStream(MainWindow.DefaultDefinitionFile, FileMode.Open, FileAccess.Read);
                }
                else
                {
                    stream = new FileStream(theCommonPath + "\\" + Globals.APPLICATION_DIRECTORY + "\\" + Globals.PARAMDEF_DIRECTORY + "\\" +
                        fileParam.paramDefVersion + ".xml", FileMode.Open, FileAccess.Read);
                }
                XmlSerializer serial = new XmlSerializer(typeof(ParameterDefinitionSet));

                fileParamDef = (ParameterDefinitionSet)serial.Deserialize(stream);
                stream.Close();

                fileParamDef.Clean();
                // Link errors are shown but do not stop loading. errHandler is used without a null
                // check, so it must be assigned before the window loads a file.
                List<DataManagerError> tempErrorList = fileParamDef.linkDefiniton2Template();
                if (tempErrorList.Count > 0)
                {
                    errHandler.ShowError(tempErrorList, 10);
                }
            }
            catch (Exception except)
            {
                // Clears the project already parsed and closes the stream, which may be the one
                // opened for the definitions, before giving up.
                if (fileParam != null) fileParam.Clear();
                if (stream != null) stream.Close();

                MessageBox.Show("Parameter Definition parsing Error or " + except.Message + "\nCannot load file.", "Open File",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
                return null;
            }

            // Finally, link parameters to definitions.
            fileParam.paramDB.parameterDefinitons = fileParamDef;

            ParameterDatabase paramDB = fileParam.paramDB;
            ParameterDefinitionCollection paramDefCol = fileParamDef.Definitions;

            // i moves on only when a parameter is kept, because RemoveAt shifts the next one into
            // slot i. Example with numbers 2, 9, 4 and 9 undefined: 2 is kept and i becomes 1; 9
            // is removed, leaving 2, 4 with i still 1; 4 is kept and the loop ends at i=2.
            for (int i = 0; i < paramDB.Parameters.Count; /* increment by other means */ )
            {
                ParameterDefinition paramDef = paramDefCol.GetParameterDefinition(paramDB.Parameters[i].Number);
                if (paramDef == null)
                {
                    errHandler.ShowError(new DataManagerError(Globals.errorCode.ERROR_PARAM_NOT_IN_PARAM_DEF,
                        "Removing parameter #" + paramDB.Parameters[i].Number + " from database.", ErrorType.POPUP));
                    paramDB.Parameters.RemoveAt(i);
                    continue;
                }

                paramDB.Parameters[i++].m_paramDef = paramDef;
            }
            paramDB.Parameters.BubbleSort();

            return fileParam;
        }

        /// <summary>
        /// Rebuilds the rows with a two-pointer merge of both parameter lists, which must be in
        /// ascending Number order. Equal numbers form a pair, shown as different or identical per
        /// the flags. The smaller number on either side is unique to that side, and only that
        /// side's pointer moves. Example: left 1, 3, 5 and right 1, 4, 5, 7 give pair 1,
        /// left-unique 3, right-unique 4, pair 5, then right-unique 7 from the tail loop, so
        /// uniqueLeft is 1 and uniqueRight is 2.
        /// </summary>
        private void updateMergeGrid()
        {
            mergeParameters.Clear();

            // Counters restart at zero because each call rebuilds the rows from scratch.
            differentParams = 0;

            uniqueParams = 0;
            uniqueRight = 0;
            uniqueLeft = 0;

            totalDifference = 0;

            int i, j;
            i = j = 0;

            int iLength = leftParameterDB.paramDB.Parameters.Count;
            int jLength = rightParameterDB.paramDB.Parameters.Count;

            while (i < iLength && j < jLength)
            {
                Parameter leftParam = leftParameterDB.paramDB.Parameters[i];
                Parameter rightParam = rightParameterDB.paramDB.Parameters[j];

                if (leftParam.Number == rightParam.Number)
                {
                    // With the default testType, the pair passes when either side's security level
                    // is shown.
                    bool testSec = securityTest(leftParam.m_paramDef.Security, rightParam.m_paramDef.Security);
                    if (testSec)
                    {
                        if (leftParam.Value != rightParam.Value)
                        {
                            if (showDifferent)
                            {
                                MergeParameter mergePar = new MergeParameter();
                                mergePar.Number = leftParam.Number;
                                mergePar.Name = leftParam.Name;
                                mergePar.LeftValue = leftParam.Value;
                                mergePar.RightValue = rightParam.Value;
                                mergePar.isDifferent = true;
                                mergeParameters.Add(mergePar);

                                differentParams++;
                            }
                        }
                        else if (showIdentical)
                        {
                            // Identical rows carry neither isDifferent nor isUnique, so the
                            // difference search skips over them.
                            MergeParameter mergePar = new MergeParameter();
                            mergePar.Number = leftParam.Number;
                            mergePar.Name = leftParam.Name;
                            mergePar.LeftValue = leftParam.Value;
                            mergePar.RightValue = rightParam.Value;
                            mergeParameters.Add(mergePar);
                        }
                    }
                    // Both pointers move past a matched number whatever the filters decided.
                    i++; j++;
                }
                else if (leftParam.Number < rightParam.Number)
                {
                    bool testSec = securityTest(leftParam.m_paramDef.Security);
                    // Both operands of & are evaluated, so the security test runs even when unique
                    // rows are hidden; the left pointer advances either way.
                    if (showUnique & testSec)
                    {
                        MergeParameter mergePar = new MergeParameter();
                        mergePar.Number = leftParam.Number;
                        mergePar.Name = leftParam.Name;
                        mergePar.LeftValue = leftParam.Value;
                        mergePar.isUnique = true;
                        mergeParameters.Add(mergePar);

                        uniqueLeft++;
                    }
                    i++;
                }
                else
                {
                    bool testSec = securityTest(rightParam.m_paramDef.Security);
                    if (showUnique & testSec)
                    {
                        MergeParameter mergePar = new MergeParameter();
                        mergePar.Number = rightParam.Number;
                        mergePar.Name = rightParam.Name;
                        mergePar.RightValue = rightParam.Value;
                        mergePar.isUnique = true;
                        mergeParameters.Add(mergePar);

                        uniqueRight++;
                    }
                    j++;
                }
            }

            // Once one list runs out, everything left in the other has no partner and is unique.
            // It is added only when unique rows are shown, and at most one of these two loops does
            // any work.
            if (showUnique)
            {
                for (; i < iLength; i++)
                {
                    Parameter leftParam = leftParameterDB.paramDB.Parameters[i];
                    bool testSec = securityTest(leftParam.m_paramDef.Security);
                    if (testSec)
                    {
                        MergeParameter mergePar = new MergeParameter();
                        mergePar.Number = leftParam.Number;
                        mergePar.Name = leftParam.Name;
                        mergePar.LeftValue = leftParam.Value;
                        mergePar.isUnique = true;
                        mergeParameters.Add(mergePar);

                        uniqueLeft++;
                    }
                }

                for (; j < jLength; j++)
                {
                    Parameter rightParam = rightParameterDB.paramDB.Parameters[j];
                    bool testSec = securityTest(rightParam.m_paramDef.Security);
                    if (testSec)
                    {
                        MergeParameter mergePar = new MergeParameter();
                        mergePar.Number = rightParam.Number;
                        mergePar.Name = rightParam.Name;
                        mergePar.RightValue = rightParam.Value;
                        mergePar.isUnique = true;
                        mergeParameters.Add(mergePar);

                        uniqueRight++;
                    }
                }
            }

            // Totals are derived last, from counters that count only the rows actually added.
            uniqueParams = uniqueLeft + uniqueRight;
            totalDifference = differentParams + uniqueParams;

            // This must follow the rebuild, since it reads the new grid count and resets the
            // selection.
            updateDiffIndexes();
        }

        /// <summary>
        /// Levels above Sec2 fall under showRO, and levels up to and including Sec2 fall under
        /// showRW. With both flags on every level passes; with both off none does.
        /// </summary>
        private bool securityTest(SecurityLevel Sec)
        {
            if (showRO && Sec > SecurityLevel.Sec2) return true;
            if (showRW && Sec <= SecurityLevel.Sec2) return true;
            return false;
        }

        /// <summary>
        /// Combines both sides' tests. With testType false, the default, either side passing is
        /// enough; with testType true, both must pass. The right side is tested only when its
        /// result can change the answer.
        /// </summary>
        private bool securityTest(SecurityLevel leftSec, SecurityLevel rightSec, bool testType = false)
        {
            bool flag = securityTest(leftSec);

            if (testType)
            {
                if (flag)
                {
                    flag = securityTest(rightSec);
                }
                else
                {
                    return false;
                }
            }
            else
            {
                if (!flag)
                {
                    flag = securityTest(rightSec);
                }
            }

            return flag;
        }

        /// <summary>
        /// If direction is true, this function will search forward for difference. 
        /// If direction is false, this function will search backwards for difference.
        /// If no difference can be found in search direction, this function will return -1.
        /// </summary>
        /// <param name="startIndx"></param>
        /// <param name="direction"></param>
        /// <returns>Index of difference. Will return -1 if not found.</returns>
        private int findDiff(int startIndx, bool direction)
        {
            // Bounds are checked before each index, so a start outside firstDiffIndx..lastDiffIndx
            // returns -1 without touching the list. Example with rows identical, different,
            // identical, unique and lastDiffIndx 3: findDiff(2, true) skips row 2 and returns 3.
            int retIndx = startIndx;
            for (;;)
            {
                if (direction)
                {
                    if (retIndx > lastDiffIndx) return -1;
                }
                else 
                {
                    if (retIndx < firstDiffIndx) return -1;
                }

                if (mergeParameters[retIndx].isDifferent || mergeParameters[retIndx].isUnique)
                {
                    return retIndx;
                }

                if (direction)
                {
                    retIndx++;
                }
                else
                {
                    retIndx--;
                }
            }
        }

        /// <summary>
        /// Counts the difference rows from firstDiffIndx up to indx, giving the 1-based ordinal of
        /// the difference at indx. With the rows above (differences at 1 and 3), index 3 gives 2.
        /// The range checks come before the flag checks, so -1 or an empty view never indexes the
        /// list.
        /// </summary>
        private int findDiffNum(int indx)
        {
            if (indx > lastDiffIndx || indx < firstDiffIndx || (!mergeParameters[indx].isDifferent && !mergeParameters[indx].isUnique))
            {
                return 0;
            }

            int diffCounter = 0;
            for (int i = firstDiffIndx; i <= indx; i++)
            {
                if (mergeParameters[i].isDifferent || mergeParameters[i].isUnique)
                {
                    diffCounter++;
                }
            }
            return diffCounter;
        }

        /// <summary>
        /// The bounds are first widened to the whole grid because findDiff uses firstDiffIndx and
        /// lastDiffIndx as its limits. When no row is a difference, firstDiffIndx becomes the row
        /// count, so the backward search starts below it and lastDiffIndx becomes -1; an empty grid
        /// gives 0 and -1.
        /// </summary>
        private void updateDiffIndexes()
        {
            firstDiffIndx = 0;
            lastDiffIndx = mergeGrid.Items.Count - 1;

            firstDiffIndx = findDiff(firstDiffIndx, true);
            if (firstDiffIndx == -1)
            {
                firstDiffIndx = mergeGrid.Items.Count;
            }

            lastDiffIndx = findDiff(lastDiffIndx, false);

            selectedDiff = 0;
            selectedRow = -1;
        }

        /// <summary>
        /// Selects the specified row of a DataGrid control.
        /// </summary>
        /// <param name="dataGrid"></param>
        /// <param name="rowIndex"></param>
        public static void SelectRowByIndex(DataGrid dataGrid, int rowIndex)
        {
            // Only full-row selection is supported, and an index outside 0..Count-1 throws. The
            // guards in Next_Click and Previous_Click make sure findDiff finds a real row before
            // this is called.
            if (!dataGrid.SelectionUnit.Equals(DataGridSelectionUnit.FullRow))
            {
                throw new ArgumentException("The SelectionUnit of the DataGrid must be set to FullRow.");
            }

            if (rowIndex < 0 || rowIndex > (dataGrid.Items.Count - 1))
            {
                throw new ArgumentException(string.Format("{0} is an invalid row index.", rowIndex));
            }

            // Clearing first leaves the target as the only selected item.
            dataGrid.SelectedItems.Clear();
            /* set the SelectedItem property */
            object item = dataGrid.Items[rowIndex];
            dataGrid.SelectedItem = item;

            // The container is null while the row is virtualized. Even after ScrollIntoView it may
            // still be null, and then the row is selected but no cell gets focus.
            DataGridRow rowContainer = dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex) as DataGridRow;
            if (rowContainer == null)
            {
                /* bring the data item into view
                 * in case it has been virtualized away */
                dataGrid.ScrollIntoView(item);
                rowContainer = dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex) as DataGridRow;
            }
            if (rowContainer != null)
            {
                // Focusing the first cell moves keyboard focus onto the selected row.
                DataGridCell cell = GetCell(dataGrid, rowContainer, 0);
                if (cell != null)
                {
                    cell.Focus();
                }
            }
        }

        /// <summary>
        /// Returns the cell at the column index in the given row. When virtualization has not built
        /// the row's cells presenter or the cell, it applies the row template or scrolls the column
        /// into view. Returns null when the row or its presenter cannot be had.
        /// </summary>
        public static DataGridCell GetCell(DataGrid dataGrid, DataGridRow rowContainer, int column)
        {
            if (rowContainer != null)
            {
                DataGridCellsPresenter presenter = FindVisualChild<DataGridCellsPresenter>(rowContainer);
                if (presenter == null)
                {
                    /* if the row has been virtualized away, call its ApplyTemplate() method
                     * to build its visual tree in order for the DataGridCellsPresenter
                     * and the DataGridCells to be created */
                    rowContainer.ApplyTemplate();
                    presenter = FindVisualChild<DataGridCellsPresenter>(rowContainer);
                }
                if (presenter != null)
                {
                    DataGridCell cell = presenter.ItemContainerGenerator.ContainerFromIndex(column) as DataGridCell;
                    if (cell == null)
                    {
                        /* bring the column into view
                         * in case it has been virtualized away */
                        dataGrid.ScrollIntoView(rowContainer, dataGrid.Columns[column]);
                        cell = presenter.ItemContainerGenerator.ContainerFromIndex(column) as DataGridCell;
                    }
                    return cell;
                }
            }
            return null;
        }

        /// <summary>
        /// Depth-first search that checks each child before its descendants and returns the first
        /// match in child order, or null when the subtree has none.
        /// </summary>
        public static T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is T)
                {
                    return (T)child;
                }
                else
                {
                    T childOfChild = FindVisualChild<T>(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }
            return null;
        }

        /// <summary>
        /// Loading runs here rather than in the constructor, so the file selection dialog is shown
        /// modally with this window as its owner. Cancelling closes the window. The right file is
        /// opened only after the left one loads, and either failure goes through SafeClose to drop
        /// what was loaded.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            e.Handled = true;

            MergeFilesSelectionWindow mfsw = new MergeFilesSelectionWindow(this);
            mfsw.ShowDialog();

            if (!mfsw.dialogResult)
            {
                Close();
                return;
            }

            LeftPath = mfsw.LeftPath;
            RightPath = mfsw.RightPath;

            leftParameterDB = openProjectFile(LeftPath);
            if (leftParameterDB == null)
            {
                SafeClose();
                return;
            }

            rightParameterDB = openProjectFile(RightPath);
            if (rightParameterDB == null)
            {
                SafeClose();
                return;
            }

            updateMergeGrid();
        }

        private void Filter_Click(object sender, RoutedEventArgs e)
        {
            // Rebuilding applies the current show flags and also resets the selection and the
            // difference indexes.
            updateMergeGrid();
        }

        private void Next_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            // lastDiffIndx is itself a difference beyond selectedRow, so the forward search cannot
            // return -1 here. With no differences, lastDiffIndx is -1 and nothing happens.
            if (selectedRow < lastDiffIndx)
            {
                SelectRowByIndex(mergeGrid, findDiff(selectedRow + 1, true));
            }
        }

        private void Previous_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            // Mirrors Next: firstDiffIndx is a difference below selectedRow, so the backward
            // search finds one. With no differences, firstDiffIndx is the row count and the guard
            // fails.
            if (selectedRow > firstDiffIndx)
            {
                SelectRowByIndex(mergeGrid, findDiff(selectedRow - 1, false));
            }
        }

        private void mergeGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Recomputes the ordinal from selectedRow; a row that is not a difference, or no
            // selection, gives 0.
            selectedDiff = findDiffNum(selectedRow);
        }
    }

    /// <summary>
    /// One grid row: a pair sets both values, while a unique entry sets only the value of the side
    /// it came from and leaves the other null. A row with both flags false is an identical pair.
    /// </summary>
    public class MergeParameter
    {
        public int Number { get; set; }
        public String Name { get; set; }
        public String LeftValue { get; set; }
        public String RightValue { get; set; }

        public bool NameDiff { get; set; }
        public bool isUnique { get; set; }
        public bool isDifferent { get; set; }

        public MergeParameter()
        {
            NameDiff = false;
            isUnique = false;
            isDifferent = false;
        }
    }
}
