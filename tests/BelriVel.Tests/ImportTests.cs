/*
 * Calls Helper's private import steps by reflection on a family document opened from an empty
 * temporary .rfa file. One test checks how IFC property values become family parameters: a
 * built-in match, a shared parameter from the embedded file and a renamed duplicate, with values
 * that reach the family type once loaded into a project. Another checks that arc ends do not
 * depend on angle order. A third builds a mapped item by hand and checks the sweep, connector and
 * model line it yields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.DB;
using Xunit;
using Application = Autodesk.Revit.ApplicationServices.Application;

namespace BelriVel.Tests
{
    /// <summary>The import's private steps in a stand-in family document, called as CreateFamily calls them.</summary>
    public class ImportTests : IDisposable
    {
        readonly string file = Path.Combine(Path.GetTempPath(), "ImportTests" + Guid.NewGuid() + ".rfa");
        readonly Document familyDoc;

        public ImportTests()
        {
            File.WriteAllBytes(file, new byte[0]);
            familyDoc = new Application("2024").OpenDocumentFile(file);
        }

        public void Dispose() => File.Delete(file);

        /// <summary>
        /// Finds a private static Helper method by name and runs it. An overloaded name would make
        /// GetMethod throw, and a failure inside surfaces as TargetInvocationException.
        /// </summary>
        static object Call(string name, params object[] args)
        {
            return typeof(Helper).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
        }

        List<FamilyParameter> Parameters() => familyDoc.FamilyManager.Parameters.Cast<FamilyParameter>().ToList();

        [Fact]
        public void CreateParameterFillsBuiltInsAddsSharedOnesAndRenamesClashes()
        {
            // CreateFamily fills shared from the embedded parameter file before the import.
            foreach (string line in Properties.Resources.parameters.Split('\n').Where(l => l.StartsWith("PARAM")))
            {
                // The name is the third tab-separated field of each PARAM line. Helper.shared is
                // static, so these names stay in it for later tests.
                Helper.shared.Add(line.Split('\t')[2]);
            }
            List<ParametrEdit> edits = new List<ParametrEdit>();
            // Výrobce ends up in the built-in Manufacturer, Source_adu_file is in the shared file,
            // and Barva comes twice to force a rename.
            foreach (string line in new[] { "#1= IFCPROPERTYSINGLEVALUE('Výrobce',$,IFCLABEL('ACME'),$);", "#2= IFCPROPERTYSINGLEVALUE('Source_adu_file',$,IFCLABEL('jednotka.adu'),$);",
                "#3= IFCPROPERTYSINGLEVALUE('Barva',$,IFCLABEL('red'),$);", "#4= IFCPROPERTYSINGLEVALUE('Barva',$,IFCLABEL('blue'),$);" })
            {
                Call("CreateParameter", new IFCPROPERTYSINGLEVALUE(line), familyDoc, BuiltInParameterGroup.PG_IDENTITY_DATA, edits, false);
            }

            FamilyParameter adu = Parameters().Single(p => p.Definition.Name == "Source_adu_file");
            Assert.IsType<ExternalDefinition>(adu.Definition);
            Assert.Equal(StorageType.String, adu.StorageType);
            // The first five parameters are skipped, so only those added by these calls are
            // compared. Výrobce adds none because it fills a built-in, and the second Barva
            // becomes Barva_02.
            Assert.Equal(new[] { "Source_adu_file", "Barva", "Barva_02" }, Parameters().Skip(5).Select(p => p.Definition.Name));
            // Each added parameter is also logged in edits in the same order, the renamed one
            // under its new name.
            Assert.Equal(new[] { "Source_adu_file", "Barva", "Barva_02" }, edits.Select(e => e.Jmeno));
            Document project = familyDoc.Application.NewProjectDocument("");
            // Loading the family into a new project and reading its only type shows the values
            // were set on the family type, not just defined.
            Element type = project.GetElement(familyDoc.LoadFamily(project, new FamilyOption()).GetFamilySymbolIds().Single());
            Assert.Equal(new[] { "ACME", "jednotka.adu", "red", "blue" }, new[] { "Manufacturer", "Source_adu_file", "Barva", "Barva_02" }.Select(n => type.LookupParameter(n).AsString()));
        }

        [Fact]
        public void ATrimmedArcIsTheSameWhicheverWayItsAnglesCome()
        {
            // A diameter of 6.096 m gives a radius of 10 ft around the origin, in the XY plane.
            XYZ[] Ends(double angle1, double angle2)
            {
                // Normalize reduces each end to its direction from the centre, so only the angles
                // are compared.
                Curve arc = ((ModelCurve)Call("CreateModelCircle", familyDoc, new XYZ(), new XYZ(0, 0, 1), new XYZ(1, 0, 0), 6.096, angle1, angle2)).GeometryCurve;
                return new[] { arc.GetEndPoint(0).Normalize(), arc.GetEndPoint(1).Normalize() };
            }

            XYZ[] ends = Ends(30, 120);
            XYZ[] reversed = Ends(120, 30);
            // The ends are compared by index, so swapping the angles must not swap the start and
            // the end.
            Assert.True(ends[0].IsAlmostEqualTo(reversed[0]) && ends[1].IsAlmostEqualTo(reversed[1]), string.Join(" ", ends.Concat(reversed)));
        }

        [Fact]
        public void AMappedItemGivesItsSolidMovedToTheOriginWithItsConnectorAndItsLine()
        {
            Dictionary<string, object> e = new Dictionary<string, object>();
            // Entities are stored under their Kod, read by reflection, so one Add fits every
            // entity type.
            void Add(object entity) => e[(string)entity.GetType().GetProperty("Kod").GetValue(entity)] = entity;
            // A null or unknown code gives default, so a $ reference stays null.
            T Get<T>(string kod) => kod != null && e.TryGetValue(kod, out object entity) ? (T)entity : default(T);
            Add(new IFCCARTESIANPOINT("#1= IFCCARTESIANPOINT((0.,0.,0.));"));
            Add(new IFCDIRECTION("#2= IFCDIRECTION((0.,0.,1.));"));
            Add(new IFCDIRECTION("#3= IFCDIRECTION((1.,0.,0.));"));
            // The placement sits at the origin with #2 as Z and #3 as X; it also serves as the
            // map's origin and the solid's position.
            IFCAXIS2PLACEMENT3D placement = new IFCAXIS2PLACEMENT3D("#4= IFCAXIS2PLACEMENT3D(#1,#2,#3);");
            Add(new IFCCARTESIANPOINT("#5= IFCCARTESIANPOINT((0.,0.));"));
            IFCAXIS2PLACEMENT2D centre = new IFCAXIS2PLACEMENT2D("#6= IFCAXIS2PLACEMENT2D(#5,$);");
            IFCCIRCLEPROFILEDEF circle = new IFCCIRCLEPROFILEDEF("#7= IFCCIRCLEPROFILEDEF(.AREA.,$,#6,125.);");
            // The circle of 125 is extruded 304.8 along #2; the connector line below names this
            // solid, #8, in its first field.
            IFCEXTRUDEDAREASOLID solid = new IFCEXTRUDEDAREASOLID("#8= IFCEXTRUDEDAREASOLID(#7,#4,#2,304.8);");
            Add(new IFCCARTESIANPOINT("#9= IFCCARTESIANPOINT((304.8,0.,0.));"));
            // This polyline from the origin to (304.8, 0, 0) is the one model curve expected at
            // the end.
            IFCPOLYLINE polyline = new IFCPOLYLINE("#10= IFCPOLYLINE((#1,#9));");
            IFCSHAPEREPRESENTATION representation = new IFCSHAPEREPRESENTATION("#11= IFCSHAPEREPRESENTATION(#99,'Body','SweptSolid',(#8,#10));");
            IFCREPRESENTATIONMAP map = new IFCREPRESENTATIONMAP("#12= IFCREPRESENTATIONMAP(#4,#11);");
            Add(new IFCCARTESIANPOINT("#13= IFCCARTESIANPOINT((304.8,609.6,914.4));"));
            // With its directions $, the operator carries only the origin #13 and a scale of 1.
            IFCCARTESIANTRANSFORMATIONOPERATOR3D op = new IFCCARTESIANTRANSFORMATIONOPERATOR3D("#14= IFCCARTESIANTRANSFORMATIONOPERATOR3D($,$,#13,1.,$);");
            IFCMAPPEDITEM item = new IFCMAPPEDITEM("#15= IFCMAPPEDITEM(#12,#14);");
            KONEKTOR connector = new KONEKTOR("/*||(#8,e1,,250,0,,,,360,$)*/");

            // Each ...ST code is resolved to its object here. Entities never added to the
            // dictionary, such as the placement and the circle, are assigned directly.
            placement.IFCCARTESIANPOINT_1 = Get<IFCCARTESIANPOINT>(placement.IFCCARTESIANPOINT_1ST);
            placement.IFCDIRECTION_2 = Get<IFCDIRECTION>(placement.IFCDIRECTION_2ST);
            placement.IFCDIRECTION_3 = Get<IFCDIRECTION>(placement.IFCDIRECTION_3ST);
            centre.IFCCARTESIANPOINT_1 = Get<IFCCARTESIANPOINT>(centre.IFCCARTESIANPOINT_1ST);
            circle.IFCAXIS2PLACEMENT2D_3 = centre;
            solid.IFCCIRCLEPROFILEDEF_1 = circle;
            solid.IFCAXIS2PLACEMENT3D_2 = placement;
            solid.IFCDIRECTION_3 = Get<IFCDIRECTION>(solid.IFCDIRECTION_3ST);
            polyline.IFCCARTESIANPOINT_1 = polyline.IFCCARTESIANPOINT_1ST.Select(Get<IFCCARTESIANPOINT>).ToList();
            map.IFCSHAPEREPRESENTATION_2 = representation;
            op.IFCCARTESIANPOINT_3 = Get<IFCCARTESIANPOINT>(op.IFCCARTESIANPOINT_3ST);
            item.IFCREPRESENTATIONMAP_1 = map;
            item.IFCCARTESIANTRANSFORMATIONOPERATOR3D_2 = op;
            // CreateFamily's Volume of an extruded circle solid.
            Volume volume = new Volume(solid.Kod, placement.IFCCARTESIANPOINT_1.Point, null, solid.IFCDIRECTION_3.Direction, new List<XYZ> { placement.IFCDIRECTION_2.Direction, placement.IFCDIRECTION_3.Direction },
                solid.delka_4, centre.IFCCARTESIANPOINT_1.Point, null, circle.polomer_4, 0, null, null, null, null, false, 0);
            List<ElementId> ids = new List<ElementId>();

            // The item is passed both as the entity to build and in the mapped-item list; the
            // circle and trimmed-curve lists are empty.
            Call("CreateGeometryAndTransform", item, new List<Volume> { volume }, familyDoc, ids, new List<KONEKTOR> { connector },
                new List<IFCPOLYLINE> { polyline }, new List<IFCCIRCLE>(), new List<IFCMAPPEDITEM> { item }, new List<IFCTRIMMEDCURVE>());

            Sweep sweep = Assert.IsType<Sweep>(familyDoc.GetElement(ids.Single()));
            XYZ origin = sweep.PathSketch.SketchPlane.GetPlane().Origin;
            // (304.8, 609.6, 914.4) divided by 304.8 gives (1, 2, 3), so the path starts at the
            // operator's origin in feet.
            Assert.True(origin.IsAlmostEqualTo(new XYZ(1, 2, 3)), origin.ToString());
            Element duct = new FilteredElementCollector(familyDoc).OfClass(typeof(ConnectorElement)).Single();
            // The connector's fourth field, 250, is expected in this parameter divided by 304.8,
            // about 0.8202.
            Assert.Equal(250 / 304.8, duct.get_Parameter((BuiltInParameter)(-1133415L)).AsDouble(), 9);
            // Exactly one model curve means the polyline was drawn once.
            Assert.Single(new FilteredElementCollector(familyDoc).OfClass(typeof(ModelCurve)));
        }
    }
}
