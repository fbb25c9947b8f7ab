using System;
using System.Linq;
using System.Collections.ObjectModel;

namespace Lanrino.CommonPlatform.ParameterDefinitions
{
    public class CP_ParameterDefinitionSet
    {
        /// <summary>
        /// Applications are allowed to have multiple files.
        /// e.g., battery_controller_2.3.pdx, battery_controller_2.5.pdx, etc...
        /// 
        /// Files are matched to an application by the AppID of their
        /// CP_ParameterDefinitionFile's Application.
        /// </summary>
        public Collection<CP_ParameterDefinitionFile> ParamDefFiles { get; set; }
        public CP_ParameterDefinitionSet()
        {
            this.ParamDefFiles = new Collection<CP_ParameterDefinitionFile>();
        }

        /// <summary>
        /// Sorts the ParamDefFiles based off their Application.AppID (does an in-place sort)
        /// </summary>
        public void SelectionSort()
        {
            int i, j, indexOfLower, count;
            CP_ParameterDefinitionFile lowestSoFar;

            count = this.ParamDefFiles.Count;

            // AppIDs must be sorted ascending before binarySearchApp is called.
            for (i = 0; i < (count - 1); i++)
            {
                indexOfLower = i;
                lowestSoFar = ParamDefFiles[i];

                // find the index pointing to the lowest AppID number in the unsorted subarray
                for (j = (i + 1); j < count; j++)
                {
                    if (ParamDefFiles[j].Application.AppID < lowestSoFar.Application.AppID)
                    {
                        lowestSoFar = ParamDefFiles[j];
                        indexOfLower = j;
                    }
                }

                // move the current value to the spot of the lowest value
                ParamDefFiles[indexOfLower] = ParamDefFiles[i];

                // then put the lowest value in the current spot
                ParamDefFiles[i] = lowestSoFar;
                
            }
        }

        /// <summary>
        /// Requires ParamDefFiles sorted by AppID through SelectionSort, otherwise matches can be
        /// missed. When several files share an AppID, any one of them may be returned.
        /// </summary>
        public CP_ApplicationDefinition binarySearchApp(int AppID)
        {

            int left = 0, count = this.ParamDefFiles.Count, right = count - 1, mid;

            int index = -1;

            int midCmp;

            bool found = false;

            while (!found && left <= right)
            {
                // The sum does not overflow here, since both indices are below Count.
                mid = (left + right) / 2;
                midCmp = ParamDefFiles[mid].Application.AppID;

                if (midCmp == AppID)
                {
                    found = true;
                    index = mid;
                    break;
                }
                else if (midCmp > AppID)
                {
                    right = mid - 1;
                }
                else
                {
                    left = mid + 1;
                }
            }

            if (found)
                return ParamDefFiles[index].Application;

            // Also reached for an empty set, where right starts at -1.
            return null;
        }
    }
}
