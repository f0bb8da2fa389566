/*
 * Checks the runtime helpers that rule code calls: fraction formatting, list and string utilities
 * that count positions from either end, math helpers, input dialogs routed to host hooks, and
 * model-state and geometry queries on Inventor documents. The Inventor tests share one
 * ApplicationObject and add fresh documents in each test. SetActive calls a non-public static
 * method by reflection and unwraps TargetInvocationException, so tests can assert on the real
 * exception type.
 */
using System;
using System.Reflection;
using Autodesk.iLogic.Runtime;
using Inventor;
using Xunit;

namespace ILogicRuntime.Tests
{
    public class P044_iLogicRuntimeTests
    {
        [Fact]
        public void MathStringRoundsToFractions()
        {
            // 1.3 is 5.2 quarters, rounded to 5, giving 1 1/4. 1.97 is 15.76 eighths, rounded to
            // 16, giving just 2. -0.4 is -3.2 eighths, giving -3/8 with the sign kept on the
            // fraction.
            Assert.Equal("1 1/4", MathString.RoundToFraction(1.3, 0.25, RoundingMethod.Round));
            Assert.Equal("2", MathString.RoundToFraction(1.97, 0.125, RoundingMethod.Round));
            Assert.Equal("-3/8", MathString.RoundToFraction(-0.4, 0.125, RoundingMethod.Round));
            // RoundUp takes 1.3 (2.6 halves) up to 3 halves, 1 1/2. RoundDown takes 1.2 (9.6
            // eighths) down to 9, 1 1/8, where Round would have given 1 1/4.
            Assert.Equal("1 1/2", MathString.RoundToFraction(1.3, 0.5, RoundingMethod.RoundUp));
            Assert.Equal("1 1/8", MathString.RoundToFraction(1.2, 0.125, RoundingMethod.RoundDown));
            // An exact fraction is written as one, while one third falls back to the decimal
            // 0.333.
            Assert.Equal("3/8", MathString.FormatAsFraction(0.375));
            Assert.Equal("0.333", MathString.FormatAsFraction(1.0 / 3));

            // An increment of 0.3 is refused, and the message names the Round to fraction
            // operation.
            var error = Assert.Throws<ArgumentException>(() => MathString.RoundToFraction(1.0, 0.3, RoundingMethod.Round));
            Assert.Contains("Round to fraction", error.Message);
        }

        [Fact]
        public void ListsRuntimeCountsPositionsFromEitherEnd()
        {
            object[] list = { "a", "b", "c", "d" };
            // Positions start at 1: the 2nd from the end of a,b,c,d is c.
            Assert.Equal("c", ListsRuntime.GetItem(list, RuntimeUtils.Direction.FromEnd, 2));
            // Both ends are inclusive: from the 2nd from the start to the 1st from the end gives
            // b, c, d.
            Assert.Equal(new object[] { "b", "c", "d" }, ListsRuntime.SubList(list, RuntimeUtils.Direction.FromStart, 2, RuntimeUtils.Direction.FromEnd, 1));

            // Remove and Insert take the array by ref and replace it. Removing the 1st from the
            // start returns a and leaves b,c,d, and inserting at the 1st from the end puts z last.
            Assert.Equal("a", ListsRuntime.Remove(ref list, RuntimeUtils.Direction.FromStart, 1));
            ListsRuntime.Insert(ref list, "z", RuntimeUtils.Direction.FromEnd, 1);
            Assert.Equal("b,c,d,z", ListsRuntime.Join(",", list));

            // A numeric sort compares int, string and double by value and keeps the original
            // objects. With false the order here is descending: 10, "2", 1.5.
            Assert.Equal(new object[] { 10, "2", 1.5 }, ListsRuntime.ListSort(new object[] { 10, "2", 1.5 }, ListsRuntime.SortType.Numeric, false));
            Assert.Equal(new object[] { "a", "B", "c" }, ListsRuntime.ListSort(new object[] { "c", "B", "a" }, ListsRuntime.SortType.IgnoreCase));
            // Position 0 is out of range because counting starts at 1.
            Assert.Throws<ArgumentOutOfRangeException>(() => ListsRuntime.GetItem(list, RuntimeUtils.Direction.FromStart, 0));
        }

