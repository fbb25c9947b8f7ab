/*
 * Picks the DataTemplate that displays one entry in a parameter list. A single parameter gets an
 * editor matched to its definition's modifiers and type, a parameter set gets its own template,
 * and anything else gets null. Templates are looked up by resource key through the container's
 * FindResource, so every key used here must be defined in resources that element can reach.
 */
using System.Windows;
using System.Windows.Controls;
using RPOC_Data_Manager.ParameterViews;
using Lanrino.RPOC.ParameterDefinitions;

namespace RPOC_Data_Manager
{
    public class ParameterViewDataTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            FrameworkElement element = container as FrameworkElement;

            if (element != null && item != null)
            {
                if (item is ParameterView)
                {
                    ParameterTemplate param = (item as ParameterView).param.m_paramDef.parameterTemplate;
                    // This check runs first, so a selectable parameter always gets the combo box
                    // whatever its type. Modifiers is tested as a bit flag, so other flags set
                    // alongside Select make no difference.
                    if ((param.Modifiers & ParameterModifier.Select) == ParameterModifier.Select)
                        return element.FindResource("parameterViewComboBox") as DataTemplate;
                    if (param.ParamType == ParameterType.Date)
                        return element.FindResource("parameterViewDatePicker") as DataTemplate;
                    if ((param.ParamType == ParameterType.Time) ||
                        (param.ParamType == ParameterType.IP_Address) ||
                        (param.ParamType == ParameterType.DateTime))
                        return element.FindResource("parameterViewMaskedTextBox") as DataTemplate;
                    if (param.ParamType == ParameterType.Command)
                        return element.FindResource("parameterViewCmdButton") as DataTemplate;
                    // Any parameter type not matched above falls back to a plain text box.
                    return element.FindResource("parameterViewTextBox") as DataTemplate; ;
                }
                else if (item is ParameterSetView)
                {
                    return element.FindResource("parameterSetICTemplate") as DataTemplate;
                }
            }

            // Returning null leaves WPF to display the item without a template from this selector.
            return null;
        }
    }
}
