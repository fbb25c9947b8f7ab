/*
 * Wraps one configuration object in a searchable tag. The constructor looks up the source's exact
 * runtime type in typeDict, and for types 0 to 4 stores itself in the source's TagStruct. It then
 * splits the source's Tag string at '~' into tagLeft and tagRight. FullTag rebuilds the joined
 * form, and CP_TagSet sorts, searches and links these objects by tagLeft, then tagRight.
 * pointerTag and pointedTag start empty and are filled later by CP_TagSet.linkTags.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Xml.Serialization;

namespace Lanrino.CommonPlatform
{
    public class CP_Tag
    {
        /// <summary>
        /// Property: tag name
        /// tag name stored here
        /// </summary>
        public string tagLeft { get; set; }

        /// <summary>
        /// Property: tag name
        /// for grouping
        /// </summary>
        public string tagRight { get; set; }

        //Source of the tag this tag points to
        public object pointerTag
        {
            // Set by CP_TagSet.linkTags to the sourcePtr of the tag that a tag-typed parameter's
            // value names; otherwise it stays null.
            get;
            set;
        }

        //Pointer to all pointed tags
        public Collection<object> pointedTag
        {
            // Created empty by the constructor. linkTags appends each parameter configuration
            // whose value names this tag, one entry per referencing parameter.
            get;
            set;
        }

        /// <summary>
        /// Property: pointer to the original instance of the class
        /// Parameter is one of several classes
        /// </summary>
        public Object sourcePtr
        {
            get;
            set;
        }

        /// <summary>
        /// The object the source sits directly under, as passed by CP_Project.generateTags: the
        /// configuration file, application, module or point.
        /// </summary>
        public Object parentPtr
        {
            get;
            set;
        }

        public CP_Tag(object source, object parent)
        {
            sourcePtr = source;
            parentPtr = parent;
            pointedTag = new Collection<object>();

            // Throws if the source type is not in typeDict. Every type sets tagLeft, because
            // CP_TagSet sorting and searching call CompareTo on it.
            int type = typeDict[source.GetType()];

            switch (type)
            {
                case 0:
                    //application_configuration
                    {
                        // The as casts here cannot yield null, because the case number comes from
                        // the exact runtime type of the same object. A subclass of a listed type
                        // is not found in typeDict at all.
                        Lanrino.CommonPlatform.ParameterConfigurations.CP_ApplicationConfiguration temp_appconfig = sourcePtr as Lanrino.CommonPlatform.ParameterConfigurations.CP_ApplicationConfiguration;
                        temp_appconfig.TagStruct = this;
                        tagLeft = temp_appconfig.Tag;
                    }
                    break;
                case 1:
                    //module_configuration
                    {
                        Lanrino.CommonPlatform.ParameterConfigurations.CP_ModuleConfiguration temp_module = sourcePtr as Lanrino.CommonPlatform.ParameterConfigurations.CP_ModuleConfiguration;
                        temp_module.TagStruct = this;
                        tagLeft = temp_module.Tag;
                    }
                    break;
                case 2:
                    //point_configuration
                    {
                        Lanrino.CommonPlatform.ParameterConfigurations.CP_PointConfiguration temp_point = sourcePtr as Lanrino.CommonPlatform.ParameterConfigurations.CP_PointConfiguration;
                        temp_point.TagStruct = this;
                        tagLeft = temp_point.Tag;
                    }
                    break;
                case 3:
                    //param_config
                    {
                        Lanrino.CommonPlatform.ParameterConfigurations.CP_ParameterConfiguration temp_param = sourcePtr as Lanrino.CommonPlatform.ParameterConfigurations.CP_ParameterConfiguration;
                        temp_param.TagStruct = this;
                        // Parameter tags must contain '~'. The text after the first '~' becomes
                        // tagRight, and a Tag without one makes splitTag[1] throw
                        // IndexOutOfRangeException. Text after a second '~' is dropped: "A~B~C"
                        // gives left "A" and right "B".
                        string[] splitTag = temp_param.Tag.Split('~');
                        tagLeft = splitTag[0];
                        tagRight = splitTag[1];
                    }
                    break;
                case 4:
                    //8500 map parameter
                    {
                        Lanrino.CommonPlatform.Maps.CP_8500MapParameter temp_map = sourcePtr as Lanrino.CommonPlatform.Maps.CP_8500MapParameter;
                        temp_map.TagStruct = this;
                        string[] splitTag = temp_map.Tag.Split('~');
                        tagLeft = splitTag[0];
                        // Map parameter tags may lack '~'. tagRight then stays null, so FullTag
                        // returns tagLeft alone and the tag sorts before same-left tags that have
                        // a right part.
                        if (splitTag.Length > 1)
                            tagRight = splitTag[1];
                    }
                    break;
                case 5:
                    //parameter configuration file
                    tagLeft = (sourcePtr as Lanrino.CommonPlatform.ParameterConfigurations.CP_ParameterConfigurationFile).Name;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the split form: tagLeft "A" and tagRight "B" give "A~B", and a null tagRight
        /// gives "A". CP_TagSet.Contains matches substrings against this value.
        /// </summary>
        public string FullTag()
        {
            if (tagRight != null)
                return tagLeft + "~" + tagRight;
            return tagLeft;
        }

        //Giant dictionary to figure out which types can be casted
        public static Dictionary<Type, int> typeDict = new Dictionary<Type, int>
        {
            { typeof(Lanrino.CommonPlatform.ParameterConfigurations.CP_ApplicationConfiguration), 0 },   
            { typeof(Lanrino.CommonPlatform.ParameterConfigurations.CP_ModuleConfiguration), 1 },
            { typeof(Lanrino.CommonPlatform.ParameterConfigurations.CP_PointConfiguration), 2 }, 
            { typeof(Lanrino.CommonPlatform.ParameterConfigurations.CP_ParameterConfiguration), 3 },
            { typeof(Lanrino.CommonPlatform.Maps.CP_8500MapParameter), 4},
            { typeof(Lanrino.CommonPlatform.ParameterConfigurations.CP_ParameterConfigurationFile), 5},
        };
    }
}