        [Fact]
        public void StringRuntimeWritesValuesAsRuleCodeSeesThem()
        {
            // 0.1 + 0.2 is not exactly 0.3 as a double, yet it prints as 0.3. Nested arrays print
            // in braces, and null prints as nothing, which leaves the trailing ", ".
            Assert.Equal("{0.3, {2, x}, }", StringRuntime.ToString(new object[] { 0.1 + 0.2, new object[] { 2, "x" }, null }));
            Assert.Equal("1.5", StringRuntime.ToString(new DoubleForEquals(1.5)));
            Assert.Equal(2, StringRuntime.TextCount("abcabc", "bc"));
            // "Hello World" from the 4th character from the start (l) to the 5th from the end (W)
            // inclusive is "lo W".
            Assert.Equal("lo W", StringRuntime.ExtendedSubstring("Hello World", RuntimeUtils.Direction.FromStart, 4, RuntimeUtils.Direction.FromEnd, 5));
        }

        [Fact]
        public void LmiMathHelpers()
        {
            Assert.Equal(3.0, LmiMath.Ceil(2.1));
            // Sign0 gives 0 for zero and also for -2.5, as asserted.
            Assert.Equal(0, LmiMath.Sign0(0.0));
            Assert.Equal(0, LmiMath.Sign0(-2.5));
            Assert.Equal(7.0, LmiMath.MaxOfMany(3, 7, -1));
            Assert.Equal(-1.0, LmiMath.MinOfMany(3, 7, -1));
            Assert.True(LmiMath.EqualWithinTolerance(1.0, 1.0 + 1e-9));
            Assert.False(LmiMath.EqualWithinTolerance(1.0, 1.01, 0.001));
        }

        [Fact]
        public void InputDialogsGoToTheHostsHooksWithThePromptAsTitle()
        {
            string seenTitle = null;
            // The hook stores the title it is given and returns the opposite of choose1. Passing
            // false therefore yields true, showing that the hook's result is what InputRadioBox
            // returns.
            Autodesk.iLogic.Interfaces.RunDialogHost.InputRadioBox = (prompt, b1, b2, choose1, title) => { seenTitle = title; return !choose1; };
            try
            {
                Assert.True(RunDialogs.InputRadioBox("Long or short?", "Long", "Short", false));
                Assert.Equal("Long or short?", seenTitle);
                // Two identical button labels are refused with ArgumentException.
                Assert.Throws<ArgumentException>(() => RunDialogs.InputRadioBox("Which?", "Same", "Same"));
            }
            finally
            {
                // The hook is static host state; clearing it keeps this lambda from leaking into
                // other tests.
                Autodesk.iLogic.Interfaces.RunDialogHost.InputRadioBox = null;
            }
        }

        /// <summary>
        /// Shared by every Inventor test in this class; each test adds its own documents.
        /// </summary>
        private static readonly ApplicationObject App = new ApplicationObject();

        private static void SetActive(Document doc, string name)
        {
            // The method is non-public and static, so it is found with those binding flags and
            // invoked with a null target.
            MethodInfo set = typeof(ModelStateOperations).GetMethod("SetActiveModelStateName", BindingFlags.NonPublic | BindingFlags.Static);
            try
            {
                set.Invoke(null, new object[] { doc, name, App, "ThisDoc.ActiveModelState" });
            }
            catch (TargetInvocationException ex)
            {
                // Rethrowing the inner exception lets Assert.Throws see ArgumentException or
                // InvalidOperationException instead of the reflection wrapper, at the cost of the
                // original stack trace.
                throw ex.InnerException;
            }
        }

        [Fact]
        public void ModelStateOperationsReadsAndSetsTheActiveModelState()
        {
            var part = (PartDocumentObject)App.Documents.Add(DocumentTypeEnum.kPartDocumentObject);
            ((ModelStatesObject)part.ComponentDefinition.ModelStates).Add("Long");
            // Adding Long does not activate it; a new part still reads Primary.
            Assert.Equal("Primary", ModelStateOperations.GetActiveModelStateNameWithNoExceptions(part));

            SetActive(part, "Long");
            Assert.Equal("Long", ModelStateOperations.GetActiveModelStateNameWithNoExceptions(part));

            // Master is accepted as a name for the primary state, which then reads back as
            // Primary.
            SetActive(part, "Master");
            Assert.Equal("Primary", part.ModelStateName);

            // A state name the part does not have throws ArgumentException.
            Assert.Throws<ArgumentException>(() => SetActive(part, "Short"));
        }

