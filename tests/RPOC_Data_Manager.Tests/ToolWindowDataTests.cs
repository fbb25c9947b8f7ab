/*
 * Tests tool-window data: extracting product and version from a definition file name, the ordered
 * parameter-to-tag list, the sorted tag set and its searches, linking configurations to
 * definitions, and turning value ranges into selection lists. The tag set must be sorted with
 * `quickSort` before `binarySearchTag` or `linkTags` is used.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Lanrino;
using Lanrino.CommonPlatform;
using Lanrino.CommonPlatform.Maps;
using Lanrino.CommonPlatform.ParameterConfigurations;
using Lanrino.CommonPlatform.ParameterDefinitions;
using RPOC_Data_Manager.Windows;
using Xunit;

namespace RPOC_Data_Manager.Tests
{
    public class ToolWindowDataTests
    {
        [Fact]
        public void DefinitionFileNameGivesProductAndVersionOrMarksTheDefault()
        {
            // The product is the text before the first underscore. The digits after V are grouped
            // in pairs with dots, so 010230 becomes 01.02.30. `FileName` has neither the directory
            // nor the extension.
            ConfigFileExtractor versioned = new ConfigFileExtractor("/data/Parameter Definitions/RPC_Std_V010230.xml");
            Assert.False(versioned.isDefault);
            Assert.Equal("RPC", versioned.productName);
            Assert.Equal("01.02.30", versioned.productVersion);
            Assert.Equal("RPC_Std_V010230", versioned.FileName);

            ConfigFileExtractor plain = new ConfigFileExtractor("/data/defaultParameterDefinition.xml");
            Assert.True(plain.isDefault);
            Assert.Null(plain.productVersion);

            // A name with a product but no V part is not the default, and it has no version.
            ConfigFileExtractor unversioned = new ConfigFileExtractor("/data/RPC_Std.xml");
            Assert.False(unversioned.isDefault);
            Assert.Equal("RPC", unversioned.productName);
            Assert.Null(unversioned.productVersion);
        }

        [Fact]
        public void ConverterListStaysOrderedAndFindsItemsByNumberAndTag()
        {
            RPOCtoCPList list = new RPOCtoCPList();
            // `binaryInsert` keeps the list in ascending order of `ParamNum` and keeps duplicates,
            // so 15 appears twice.
            foreach (int number in new[] { 120, 15, 1200, 15, 7 })
                list.binaryInsert(new RPOCtoCPItem() { ParamNum = number, tagLeft = "WELL", tagRight = number == 15 ? "SPEED" : "P" + number });

            Assert.Equal(new[] { 7, 15, 15, 120, 1200 }, list.itemList.Select(i => i.ParamNum));
            // `Tag` joins the left and right tags with '~'.
            Assert.Equal("WELL~P120", list.binarySearch(120).Tag());
            Assert.Null(list.binarySearch(121));
            Assert.Equal(2, list.FindTag("WELL~SPEED").Count);
            // With no match, `FindTag` returns null rather than an empty list.
            Assert.Null(list.FindTag("WELL~NONE"));
            // Matching is on the number's text: 120 and 1200 contain "12", while 7 and 15 do not.
            Assert.Equal(new[] { 120, 1200 }, list.listMatches("12").itemList.Select(i => i.ParamNum));
        }

        [Fact]
        public void SortedTagSetFindsTagsByNameAndLimitsContains()
        {
            CP_TagSet tags = new CP_TagSet();
            foreach (string tag in new[] { "PUMP~SPEED", "WELL~DEPTH", "PUMP~FILL", "WELL~SPEED", "ALARM~SPEED" })
                tags.tagDatabase.Add(new CP_Tag(new CP_ParameterConfiguration() { Tag = tag }, null));
            // A tag can wrap a map parameter as well as a configuration, and `sourcePtr` keeps
            // whichever object was passed in.
            tags.tagDatabase.Add(new CP_Tag(new CP_8500MapParameter() { Tag = "MAP~SPEED" }, null));
            tags.quickSort();

            Assert.Equal("PUMP~FILL", tags.binarySearchTag("PUMP~FILL").FullTag());
            Assert.Equal("WELL~SPEED", tags.binarySearchTag("WELL~SPEED").FullTag());
            Assert.Null(tags.binarySearchTag("PUMP~DEPTH"));
            Assert.IsType<CP_8500MapParameter>(tags.binarySearchTag("MAP~SPEED").sourcePtr);
            // Matching ignores case, and the second argument caps the count. Four tags contain
            // SPEED, so a limit of 2 gives 2 and a limit of 10 gives all 4.
            Assert.Equal(2, tags.Contains("speed", 2).Count);
            Assert.Equal(4, tags.Contains("speed", 10).Count);
        }

        [Fact]
        public void ConfigurationsLinkToTheirDefinitionsPastAModuleOrPointWithNone()
        {
            CP_ParameterDefinitionFile definition = new CP_ParameterDefinitionFile();
            definition.Application.AppID = 1;
            CP_ModuleDefinition moduleDefinition = new CP_ModuleDefinition() { ReplicationTypeNum = 2 };
            moduleDefinition.Parameter.Add(new CP_ParameterDefinition());
            definition.Application.Module.Add(moduleDefinition);
            CP_ParameterDefinitionSet definitions = new CP_ParameterDefinitionSet();
            definitions.ParamDefFiles.Add(definition);

            CP_ParameterConfigurationSet configurations = new CP_ParameterConfigurationSet();
            CP_ModuleConfiguration[] modules = new CP_ModuleConfiguration[2];
            foreach (int number in new[] { 9, 2 })
            {
                CP_ParameterConfigurationFile file = new CP_ParameterConfigurationFile();
                file.Application.AppID = 1;
                // Each module is stored at the index equal to the number of files added so far, so
                // module 9 lands at 0 and module 2 at 1.
                CP_ModuleConfiguration module = modules[configurations.ParamConfigFiles.Count] = new CP_ModuleConfiguration() { ReplicationTypeNum = number };
                module.Parameter.Add(new CP_ParameterConfiguration() { Tag = "M" + number + "~P" });
                CP_PointConfiguration point = new CP_PointConfiguration() { ReplicationTypeNum = 7 };
                point.Parameter.Add(new CP_ParameterConfiguration());
                module.Point.Add(point);
                file.Application.Module.Add(module);
                configurations.ParamConfigFiles.Add(file);
            }
            configurations.linkConfig2Def(definitions);

            // Only the module whose replication type (2) matches a definition module is linked.
            // Module 9 has no counterpart, and the point under module 2 has no point definition to
            // link to.
            Assert.Null(modules[0].Parameter[0].paramDefinition);
            Assert.Same(moduleDefinition.Parameter[0], modules[1].Parameter[0].paramDefinition);
            Assert.Null(modules[1].Point[0].Parameter[0].paramDefinition);

            CP_TagSet tags = new CP_TagSet();
            foreach (CP_ModuleConfiguration module in modules)
                tags.tagDatabase.Add(new CP_Tag(module.Parameter[0], module));
            tags.quickSort();
            tags.linkTags();
            // A tag whose configuration parameter has no definition ends up with no `pointerTag`.
            Assert.Null(tags.binarySearchTag("M9~P").pointerTag);
        }

        [Fact]
        public void ValueRangeBecomesSelectionsAtTheirValues()
        {
            ObservableCollection<string> filled = CP_ValueRangeSet.ToStringCollection("{AMERICAN(2)\\INTERNATIONAL(0)}", true);
            // With filling on, each name sits at the index of its value, and the unused value 1
            // becomes an empty string.
            Assert.Equal(new[] { "INTERNATIONAL", "", "AMERICAN" }, filled);
            // The names come back as OFF then ON, although the range lists ON first.
            Assert.Equal(new[] { "OFF", "ON" }, CP_ValueRangeSet.ToStringCollection("{ON(TRUE)\\OFF(FALSE)}", false));
        }
    }
}
