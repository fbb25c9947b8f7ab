/*
 * Describes one application error, either as free text or as an index into Globals.strErrorCode
 * with optional trailing detail, together with how it should be shown. Message turns it into a
 * displayable string. Equality and hashing follow the same text-or-code split, so duplicate errors
 * can be detected in collections.
 */
using System;

namespace RPOC_Data_Manager.Utilities
{
    //Description of Errors
    public class DataManagerError : IEquatable<DataManagerError>
    {
        /// <summary>
        /// Stays at the enum's default value when the free-text constructor is used.
        /// </summary>
        public Globals.errorCode errCode;
        public ErrorType errType;
        public string errorText = null;
        public string postErrorInfo = null;

        public DataManagerError(string errTxt, ErrorType type = ErrorType.POPUP)
        {
            errorText = errTxt;
            errType = type;
        }

        public DataManagerError(Globals.errorCode code, ErrorType type = ErrorType.POPUP)
        {
            errCode = code;
            errType = type;
        }

        public DataManagerError(Globals.errorCode code, string postInfo, ErrorType type = ErrorType.POPUP)
        {
            errCode = code;
            postErrorInfo = postInfo;
            errType = type;
        }

        public string Message()
        {
            // Free text takes precedence, so the code and post info are ignored whenever it is
            // set.
            if (errorText != null)
            {
                return errorText;
            }
            string mess;
            // The enum's integer value indexes the string table, so a code past the table's end
            // throws here. With postInfo "COM3", the result is the table text, a space, then
            // "COM3".
            mess = Globals.strErrorCode[(int)errCode];
            if (postErrorInfo != null)
            {
                mess += " " + postErrorInfo;
            }
            return mess;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            DataManagerError objAsPart = obj as DataManagerError;
            if (objAsPart == null)
            {
                return false;
            }
            else
            {
                return Equals(objAsPart);
            }
        }

        public override int GetHashCode()
        {
            // Hashes the same field that Equals checks first, so equal errors always hash alike.
            // Text errors hash by their text. Non-text errors hash by their code, which equal
            // non-text errors must share.
            if (errorText != null) { return errorText.GetHashCode(); }
            else { return errCode.GetHashCode(); }
        }

        public bool Equals(DataManagerError other)
        {
            if (other == null)
            {
                return false;
            }
            // With free text, only the text is compared and errType is ignored. Without it, the
            // other must have no text either, and the type, code and post info must all match.
            if (errorText != null) { return errorText.Equals(other.errorText); }
            else {
                return other.errorText == null && (errType.Equals(other.errType)) && (errCode.Equals(other.errCode)) &&
                    string.Equals(postErrorInfo, other.postErrorInfo);
            }
        }
    }
}
