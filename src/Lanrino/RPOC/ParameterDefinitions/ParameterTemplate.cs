using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

namespace Lanrino.RPOC.ParameterDefinitions
{
    /// <summary>
    /// How a parameter's value is typed and shown: its data type and modifiers, the selections of
    /// a Select parameter, its decimal-point transforms and its engineering-unit label. A template
    /// holds these under a name; a definition may hold its own as overriding details.
    /// </summary>
    public class ParameterDetails : ICloneable
    {
        [XmlAttribute]
        [DefaultValue(ParameterType.None)]
        public ParameterType ParamType { get; set; }

        [XmlAttribute]
        [DefaultValue(ParameterModifier.None)]
        public ParameterModifier Modifiers { get; set; }

        /// <summary>
        /// The texts of a Select parameter, in value order: value 0 shows the first.
        /// </summary>
        [XmlElement("Selection")]
        public ObservableCollection<string> Selections { get; set; }

        [XmlElement("Transform")]
        public ObservableCollection<VXForm> Transforms { get; set; }

        [XmlElement("Label")]
        public ParameterLabel LabelDefinition { get; set; }

        public bool IsEmpty()
        {
            return ParamType == ParameterType.None && Modifiers == ParameterModifier.None
                && (Selections == null || Selections.Count == 0)
                && (Transforms == null || Transforms.Count == 0)
                && LabelDefinition == null;
        }

        /// <summary>
        /// Empty lists become null, so they are not written.
        /// </summary>
        public void Clean()
        {
            if (Selections != null && Selections.Count == 0)
                Selections = null;
            if (Transforms != null && Transforms.Count == 0)
                Transforms = null;
        }

        public virtual object Clone()
        {
            ParameterDetails details = new ParameterDetails();
            CopyTo(details);
            return details;
        }

        protected void CopyTo(ParameterDetails details)
        {
            details.ParamType = ParamType;
            details.Modifiers = Modifiers;
            details.Selections = Selections != null ? new ObservableCollection<string>(Selections) : null;
            details.Transforms = Transforms != null ? new ObservableCollection<VXForm>(Transforms.Select(t => (VXForm)t.Clone())) : null;
            details.LabelDefinition = LabelDefinition != null ? (ParameterLabel)LabelDefinition.Clone() : null;
        }
    }

    /// <summary>
    /// Named details that parameter definitions refer to by their Template name.
    /// </summary>
    public class ParameterTemplate : ParameterDetails
    {
        [XmlAttribute]
        public string Name { get; set; }

        public override object Clone()
        {
            ParameterTemplate template = new ParameterTemplate();
            CopyTo(template);
            template.Name = Name;
            return template;
        }
    }

    /// <summary>
    /// A decimal-point offset: the shown value is the raw value divided by ten to the offset.
    /// Direct: DpOffset is the number of decimals; Indirect: DpOffset is the number of the
    /// parameter whose value gives it.
    /// </summary>
    public class VXForm : ICloneable
    {
        [XmlAttribute]
        public ParameterAttributeType DpOffsetType { get; set; }

        [XmlAttribute]
        public int DpOffset { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    /// <summary>
    /// The unit label of a value: Direct shows Label (or Custom text when Label is Custom);
    /// Indirect takes it from the parameter IndexParameter.
    /// </summary>
    public class ParameterLabel : ICloneable
    {
        [XmlAttribute]
        public ParameterAttributeType LabelType { get; set; }

        [XmlAttribute]
        [DefaultValue(0)]
        public int IndexParameter { get; set; }

        [XmlAttribute]
        public EU_Label Label { get; set; }

        [XmlAttribute]
        public string Custom { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
