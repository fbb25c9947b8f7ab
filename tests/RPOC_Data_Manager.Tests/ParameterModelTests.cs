/*
 * Tests the parameter model: loading and linking the shipped default definition set, numbering new
 * definitions, converting values to and from RTU hex, expression evaluation, selecting parameters
 * to write, and creating parameters in a database. Most tests build a lone parameter with the `Of`
 * helper, which attaches a one-off definition and template so no definition file is needed. The
 * writable-list test switches the mode of the shared `ApplicationState` instance and puts it back
 * to UserMode in a finally block, because later tests see the same instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Lanrino.RPOC.ParameterDefinitions;
using Lanrino.RPOC.Parameters;
using RPOC_Data_Manager.ParameterViews;
using RPOC_Data_Manager.Utilities;
using Xunit;

namespace RPOC_Data_Manager.Tests
{
    public class ParameterModelTests
    {
        // The default definition as the program ships it, loaded the way the program loads a definition file.
        private static ParameterDefinitionSet LoadDefault()
        {
            // The XML must sit in the test output folder under the same relative directory and
            // file name the program uses, or `File.OpenRead` throws before any assertion runs.
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Globals.PARAMDEFDEFAULT_DIRECTORY, Globals.defaultParamDefFile + ".xml");
            using (FileStream stream = File.OpenRead(file))
                return (ParameterDefinitionSet)new XmlSerializer(typeof(ParameterDefinitionSet)).Deserialize(stream);
        }

        /// <summary>
        /// Gives a parameter numbered 1 whose definition, also numbered 1, points straight at a
        /// template of the given type and modifiers. Assigning `m_paramDef` directly skips any
        /// lookup through a definition set.
        /// </summary>
        private static Parameter Of(ParameterType type, ParameterModifier modifiers = ParameterModifier.None)
        {
            ParameterTemplate template = new ParameterTemplate() { Name = "t", ParamType = type, Modifiers = modifiers };
            return new Parameter() { Number = 1, m_paramDef = new ParameterDefinition() { Number = 1, parameterTemplate = template } };
        }

        [Fact]
        public void DefaultDefinitionLinksEveryDefinitionAndOneWithAMissingTemplateIsRemoved()
        {
            ParameterDefinitionSet definitions = LoadDefault();
            // `Clean` runs before linking, so the first assertion checks that a cleaned default
            // set links with an empty error list.
            definitions.Clean();
            Assert.Empty(definitions.linkDefiniton2Template());
            foreach (int number in new[] { 20, 31, 33, 206, 400, 420, 523, 524, 525, 526, 9980, 9986, 9992 })
                Assert.NotNull(definitions.Definitions.GetParameterDefinition(number).parameterTemplate);

            // Renaming the template and clearing the existing link forces `linkDefiniton2Template`
            // to resolve 420 again by name. That lookup fails, so the call reports exactly one
            // missing-template error and removes 420, and the lookup afterwards gives null.
            definitions.Definitions.GetParameterDefinition(420).Template = "NoSuchTemplate";
            definitions.Definitions.GetParameterDefinition(420).parameterTemplate = null;
            List<DataManagerError> errors = definitions.linkDefiniton2Template();
            Assert.Equal(Globals.errorCode.ERROR_MISSING_TEMPLATE, Assert.Single(errors).errCode);
            Assert.Null(definitions.Definitions.GetParameterDefinition(420));

            ParameterDefinitionSet noTemplates = new ParameterDefinitionSet();
            // A fresh set has no templates at all, so even the name "Byte" cannot be resolved: the
            // only definition gives one error and is removed, leaving the collection empty.
            noTemplates.Definitions.Add(new ParameterDefinition() { Number = 5, Template = "Byte" });
            Assert.Single(noTemplates.linkDefiniton2Template());
            Assert.Empty(noTemplates.Definitions);
        }

        [Fact]
        public void AnUnnumberedDefinitionTakesTheLowestFreeNumber()
        {
            ParameterDefinitionCollection definitions = new ParameterDefinitionCollection();
            definitions.Add(new ParameterDefinition() { Number = 3 });
            definitions.Add(new ParameterDefinition() { Number = 1 });
            ParameterDefinition added = new ParameterDefinition();
            ((Lanrino.RPOC.PropertyEditorLib.INotifyCollectionChange)definitions).NotifyAdd(added);
            Assert.Equal(2, added.Number);
        }

        [Theory]
        [InlineData(ParameterType.Word, ParameterModifier.None, "012C", "300")]
        [InlineData(ParameterType.Word, ParameterModifier.Signed, "FFFE", "-2")]
        [InlineData(ParameterType.Long, ParameterModifier.Bitmapped, "40410010", "10020200020")]
        [InlineData(ParameterType.Time, ParameterModifier.None, "01C209", "032:00:09")]
        [InlineData(ParameterType.Time, ParameterModifier.Time24, "0A1E05", "10:30:05")]
        [InlineData(ParameterType.Date, ParameterModifier.None, "1A0C1F", "12/31/2026")]
        public void ValueConvertsFromAndBackToRTUHex(ParameterType type, ParameterModifier modifiers, string hex, string value)
        {
            Parameter param = Of(type, modifiers);
            param.SetFromRTU(hex);
            Assert.Equal(value, param.Value);
            // A value loaded from RTU hex is not counted as a change, unlike text set through
            // `Value` in the next test.
            Assert.False(param.HasChanged);
            Assert.Equal(hex, param.ToRTU());
        }

        [Theory]
        [InlineData(ParameterType.Byte, ParameterModifier.None, "256")]
        [InlineData(ParameterType.Byte, ParameterModifier.Bitmapped, "9")]
        [InlineData(ParameterType.Time, ParameterModifier.Time24, "24:00:00")]
        [InlineData(ParameterType.Date, ParameterModifier.None, "13/01/2026")]
        public void TextTheTypeCannotHoldIsRejected(ParameterType type, ParameterModifier modifiers, string value)
        {
            Parameter param = Of(type, modifiers);
            param.Value = value;
            Assert.True(param.HasChanged);
            Assert.ThrowsAny<Exception>(() => param.ToRTU());
        }

        [Fact]
        public void ParserValidatesAndEvaluatesAnExpressionOverTwoParameters()
        {
            ParameterParser parser = new ParameterParser() { Expression = "(P20 + P31) / 2" };
            Assert.True(parser.ExpressionValidation());
            // Validation also collects the referenced parameter numbers, in the order they appear.
            Assert.Equal(new List<int> { 20, 31 }, parser.paramNumList);

            Parameter p20 = Of(ParameterType.Word), p31 = Of(ParameterType.Word), result = new Parameter();
            p20.Number = 20;
            p31.Number = 31;
            p20.SetFromRTU("000A");
            p31.SetFromRTU("0004");
            parser.addParameterToList(p20);
            parser.addParameterToList(p31);
            // `Evaluate` returns null on success and writes the result into `result`: (10 + 4) / 2
            // = 7.
            Assert.Null(parser.Evaluate(result));
            Assert.Equal("7", result.Value);
            List<Parameter> toRead = new List<Parameter> { p20 };
            // p20 is already in the list, so only p31 is appended, with no duplicate.
            new ParameterView() { param = result, Parser = parser }.generateUniqueListOfParameters(toRead, new List<ParameterView>());
            Assert.Equal(new[] { p20, p31 }, toRead);

            // As an unsigned Word, 0xFFF6 is 65526, so the divisor P31 - 65526 is 0. The exception
            // comes back as the return value of `Evaluate` rather than being thrown.
            p31.SetFromRTU("FFF6");
            parser.Expression = "P20 / (P31 - 65526)";
            Assert.True(parser.ExpressionValidation());
            Assert.IsType<DivideByZeroException>(parser.Evaluate(result));

            Assert.False(new ParameterParser() { Expression = "P20 + * P31" }.ExpressionValidation());
            Assert.False(new ParameterParser() { Expression = "(P20 + 1" }.ExpressionValidation());
            // The third expression has valid syntax but references no parameter, and it is still
            // rejected.
            Assert.False(new ParameterParser() { Expression = "2 + 3" }.ExpressionValidation());
        }

        [Fact]
        public void WritableListTakesChangedParametersTheSessionMayWrite()
        {
            // Every parameter gets a changed value so that only security and type decide what is
            // selected. The Command-type parameter is left out in both modes.
            Parameter sec2 = Of(ParameterType.Word), sec3 = Of(ParameterType.Word), command = Of(ParameterType.Command);
            sec3.m_paramDef.Security = SecurityLevel.Sec3;
            foreach (Parameter param in new[] { sec2, sec3, command })
                param.Value = "5";
            List<ParameterView> views = new List<ParameterView>();
            foreach (Parameter param in new[] { sec2, sec3, command })
                views.Add(new ParameterView() { Number = 1, param = param });
            ApplicationState state = ApplicationState.GetInstance();
            List<Parameter> written = new List<Parameter>();
            try
            {
                // In UserMode only the parameter at its default security qualifies. FSTMode adds
                // the Sec3 one.
                state.ApplicationMode = RDM_AppModeLevel.UserMode;
                views.ForEach(v => v.generateUniqueListOfRWParameters(written));
                Assert.Equal(new[] { sec2 }, written);

                written.Clear();
                state.ApplicationMode = RDM_AppModeLevel.FSTMode;
                views.ForEach(v => v.generateUniqueListOfRWParameters(written));
                Assert.Equal(new[] { sec2, sec3 }, written);
            }
            finally
            {
                state.ApplicationMode = RDM_AppModeLevel.UserMode;
            }
        }

        [Fact]
        public void CreateNewParameterAddsAKnownNumberOnceAndRefusesAnUnknownOne()
        {
            ParameterDatabase database = new ParameterDatabase() { parameterDefinitons = LoadDefault() };

            Parameter first = database.createNewParameter(400, true);
            Assert.Equal(400, first.Number);
            Assert.Equal(Globals.defaultEmptyParamValue, first.Value);
            // Asking again for a number that already exists returns the same instance and does not
            // add a second entry.
            Assert.Same(first, database.createNewParameter(400, true));
            Assert.Single(database.Parameters);

            // 401 has no definition in the default set, so nothing is created and the database
            // stays at one parameter.
            Assert.Null(database.createNewParameter(401, true));
            Assert.Single(database.Parameters);
        }
    }
}
