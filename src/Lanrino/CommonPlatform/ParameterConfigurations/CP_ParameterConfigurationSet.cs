using System;
using System.Collections.ObjectModel;
using Lanrino.CommonPlatform.ParameterDefinitions;

namespace Lanrino.CommonPlatform.ParameterConfigurations
{
    public class CP_ParameterConfigurationSet
    {
  
        public Collection<CP_ParameterConfigurationFile> ParamConfigFiles { get; set; }
        public CP_ParameterConfigurationSet()
        {
            this.ParamConfigFiles = new Collection<CP_ParameterConfigurationFile>();
        }

        /// <summary>
        /// Sorts the ParamConfigFiles based off their Application.AppID (does an in-place sort)
        /// </summary>
        public void SelectionSortByAppID()
        {
            int i, j, indexOfLower, count;
            CP_ParameterConfigurationFile lowestSoFar;

            count = this.ParamConfigFiles.Count;

            for (i = 0; i < (count - 1); i++)
            {
                indexOfLower = i;
                lowestSoFar = ParamConfigFiles[i];

                // find the index pointing to the lowest AppID number in the unsorted subarray
                for (j = (i + 1); j < count; j++)
                {
                    if (ParamConfigFiles[j].Application.AppID < lowestSoFar.Application.AppID)
                    {
                        lowestSoFar = ParamConfigFiles[j];
                        indexOfLower = j;
                    }
                }

                // move the current value to the spot of the lowest value
                ParamConfigFiles[indexOfLower] = ParamConfigFiles[i];

                // then put the lowest value in the current spot
                ParamConfigFiles[i] = lowestSoFar;

            }
        }


        /// <summary>
        /// Sorts the ParamConfigFiles based off their Application.Name (does an in-place sort)
        /// </summary>
        public void SelectionSortByAppName()
        {
            int i, j, indexOfLower, count;
            CP_ParameterConfigurationFile lowestSoFar;

            count = this.ParamConfigFiles.Count;

            for (i = 0; i < (count - 1); i++)
            {
                indexOfLower = i;
                lowestSoFar = ParamConfigFiles[i];

                // find the index pointing to the lowest application name in the unsorted subarray
                for (j = (i + 1); j < count; j++)
                {
                    // A null Application.Name on a compared item throws. The comparison is
                    // culture-sensitive.
                    if (ParamConfigFiles[j].Application.Name.CompareTo(lowestSoFar.Application.Name) < 0)
                    {
                        lowestSoFar = ParamConfigFiles[j];
                        indexOfLower = j;
                    }
                }

                // move the current value to the spot of the lowest value
                ParamConfigFiles[indexOfLower] = ParamConfigFiles[i];

                // then put the lowest value in the current spot
                ParamConfigFiles[i] = lowestSoFar;

            }
        }

        /// <summary>
        /// Links our parameters to their corresponding Definition, provided that a Definition exists
        /// for that parameter
        /// </summary>
        /// <param name="paramDefinitions">Parameter Definitions to link to</param>
        public void linkConfig2Def( CP_ParameterDefinitionSet paramDefinitions )
        {
            // The paramDefinitions set must already be sorted by AppID, because binarySearchApp
            // relies on that order.
            foreach(CP_ParameterConfigurationFile paramConfigFile in this.ParamConfigFiles)
            {
                // binary search for the application definition that has a matching appID
                CP_ApplicationDefinition appDef = paramDefinitions.binarySearchApp(paramConfigFile.Application.AppID);

                // Configurations with no matching definition keep whatever paramDefinition they
                // already had.
                if (appDef == null)
                    continue;

                // now we know that paramConfigFile.Application.Parameter[i] definition is appDef.Parameter[i]
                for (int i = 0; i < paramConfigFile.Application.Parameter.Count; i++)
                {
                    // Linking goes purely by position. If the configuration has more parameters
                    // than the definition, this throws ArgumentOutOfRangeException.
                    paramConfigFile.Application.Parameter[i].paramDefinition = appDef.Parameter[i];
                }


                // The module and point configurations can be in any order, so [i] wont work.

                foreach (CP_ModuleConfiguration modConfig in paramConfigFile.Application.Module )
                {
                    // A module with no matching definition is skipped, as an application with none
                    // is, and its parameters and points stay unlinked.
                    CP_ModuleDefinition modDef = appDef.linearSearchModule(modConfig.ReplicationTypeNum);
                    if (modDef == null)
                        continue;

                    // Each module configuration is expected to have exactly one module definition
                    // with a matching ReplicationTypeNum.

                    for (int i = 0; i < modConfig.Parameter.Count; i++)
                    {
                        modConfig.Parameter[i].paramDefinition = modDef.Parameter[i];
                    }

                    foreach (CP_PointConfiguration pointConfig in modConfig.Point )
                    {
                        // A point with no matching definition is skipped in the same way.
                        CP_PointDefinition pointDef = modDef.linearSearchPoint(pointConfig.ReplicationTypeNum);
                        if (pointDef == null)
                            continue;
                        for (int i = 0; i < pointConfig.Parameter.Count; i++)
                        {
                            pointConfig.Parameter[i].paramDefinition = pointDef.Parameter[i];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Performs a linear search for a matching ParamConfigFiles[i].Application.AppID
        /// </summary>
        /// <param name="ID"></param>
        /// <returns>The file, or null if it isn't found</returns>
        public CP_ParameterConfigurationFile findAppConfigFile(int ID)
        {
            // Works on unsorted files and returns the first match.
            for (int i = 0; i < this.ParamConfigFiles.Count; i++)
            {
                if (this.ParamConfigFiles[i].Application.AppID == ID)
                    return this.ParamConfigFiles[i];
            }

            return null;
        }
    }
}
