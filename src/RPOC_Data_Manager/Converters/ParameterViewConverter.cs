using System;
using System.Globalization;
using System.Windows.Data;
using Lanrino.RPOC.ParameterDefinitions;
using RPOC_Data_Manager.ParameterViews;

namespace RPOC_Data_Manager.Converters
{
    /// <summary>
    /// What the main window's parameter templates show of a ParameterView, chosen by Part:
    /// Text passes the value through its MultiBinding both ways; Label gives the value with its
    /// decimal-point transforms applied and its unit; Selections gives the template's selections;
    /// Date converts the value to and from a DatePicker's date.
    /// </summary>
    public class ParameterViewConverter : IValueConverter, IMultiValueConverter
    {
        private const string DateFormat = "MM/dd/yyyy";

        public string Part { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (Part == "Date")
            {
                DateTime date;
                if (DateTime.TryParseExact(value as string, DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                    return date;
                return null;
            }
            ParameterView view = value as ParameterView;
            if (view == null || view.param == null || view.param.m_paramDef == null)
                return null;
            return view.param.m_paramDef.parameterTemplate.Selections;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is DateTime)
                return ((DateTime)value).ToString(DateFormat, CultureInfo.InvariantCulture);
            return Binding.DoNothing;
        }

        /// <summary>
        /// Text: values are the raw value. Label: the ParameterView, then the values of its
        /// parameter, its indirect decimal parameter and its indirect label parameter.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (Part == "Text")
                return values[0] as string;

            ParameterView view = values[0] as ParameterView;
            if (view == null || view.param == null || view.param.m_paramDef == null)
                return "";
            ParameterTemplate template = view.param.m_paramDef.parameterTemplate;
            string text = "";

            int decimals = 0, offset;
            if (template.Transforms != null)
            {
                foreach (VXForm transform in template.Transforms)
                {
                    if (transform.DpOffsetType == ParameterAttributeType.Direct)
                        decimals += transform.DpOffset;
                    else if (int.TryParse(values[2] as string, out offset))
                        decimals += offset;
                }
            }
            long raw;
            if (decimals > 0 && long.TryParse(values[1] as string, out raw))
                text = "= " + (raw / Math.Pow(10, decimals)).ToString("F" + decimals, culture) + " ";

            ParameterLabel label = template.LabelDefinition;
            int index;
            if (label != null && label.LabelType == ParameterAttributeType.Indirect)
            {
                if (int.TryParse(values[3] as string, out index) && Enum.IsDefined(typeof(EU_Label), index))
                    text += ((EU_Label)index).ToString();
            }
            else if (label != null)
            {
                text += (label.Label == EU_Label.Custom) ? label.Custom : label.Label.ToString();
            }
            return text;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            object[] values = new object[targetTypes.Length];
            for (int i = 0; i < values.Length; i++)
                values[i] = Binding.DoNothing;
            values[0] = value;
            return values;
        }
    }
}
