/*
 * Describes one numbered parameter (name, security level, description, template name, optional
 * override details and group names) whose simple fields are stored as XML attributes, while
 * Details and Groups are excluded from XML. Clone makes a copy that drops empty details and copies
 * the group names into the copy's own collection. Clean trims the details and replaces an empty
 * group collection with null, so Groups can be null afterwards. A nested comparer orders
 * definitions by Number, and two static properties supply ascending or descending instances.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Lanrino.RPOC.ParameterDefinitions
{
    public class ParameterDefinition : ICloneable
    {
        private string m_Name;
        private int m_Number;
        /// <summary>
        /// Matches the DefaultValue attribute on Security, so XmlSerializer leaves the attribute
        /// out while it stays Sec2.
        /// </summary>
        private SecurityLevel m_Security = SecurityLevel.Sec2;
        private string m_Description;
        /// <summary>
        /// Template has no DefaultValue attribute, so this empty string is still written as an
        /// empty XML attribute rather than omitted.
        /// </summary>
        private string m_Template = "";
        private ParameterDetails m_Details;
        private Collection<string> m_Groups;

        /// <summary>
        /// Not serialized and not copied by Clone, so a cloned definition starts without a template
        /// object.
        /// </summary>
        [XmlIgnore]
        public ParameterTemplate parameterTemplate { get; set; }


        public ParameterDefinition()
        {
            // Starts empty so Groups.Add works at once; Clean may later set it to null.
            m_Groups = new Collection<string>();
        }

        [XmlAttribute]
        [DefaultValue(0)]
        [Category("Parameter")]
        [Description("Parameter Number")]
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

        [XmlAttribute]
        [DefaultValue(null)]
        [Category("Parameter")]
        [Description("Parameter name")]
        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
            }
        }

        [XmlAttribute]
        [DefaultValue(SecurityLevel.Sec2)]
        [Category("Parameter")]
        [Description("Parameter access security level")]
        public SecurityLevel Security
        {
            get
            {
                return m_Security;
            }
            set
            {
                m_Security = value;
            }
        }

        [XmlAttribute]
        [DefaultValue(null)]
        [Category("Parameter")]
        [Description("Parameter description")]
        public string Description
        {
            get
            {
                return m_Description;
            }
            set
            {
                m_Description = value;
            }
        }



        [XmlAttribute]
        [Category("Template")]
        [Description("Template name")]
        public string Template
        {
            get
            {
                return m_Template;
            }
            set
            {
                m_Template = value;
            }
        }

        /// <summary>
        /// Details and Groups are both XmlIgnore, so neither survives XML serialization of this
        /// class.
        /// </summary>
        [XmlIgnore]
        [DefaultValue(null)]
        [Category("Details")]
        [Description("Override details")]
        public ParameterDetails Details
        {
            get
            {
                return m_Details;
            }
            set
            {
                m_Details = value;
            }
        }

        [XmlIgnore]
        [DefaultValue(null)]
        [Category("Groups")]
        [Description("Parameter groups this parameter belongs to")]
        public Collection<string> Groups
        {
            get
            {
                return m_Groups;
            }
            set
            {
                m_Groups = value;
            }
        }



        #region ICloneable Members

        object ICloneable.Clone()
        {
            ParameterDefinition parameter = new ParameterDefinition();
            // string.Copy gives the clone its own string instance, and a null name stays null
            // instead of being passed to Copy.
            parameter.Name = this.Name != null ? string.Copy(this.Name) : null;
            parameter.Number = this.Number;
            parameter.Security = this.Security;
            parameter.Description = this.Description != null ? string.Copy(this.Description) : null;
            parameter.Template = this.Template;
            // Details that are null or report IsEmpty leave the clone's Details null, so cloning
            // drops empty override details.
            if (m_Details != null && !m_Details.IsEmpty())
            {
                parameter.m_Details = m_Details.Clone() as ParameterDetails;
            }
            else
            {
                parameter.m_Details = null;
            }

            // Names go into the collection the clone's constructor created, so the two lists are
            // independent; when this Groups is null the clone still gets an empty collection.
            if ((Groups != null) && (Groups.Count > 0))
            {
                foreach (string group in Groups)
                {
                    parameter.Groups.Add(group);
                }
            }

            return parameter;
        }


        #endregion

        /// <summary>
        /// Empty details are cleaned but kept, while an empty group collection becomes null, so
        /// callers must check Groups for null after this.
        /// </summary>
        public void Clean()
        {
            if (m_Details != null)
                m_Details.Clean();
            if (Groups != null)
            {
                if (Groups.Count == 0)
                    Groups = null;
            }
        }

        public override string ToString()
        {
            // D4 pads to four digits: Number 12 with no name gives "P0012: Parameter 12", and
            // Number 0 with no name gives "P0000: Undefined Parameter".
            string prefix = string.Format("P{0:D4}: ", Number);
            if (Name != null)
            {
                return prefix + Name;
            }
            else if (Number > 0)
            {
                return string.Format(prefix + "Parameter {0}", Number);
            }
            else
            {
                return prefix + "Undefined Parameter";
            }
        }

        public class ParameterDefinitionComparer : IComparer<ParameterDefinition>
        {
            bool m_Reverse = false;

            public ParameterDefinitionComparer(bool reverse)
            {
                m_Reverse = reverse;
            }

            public ParameterDefinitionComparer() { }
            #region IComparer<ParameterDefinition> Members

            public int Compare(ParameterDefinition x, ParameterDefinition y)
            {
                // XOR with m_Reverse flips the sign: with x=5, y=3 and reverse set, (true ^ true)
                // is false, so -1 is returned and 5 sorts before 3.
                if (x.Number == y.Number)
                    return 0;
                else if ((x.Number > y.Number) ^ m_Reverse)
                    return 1;
                else
                    return -1;
            }

            #endregion
        }

        /// <summary>
        /// Each access builds a new comparer instance.
        /// </summary>
        public static IComparer<ParameterDefinition> Comparer
        {
            get
            {
                return new ParameterDefinitionComparer(false);
            }
        }

        public static IComparer<ParameterDefinition> ReverseComparer
        {
            get
            {
                return new ParameterDefinitionComparer(true);
            }
        }

        /// <summary>
        /// Only the group names are removed; the collection is kept, and a null Groups is left as
        /// null.
        /// </summary>
        public void Clear()
        {
            if (m_Groups != null && m_Groups.Count != 0)
            {
                m_Groups.Clear();
            }
        }
    }
}