        [Fact]
        public void ModelStatesThatCannotBeSetAreRefused()
        {
            var drawing = App.Documents.Add(DocumentTypeEnum.kDrawingDocumentObject);
            // Drawings are refused outright, and so is a part that has no added states, even when
            // asked for Primary.
            Assert.Throws<InvalidOperationException>(() => SetActive(drawing, "Primary"));

            var plainPart = App.Documents.Add(DocumentTypeEnum.kPartDocumentObject);
            Assert.Contains("no model states", Assert.Throws<InvalidOperationException>(() => SetActive(plainPart, "Primary")).Message);

            // A substitute-type state in an assembly is refused, and the active state stays
            // Primary after the failed attempt.
            var assembly = (AssemblyDocumentObject)App.Documents.Add(DocumentTypeEnum.kAssemblyDocumentObject);
            ((ModelStatesObject)assembly.ComponentDefinition.ModelStates).Add("Simple", ModelStateTypeEnum.kModelStateTypeSubstitute);
            Assert.Throws<InvalidOperationException>(() => SetActive(assembly, "Simple"));
            Assert.Equal("Primary", assembly.ModelStateName);
        }

        [Fact]
        public void GlobalScopeEditsAllModelStatesAndRestoresTheScope()
        {
            var part = (PartDocumentObject)App.Documents.Add(DocumentTypeEnum.kPartDocumentObject);
            var states = (ModelStatesObject)part.ComponentDefinition.ModelStates;
            states.Add("Long");
            // While the scope is alive, edits reach all model states. Disposing it restores
            // kModelStateEdit, which the last assertion checks.
            using (new ModelStatesGlobalScope(part))
            {
                Assert.Equal(MemberEditScopeEnum.kAllModelStates, states.MemberEditScope);
            }
            Assert.Equal(MemberEditScopeEnum.kModelStateEdit, states.MemberEditScope);
        }

        [Fact]
        public void GeometryGivesAWorkPointInDocumentUnits()
        {
            var part = (PartDocumentObject)App.Documents.Add(DocumentTypeEnum.kPartDocumentObject);
            part.ComponentDefinition.WorkPoints.Add("WP1", new PointObject(1.5, -2, 10));
            var geometry = new Geometry(part, App);

            var point = geometry.Point("WP1");
            // Each stored coordinate comes back multiplied by 10 in the document's units: 1.5, -2
            // and 10 become 15, -20 and 100.
            Assert.Equal(new[] { 15.0, -20.0, 100.0 }, new[] { point.X, point.Y, point.Z });

            var error = Assert.Throws<ArgumentException>(() => geometry.Point("WP2"));
            Assert.Contains("Geometry.Point", error.Message);
        }

        [Fact]
        public void GeometryGivesAUcsMatrixTheOriginOrRefusesAnUnknownName()
        {
            var part = (PartDocumentObject)App.Documents.Add(DocumentTypeEnum.kPartDocumentObject);
            // Given row by row, the rotation part has -1 at row 1, column 2, and the translation
            // column is (5, 0, 2.5).
            part.ComponentDefinition.UserCoordinateSystems.Add("UCS1", new MatrixObject(0, -1, 0, 5, 1, 0, 0, 0, 0, 0, 1, 2.5, 0, 0, 0, 1));
            var geometry = new Geometry(part, App);

            var matrix = geometry.Matrix("UCS1");
            // Translations are scaled by 10 (5 to 50, 2.5 to 25) while the rotation cell -1 is
            // unchanged.
            Assert.Equal(new[] { -1.0, 50.0, 25.0 }, new[] { matrix.Cell(1, 2), matrix.Cell(1, 4), matrix.Cell(3, 4) });
            // The name "origin" works without any UCS of that name and gives a matrix whose
            // Cell(1, 1) is 1.
            Assert.Equal(1.0, geometry.Matrix("origin").Cell(1, 1));

            var error = Assert.Throws<ArgumentException>(() => geometry.Matrix("UCS2"));
            // The error for an unknown UCS includes the document's display name.
            Assert.Contains(part.DisplayName, error.Message);
        }
    }
}
