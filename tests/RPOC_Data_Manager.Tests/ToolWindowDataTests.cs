using System.Collections.ObjectModel;
using System.Linq;
using Lanrino;
using Lanrino.CommonPlatform;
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
            ConfigFileExtractor versioned = new ConfigFileExtractor("/data/Parameter Definitions/RPC_Std_V010230.xml");
            Assert.False(versioned.isDefault);
            Assert.Equal("RPC", versioned.productName);
            Assert.Equal("01.02.30", versioned.productVersion);
            Assert.Equal("RPC_Std_V010230", versioned.FileName);

            ConfigFileExtractor plain = new ConfigFileExtractor("/data/defaultParameterDefinition.xml");
            Assert.True(plain.isDefault);
            Assert.Null(plain.productVersion);
        }

        [Fact]
        public void ConverterListStaysOrderedAndFindsItemsByNumberAndTag()
        {
            RPOCtoCPList list = new RPOCtoCPList();
            foreach (int number in new[] { 120, 15, 1200, 15, 7 })
                list.binaryInsert(new RPOCtoCPItem() { ParamNum = number, tagLeft = "WELL", tagRight = number == 15 ? "SPEED" : "P" + number });

            Assert.Equal(new[] { 7, 15, 15, 120, 1200 }, list.itemList.Select(i => i.ParamNum));
            Assert.Equal("WELL~P120", list.binarySearch(120).Tag());
            Assert.Null(list.binarySearch(121));
            Assert.Equal(2, list.FindTag("WELL~SPEED").Count);
            Assert.Null(list.FindTag("WELL~NONE"));
            Assert.Equal(new[] { 120, 1200 }, list.listMatches("12").itemList.Select(i => i.ParamNum));
        }

        [Fact]
        public void SortedTagSetFindsTagsByNameAndLimitsContains()
        {
            CP_TagSet tags = new CP_TagSet();
            foreach (string tag in new[] { "PUMP~SPEED", "WELL~DEPTH", "PUMP~FILL", "WELL~SPEED", "ALARM~SPEED" })
                tags.tagDatabase.Add(new CP_Tag(new CP_ParameterConfiguration() { Tag = tag }, null));
            tags.quickSort();

            Assert.Equal("PUMP~FILL", tags.binarySearchTag("PUMP~FILL").FullTag());
            Assert.Equal("WELL~SPEED", tags.binarySearchTag("WELL~SPEED").FullTag());
            Assert.Null(tags.binarySearchTag("PUMP~DEPTH"));
            Assert.Equal(2, tags.Contains("speed", 2).Count);
            Assert.Equal(3, tags.Contains("speed", 10).Count);
        }

        [Fact]
        public void ValueRangeBecomesSelectionsAtTheirValues()
        {
            ObservableCollection<string> filled = CP_ValueRangeSet.ToStringCollection("{AMERICAN(2)\\INTERNATIONAL(0)}", true);
            Assert.Equal(new[] { "INTERNATIONAL", "", "AMERICAN" }, filled);
            Assert.Equal(new[] { "OFF", "ON" }, CP_ValueRangeSet.ToStringCollection("{ON(TRUE)\\OFF(FALSE)}", false));
        }
    }
}
