/*
 * Exercises SettingSerializer. FetchSettings collects [Setting] members, both non-public ones and
 * those inside [SettingGroup] members, and Serialize writes the map as a JavaScript object
 * literal. Assertions compare whole strings, so they fix key order, value shapes and which members
 * are dropped. The tests also cover attribute options, culture-invariant numbers, rejected values,
 * client event handlers and dialog position pairs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Web.UI;
using Garvilor.Dnn.JQuery.UI;
using Xunit;

namespace Garvilor.Dnn.JQuery.Tests
{
    public class SettingSerializerTests
    {
        /// <summary>
        /// Max equals its DefaultValue and is left out. The expected output lists the remaining
        /// fields in declaration order, then the two properties.
        /// </summary>
        class Members : Control
        {
            [Setting("max"), DefaultValue(100.0)] public double Max = 100;
            /// <summary>
            /// Step is a private property, and it is still read. Its 0.5 differs from its
            /// DefaultValue of 1.0, so it is written.
            /// </summary>
            [Setting("step"), DefaultValue(1.0)] double Step { get { return 0.5; } }
            /// <summary>
            /// SliderRange.Range is written as true, DatePickerShowOn.Both as 'both',
            /// DialogPosition.Custom as 'Custom', and the AttributeTargets flags as their enum
            /// text.
            /// </summary>
            [Setting("range")] public SliderRange Range = SliderRange.Range;
            [Setting("showOn")] public DatePickerShowOn ShowOn = DatePickerShowOn.Both;
            [Setting("position")] public DialogPosition Position = DialogPosition.Custom;
            [Setting("targets")] public AttributeTargets Targets = AttributeTargets.Field | AttributeTargets.Property;
            /// <summary>
            /// A handler with an empty body does not appear in the output.
            /// </summary>
            [Setting("open")] public ClientEventHandler Open = new ClientEventHandler("e", "");
            /// <summary>
            /// The group's close handler lands in the same flat object as its owner's settings.
            /// </summary>
            [SettingGroup] public Group Handlers = new Group();
            /// <summary>
            /// The empty setting name falls back to the member name Title. Its null differs from
            /// the default "none", so it is written as null.
            /// </summary>
            [Setting(""), DefaultValue("none")] public string Title { get; set; }
        }

        class Group
        {
            [Setting("close")] internal ClientEventHandler Close = new ClientEventHandler("e", "go();");
        }

        class Values : Control
        {
            [Setting("all")] public Dictionary<string, int> All = new Dictionary<string, int> { { "a", 1 } };
            /// <summary>
            /// KeysOnly gives ['a'] and ValuesOnly gives [1], against {a:1} for the default mode.
            /// </summary>
            [Setting("keys", DictionarySerializationMode = DictionarySerializationMode.KeysOnly)] public Dictionary<string, int> Keys = new Dictionary<string, int> { { "a", 1 } };
            [Setting("values", DictionarySerializationMode = DictionarySerializationMode.ValuesOnly)] public Dictionary<string, int> Vals = new Dictionary<string, int> { { "a", 1 } };
            /// <summary>
            /// Omit drops the empty dictionary and list, while the default mode writes the empty
            /// list as [].
            /// </summary>
            [Setting("noMap", EmptyValueSerializationMode = EmptyValueSerializationMode.Omit)] public Dictionary<string, int> NoMap = new Dictionary<string, int>();
            [Setting("noList", EmptyValueSerializationMode = EmptyValueSerializationMode.Omit)] public List<int> NoList = new List<int>();
            [Setting("list")] public List<int> List = new List<int>();
            /// <summary>
            /// With CanContainBools, "True" and "FALSE" become true and false whatever their case,
            /// while "truly" stays a quoted string.
            /// </summary>
            [Setting("on", StringValueOptions = StringValueOptions.CanContainBools)] public string On = "True";
            [Setting("off", StringValueOptions = StringValueOptions.CanContainBools)] public string Off = "FALSE";
            [Setting("word", StringValueOptions = StringValueOptions.CanContainBools)] public string Word = "truly";
            /// <summary>
            /// DateOnly drops the time. Months are zero-based in the output, so March is written as
            /// 2: new Date(2010, 2, 4). The default mode keeps 14, 5, 0.
            /// </summary>
            [Setting("day", DateTimeSerializationMode = DateTimeSerializationMode.DateOnly)] public DateTime Day = new DateTime(2010, 3, 4, 14, 5, 0);
            [Setting("at")] public DateTime At = new DateTime(2010, 3, 4, 14, 5, 0);
            /// <summary>
            /// For ISettingSerializable values, IncludeSetting false drops the member, and true
            /// writes ToJson unquoted: shown:[1,2].
            /// </summary>
            [Setting("shown")] public Custom Shown = new Custom { IncludeSetting = true };
            [Setting("hidden")] public Custom Hidden = new Custom { IncludeSetting = false };
        }

        class Custom : ISettingSerializable
        {
            public bool IncludeSetting { get; set; }
            public string ToJson() { return "[1,2]"; }
        }

        [Fact]
        public void FetchSettingsReadsNamesDefaultsGroupsAndEnums()
        {
            var settings = SettingSerializer.FetchSettings(new Members());

            // A flags combination is written as the enum's own text, whose order differs between runtimes.
            Assert.Equal("{range:true,showOn:'both',position:'Custom',targets:'" + (AttributeTargets.Field | AttributeTargets.Property) + "',close:function(e){go();},step:0.5,Title:null}", SettingSerializer.Serialize(settings));
        }

        [Fact]
        public void FetchSettingsShapesCollectionsStringsDatesAndCustomValues()
        {
            var settings = SettingSerializer.FetchSettings(new Values());

            Assert.Equal("{all:{a:1},keys:['a'],values:[1],list:[],on:true,off:false,word:'truly',day:new Date(2010, 2, 4),at:new Date(2010, 2, 4, 14, 5, 0),shown:[1,2]}", SettingSerializer.Serialize(settings));
        }

        [Fact]
        public void SerializeWritesInvariantNumbersAndEncodedStrings()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal("[1.5,'it\\u0027s',null]", SettingSerializer.SerializeValue(new object[] { 1.5, "it's", null }));
            }
            finally
            {
                // The culture is restored so later tests on this thread are not affected.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void SerializeRejectsWhatItCannotWrite()
        {
            // An empty map serializes to an empty string, not to "{}".
            Assert.Equal("", SettingSerializer.Serialize(new Dictionary<string, object>()));
            Assert.Throws<ArgumentException>(() => SettingSerializer.SerializeValue(new object()));
            // A Hashtable with an int key is rejected, as is a plain object.
            Assert.Throws<ArgumentException>(() => SettingSerializer.SerializeValue(new Hashtable { { 1, 2 } }));
        }

        [Fact]
        public void ClientEventHandlersAreFunctionsWithPrefixFirst()
        {
            var handler = new ClientEventHandler("e", "go();");

            Assert.Equal("function(e){go();}", handler.ToString());
            // Wrapping a handler keeps its parameters and puts the new code before the wrapped
            // body.
            Assert.Equal("function(e){first();go();}", new ClientEventHandler(handler, "first();").ToString());
        }

        [Fact]
        public void DialogCustomPositionsArePairs()
        {
            // BottomRight becomes ['right','bottom'], horizontal first. A numeric offset stays
            // unquoted, as in ['center',120].
            Assert.Equal("['right','bottom']", SettingSerializer.SerializeValue(DialogCustomPosition.BottomRight.ToSetting()));
            Assert.Equal("['center',120]", SettingSerializer.SerializeValue(new DialogCustomPosition(DialogCustomPosition.AlignCenter, 120).ToSetting()));
        }
    }
}
