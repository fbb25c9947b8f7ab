/*
 * Models a parameter screen layout that is saved to and loaded from XML. A ParameterUI root holds
 * a ParameterDatabase of Parameter objects and a list of tabs, and each tab holds possibly nested
 * set views of ParameterView entries. After loading, linkParameterViewsToDatabase must run on each
 * set view before the generate methods are called, because it fills in each view's param and those
 * methods dereference it. Linking matches each view's Number to a database Parameter, creating it
 * from the definitions when it is missing, and adds hidden views for the parameters a view depends
 * on. The generate methods then walk tab → set → view and collect a list of parameters with no
 * duplicates. ClearAllHasChangedFlags and Clear work down the same tree.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using System.Windows;
using System.Xml.Serialization;
using Lanrino.RPOC.Parameters;
using Lanrino.RPOC.ParameterDefinitions;
using RPOC_Data_Manager.Utilities;

namespace RPOC_Data_Manager.ParameterViews
{
    /// <summary>
    /// Serialized root: paramDefVersion and projectID become attributes, while the database and
    /// tabs become child elements.
    /// </summary>
    [XmlRoot(ElementName = "ParameterUI")]
    public class ParameterUI
    {   
        [XmlAttribute("paramDef")]
        public string paramDefVersion
        {
            get;
            set;
        }

        [XmlElement("ParameterDatabase")]
        public ParameterDatabase paramDB
        {
            get ;
            set ;
        }

        [XmlElement("ParameterTabView")]
        public List<ParameterTabView> paramTabViews
        {
            get;
            set;
        }

        [XmlAttribute("ID")]
        public int projectID
        {
            get;
            set;
        }
        /// <summary>
        /// default constructor
        /// </summary>
        public ParameterUI()
        {
            // Both collections exist from construction, so a new instance can be walked without
            // null checks on them.
            paramDB = new ParameterDatabase();
            paramTabViews = new List<ParameterTabView>();
        }

        /// <summary>
        /// Passes the reset down to each tab, which clears its own flag and passes it on to its set
        /// views and their parameter views.
        /// </summary>
        public void ClearAllHasChangedFlags()
        {
            foreach (ParameterTabView ptview in paramTabViews)
            {
                ptview.ClearAllHasChangedFlags();
            }
        }

        /// <summary>
        /// Empties the shared database first, then clears each tab's contents before dropping the
        /// tabs themselves, so nested set views are emptied as well.
        /// </summary>
        public void Clear()
        {
            if (paramDB != null)
                paramDB.Clear();
            if (paramTabViews != null && paramTabViews.Count > 0)
            {
                foreach (ParameterTabView tab in paramTabViews)
                    tab.Clear();
                paramTabViews.Clear();
            }
        }
    }

    /// <summary>
    /// Flat store of every Parameter the views refer to, written as repeated &lt;Parameter&gt;
    /// elements. The definition set is not serialized, so it has to be assigned in code before
    /// createNewParameter can add parameters that are missing.
    /// </summary>
    public class ParameterDatabase : INotifyPropertyChanged
    {
        [XmlIgnore]
        public Lanrino.RPOC.ParameterDefinitions.ParameterDefinitionSet parameterDefinitons ;

        [XmlElement("Parameter")]
        public ObservableCollection<Parameter> Parameters { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        /// <summary>
        /// default constructor
        /// </summary>
        public ParameterDatabase()
        {
            Parameters = new ObservableCollection<Parameter>();
        }

        /// <summary>
        /// Linear scan by number: if several parameters share a number the first one wins, and a
        /// number that is not present gives null.
        /// </summary>
        public Parameter GetParameter(int number)
        {
            foreach (Parameter param in Parameters)
            {
                if (param.Number == number)
                    return param;
            }
            return null;
        }

        /// <summary>
        /// Resolves a number to a Parameter in one of four ways. Number 0 gives a new unstored
        /// Parameter. A number already in the database gives that existing object. A missing
        /// number, with addToDBIfMissing true and a matching definition, gives a new Parameter
        /// named from the definition's description and appends it. Anything else gives null. For
        /// example, calling (12, true) when 12 is defined but absent adds it, and a second call
        /// returns the same instance.
        /// </summary>
        public Parameter createNewParameter(int parameterNumber, bool addToDBIfMissing = false)
        {
            Parameter newparam = null;
            // Zero marks a parser view; each call returns a separate object, so every parser view
            // keeps its own result parameter.
            if (parameterNumber == 0)
            {
                newparam = new Parameter();
                return newparam;
            }
            if (Parameters != null)
            {
                newparam = GetParameter(parameterNumber);
            }
            if (newparam == null && addToDBIfMissing)
            {
                ParameterDefinition pDef = null;
                if (parameterDefinitons != null && parameterDefinitons.Definitions != null)
                    pDef = parameterDefinitons.Definitions.GetParameterDefinition(parameterNumber);
                if (pDef != null)
                {
                    newparam = new Parameter();
                    newparam.Number = parameterNumber;
                    newparam.m_paramDef = pDef;
                    newparam.Name = pDef.Description;
                    Parameters.Add(newparam);
                }
            }
            return newparam;
        }

        public void Clear()
        {
            if (Parameters != null)
            {
                if (Parameters.Count > 0)
                    Parameters.Clear();
            }
        }
    }

    /// <summary>
    /// A tab whose HasChanged flag raises PropertyChanged for binding but is never written to XML.
    /// </summary>
    public class ParameterTabView : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private bool m_HasChanged = false;

        [XmlIgnore]
        public bool HasChanged
        {
            get
            {
                return m_HasChanged;
            }
            set
            {
                m_HasChanged = value;
                this.OnPropertyChanged("HasChanged");
            }
        }

        /// <summary>
        /// Visible is both the enum's zero value and the declared default, so the attribute is left
        /// out when it is Visible and reads back as Visible when it is absent. Any other value
        /// stops the tab from contributing to the read/write list.
        /// </summary>
        [XmlAttribute("WriteAccess")]
        [DefaultValue(Visibility.Visible)]
        public Visibility WriteAccess
        {
            get;
            set;
        }

        [XmlAttribute("Header")]
        public string Header
        {
            get;
            set;
        }

        [XmlElement("ParameterSetView")]
        public ObservableCollection<ParameterSetView> paramSetViews
        {
            get;
            set;
        }

        /// <summary>
        /// default constructor
        /// </summary>
        public ParameterTabView()
        {
            paramSetViews = new ObservableCollection<ParameterSetView>();
        }

        public void ClearAllHasChangedFlags()
        {
            // Sets the flag only when it is set, so no change notification fires for tabs that
            // have not changed.
            if (HasChanged == true)
                HasChanged = false;
            foreach (ParameterSetView pSetView in paramSetViews)
            {
                pSetView.ClearAllHasChangedFlags();
            }
        }

        /// <summary>
        /// Visits set views in order, so the output lists keep the order in which parameters first
        /// appear across the tab.
        /// </summary>
        public void generateUniqueListOfParameters(List<Parameter> paramDBList, List<ParameterView> paramParsedList, bool ifHasChanged = true)
        {      
            for (int i = 0; i < paramSetViews.Count; i++)
            {
                paramSetViews[i].generateUniqueListOfParameters(paramDBList, paramParsedList, ifHasChanged);
            }
        }

        public void generateUniqueListOfRWParameters(List<Parameter> paramDBList, bool ifHasChanged = true)
        {
            if (WriteAccess == Visibility.Visible)
            {
                for (int i = 0; i < paramSetViews.Count; i++)
                {
                    paramSetViews[i].generateUniqueListOfRWParameters(paramDBList, ifHasChanged);
                }
            }
        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        public void Clear()
        {
            if (paramSetViews != null)
            {
                if (paramSetViews.Count > 0)
                {
                    foreach (ParameterSetView setview in paramSetViews)
                        setview.Clear();
                    paramSetViews.Clear();
                }
            }
        }

    }  // end ParameterTabView

    /// <summary>
    /// A group of parameter views that can nest further groups. hiddenparamViews is not serialized;
    /// it is built during linking for the parser operands and indirect offset or label parameters
    /// that the visible views need but do not show.
    /// </summary>
    public class ParameterSetView 
    {
        [XmlAttribute("Name")]
        public string Name
        {
            get;
            set;
        }

        [XmlAttribute("IsRO")]
        [DefaultValue(false)]
        public bool IsRO
        {
            get;
            set;
        }

        [XmlElement("ParameterView")]
        public ObservableCollection<ParameterView> parameterViews
        {
            get;
            set;
        }

        [XmlElement("ParameterSetView")]
        public List<ParameterSetView> paramSetViews
        {
            get;
            set;
        }

        [XmlIgnore]
        public ObservableCollection<ParameterView> hiddenparamViews
        {
            get;
            set;
        }

        /// <summary>
        /// default constructor
        /// </summary>
        public ParameterSetView()
        {
            paramSetViews = new List<ParameterSetView>();
            parameterViews = new ObservableCollection<ParameterView>();
            hiddenparamViews = new ObservableCollection<ParameterView>();
        }

        public void ClearAllHasChangedFlags()
        {
            // Only visible views and nested sets are visited here; hidden views are skipped.
            foreach (ParameterView pview in parameterViews)
            {
                pview.param.cancelChange(false);
            }
            foreach (ParameterSetView setview in paramSetViews)
            {
                setview.ClearAllHasChangedFlags();
            }
        }

        public void Clear()
        {
            if (parameterViews != null)
            {
                if (parameterViews.Count > 0)
                    parameterViews.Clear();
            }
            if (paramSetViews != null)
            {
                if (paramSetViews.Count > 0)
                {
                    foreach (ParameterSetView setview in paramSetViews)
                        setview.Clear();
                    paramSetViews.Clear();
                }
            }
        }

        /// <summary>
        /// test whether a parameter with the same number is referenced by one of the visible parameter views
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public bool ContainsInParamView(Parameter param)
        {
            // Matches by parameter Number rather than by object, and views not yet linked (param
            // null) never match.
            for (int j = 0; j < this.parameterViews.Count; j++)
            {
                if (this.parameterViews[j].param != null && this.parameterViews[j].param.Number == param.Number)
                {
                    return true;
                }
            }
            return false;
        }
        public bool ContainsInHiddenParamView(Parameter param)
        {
            for (int j = 0; j < this.hiddenparamViews.Count; j++)
            {
                if (this.hiddenparamViews[j].param != null && this.hiddenparamViews[j].param.Number == param.Number)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Hidden views are included, so the operands and indirect parameters that visible views
        /// depend on end up in the list as well.
        /// </summary>
        public void generateUniqueListOfParameters(List<Parameter> paramDBList, List<ParameterView> paramParsedList, bool ifHasChanged = true)
        {
            for (int i = 0; i < parameterViews.Count; i++)
            {
                parameterViews[i].generateUniqueListOfParameters(paramDBList, paramParsedList, ifHasChanged);
            }
            for (int i = 0; i < hiddenparamViews.Count; i++)
            {
                hiddenparamViews[i].generateUniqueListOfParameters(paramDBList, paramParsedList, ifHasChanged);
            }
            for (int i = 0; i < paramSetViews.Count; i++)
            {
                paramSetViews[i].generateUniqueListOfParameters(paramDBList, paramParsedList, ifHasChanged);
            }
        }

        public void generateUniqueListOfRWParameters(List<Parameter> paramDBList, bool ifHasChanged = true)
        {
            // A read-only set skips its whole subtree, including nested sets, and hidden views are
            // never gathered for writing.
            if (IsRO == false)
            {
                for (int i = 0; i < parameterViews.Count; i++)
                {
                    parameterViews[i].generateUniqueListOfRWParameters(paramDBList, ifHasChanged);
                }
                for (int i = 0; i < paramSetViews.Count; i++)
                {
                    paramSetViews[i].generateUniqueListOfRWParameters(paramDBList, ifHasChanged);
                }
            }
        }

        /// <summary>
        /// Links each visible view to a database Parameter, creating database entries from the
        /// definitions as needed. Each failure shows one modal message; the failing view is then
        /// either removed or kept unlinked, depending on removeIfMissing. Nested sets are linked
        /// afterwards, always with removal turned on.
        /// </summary>
        public void linkParameterViewsToDatabase(ParameterDatabase paramDB, bool removeIfMissing = false)
        {
            Parameter param = null, paramPosition = null,paramTemp;
            ParameterView pview;
            ParameterParser parser;
            int[] paramList;
            String strMsg = null;

            // The index moves forward on success, and past a failing view that is kept; a removed
            // view's place is taken by the next one.
            for (int i = 0; i < parameterViews.Count; )
            {
                strMsg = null;
                // Passing true lets linking fill the database from the definitions on demand.
                param = paramDB.createNewParameter(parameterViews[i].Number, true);
                if (param == null)
                {
                    strMsg = "Parameter #" + parameterViews[i].Number.ToString() + " is referenced in parameter view: " + i + " but does not exist in the database or in the parameter definition.";
                    
                }
                else if (param.Number == 0)  // parameter is parser
                {
                    // validate expression: should contain at least one parameter 
                    if (parameterViews[i].Parser == null)
                    {
                        strMsg = "Parameter View #" + i.ToString() + " requires a parser.";
                    }
                    else
                    {
                        // The parser result is labelled with the view's Description when it has
                        // one, otherwise with the expression text itself.
                        parser = parameterViews[i].Parser;
                        if (parameterViews[i].Description != null)
                            param.Name = parameterViews[i].Description;
                        else
                            param.Name = parser.Expression;
                        if (parser.ExpressionValidation())
                        {                            
                            // Operands are resolved in order; the first missing one stops the loop
                            // and is not added to the parser.
                            paramList = parser.paramNumList.ToArray();
                            for (int j = 0; j < paramList.Length; j++)
                            {
                                paramTemp = paramDB.createNewParameter(paramList[j], true);
                                if (paramTemp == null)
                                {
                                    strMsg = "Parameter #" + paramList[j] + " is referenced by parser in parameter view: " + i + " but does not exist in the database or in the parameter definition.";
                                    break;
                                }
                                else
                                {
                                    // The result takes the definition of the first operand; with
                                    // operands 10 and 11 it carries 10's definition.
                                    if (j == 0)
                                        param.m_paramDef = paramTemp.m_paramDef;
                                }
                                parser.addParameterToList(paramTemp);

                                // The lookup covers only this set, so an operand already shown or
                                // hidden here is not added twice.
                                if (!ContainsInParamView(paramTemp) && !ContainsInHiddenParamView(paramTemp)) // create parameter view if it doesn't exist in param set, else just add the parameter into param list
                                {
                                    pview = new ParameterView();
                                    pview.Number = paramTemp.Number;
                                   
                                    pview.param = paramTemp;
                                    hiddenparamViews.Add(pview);
                                }
                            }
                            if (strMsg == null)
                            {
                                // Evaluate reports a failure by returning an exception, and it
                                // runs only when every operand resolved.
                                Exception exception = parser.Evaluate(param);
                                if (exception != null)
                                {
                                    strMsg = "Parameter View #" + i.ToString() + " parser evaluation exception: " + exception.Message;
                                }
                            }
                        }
                        else
                        {
                            strMsg = "Parameter View #" + i.ToString() + " parser did not pass validation.";
                        }
                    }
                }
                else // regular parameter
                {
                    if (parameterViews[i].Description != null)
                        param.Name = parameterViews[i].Description;

                    if (param.m_paramDef.parameterTemplate.Transforms != null)
                    {
                        foreach (VXForm transform in param.m_paramDef.parameterTemplate.Transforms)
                        {
                            // Only Indirect offsets point to another parameter, whose number is
                            // held in DpOffset. When several transforms are indirect, the last one
                            // that succeeds sets paramDecimal.
                            if (transform.DpOffsetType == ParameterAttributeType.Indirect)
                            {
                                paramPosition = paramDB.createNewParameter(transform.DpOffset, true);
                                if (paramPosition == null)
                                {
                                    strMsg = "Parameter #" + transform.DpOffset + " is referenced as an indirect decimal offset of parameter view: " + i + " but does not exist in the database or in the parameter definition.";
                                    break;
                                }
                                else
                                {
                                    parameterViews[i].paramDecimal = paramPosition;
                                    if (!ContainsInParamView(paramPosition) && !ContainsInHiddenParamView(paramPosition)) // create parameter view if it doesn't exist in param set, else just add the parameter into param list
                                    {
                                        pview = new ParameterView();
                                        pview.Number = paramPosition.Number;
                                        pview.param = paramPosition;
                                        hiddenparamViews.Add(pview);
                                    }
                                }
                            }
                        }
                    }
                    // An indirect label names its source parameter through IndexParameter, which
                    // is resolved and given a hidden view the same way as an offset.
                    if (param.m_paramDef.parameterTemplate.LabelDefinition != null)
                    {
                        ParameterLabel pLabelDef = param.m_paramDef.parameterTemplate.LabelDefinition;
                        if (pLabelDef.LabelType == ParameterAttributeType.Indirect)
                        {
                            paramPosition = paramDB.createNewParameter(pLabelDef.IndexParameter, true);
                            if (paramPosition == null)
                            {
                                strMsg = "Parameter #" + pLabelDef.IndexParameter + " is referenced as an indirect label of parameter view: " + i + " but does not exist in the database or in the parameter definition.";
                            }
                            else
                            {
                                parameterViews[i].paramLabel = paramPosition;
                                if (!ContainsInParamView(paramPosition) && !ContainsInHiddenParamView(paramPosition)) // create parameter view if it doesn't exist in param set, else just add the parameter into param list
                                {
                                    pview = new ParameterView();
                                    pview.Number = paramPosition.Number;
                                    pview.param = paramPosition;
                                    hiddenparamViews.Add(pview);
                                }
                            }
                        }
                    }
                }

                if (strMsg == null)
                {
                    // Assigns param only on success and advances the index; a failed view keeps
                    // its previous param.
                    parameterViews[i++].param = param;
                }
                else                    
                {
                    if (removeIfMissing == true)
                    {
                        // The index stays put, because the next view has moved into slot i.
                        parameterViews.RemoveAt(i);
                        strMsg += "\nRemoving parameter from view.";
                    }
                    else
                    {
                        i++;
                    }
                    MessageBox.Show(strMsg);
                }
            }

            for (int i = 0; i < paramSetViews.Count; i++)
            {
                paramSetViews[i].linkParameterViewsToDatabase(paramDB, true);
            }
        }
    }

    /// <summary>
    /// One entry in a set: Number, Description and an optional Parser come from XML, while param,
    /// paramDecimal and paramLabel are set only by linking.
    /// </summary>
    public class ParameterView : INotifyPropertyChanged
    {
        private int m_Number;
        private ParameterParser m_Parser;

        public event PropertyChangedEventHandler PropertyChanged;

        [XmlAttribute("Number")]
        [DefaultValue(0)]
        public int Number
        {
            get
            {
                return m_Number;
            }
            set
            {
                m_Number = value;
            }
        }

        [Description("Arithmetic Parser used to add, subtract, divide, etc. parameters (i.e. P ")]
        [XmlAttribute("Description")]
        public string Description
        {
            get;
            set;
        }

        [XmlElement("Parser")]
        public ParameterParser Parser
        {
            get
            {
                return m_Parser;
            }
            set
            {
                m_Parser = value;
            }
        }
        [XmlIgnore]
        public Parameter param
        {
            get;
            set;
        }

        [XmlIgnore]
        public Parameter paramDecimal
        {
            get;
            set;
        }

        [XmlIgnore]
        public Parameter paramLabel
        {
            get;
            set;
        }

        public ParameterView()
        {

        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        public void generateUniqueListOfParameters(List<Parameter> paramDBList, List<ParameterView> paramParsedList, bool ifHasChanged = true)
        {
            
            // A parser view is always recorded in paramParsedList, and its operands are gathered
            // whatever the value of ifHasChanged. An ordinary view counts only if its parameter
            // has changed or ifHasChanged is false.
            if (param.Number == 0) // parser view
            {
                paramParsedList.Add(this);
                foreach (Parameter paramParsed in Parser.paramList) // params within parser
                {
                    // An operand that is a Command, or that is already in the list, is skipped.
                    if (paramParsed.m_paramDef.parameterTemplate.ParamType == ParameterType.Command || paramDBList.Contains(paramParsed))
                        continue;
                    else
                        paramDBList.Add(paramParsed);
                }
            }
            else
            {
                if ((param.HasChanged == true) || (ifHasChanged == false))
                {
                    // Command parameters are never collected, and List.Contains stops the same
                    // parameter from being added twice.
                    if (param.m_paramDef.parameterTemplate.ParamType == ParameterType.Command)
                        return;
                    else if (paramDBList.Contains(param) == false)
                        paramDBList.Add(param);                    
                }
            }
            
        }

        public void generateUniqueListOfRWParameters(List<Parameter> paramDBList, bool ifHasChanged = true)
        {
            // Parser results are computed values, so they are never collected for writing.
            if (param.Number == 0) // ignore parser view
                return;

            // process params if hasChanged or ifHasChanged=false
            if ((param.HasChanged == true) || (ifHasChanged == false))
            {
                // A parameter is added for writing only when it is not a Command, not already
                // listed, allowed at the current access level, and holds something other than the
                // defaultEmptyParamValue placeholder.
                if (param.m_paramDef.parameterTemplate.ParamType == ParameterType.Command || paramDBList.Contains(param))
                    return;
                else if(Converters.AccessLevelConverter.PermissionGranted(param.m_paramDef.Security) && param.Value != Globals.defaultEmptyParamValue)
                    paramDBList.Add(param);
            }
        }

    }  // end ParameterView

 }
