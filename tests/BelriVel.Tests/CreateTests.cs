/*
 * Drives Helper.Create in a family document opened from an empty temporary .rfa file, then checks
 * which element it makes and where its path sketch lies. A wrapper fixes every argument except the
 * axis point, direction, angle and the two profiles, so each test varies only those. A second
 * profile turns the result from a Sweep into a SweptBlend, and an axis point gives an arc path.
 * Each test gets its own file, which Dispose deletes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Xunit;
using Application = Autodesk.Revit.ApplicationServices.Application;

namespace BelriVel.Tests
{
    /// <summary>Helper.Create in a family document of the Revit stand-in.</summary>
    public class CreateTests : IDisposable
    {
        static readonly List<XYZ> Basis = new List<XYZ> { new XYZ(0, 0, 1), new XYZ(1, 0, 0) };
        /// <summary>
        /// The GUID keeps the files apart, since xUnit builds a new instance, and so a new file and
        /// document, for each test.
        /// </summary>
        readonly string file = Path.Combine(Path.GetTempPath(), "CreateTests" + Guid.NewGuid() + ".rfa");
        readonly Document doc;

        public CreateTests()
        {
            File.WriteAllBytes(file, new byte[0]);
            doc = new Application("2024").OpenDocumentFile(file);
        }

        public void Dispose() => File.Delete(file);

        static List<XYZ> Square(double z) => new List<XYZ> { new XYZ(0, 0, z), new XYZ(1, 0, z), new XYZ(1, 1, z), new XYZ(0, 1, z) };

        ElementId Create(XYZ axisPoint, XYZ direction, double angle, List<XYZ> points1, List<XYZ> points2)
        {
            return Helper.Create(doc, Basis, axisPoint, direction, angle, new XYZ(), null, null, 0, 0, points1, points2, null, null, false, 0);
        }

        /// <summary>
        /// Reads the origin of the plane the path is sketched on, which the tests take as the place
        /// the sweep was moved to.
        /// </summary>
        static XYZ PathOrigin(Element sweep) => ((Sweep)sweep).PathSketch.SketchPlane.GetPlane().Origin;

        [Fact]
        public void AStraightExtrusionGivesASweepMovedToTheHeightOfItsProfile()
        {
            Element sweep = doc.GetElement(Create(null, new XYZ(0, 0, 1), 2, Square(1), null));

            Assert.IsType<Sweep>(sweep);
            Assert.True(PathOrigin(sweep).IsAlmostEqualTo(new XYZ(0, 0, 1)), PathOrigin(sweep).ToString());
        }

        [Fact]
        public void ASecondProfileGivesASweptBlend()
        {
            Assert.IsType<SweptBlend>(doc.GetElement(Create(null, new XYZ(0, 0, 1), 2, Square(0), Square(2))));
        }

        [Fact]
        public void ADownwardExtrusionIsMovedDownAndMirroredUp()
        {
            // The profile sits at z = 1 and the direction points down, yet the path origin is
            // expected at (0, 0, 1), the same as for the upward extrusion.
            Element sweep = doc.GetElement(Create(null, new XYZ(0, 0, -1), 2, Square(1), null));

            Assert.True(PathOrigin(sweep).IsAlmostEqualTo(new XYZ(0, 0, 1)), PathOrigin(sweep).ToString());
        }

        [Fact]
        public void AnExtrusionAlongYKeepsItsProfileAndIsMovedToIt()
        {
            // The square stands in the plane y = 1, across the Y direction; it must stay four
            // curves, with the path origin moved to y = 1.
            List<XYZ> square = new List<XYZ> { new XYZ(0, 1, 0), new XYZ(1, 1, 0), new XYZ(1, 1, 1), new XYZ(0, 1, 1) };
            Sweep sweep = (Sweep)doc.GetElement(Create(null, new XYZ(0, 1, 0), 2, square, null));

            Assert.Equal(4, sweep.ProfileSketch.Profile.Cast<CurveArray>().Single().Cast<Curve>().Count());
            Assert.True(PathOrigin(sweep).IsAlmostEqualTo(new XYZ(0, 1, 0)), PathOrigin(sweep).ToString());
        }

        [Fact]
        public void AnAxisPointGivesAnArcPath()
        {
            Sweep sweep = (Sweep)doc.GetElement(Create(new XYZ(-1, 0, 0), new XYZ(0, 0, 1), 90, Square(0), null));

            Assert.IsType<Arc>(sweep.PathSketch.Profile.Cast<CurveArray>().Single().Cast<Curve>().Single());
        }
    }
}
