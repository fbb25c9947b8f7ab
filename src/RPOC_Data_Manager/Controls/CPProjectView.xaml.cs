/*
 * Shows a linked project as four linked lists (application files, modules, points, parameters),
 * where choosing an item in one list fills the lists below it and clears any selection under it.
 * Each click handler finds the previous selection's container through the matching selected*
 * property, restores its unselected colours, then highlights the clicked border. Choosing a
 * parameter raises a bubbling routed event and refills taggedList from the optional converter
 * list. When visual aid is on, each parameter border is coloured by whether the converter list
 * finds its tag. SelectParameter walks a parameter's parent chain and replays the clicks from the
 * top down, so LinkCPProject must run before any selection.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Lanrino;
using Lanrino.CommonPlatform;
using Lanrino.CommonPlatform.ParameterConfigurations;
using Lanrino.CommonPlatform.Project;

namespace RPOC_Data_Manager.Controls
{
    /// <summary>
    /// Interaction logic for cpprojectview.xaml
    /// </summary>
    public partial class CPProjectView : UserControl
    {

        #region Properties
        /// <summary>
        /// Set only by LinkCPProject; its ParamConfigFiles collection feeds ApplicationList.
        /// </summary>
        CP_Project cpProject { get; set; }
        /// <summary>
        /// May be null. Every step that needs it checks for null first and is skipped if it is
        /// missing: visual aid colouring and the taggedList refresh.
        /// </summary>
        RPOCtoCPList myConverterList { get; set; }

        /// <summary>
        /// Each selected* property names the item whose border is drawn as selected. The handlers
        /// use it to find that item's container and restore its colours before highlighting a new
        /// one, so it must match what is highlighted.
        /// </summary>
        public CP_ParameterConfigurationFile selectedAppFile { get; set; }
        public CP_ModuleConfiguration selectedModule { get; set; }
        public CP_PointConfiguration selectedPoint { get; set; }
        /// <summary>
        /// Backing field for selectedParameter, so the setter below can run its side effects.
        /// </summary>
        CP_ParameterConfiguration _selectedParameter;
        /// <summary>
        /// Every assignment, null included, raises SelectedParamChangedEvent and then tries to
        /// refresh taggedList. Setting null still raises the event, but leaves taggedList as it
        /// was, because updateRPOCTaggedList does nothing without a selected parameter.
        /// </summary>
        public CP_ParameterConfiguration selectedParameter
        {
            get { return _selectedParameter; }
            set
            {
                _selectedParameter = value;
                RaiseSelectedParamChangedEvent();
                updateRPOCTaggedList();
            }
        }
        public CP_ParameterConfiguration selectedTag { get; set; }

        /// <summary>
        /// Created once and never replaced, so anything bound to taggedList keeps the same
        /// collection and receives its change notifications.
        /// </summary>
        ObservableCollection<RPOCtoCPItem> _taggedList = new ObservableCollection<RPOCtoCPItem>();
        /// <summary>
        /// The setter copies the incoming items into the existing collection instead of swapping
        /// the reference. A null value leaves the collection empty.
        /// </summary>
        public ObservableCollection<RPOCtoCPItem> taggedList
        {
            get { return _taggedList; }
            set
            {
                _taggedList.Clear();
                if (value != null)
                {
                    foreach (RPOCtoCPItem item in value)
                    {
                        _taggedList.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Read by every click handler and by ParamList_Scroll to pick between the match/no-match
        /// colours and the plain parameter colours.
        /// </summary>
        bool _visualAidType;
        /// <summary>
        /// Assigning it recolours the visible parameter list at once through VisualAidChanged.
        /// Before the control is loaded, only the value is stored.
        /// </summary>
        public bool VisualAidType
        {
            get { return _visualAidType; }
            set
            {
                _visualAidType = value;
                VisualAidChanged(_visualAidType);
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// A bubbling routed event, so containers above this control can handle it. The registered
        /// name is the wrapper's name, not the field's name.
        /// </summary>
        public static readonly RoutedEvent SelectedParameterChangedEvent = EventManager.RegisterRoutedEvent("SelectedParamChangedEvent", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CPProjectView));
        /// <summary>
        /// CLR wrapper that attaches and detaches handlers on the routed event.
        /// </summary>
        public event RoutedEventHandler SelectedParamChangedEvent
        {
            add { AddHandler(SelectedParameterChangedEvent, value); }
            remove { RemoveHandler(SelectedParameterChangedEvent, value); }
        }
        /// <summary>
        /// Called only from the selectedParameter setter, so the event fires on every parameter
        /// change, including when a parent click clears it to null.
        /// </summary>
        void RaiseSelectedParamChangedEvent()
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(CPProjectView.SelectedParameterChangedEvent);
            RaiseEvent(newEventArgs);
        }

        /// <summary>
        /// Raised first thing in the application, module and point click handlers, before any
        /// selection changes, so a handler that reads this control's selected* properties sees the
        /// old values.
        /// </summary>
        public static readonly RoutedEvent SelectedObjectChangedEvent = EventManager.RegisterRoutedEvent("SelectedObjChangedEvent", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CPProjectView));
        public event RoutedEventHandler SelectedObjChangedEvent
        {
            add { AddHandler(SelectedObjectChangedEvent, value); }
            remove { RemoveHandler(SelectedObjectChangedEvent, value); }
        }
        /// <summary>
        /// Parameter clicks do not raise this event; only the three list handlers above the
        /// parameter list do.
        /// </summary>
        void RaiseSelectedObjChangedEvent()
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(CPProjectView.SelectedObjectChangedEvent);
            RaiseEvent(newEventArgs);
        }
        # endregion

        public CPProjectView()
        {
            // Loads the XAML. The four lists and their item templates come from there.
            InitializeComponent();
        }

        /// <summary>
        /// Stores the converter list, which may be null and then switches off visual aid colouring
        /// and taggedList updates. Then it rebinds the application list to the new project.
        /// </summary>
        public void LinkCPProject(CP_Project linkedProject, RPOCtoCPList coverterList = null)
        {
            myConverterList = coverterList;
            cpProject = linkedProject;
            // The old project's file has no row in the new list.
            selectedAppFile = null;
            // Each file gets a container whose template holds a Border named "appBorder", which
            // the click and select code look up by that name.
            ApplicationList.ItemsSource = cpProject.paramConfigurations.ParamConfigFiles;

        }

        /// <summary>
        /// Moves the selected parameter one row down (true) or up (false), with no wrap-around.
        /// With 5 rows and the last one selected, moving down gives index 5, which fails the range
        /// check, so nothing changes. Does nothing when no parameter is selected.
        /// </summary>
        public void ParamList_Scroll(bool direction) //direction: true = down, false = up
        {
            if (selectedParameter != null)
            {
                //Get 'selected' index
                int selectedIndex = ParamList.Items.IndexOf(selectedParameter);
                // IndexOf uses the current ParamList items, so the step is relative to the list as
                // it is now displayed.
                if (direction) //Scroll down
                {
                    selectedIndex++;
                }
                else //Scroll up
                {
                    selectedIndex--;
                }
                // Keeps the new index inside 0..Count-1. At either end the selection stays put and
                // no colours change.
                if ((selectedIndex >= 0) && (selectedIndex < ParamList.Items.Count))
                {
                    //Reset the old element's border
                    ContentPresenter oldContentPresenter = ParamList.ItemContainerGenerator.ContainerFromItem(selectedParameter) as ContentPresenter;
                    // The old row gets the same colours ParamList_MouseDown gives a deselected
                    // row: Chartreuse or Gray by converter match in visual aid mode, otherwise the
                    // hex parameter pair.
                    Border oldBorderControl = oldContentPresenter.ContentTemplate.FindName("paramBorder", oldContentPresenter) as Border;
                    if (VisualAidType && (myConverterList != null))
                    {
                        if (myConverterList.FindTag((oldBorderControl.DataContext as CP_ParameterConfiguration).Tag) != null)
                        {
                            oldBorderControl.Background = Brushes.Chartreuse;
                            oldBorderControl.BorderBrush = new System.Windows.Media.BrushConverter().ConvertFrom("#FFB5F972") as SolidColorBrush;
                        }
                        else
                        {
                            oldBorderControl.Background = Brushes.Gray;
                            oldBorderControl.BorderBrush = Brushes.LightGray;
                        }
                    }
                    else
                    {
                        oldBorderControl.Background = new System.Windows.Media.BrushConverter().ConvertFrom("#FFDCDC6B") as SolidColorBrush;
                        oldBorderControl.BorderBrush = new System.Windows.Media.BrushConverter().ConvertFrom("#FFDADAA4") as SolidColorBrush;
                    }
                    //Change the 'selected' element's border
                    ContentPresenter newContentPresenter = ParamList.ItemContainerGenerator.ContainerFromIndex(selectedIndex) as ContentPresenter;
                    // The new row is found by index, because only the old one is known as an item.
                    Border newBorderControl = newContentPresenter.ContentTemplate.FindName("paramBorder", newContentPresenter) as Border;
                    // LightBlue with LightSkyBlue is the selected look used in all four lists.
                    newBorderControl.Background = Brushes.LightBlue;
                    newBorderControl.BorderBrush = Brushes.LightSkyBlue;
                    //Update selected item
                    if (newBorderControl.DataContext is CP_ParameterConfiguration)
                    {
                        // Going through the property setter raises SelectedParamChangedEvent and
                        // refreshes taggedList, as a click would.
                        selectedParameter = (newBorderControl.DataContext as CP_ParameterConfiguration);
                    }
                }
            }
        }

        /// <summary>
        /// Selects a parameter by replaying the click handlers top-down through its ancestors. The
        /// order matters: each handler sets the next list's ItemsSource, so a module's container
        /// exists only after its application was clicked.
        /// </summary>
        public void SelectParameter(CP_ParameterConfiguration myParam)
        {
            CP_ParameterConfigurationFile LogicalAppToRotateTo;
            CP_ApplicationConfiguration AppToRotateTo;
            CP_ModuleConfiguration ModuleToRotateTo;
            CP_PointConfiguration PointToRotateTo;

            // Only the out values are used here; the returned tag strings are discarded. Any level
            // not found stays null, and its block below is skipped.
            GetTagHiarchy(myParam, out LogicalAppToRotateTo, out AppToRotateTo, out ModuleToRotateTo, out PointToRotateTo);

            //If Application in Hierarchy
            if (LogicalAppToRotateTo != null)
            {
                // Looks up the file's container in the currently bound application list, then
                // hands its border to the click handler as the sender.
                ContentPresenter contentPresenter = ApplicationList.ItemContainerGenerator.ContainerFromItem(LogicalAppToRotateTo) as ContentPresenter;
                Border OldBorderControl = contentPresenter.ContentTemplate.FindName("appBorder", contentPresenter) as Border;

                //Update selected item
                AppList_MouseDown(OldBorderControl, null);

                // Runs a layout pass so the lists the handler just repopulated have containers
                // before the next level looks them up, then scrolls the chosen row into view.
                ApplicationList.UpdateLayout();
                OldBorderControl.BringIntoView();
            }

            //If Module in Hierarchy
            if (ModuleToRotateTo != null)
            {
                // The module list was filled by the application step above, when the parameter has
                // an application ancestor.
                ContentPresenter contentPresenter = ModuleList.ItemContainerGenerator.ContainerFromItem(ModuleToRotateTo) as ContentPresenter;
                Border OldBorderControl = contentPresenter.ContentTemplate.FindName("moduleBorder", contentPresenter) as Border;

                //Update selected item
                ModuleList_MouseDown(OldBorderControl, null);

                ModuleList.UpdateLayout();
                OldBorderControl.BringIntoView();
            }

            //If Point in Hierarchy
            if (PointToRotateTo != null)
            {
                // Same pattern for the point list, which the module step has just filled.
                ContentPresenter contentPresenter = PointList.ItemContainerGenerator.ContainerFromItem(PointToRotateTo) as ContentPresenter;
                Border OldBorderControl = contentPresenter.ContentTemplate.FindName("pointBorder", contentPresenter) as Border;

                //Update selected item
                PointList_MouseDown(OldBorderControl, null);

                //Update selected item
                PointList.UpdateLayout();
                OldBorderControl.BringIntoView();
            }

            //Select the parameter
            if (myParam != null)
            {
                // By now ParamList shows the parameter collection of the deepest ancestor selected
                // above, so the parameter is looked up there.
                ContentPresenter contentPresenter = ParamList.ItemContainerGenerator.ContainerFromItem(myParam) as ContentPresenter;
                Border OldBorderControl = contentPresenter.ContentTemplate.FindName("paramBorder", contentPresenter) as Border;

                //Update selected item
                ParamList_MouseDown(OldBorderControl, null);

                //Update selected item
                ParamList.UpdateLayout();
                OldBorderControl.BringIntoView();
            }
        }

        /// <summary>
        /// Accepts only a tag whose sourcePtr is a CP_ParameterConfiguration. A null tag, a null
        /// source or any other source type shows a message box and returns without changing the
        /// selection.
        /// </summary>
        public void SelectTag(CP_Tag myTag)
        {
            if ((myTag == null) || (myTag.sourcePtr == null) || (!(myTag.sourcePtr is CP_ParameterConfiguration)))
            {
                MessageBox.Show("Tag not found in CP Project!");
                return;
            }
            SelectParameter(myTag.sourcePtr as CP_ParameterConfiguration);
        }

        /// <summary>
        /// Recolours every parameter row to match the new mode while leaving the selected row's
        /// highlight alone. Skipped until the control is loaded, when the list may still have no
        /// containers.
        /// </summary>
        private void VisualAidChanged(bool isChecked)
        {
            if (IsLoaded)
            {
                CP_ParameterConfiguration borderParam = null;
                // Needs both the flag and a converter list. With the flag on but no converter
                // list, the else branch applies the plain colours.
                if (isChecked && (myConverterList != null))
                {
                    //Pass through every parameter in scrolling list
                    for (int i = 0; i < ParamList.Items.Count; i++)
                    {
                        //First get the parent border from item 'i' in the list
                        ContentPresenter contentPresenter = ParamList.ItemContainerGenerator.ContainerFromIndex(i) as ContentPresenter;
                        Border BorderControl = contentPresenter.ContentTemplate.FindName("paramBorder", contentPresenter) as Border;
                        // The row's DataContext gives the parameter behind that border.
                        borderParam = BorderControl.DataContext as CP_ParameterConfiguration;
                        //If the parameter is the same as 'selectedParameter', then skip
                        if ((selectedParameter == null) || (borderParam.ParamID != selectedParameter.ParamID))
                        {
                            //Next, Check if the tag is in the converter list
                            if (myConverterList.FindTag(borderParam.Tag) != null)
                            {
                                BorderControl.Background = Brushes.Chartreuse;
                                BorderControl.BorderBrush = new System.Windows.Media.BrushConverter().ConvertFrom("#FFB5F972") as SolidColorBrush;
                            }
                            else //Set default if tag not in converter list
                            {
                                BorderControl.Background = Brushes.Gray;
                                BorderControl.BorderBrush = Brushes.LightGray;
                            }
                        }
                    }
                }
                else
                {
                    //Pass through every parameter in scrolling list
                    for (int i = 0; i < ParamList.Items.Count; i++)
                    {
                        //First get the parent border from item 'i' in the list
                        ContentPresenter contentPresenter = ParamList.ItemContainerGenerator.ContainerFromIndex(i) as ContentPresenter;
                        Border BorderControl = contentPresenter.ContentTemplate.FindName("paramBorder", contentPresenter) as Border;
                        borderParam = BorderControl.DataContext as CP_ParameterConfiguration;
                        //If the parameter is the same as 'selectedParameter', then skip
                        if ((selectedParameter == null) || (borderParam.ParamID != selectedParameter.ParamID))
                        {
                            //Set every unselected parameter to the default colors
                            BorderControl.Background = new System.Windows.Media.BrushConverter().ConvertFrom("#FFDCDC6B") as SolidColorBrush;
                            BorderControl.BorderBrush = new System.Windows.Media.BrushConverter().ConvertFrom("#FFDADAA4") as SolidColorBrush;
                        }
                    }
                }
            }
        }

        /* out parameters:
            FileTag
            AppTag
            ModuleTag
            PointTag
         * */
        public string[] GetTagHiarchy(CP_ParameterConfiguration parameter, out CP_ParameterConfigurationFile file, out CP_ApplicationConfiguration application, out CP_ModuleConfiguration module, out CP_PointConfiguration point)
        {
            // All four outs start as null, so any level missing from the parent chain stays null
            // for the caller.
            file = null;
            application = null;
            module = null;
            point = null;

            // The walk starts at the parameter's parent; the parameter itself is not one of the
            // outs.
            object parentObj = parameter.TagStruct.parentPtr;
            bool isAtTopOfHiearachy = false;
            while (!isAtTopOfHiearachy)
            {
                // typeDict turns the runtime type into a code, and the casts below treat 0 as
                // application, 1 as module, 2 as point and 5 as file. For a parameter under point,
                // module, application and file, the walk sets point, then module, then
                // application, then file, and stops.
                switch (CP_Tag.typeDict[parentObj.GetType()])
                {
                    case 0:
                        application = (parentObj as CP_ApplicationConfiguration);
                        parentObj = application.TagStruct.parentPtr;
                        break;
                    case 1:
                        module = (parentObj as CP_ModuleConfiguration);
                        parentObj = module.TagStruct.parentPtr;
                        break;
                    case 2:
                        point = (parentObj as CP_PointConfiguration);
                        parentObj = point.TagStruct.parentPtr;
                        break;
                    case 5:
                        file = (parentObj as CP_ParameterConfigurationFile);
                        // A file is the top of the chain, so its parent is never read.
                        isAtTopOfHiearachy = true;
                        break;
                    default:
                        // Any other code also ends the walk; levels not yet reached keep null.
                        isAtTopOfHiearachy = true;
                        break;
                }
            }

            string FullTag = "";
            string change = "";
            if (application != null)
            {
                FullTag += "" + application.AppID;
                change += "" + application.AppID;
            }
            else
            {
                FullTag += "0";
                change += "0";
            }
            FullTag += ".";
            change += ".";
            if (module != null)
            {
                FullTag += "" + module.ModuleID;
                change += "" + module.ReplicationTypeNum;
            }
            else
            {
                FullTag += "0";
                change += "0";
            }
            FullTag += ".";
            change += ".";
            if (point != null)
            {
                FullTag += "" + point.PointID;
                change += "" + point.ReplicationTypeNum;
            }
            else
            {
                FullTag += "0";
                change += "0";
            }
            FullTag += ".";
            change += ".";
            if (parameter != null)
            {
                FullTag += "" + parameter.ParamID;
                change += "" + parameter.ParamID;
            }
            else
            {
                FullTag += "0";
                change += "0";
            }

            // Index 0 holds FullTag and index 1 holds the replication form.
            string[] retStrArr = new string[2];
            retStrArr[0] = FullTag;
            retStrArr[1] = change;
            return retStrArr;
        }

        /// <summary>
        /// Replaces taggedList's contents with the converter list's entries for the selected
        /// parameter's tag. A null lookup result empties the list through the setter. With no
        /// parameter or no converter list, the old entries stay.
        /// </summary>
        public void updateRPOCTaggedList()
        {
            if ((selectedParameter != null) && (myConverterList != null))
            {
                taggedList = myConverterList.FindTag(selectedParameter.Tag);
            }
        }

        #region UI Interactions
        //Application List Border mouse down
        private void AppList_MouseDown(object sender, MouseButtonEventArgs e)
        {
            //Raise/call any handlers for event
            RaiseSelectedObjChangedEvent();
            
            //Reset the old element's border
            if (selectedAppFile != null)
            {
                // Restores the previously selected file's row to its unselected Coral look before
                // the new row is highlighted.
                ContentPresenter contentPresenter = ApplicationList.ItemContainerGenerator.ContainerFromItem(selectedAppFile) as ContentPresenter;
                Border OldBorderControl = contentPresenter.ContentTemplate.FindName("appBorder", contentPresenter) as Border;
                OldBorderControl.Background = Brushes.Coral;
                OldBorderControl.BorderBrush = new System.Windows.Media.BrushConverter().ConvertFrom("#FFFDBFA9") as SolidColorBrush;
            }

            //Set new selected border
            if (sender is Border)
            {
                //Set new selected border
                Border newBorderControl = sender as Border;
                // The clicked border is highlighted before its DataContext is checked.
                newBorderControl.Background = Brushes.LightBlue;
                newBorderControl.BorderBrush = Brushes.LightSkyBlue;

                //Update ParamList to the select App's parameter list
                if (newBorderControl.DataContext is CP_ParameterConfigurationFile)
                {
                    //Update other Lists
                    if (selectedModule != null)
                    {
                        // Lower-level selections must be recoloured now, because once their lists
                        // get new ItemsSource values their old containers can no longer be found.
                        ContentPresenter contentPresenter = ModuleList.ItemContainerGenerator.ContainerFromItem(selectedModule) as ContentPresenter;
                        Border OldBorderControl = contentPresenter.ContentTemplate.FindName("moduleBorder", contentPresenter) as Border;
                        OldBorderControl.Background = Brushes.Orange;
                        OldBorderControl.BorderBrush = new System.Windows.Media.BrushConverter().ConvertFrom("#FFFDD181") as SolidColorBrush;
                    }
                    // Clearing the lower selections keeps each selected* property in step with
                    // what is highlighted after the lists change.
                    selectedModule = null;
                    if (selectedPoint != null)
                    {
                        ContentPresenter contentPresenter = PointList.ItemContainerGenerator.ContainerFromItem(selectedPoint) as ContentPresenter;
                        Border OldBorderControl = contentPresenter.ContentTemplate.FindName("pointBorder", contentPresenter) as Border;
                        OldBorderControl.Background = Brushes.Gold;
                        OldBorderControl.BorderBrush = new System.Windows.Media.BrushConverter().ConvertFrom("#FFF7E792") as SolidColorBrush;
                    }
                    selectedPoint = null;
                    if (selectedParameter != null)
                    {
                        ContentPresenter contentPresenter = ParamList.ItemContainerGenerator.ContainerFromItem(selectedParameter) as ContentPresenter;
                        Border OldBorderControl = contentPresenter.ContentTemplate.FindName("paramBorder", contentPresenter) as Border;
                        OldBorderControl.Background = new System.Windows.Media.BrushConverter().ConvertFrom("#FFDCDC6B") as SolidColorBrush;
                        OldBorderControl.BorderBrush = new System.Windows.Media.BrushConverter().ConvertFrom("#FFDADAA4") as SolidColorBrush;
                    }
                    // This assignment goes through the setter, so SelectedParamChangedEvent fires
                    // with a null selection.
                    selectedParameter = null;

                    // No module is chosen yet, so the point list is emptied. The module and
                    // parameter lists then show the application's own collections.
                    PointList.ItemsSource = null;

                    //Update Lists
                    selectedAppFile = (newBorderControl.DataContext as CP_ParameterConfigurationFile);
                    // selectedAppFile is updated only after the old highlights have been reset
                    // using its previous value.
                    ModuleList.ItemsSource = selectedAppFile.Application.Module;
                    ParamList.ItemsSource = selectedAppFile.Application.Parameter;

                    // The containers of the new parameter list have not been generated yet;
                    // UpdateLayout creates them so ContainerFromIndex can return each row for
                    // colouring.
                    if (VisualAidType && (myConverterList != null))
                    {
                        ParamList.UpdateLayout();
                        //Pass through every parameter in scrolling list
                        for (int i = 0; i < ParamList.Items.Count; i++)
                        {
                            //First get the parent border from item 'i' in the list
                            ContentPresenter contentPresenter = ParamList.ItemContainerGenerator.ContainerFromIndex(i) as ContentPresenter;
                            Border BorderControl = contentPresenter.ContentTemplate.FindName("paramBorder", contentPresenter) as Border;
                            CP_ParameterConfiguration borderParam = BorderControl.DataContext as CP_ParameterConfiguration;
                            //Next, Check if the tag is in the converter list
                            if (myConverterList.FindTag(borderParam.Tag) != null)
                            {
                                BorderControl.Background = Brushes.Chartreuse;
                                BorderControl.BorderBrush = new System.Windows.Media.BrushConverter().ConvertFrom("#FFB5F972") as SolidColorBrush;
                            }
                            else //Set default if tag not in converter list
                            {
                                BorderControl.Background = Brushes.Gray;
                                BorderControl.BorderBrush = Brushes.LightGray;
                            }
                        }
                    }


                }
            }
        }
        //Module List Border mouse down
        private void ModuleList_MouseDown(object sender, MouseButtonEventArgs e)
        {
            //Raise/call any handlers for event
            RaiseSelectedObjChangedEvent();

            //Reset the old element's border
            if (selectedModule != null)
            {
                // Restores the previous module row to its unselected Orange look.
                ContentPresenter contentPresenter = ModuleList.ItemContainerGenerator.ContainerFromItem(selectedModule) as ContentPresenter;
                Border OldBorderControl = contentPresenter.ContentTemplate.FindName("moduleBorder", contentPresenter) as Border;
                OldBorderControl.Background = Brushes.Orange;
                OldBorderControl.BorderBrush = new System.Windows.Media.BrushConverter().ConvertFrom("#FFFDD181") as SolidColorBrush;
            }

            //Set new selected border
            if (sender is Border)
            {
                Border newBorderControl = sender as Border;
                // The clicked module row is highlighted before its DataContext is checked.
                newBorderControl.Background = Brushes.LightBlue;
                newBorderControl.BorderBrush = Brushes.LightSkyBlue;

                //Update PointList to the select Module's point list
                if (newBorderControl.DataContext is CP_ModuleConfiguration)
                {
                    //Update other Lists
                    if (selectedPoint != null)
                    {
                        // The old point and parameter rows are recoloured while their containers
                        // still belong to the current lists.
                        ContentPresenter contentPresenter = PointList.ItemContainerGenerator.ContainerFromItem(selectedPoint) as ContentPresenter;
                        Border OldBorderControl = contentPresenter.ContentTemplate.FindName("pointBorder", contentPresenter) as Border;
                        OldBorderControl.Background = Brushes.Gold;
                        OldBorderControl.BorderBrush = new System.Windows.Media.BrushConverter().ConvertFrom("#FFF7E792") as SolidColorBrush;
                    }
                    selectedPoint = null;
                    if (selectedParameter != null)
                    {
                        ContentPresenter contentPresenter = ParamList.ItemContainerGenerator.ContainerFromItem(selectedParameter) as ContentPresenter;
                        Border OldBorderControl = contentPresenter.ContentTemplate.FindName("paramBorder", contentPresenter) as Border;
                        OldBorderControl.Background = new System.Windows.Media.BrushConverter().ConvertFrom("#FFDCDC6B") as SolidColorBrush;
                        OldBorderControl.BorderBrush = new System.Windows.Media.BrushConverter().ConvertFrom("#FFDADAA4") as SolidColorBrush;
                    }
                    // Fires SelectedParamChangedEvent with null through the setter, as the
                    // application handler does.
                    selectedParameter = null;

                    //Update Lists
                    selectedModule = (newBorderControl.DataContext as CP_ModuleConfiguration);
                    // The point list shows the module's points, while the parameter list switches
                    // to the module's own parameters until a point is clicked.
                    PointList.ItemsSource = selectedModule.Point;

                    ParamList.ItemsSource = selectedModule.Parameter;

                    if (VisualAidType && (myConverterList != null))
                    {
                        // Layout runs first so every row of the new parameter list has a container
                        // to colour.
                        ParamList.UpdateLayout();
                        //Pass through every parameter in scrolling list
                        for (int i = 0; i < ParamList.Items.Count; i++)
                        {
                            //First get the parent border from item 'i' in the list
                            ContentPresenter contentPresenter = ParamList.ItemContainerGenerator.ContainerFromIndex(i) as ContentPresenter;
                            Border BorderControl = contentPresenter.ContentTemplate.FindName("paramBorder", contentPresenter) as Border;
                            CP_ParameterConfiguration borderParam = BorderControl.DataContext as CP_ParameterConfiguration;
                            //Next, Check if the tag is in the converter list
                            if (myConverterList.FindTag(borderParam.Tag) != null)
                            {
                                BorderControl.Background = Brushes.Chartreuse;
                                BorderControl.BorderBrush = new System.Windows.Media.BrushConverter().ConvertFrom("#FFB5F972") as SolidColorBrush;
                            }
                            else //Set default if tag not in converter list
                            {
                                BorderControl.Background = Brushes.Gray;
                                BorderControl.BorderBrush = Brushes.LightGray;
                            }
                        }
                    }
                }
            }
        }
        //Point List Border mouse down
        private void PointList_MouseDown(object sender, MouseButtonEventArgs e)
        {
            //Raise/call any handlers for event
            RaiseSelectedObjChangedEvent();

            //Reset the old element's border
            if (selectedPoint != null)
            {
                // Restores the previous point row to its unselected Gold look.
                ContentPresenter contentPresenter = PointList.ItemContainerGenerator.ContainerFromItem(selectedPoint) as ContentPresenter;
                Border OldBorderControl = contentPresenter.ContentTemplate.FindName("pointBorder", contentPresenter) as Border;
                OldBorderControl.Background = Brushes.Gold;
                OldBorderControl.BorderBrush = new System.Windows.Media.BrushConverter().ConvertFrom("#FFF7E792") as SolidColorBrush;
            }

            //Set new selected border
            if (sender is Border)
            {
                //Set new selected border
                Border newBorderControl = sender as Border;
                // The clicked point row is highlighted before its DataContext is checked.
                newBorderControl.Background = Brushes.LightBlue;
                newBorderControl.BorderBrush = Brushes.LightSkyBlue;

                //Update ParamList to the select Point's parameter list
                if (newBorderControl.DataContext is CP_PointConfiguration)
                {
                    //Update other Lists
                    if (selectedParameter != null)
                    {
                        // Only the parameter level sits below a point, so it is the only selection
                        // cleared here.
                        ContentPresenter contentPresenter = ParamList.ItemContainerGenerator.ContainerFromItem(selectedParameter) as ContentPresenter;
                        Border OldBorderControl = contentPresenter.ContentTemplate.FindName("paramBorder", contentPresenter) as Border;
                        OldBorderControl.Background = new System.Windows.Media.BrushConverter().ConvertFrom("#FFDCDC6B") as SolidColorBrush;
                        OldBorderControl.BorderBrush = new System.Windows.Media.BrushConverter().ConvertFrom("#FFDADAA4") as SolidColorBrush;
                    }
                    selectedParameter = null;

                    //Update Lists
                    selectedPoint = (newBorderControl.DataContext as CP_PointConfiguration);
                    // The parameter list now shows only this point's parameters; the module list
                    // is left as it is.
                    ParamList.ItemsSource = selectedPoint.Parameter;

                    if (VisualAidType && (myConverterList != null))
                    {
                        // Same visual aid pass as in the other handlers: generate containers, then
                        // colour each row by converter match.
                        ParamList.UpdateLayout();
                        //Pass through every parameter in scrolling list
                        for (int i = 0; i < ParamList.Items.Count; i++)
                        {
                            //First get the parent border from item 'i' in the list
                            ContentPresenter contentPresenter = ParamList.ItemContainerGenerator.ContainerFromIndex(i) as ContentPresenter;
                            Border BorderControl = contentPresenter.ContentTemplate.FindName("paramBorder", contentPresenter) as Border;
                            CP_ParameterConfiguration borderParam = BorderControl.DataContext as CP_ParameterConfiguration;
                            //Next, Check if the tag is in the converter list
                            if (myConverterList.FindTag(borderParam.Tag) != null)
                            {
                                BorderControl.Background = Brushes.Chartreuse;
                                BorderControl.BorderBrush = new System.Windows.Media.BrushConverter().ConvertFrom("#FFB5F972") as SolidColorBrush;
                            }
                            else //Set default if tag not in converter list
                            {
                                BorderControl.Background = Brushes.Gray;
                                BorderControl.BorderBrush = Brushes.LightGray;
                            }
                        }
                    }
                }
            }
        }
        //Param List Border mouse down
        private void ParamList_MouseDown(object sender, MouseButtonEventArgs e)
        {
            //Reset the old element's border
            if (selectedParameter != null)
            {
                // Restores the previously selected parameter by the current mode, so its look
                // matches the rows VisualAidChanged coloured.
                ContentPresenter contentPresenter = ParamList.ItemContainerGenerator.ContainerFromItem(selectedParameter) as ContentPresenter;
                Border OldBorderControl = contentPresenter.ContentTemplate.FindName("paramBorder", contentPresenter) as Border;
                if (VisualAidType && (myConverterList != null))
                {
                    if (myConverterList.FindTag(selectedParameter.Tag) != null)
                    {
                        OldBorderControl.Background = Brushes.Chartreuse;
                        OldBorderControl.BorderBrush = new System.Windows.Media.BrushConverter().ConvertFrom("#FFB5F972") as SolidColorBrush;
                    }
                    else
                    {
                        OldBorderControl.Background = Brushes.Gray;
                        OldBorderControl.BorderBrush = Brushes.LightGray;
                    }
                }
                else
                {
                    OldBorderControl.Background = new System.Windows.Media.BrushConverter().ConvertFrom("#FFDCDC6B") as SolidColorBrush;
                    OldBorderControl.BorderBrush = new System.Windows.Media.BrushConverter().ConvertFrom("#FFDADAA4") as SolidColorBrush;
                }
            }

            //Set new selected border
            if (sender is Border)
            {
                //Set new selected border
                Border newBorderControl = sender as Border;
                // The clicked parameter row is highlighted before its DataContext is checked.
                newBorderControl.Background = Brushes.LightBlue;
                newBorderControl.BorderBrush = Brushes.LightSkyBlue;

                //Update the selected parameter
                if (newBorderControl.DataContext is CP_ParameterConfiguration)
                {
                    // The setter raises SelectedParamChangedEvent and refreshes taggedList;
                    // SelectedObjChangedEvent is not raised for parameter clicks.
                    selectedParameter = (newBorderControl.DataContext as CP_ParameterConfiguration);
                    //Do not Raise/call any handlers for event, because param is Target value, so it is not modifing anything
                }
            }
        }
        
        #endregion

    }
}
