/*
 * Checks parameter text in two ways. Validate is a WPF ValidationRule that accepts only strings
 * Int32.TryParse can read. manualValidate parses a Parameter's current Value according to its
 * template's type and modifiers. When a ParameterTextBox loses focus after an edit, it calls
 * manualValidate; if that fails, it marks its Text multi-binding invalid with a new instance of
 * this rule so the returned message is shown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;
using Lanrino.RPOC.Parameters;
using Lanrino.RPOC.ParameterDefinitions;

namespace Lanrino.RPOC.Controls
{
    public class ParameterTextBoxRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            int parsedInt = 0;
            // Passes any text Int32.TryParse accepts under the current culture, e.g. "-42"; "4.5"
            // and an empty string fail.
            if (Int32.TryParse((string)value, out parsedInt))
            {
                return new ValidationResult(true, null);
            }
            else
            {
                return new ValidationResult(false, "Illegal characters entered. Only valid characters allowed: \"" + "0-9" + "," + "-" + "\"");
            }
        }
        /// <summary>
        /// Validity is decided only by whether parsing throws, and the parsed result is discarded.
        /// Any exception becomes an invalid result whose content is the exception message, such as
        /// a FormatException for "abc" or an OverflowException for "300" as an unsigned Byte. A
        /// ParamType that matches none of the cases is reported valid without any parsing.
        /// </summary>
        public static ValidationResult manualValidate(Parameter param)
        {
            ParameterTemplate temp = param.m_paramDef.parameterTemplate;
            //convert the string value into its actual data type
            try
            {
                switch (temp.ParamType)
                {
                    case ParameterType.Byte:
                        // Bitmapped is tested before Signed, so a value flagged with both is read
                        // as base-8 digits. Convert.ToByte with base 8 accepts "377" (255) but
                        // rejects "8", which is not an octal digit, and "400" (256), which
                        // overflows a byte.
                        if ((temp.Modifiers & ParameterModifier.Bitmapped) == ParameterModifier.Bitmapped)
                        {
                            System.Convert.ToByte(param.Value, 8);
                        }
                        else if ((temp.Modifiers & ParameterModifier.Signed) == ParameterModifier.Signed)
                        {
                            sbyte.Parse(param.Value);
                        }
                        else
                        {
                            byte.Parse(param.Value);
                        }
                        break;
                    case ParameterType.IEEE_Float:
                        float.Parse(param.Value);
                        break;
                    case ParameterType.Long:
                        if ((temp.Modifiers & ParameterModifier.Bitmapped) == ParameterModifier.Bitmapped)
                        {
                            System.Convert.ToUInt32(param.Value, 8);
                        }
                        else if ((temp.Modifiers & ParameterModifier.Signed) == ParameterModifier.Signed)
                        {
                            int.Parse(param.Value);
                        }
                        else
                        {
                            uint.Parse(param.Value);
                        }
                        break;
                    case ParameterType.Word:
                        if ((temp.Modifiers & ParameterModifier.Bitmapped) == ParameterModifier.Bitmapped)
                        {
                            System.Convert.ToUInt16(param.Value, 8);
                        }
                        else if ((temp.Modifiers & ParameterModifier.Signed) == ParameterModifier.Signed)
                        {
                            short.Parse(param.Value);
                        }
                        else
                        {
                            ushort.Parse(param.Value);
                        }
                        break;
                }
                //if the converstion works, then it will not throw an exception
                //so it must be valid
                return new ValidationResult(true, null);
            }
            //if it does throw an exception, its not a valid value
            catch (Exception e)
            {
                return new ValidationResult(false, e.Message);
            }
        }
    }
}
