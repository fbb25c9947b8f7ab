using Lanrino.RPOC.ParameterDefinitions;
using RPOC_Data_Manager.Utilities;

namespace RPOC_Data_Manager.Converters
{
    /// <summary>
    /// Which parameters the session may write: Sec2 and below in every mode, all of them in
    /// FSTMode.
    /// </summary>
    public static class AccessLevelConverter
    {
        public static bool PermissionGranted(SecurityLevel level)
        {
            if (ApplicationState.GetInstance().ApplicationMode == RDM_AppModeLevel.FSTMode)
                return true;
            return (int)level <= (int)SecurityLevel.Sec2;
        }
    }
}
