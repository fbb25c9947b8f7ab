using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Xml.Serialization;
using Lanrino.RPOC.PropertyEditorLib;
using RPOC_Data_Manager.Utilities;

namespace Lanrino.RPOC.ParameterDefinitions
{
    /// <summary>
    /// Observable (and XML serializable) collection of ParameterDefinition instances
    /// </summary>
    public class ParameterDefinitionCollection : ObservableCollection<ParameterDefinition>, ICloneable, INotifyCollectionChange, IVerifiable
    {
        /// <summary>
        /// Gets the non-zero Parameter Numbers of the items in this collection.
        /// </summary>
        [XmlIgnore]
        private ObservableCollection<int> AllocatedNumbers
        {
            // Rebuilt on every read, so changes to the returned collection never reach this
            // collection. Numbers keep the collection's order and zeros are left out.
            get
            {
                ObservableCollection<int> result = new ObservableCollection<int>();
                foreach (ParameterDefinition def in this)
                {
                    if (def.Number != 0)
                    {
                        result.Add(def.Number);
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Implementation of the ICloneable interface
        /// </summary>
        /// <returns>Returns a deep copy of this collection</returns>
        object ICloneable.Clone()
        {
            // Each item is cloned through ICloneable, so the copy shares no ParameterDefinition
            // instances with this collection.
            ParameterDefinitionCollection clone = new ParameterDefinitionCollection() ;
            foreach (ICloneable def in this)
            {
                clone.Add((ParameterDefinition)def.Clone()) ;
            }

            return clone;
        }

        /// <summary>
        /// Implementation of the INotifyCollectionChange interface.
        /// Notifies this collection that an item is going to be added. 
        /// If the item Parameter Number is zero the number will be set 
        /// to the next available Parameter Number.
        /// In the case of the item's having a Parameter Number greater than zero,
        /// the collection will check for Parameter Number collisions with existing
        /// items and throw an ArgumentException if a collision is detected.
        /// </summary>
        /// <param name="item">Item to be added.</param>
        void INotifyCollectionChange.NotifyAdd(object item)
        {
            // Null or non-ParameterDefinition items pass through without a check and without a
            // number.
            if (item == null || !(item is ParameterDefinition)) return;

            ParameterDefinition def = (ParameterDefinition)item;
            // A nonzero number is kept as given and only checked for a clash. Zero means "assign
            // one".
            if (def.Number != 0)
            {
                if (ContainsNumber(def.Number))
                {
                    throw new ArgumentException(string.Format("A ParameteDefinition with the same number ({0}) already exists in the collection.", def.Number), "item");
                }
            }
            else
            {

                // Checks the number after the last one handed out against existing items and
                // resets the counter to 0 if it is taken.
                last_number++;
                foreach (ParameterDefinition pD in this)
                {
                    if (pD.Number == last_number)
                    {
                        last_number = 0;
                        break;
                    }
                }

                // Walks the allocated numbers in ascending order from 1 and stops at the first one
                // that breaks the run, so num ends as the lowest gap. For example, 1, 2, 4 gives 3,
                // and 1, 2, 3 gives 4.
                int num = 1;
                foreach (int i in this.AllocatedNumbers.OrderBy(n => n))
                {
                    if (i != num)
                    {
                        break;
                    }
                    num = i + 1;
                }
                // The gap found by the scan is what is assigned, and it also becomes the new
                // last_number.
                def.Number = last_number = num;
            }
        }
        /// <summary>
        /// Holds the last number assigned to an added item. It starts at 0.
        /// </summary>
        private int last_number; 

        /// <summary>
        /// Implementation of the INotifyCollectionChange interface.
        /// Notifies this collectionthat an item has been modified. 
        /// The collection will check for Parameter Number collisions 
        /// with other items and throw an ArgumentException if a collision is detected.
        /// </summary>
        /// <param name="item">Item that was modified.</param>
        void INotifyCollectionChange.NotifyMod(object item)
        {
            // Only modifications to items already in this collection are checked. Anything else is
            // ignored.
            if (item == null || !(item is ParameterDefinition) || !this.Contains((ParameterDefinition)item)) return;

            ParameterDefinition def = item as ParameterDefinition;
            foreach (ParameterDefinition other in this)
            {
                // The item itself is excluded by reference, so equal numbers are reported only
                // when they belong to a different instance.
                if (!ReferenceEquals(other, def) && other.Number == def.Number)
                {
                    throw new ArgumentException(string.Format("Another ParameteDefinition in the collection has the same number ({0}).", def.Number), "item");
                }
            }
        }

        /// <summary>
        /// Implementation of the IVerifiable interface.
        /// Verifies that the item is a ParameterDefinition.
        /// <see cref="IVerifiable.Verify"/> for a complete discussion
        /// of the semantics of this method and its parameters.
        /// </summary>
        /// <param name="item">The item to be verified</param>
        /// <param name="descriptor">The PropertyDescriptor object for the item.</param>
        /// <param name="new_value">The new value of the item.</param>
        /// <returns>Retruns true if the item is verified.  Otherwise, an exception is thrown.</returns>
        public bool Verify(object item, PropertyDescriptor descriptor, object new_value)
        {
            // Either returns true or throws. It never returns false.
            if (!(item is ParameterDefinition)) 
                throw new ArgumentException("Item is not a ParameterDefinition.", "item");

            if (!this.Contains(item as ParameterDefinition))
                throw new ArgumentException("Item is not in this ParameterDefinitionSet.", "item");

            return true;
        }

        /// <summary>
        /// Invokes <see cref="ParameterDefinition.Clean"/> on every item in this collection.
        /// </summary>
        public void Clean()
        {
            foreach (ParameterDefinition def in this)
            {
                def.Clean();
            }
        }

        /// <summary>
        /// Checks for Parameter Number collisions.
        /// </summary>
        /// <param name="number">Parameter Number to check for.</param>
        /// <returns>Returns true if there is an item in the collection that has
        /// the specified Parameter Number.  Otherwise, false.</returns>
        public bool ContainsNumber(int number)
        {
            // Linear scan that also matches 0, so it returns true whenever any item is still
            // unnumbered.
            foreach (ParameterDefinition def in this)
            {
                if (def.Number == number)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gets the ParameterDefinition with the specified Parameter Number.
        /// </summary>
        /// <param name="number">Parameter Number of the desired ParameterDefinition.</param>
        /// <returns>Returns the ParameterDefinition with the specified Parameter Number.
        /// If a ParameterDefinition with the specified Parameter Number does not exist in  this collection
        /// then null is returned.</returns>
        public ParameterDefinition GetParameterDefinition(int number)
        {
            // Linear scan, so it works whether or not the items are sorted. With duplicate numbers
            // the first match wins.
            foreach (ParameterDefinition def in this)
            {
                if (def.Number == number)
                {
                    return def;
                }
            }
            return null;
        }

        public void SortAscending()
        {
            throw new ArgumentException("cannot sort", "item");
        }

        public void SortDescending()
        {
            throw new ArgumentException("cannot sort", "item");
        }
    }

    /// <summary>
    /// This class implements a collection of parameter definitions and a collection that are serialized
    /// into an xml file that is loaded for POC to read into its unit data.
    /// </summary>
    public class ParameterDefinitionSet
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterDefinitionSet"/> class.
        /// </summary>
        public ParameterDefinitionSet()
        {
            // Each new set replaces the static instance, so GetInstance returns the most recently
            // constructed set.
            m_Definitions = new ParameterDefinitionCollection();
            instance = this;
        }

        /// <summary>
        /// Gets the definitions.
        /// </summary>
        /// <value>The definitions.</value>
        [Category("Parameters")]
        [Description("Collection of parameter definitions")]
        public ParameterDefinitionCollection Definitions
        {
            get { return m_Definitions; }
        }
        /// <summary>
        /// Gets the templates.
        /// </summary>
        /// <value>The templates.</value>
        [Category("Templates")]
        [Description("Collection of parameter definition templates")]
        public ObservableCollection<ParameterTemplate> Templates
        {
            get
            {
                // The template set is created lazily on first access, including after Clean has
                // set it to null.
                if (m_Templates == null)
                {
                    m_Templates = new ParameterTemplateSet();
                }
                return m_Templates;
            }
        }

        /// <summary>
        /// Gets the parameter groups.
        /// </summary>
        /// <value>The parameter groups.</value>
        [XmlIgnore]
        [Category("Groups")]
        [Description("Parameter groups")]
        public Collection<string> ParameterGroups
        {
            get
            {
                Collection<string> groups = new Collection<string>();
                // Groups appear once each, in the order they are first met across the definitions.
                // Null group lists are skipped.
                foreach (ParameterDefinition def in m_Definitions)
                {
                    if (def.Groups != null)
                    {
                        foreach (string group in def.Groups)
                        {
                            if (!groups.Contains(group))
                            {
                                groups.Add(group);
                            }
                        }
                    }
                }
                return groups;
            }
        }


        [XmlAttribute("ID")]
        public int paramDefID { get; set; }

        [XmlAttribute("Product")]
        public string productName { get; set; }

        [XmlAttribute("ProductVersion")]
        public string productVersion { get; set; }

        /// <summary>
        /// Cleans this instance.
        /// </summary>
        public void Clean()
        {
            if (m_Definitions != null)
            {
                m_Definitions.Clean();
            }
            if (m_Templates != null)
            {
                // An empty template set is dropped to null. The Templates getter recreates it on
                // demand.
                if (m_Templates.Count == 0)
                {
                    m_Templates = null;
                }
                else
                {
                    m_Templates.Clean();
                }
            }
        }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <returns></returns>
        public static ParameterDefinitionSet GetInstance()
        {
            // Creates a set on first use when none has been constructed yet.
            if (instance == null)
            {
                instance = new ParameterDefinitionSet();
            }
            return instance;
        }

        /// <summary>
        /// Finds the index of the parameter used to access into the Definitions and access
        /// the various aspects of the paramter
        /// </summary>
        /// <param name="paramNum">The parameter number to find.</param>
        /// <returns>The index of the parameter's location in the set</returns>
        public int findParamDefIndex(int paramNum)
        {

            // Binary search over Definitions, so it requires them sorted ascending by Number,
            // which binaryInsert maintains. For example, with numbers 2, 5, 9, 12 and paramNum 9:
            // mid=1 (5<9), then down=2, mid=2, found, and index 2 is returned.
            int down = 0;
            int up = Definitions.Count - 1;
            int mid;
            int val;
            int index = -1;

            bool found = false;

            while ((!found) && (down <= up))
            {

                mid = (down + up) / 2;
                val = Definitions[mid].Number;

                if (val == paramNum)
                {
                    found = true;
                    index = mid;
                }
                else if (val > paramNum)
                {
                    up = mid - 1;
                }
                else
                {
                    down = mid + 1;
                }
            }

            // Returns -1 for a number that is absent or when the set is empty.
            if (found == true)
            {
                return index;
            }

            return -1;
        }

        /// <summary>
        /// Links the definiton to template.
        /// </summary>
        /// <returns></returns>
        public List<DataManagerError> linkDefiniton2Template()
        {
            // Definitions whose template cannot be resolved are removed, and one error is added
            // for each removed definition.
            List<DataManagerError> Errors = new List<DataManagerError>();

            int i = 0;
            // The index advances only when the current item is kept. After RemoveAt, the next item
            // has shifted into slot i.
            while (i < Definitions.Count)
            {

                if (Definitions[i].Template != null)
                {
                    // Reads the lazy Templates property, so a set with no templates links nothing.
                    // If several templates share a name, the last match wins.
                    for (int j = 0; j < Templates.Count; j++)
                    {
                        if (Definitions[i].Template == Templates[j].Name)
                        {
                            Definitions[i].parameterTemplate = Templates[j];
                        }
                    }
                }

                // Also true for a definition with no Template name and no template already linked.
                if (Definitions[i].parameterTemplate == null)
                {
                    Errors.Add(new DataManagerError(Globals.errorCode.ERROR_MISSING_TEMPLATE, "Excluding P" + Definitions[i].Number + " from parameter definition.", ErrorType.POPUP));
                    Definitions.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
            return Errors;
        }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public void Clear()
        {
            if (m_Definitions != null && m_Definitions.Count > 0)
            {
                // Each definition is cleared before the collection is emptied.
                foreach (ParameterDefinition pd in m_Definitions)
                {
                    pd.Clear();
                }
                m_Definitions.Clear();

            }

            if (m_Templates != null && m_Templates.Count > 0)
            {
                m_Templates.Clear();
            }
        }

        /// <summary>
        /// Inserts the new item into the collection acording to the parameter sorting
        /// </summary>
        /// <param name="newItem">The new item.</param>
        public void binaryInsert(ParameterDefinition newItem)
        {
            // Upper-bound binary search. Equal numbers send the search right, so a new item goes
            // after any existing items with the same number. For example, inserting 5 into 2, 5, 9
            // ends with down=2 and gives 2, 5, 5, 9.
            int down = 0;
            int up = Definitions.Count - 1;
            int mid = 0;
            int newVal = newItem.Number;

            while (down <= up)
            {

                mid = (down + up) / 2;

                if (Definitions[mid].Number > newVal)
                {
                    up = mid - 1;
                }
                else
                {
                    down = mid + 1;
                }
            }

            // down is the first index whose number is greater than newVal, or Count. This keeps
            // Definitions sorted ascending for findParamDefIndex.
            Definitions.Insert(down, newItem);
        }
        private ParameterDefinitionCollection m_Definitions;
        private ParameterTemplateSet m_Templates;
        private static ParameterDefinitionSet instance;
    }
}
