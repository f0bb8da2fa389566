/*
 * Tests for the STEP reader. Each test writes a small ISO-10303-21 file through Read, opens it as
 * a STEPFile, and checks what GetById, GetEntity and GetEntities return. The cases cover typed
 * entities linked by #references, unknown record names kept as UndefinedSTEPEntity with their
 * parsed values, and complex multi-part records. They also cover text split over lines, blanks and
 * tabs, real numbers under a decimal-comma culture, and records that refer to each other or cannot
 * be built. Each test reads its own file, so no state is shared.
 */
namespace Foundation.Tests
{
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using STEPStepper;
    using Xunit;
    using static STEPStepper.STEPEntity;

    public class P033_STEPStepperTests
    {
        /// <summary>
        /// Each call writes a new randomly named .stp file in the temp folder, so tests never read
        /// each other's data. The given record lines are placed between a fixed header and the
        /// closing section lines.
        /// </summary>
        static STEPFile Read(params string[] dataLines)
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".stp");
            File.WriteAllLines(file, new[] { "ISO-10303-21;", "HEADER;", "FILE_DESCRIPTION((''),'2;1');", "ENDSEC;", "DATA;" }
                .Concat(dataLines).Concat(new[] { "ENDSEC;", "END-ISO-10303-21;" }));
            return new STEPFile(file);
        }

        [Fact]
        public void ReadFile_GivesBackEntitiesAndValues()
        {
            // #6 has a name the reader has no type for, and #7 is a complex record: several parts
            // in one pair of parentheses.
            var step = Read(
                "#1=AXIS2_PLACEMENT_3D('axis',#2,#3,#4);",
                "#2=CARTESIAN_POINT('origin',(1.5,-2.,3.E-1));",
                "#3 = DIRECTION( 'x', ( 1., 0., 0. ) );",
                "#4=DIRECTION('y',(0.,1.,0.));",
                "#5=SURFACE_STYLE_USAGE(.BOTH.,$);",
                "#6=VENDOR_NOTE('free text');",
                "#7=( LENGTH_UNIT() NAMED_UNIT(*) SI_UNIT(.MILLI.,.METRE.) );");

            var axis = step.GetEntity<AXIS2_PLACEMENT_3D>();
            // The reference #2 resolves to the same object that GetById(2) returns, not an equal
            // copy.
            Assert.Same(step.GetById(2), axis.center);
            // "-2." reads as -2.0 and "3.E-1" reads as 0.3.
            Assert.Equal(new[] { 1.5, -2.0, 0.3 }, new[] { axis.center.x, axis.center.y, axis.center.z });
            // GetEntities yields pairs keyed by record id; the assert expects the two DIRECTION
            // records in id order, 3 then 4.
            Assert.Equal(new[] { 3, 4 }, step.GetEntities<DIRECTION>().Select(d => d.Key));
            Assert.Equal(1.0, axis.yAxis.y);
            // The enumeration text .BOTH. maps to STEPEnum.BOTH; the trailing $ is the unset
            // second value.
            Assert.Equal(STEPEnum.BOTH, ((SURFACE_STYLE_USAGE)step.GetById(5)).side);
            Assert.Equal("free text", ((UndefinedSTEPEntity)step.GetById(6)).data.Single());
            var unit = (ComplexSTEPEntity)step.GetById(7);
            Assert.Equal(3, unit.entities.Length);
            // The third part, SI_UNIT, has no typed class, so it stays undefined and holds its two
            // enumeration values in order.
            Assert.Equal(new object[] { STEPEnum.MILLI, STEPEnum.METRE }, ((UndefinedSTEPEntity)unit.entities[2]).data);
        }

        [Fact]
        public void ProductCategory_ListsItsProducts()
        {
            var step = Read(
                "#1=PRODUCT('bolt','Bolt','',(#3));",
                "#2=PRODUCT_RELATED_PRODUCT_CATEGORY('part','',(#1));",
                "#3=PRODUCT_CONTEXT('',#4,'mechanical');",
                "#4=APPLICATION_CONTEXT('design');");

            Assert.Same(step.GetById(1), ((PRODUCT_RELATED_PRODUCT_CATEGORY)step.GetById(2)).products.Single());
        }

        [Fact]
        public void RecordText_SpanningLines_GivesEachValueItsKind()
        {
            // The record spans two lines. The quoted text keeps its comma and parentheses, and ''
            // reads as one quote. Both $ and * become null, .FOO. becomes UNKNOWN_STEPENUM_VALUE,
            // and lower-case .t. becomes T. 12 stays an int, and -2.5E-1 becomes -0.25.
            var step = Read("#1=MY_RECORD('a, b (c) isn''t',$,*,", "  .FOO.,.t.,12,-2.5E-1);");

            Assert.Equal(new object[] { "a, b (c) isn't", null, null, STEPEnum.UNKNOWN_STEPENUM_VALUE, STEPEnum.T, 12, -0.25 },
                ((UndefinedSTEPEntity)step.GetById(1)).data);
        }

        [Fact]
        public void RecordLines_WithBlanksAroundThem_AreEachCached()
        {
            // Trailing spaces, a trailing tab and leading spaces surround the records; #4 refers
            // to the other three.
            var step = Read("#1=MY_RECORD(1);  ", "#2=MY_RECORD(2);\t", "  #3=MY_RECORD(3);", "#4=MY_RECORD(#1,#2,#3);");

            Assert.Equal(new object[] { 1 }, ((UndefinedSTEPEntity)step.GetById(1)).data);
            Assert.Equal(new object[] { 2 }, ((UndefinedSTEPEntity)step.GetById(2)).data);
            Assert.Equal(new object[] { 3 }, ((UndefinedSTEPEntity)step.GetById(3)).data);
            Assert.Equal(new[] { step.GetById(1), step.GetById(2), step.GetById(3) }, ((UndefinedSTEPEntity)step.GetById(4)).data);
        }

        [Fact]
        public void TabsBetweenValues_AreSkippedLikeSpaces()
        {
            // Reading runs on another task with a ten-second limit, so a read that never finishes
            // fails the test instead of blocking the run.
            var read = Task.Run(() => Read("\t#1=MY_RECORD(1,\t2,", "\t'a\tb');"));

            Assert.True(read.Wait(10000));
            // A tab outside quotes is skipped, but the one inside 'a\tb' is kept in the string.
            Assert.Equal(new object[] { 1, 2, "a\tb" }, ((UndefinedSTEPEntity)read.Result.GetById(1)).data);
        }

        [Fact]
        public void RealValues_ReadAlikeUnderACultureWithADecimalComma()
        {
            var culture = CultureInfo.CurrentCulture;
            // de-DE uses a comma as its decimal separator; the asserts require "1.5" to still read
            // as 1.5. The finally block puts back the thread's earlier culture for later tests.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(new object[] { 1.5, -0.25 }, ((UndefinedSTEPEntity)Read("#1=MY_RECORD(1.5,-2.5E-1);").GetById(1)).data);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void TypedValueInsideRecord_KeepsTheValuesAroundIt()
        {
            // POSITIVE_LENGTH_MEASURE(0.35) is a typed value inside a record; #4 mixes a nested
            // list and a typed value BAR(3) with plain values.
            var step = Read(
                "#1=CURVE_STYLE('',#2,POSITIVE_LENGTH_MEASURE(0.35),#3);",
                "#2=DRAUGHTING_PRE_DEFINED_CURVE_FONT('continuous');",
                "#3=COLOUR_RGB('',1.,0.,0.);",
                "#4=MY_LIST((1,2),BAR(3),4);");

            var style = (CURVE_STYLE)step.GetById(1);
            Assert.Equal("continuous", style.curveFont.font);
            Assert.Equal(0.35, style.lengthMeasure.value);
            // The reference after the typed value still resolves to #3, so the typed value used
            // exactly its own parentheses.
            Assert.Same(step.GetById(3), style.colour);
            var list = ((UndefinedSTEPEntity)step.GetById(4)).data;
            // A nested list comes back as an object array, and BAR(3) comes back as an undefined
            // entity whose data is { 3 }.
            Assert.Equal(new object[] { 1, 2 }, list[0]);
            Assert.Equal(new object[] { 3 }, ((UndefinedSTEPEntity)list[1]).data);
            Assert.Equal(4, list[2]);
        }

        [Fact]
        public void RecordsReferringToEachOther_AreBuiltWithTheBackReferenceNull()
        {
            // #1 and #2 refer to each other, and #3 refers to itself.
            var step = Read("#1=MY_NODE('a',#2);", "#2=MY_NODE('b',#1);", "#3=MY_NODE('c',#3);");

            var first = (UndefinedSTEPEntity)step.GetById(1);
            // #1 gets the built #2, but in #2 the reference back to #1 is null; the self-reference
            // in #3 is null too.
            Assert.Same(step.GetById(2), first.data[1]);
            Assert.Equal(new object[] { "b", null }, ((UndefinedSTEPEntity)step.GetById(2)).data);
            Assert.Equal(new object[] { "c", null }, ((UndefinedSTEPEntity)step.GetById(3)).data);
        }

        [Fact]
        public void RecordThatCannotBeBuilt_IsNullAndTheRestStillComeBack()
        {
            // The CARTESIAN_POINT gives its coordinates as integers, and #2 refers to #9, which
            // the file lacks.
            var step = Read("#1=CARTESIAN_POINT('',(0,0,0));", "#2=VERTEX_POINT('v',#9);");

            Assert.Null(step.GetById(1));
            Assert.Null(((VERTEX_POINT)step.GetById(2)).point);
            // Asking for an id the file has no record for gives null rather than an exception.
            Assert.Null(step.GetById(3));
        }
    }
}
