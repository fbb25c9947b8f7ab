using System.Globalization;
using System.Windows.Controls;
using Lanrino.RPOC.Interface8500;

namespace RPOC_Data_Manager.Utilities
{
    /// <summary>
    /// A unit (comm) address is the frame's address field: exactly three hex digits.
    /// </summary>
    public class CommAddressRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string address = value as string;
            if (address != null && address.Length == RequestTransmit.addressLength && Globals.IsHexNumber(address))
                return ValidationResult.ValidResult;
            return new ValidationResult(false, Globals.strErrorCode[(int)Globals.errorCode.ERROR_INVALID_COMM_ADDRESS]);
        }
    }
}
