/*
 * Checks Helper.Point, which reads the coordinate tuple of an IFC line, and Helper.GroupConverter,
 * which maps a property-set label to a Revit parameter group.
 */
using Autodesk.Revit.DB;
using Xunit;

namespace BelriVel.Tests
{
    public class HelperTests
    {
        /// <summary>
        /// Missing or unreadable coordinates give 0. With verze 0 numbers stay as written, and with
        /// verze 1 they are divided by 304.8, so 1200 becomes about 3.937 and 304.8 becomes 1.
        /// </summary>
        [Theory]
        [InlineData("#5= IFCDIRECTION((0.,0.,1.));", 0, 0, 0, 1)]
        [InlineData("#6= IFCCARTESIANPOINT((10.5,-20.));", 0, 10.5, -20, 0)]
        [InlineData("#7= IFCCARTESIANPOINT((7.));", 0, 7, 0, 0)]
        [InlineData("#8= IFCCARTESIANPOINT((1200.,304.8,x));", 1, 1200 / 304.8, 1, 0)]
        public void PointReadsTheTupleAfterTheSecondParenthesis(string line, int verze, double x, double y, double z)
        {
            XYZ point = Helper.Point(line, verze);

            Assert.Equal(x, point.X, 9);
            Assert.Equal(y, point.Y, 9);
            Assert.Equal(z, point.Z, 9);
        }

        [Fact]
        public void PointScalesMillimetresByTheFileUnit()
        {
            // With a unit of 0.001 and verze 1, 304.8 gives 304.8 / 304.8 × 0.001 = 0.001. The
            // setting is static, so it must go back to 1 even if the assert fails.
            CustomIndex.Jednotky = 0.001;
            try
            {
                Assert.Equal(0.001, Helper.Point("#9= IFCCARTESIANPOINT((304.8,0.,0.));", 1).X, 12);
            }
            finally
            {
                CustomIndex.Jednotky = 1;
            }
        }

        /// <summary>
        /// Labels must match exactly: a lowercase label or null falls to PG_IDENTITY_DATA, while
        /// Other gives INVALID.
        /// </summary>
        [Theory]
        [InlineData("Dimensions", BuiltInParameterGroup.PG_GEOMETRY)]
        [InlineData("Other", BuiltInParameterGroup.INVALID)]
        [InlineData("Electrical - Loads", BuiltInParameterGroup.PG_ELECTRICAL_LOADS)]
        [InlineData("Electrical - Lighting", BuiltInParameterGroup.PG_ELECTRICAL_LIGHTING)]
        [InlineData("plumbing", BuiltInParameterGroup.PG_IDENTITY_DATA)]
        [InlineData(null, BuiltInParameterGroup.PG_IDENTITY_DATA)]
        public void GroupConverterMatchesExactLabels(string label, BuiltInParameterGroup group)
        {
            Assert.Equal(group, Helper.GroupConverter(label));
        }
    }
}
