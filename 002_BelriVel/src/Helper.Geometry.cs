/*
 * Turns coordinate text into Revit points, builds swept solids in a family document from profile
 * loops and a path, and draws single model lines or circles/arcs in either a family or a project
 * document. Lengths given in millimetres become feet (Revit's internal unit) by dividing by 304.8,
 * then are scaled by the shared CustomIndex.Jednotky factor. Create takes points and curve lists
 * from callers, turns them into bottom and top curve loops, and makes a swept blend when more than
 * one profile was supplied, otherwise a plain sweep. After a plain sweep is made, Create moves,
 * mirrors and rotates it. CreateModelCircle also reads the shared QuamevoNew flag to choose how
 * its sketch plane is built.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Structure;
using static Autodesk.Revit.DB.SpecTypeId;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using Autodesk.Revit.ApplicationServices;
using System.Windows;
using WinForms = System.Windows.Forms;
using WinDrawing = System.Drawing;
using System.Globalization;
using System.Windows.Media.Media3D;

namespace BelriVel
{
    static partial class Helper
    {
        /// <summary>
        /// Reads up to three numbers from text shaped like "A(B(x, y, z))". X runs from the second
        /// '(' to the first ',', Y from there to the second ',', and Z from there to the first ')'.
        /// Any coordinate that cannot be found or parsed stays 0. For example, "P(Q(10, 20., 30))"
        /// gives 10, 20.0 and 30.
        /// </summary>
        public static XYZ Point(string line, int verze)
        {
            double X1 = 0;
            double Y1 = 0;
            double Z1 = 0;
            try
            {
                // If the second '(' is missing, CustomIndexOf returns -1, so the start becomes 0
                // and X is read from the beginning of the line. If the first ',' is missing, the
                // length is negative and Substring throws, which sends control to the single-value
                // fallback below.
                string s = line.Substring(CustomIndexOf(line, '(', 2) + 1, CustomIndexOf(line, ',', 1) - CustomIndexOf(line, '(', 2) - 1).Trim();
                // A trailing decimal point is completed, so "20." becomes "20.0" before parsing.
                if (s.EndsWith("."))
                {
                    s = s + "0";
                }

                // TryParse writes 0 on failure, so unparsable text gives 0 rather than an
                // exception. The invariant culture makes '.' the decimal separator whatever the
                // user's locale.
                double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out X1);
                try
                {
                    // With only one comma, CustomIndexOf(line, ',', 2) is -1, the length goes
                    // negative, and the catch below reads Y up to ')' instead, leaving Z at 0.
                    s = line.Substring(CustomIndexOf(line, ',', 1) + 1, CustomIndexOf(line, ',', 2) - CustomIndexOf(line, ',', 1) - 1).Trim();
                    if (s.EndsWith("."))
                    {
                        s = s + "0";
                    }

                    double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out Y1);
                    try
                    {
                        // If no ')' follows the second comma, this throws and the empty catch
                        // keeps X and Y, leaving Z at 0.
                        s = line.Substring(CustomIndexOf(line, ',', 2) + 1, CustomIndexOf(line, ')', 1) - CustomIndexOf(line, ',', 2) - 1).Trim();
                        if (s.EndsWith("."))
                        {
                            s = s + "0";
                        }

                        double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out Z1);
                    }
                    catch
                    {
                    }
                }
                catch
                {
                    // Two-value form "(x, y)": Y is taken between the first ',' and the first ')'.
                    try
                    {
                        s = line.Substring(CustomIndexOf(line, ',', 1) + 1, CustomIndexOf(line, ')', 1) - CustomIndexOf(line, ',', 1) - 1).Trim();
                        if (s.EndsWith("."))
                        {
                            s = s + "0";
                        }

                        double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out Y1);
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
                try
                {
                    // One-value form "(x)": with no comma at all, only X is read, between the
                    // second '(' and the first ')'.
                    string x = line.Substring(CustomIndexOf(line, '(', 2) + 1, CustomIndexOf(line, ')', 1) - CustomIndexOf(line, '(', 2) - 1).Trim();
                    if (x.EndsWith("."))
                    {
                        x = x + "0";
                    }
                    double.TryParse(x, NumberStyles.Any, CultureInfo.InvariantCulture, out X1);
                }
                catch
                {
                }
            }

            // Version 1 treats the parsed numbers as millimetres, so 304.8 becomes 1 × Jednotky.
            // Any other version returns the numbers unchanged.
            if (verze == 1)
            {
                return new XYZ(X1 / 304.8 * CustomIndex.Jednotky, Y1 / 304.8 * CustomIndex.Jednotky, Z1 / 304.8 * CustomIndex.Jednotky);
            }
            else
            {
                return new XYZ(X1, Y1, Z1);
            }
        }

        /// <summary>
        /// Returns the index of the position-th occurrence (1-based) of toFind, or -1 if there are
        /// fewer occurrences. Each search starts just after the previous hit. For "a,b,c" with
        /// position 2, it finds 1 and then 3. A position of 0 or less skips the loop and gives -1.
        /// </summary>
        public static int CustomIndexOf(string source, char toFind, int position)
        {
            int i = -1;
            for (int pos = 0; pos < position; pos++)
            {
                i = source.IndexOf(toFind, i + 1);

                if (i == -1) { break; }
            }
            return i;
        }

        /// <summary>
        /// Builds the bottom loops from points1, curveList1 and bottomCenter1, and the top loops
        /// from points2, curveList2 and bottomCenter2. The path is an arc when lineS is given,
        /// otherwise a straight line. The method returns the id of the new swept blend or sweep.
        /// basis needs at least two vectors.
        /// </summary>
        public static ElementId Create(Document famDoc, List<XYZ> basis, XYZ lineS, XYZ direction, double angle, XYZ point, XYZ bottomCenter1, XYZ bottomCenter2, double diameter1, double diameter2, List<XYZ> points1, List<XYZ> points2, List<CurveCL> curveList1, List<CurveCL> curveList2, bool color, double transparent)
        {
            // The two planes have opposite normals through point. profile1Plane only supplies the
            // direction of lineZ, and sp is the sketch plane the path is drawn on.
            Plane profile1Plane = Plane.CreateByNormalAndOrigin(basis[1].CrossProduct(basis[0]), point);
            Plane sp = Plane.CreateByNormalAndOrigin((basis[1] * -1).CrossProduct(basis[0]), point);
            Line lineZ = Line.CreateUnbound(point, profile1Plane.Normal);
            Arc arcL = null;

            Line lineX = Line.CreateUnbound(point, basis[0]);
            // Here angle is used as a length: angle × 1000 / 304.8 × Jednotky. For example, 2
            // gives about 6.56 × Jednotky feet along basis[0].
            lineX.MakeBound(0, angle * 1000 / 304.8 * CustomIndex.Jednotky);

            double IP = 0;
            CurveArrArray crvLoopsBottom = new CurveArrArray();
            CurveArrArray crvLoopsTop = new CurveArrArray();
            int numOfProfiles = 0;
            double poposunZ = 0;
            XYZ poposunZxyz = new XYZ();
            bool otocPrechodZ = false;

            if (lineS != null)
            {
                // Only lineS.X is used. lineZ is offset by -lineS.X with basis[0] as the reference
                // vector, and the origin of the resulting line becomes the arc centre. The arc's
                // radius is the distance from point to that centre.
                Line lineJ = lineZ.CreateOffset(-lineS.X, basis[0]) as Line;
                Plane planeJ = Plane.CreateByNormalAndOrigin((basis[1] * -1).CrossProduct(basis[0]), lineJ.Origin);
                try
                {
                    // In this branch angle is in degrees. The arc spans 0 to angle in the frame
                    // given by -basis[1] and basis[0].
                    arcL = Arc.Create(lineJ.Origin, point.DistanceTo(lineJ.Origin), 0, angle * Math.PI / 180, basis[1].Normalize() * -1, basis[0].Normalize());
                }
                catch
                {
                    // If the explicit-axes call throws, the arc is built in planeJ's own frame
                    // instead. It starts at 90° so that the span is still angle degrees.
                    arcL = Arc.Create(planeJ, point.DistanceTo(lineJ.Origin), Math.PI / 2, (angle + 90) * Math.PI / 180);
                }
            }

            if (points1 != null)
            {
                CurveArray crvLoop1 = new CurveArray();
                // The loop is appended before it is filled. CurveArrArray holds a reference to it,
                // so the edges added below land in the bottom profile.
                crvLoopsBottom.Append(crvLoop1);
                for (int i = 0; i < points1.Count; i++)
                {
                    Line line1;
                    // The profile is flattened to z = 0, using X,Y for ±Z directions, Z,Y for the X
                    // direction and Z,X for the Y direction. The first point's coordinate along the
                    // direction is kept in poposunZ, so the sweep can be moved back into place
                    // afterwards. A direction other than these four axes adds no edges.
                    if (direction.IsAlmostEqualTo(new XYZ(0, 0, 1)))
                    {
                        poposunZ = points1[0].Z;
                        poposunZxyz = new XYZ(points1[0].X, points1[0].Y, 0);

                        // Each point connects to the next, and the last point connects back to the
                        // first, so the polygon is closed. For example, 4 points give 4 edges.
                        if (i != points1.Count - 1)
                        {
                            line1 = Line.CreateBound(new XYZ(points1[i].X, points1[i].Y, 0), new XYZ(points1[i + 1].X, points1[i + 1].Y, 0));
                        }
                        else
                        {
                            line1 = Line.CreateBound(new XYZ(points1[i].X, points1[i].Y, 0), new XYZ(points1[0].X, points1[0].Y, 0));
                        }
                        crvLoop1.Append(line1);
                    }
                    else if (direction.IsAlmostEqualTo(new XYZ(0, 0, -1)))
                    {
                        // Flags the sweep to be mirrored about the world XY plane after it is
                        // built. This is done for the -Z and +X directions only.
                        otocPrechodZ = true;

                        poposunZ = -points1[0].Z;
                        poposunZxyz = new XYZ(points1[0].X, points1[0].Y, 0);

                        if (i != points1.Count - 1)
                        {
                            line1 = Line.CreateBound(new XYZ(points1[i].X, points1[i].Y, 0), new XYZ(points1[i + 1].X, points1[i + 1].Y, 0));
                        }
                        else
                        {
                            line1 = Line.CreateBound(new XYZ(points1[i].X, points1[i].Y, 0), new XYZ(points1[0].X, points1[0].Y, 0));
                        }
                        crvLoop1.Append(line1);
                    }
                    else if (direction.IsAlmostEqualTo(new XYZ(1, 0, 0)))
                    {
                        otocPrechodZ = true;

                        // For the X and Y directions, the straight path is replaced by one along
                        // that world axis, with the same length.
                        lineX = Line.CreateUnbound(point, new XYZ(1, 0, 0));
                        lineX.MakeBound(0, angle * 1000 / 304.8 * CustomIndex.Jednotky);

                        poposunZ = points1[0].X;
                        poposunZxyz = new XYZ(points1[0].Z, points1[0].Y, 0);

                        if (i != points1.Count - 1)
                        {
                            line1 = Line.CreateBound(new XYZ(points1[i].Z, points1[i].Y, 0), new XYZ(points1[i + 1].Z, points1[i + 1].Y, 0));
                        }
                        else
                        {
                            line1 = Line.CreateBound(new XYZ(points1[i].Z, points1[i].Y, 0), new XYZ(points1[0].Z, points1[0].Y, 0));
                        }
                        crvLoop1.Append(line1);
                    }
                    else if (direction.IsAlmostEqualTo(new XYZ(0, 1, 0)))
                    {
                        lineX = Line.CreateUnbound(point, new XYZ(0, 1, 0));
                        lineX.MakeBound(0, angle * 1000 / 304.8 * CustomIndex.Jednotky);

                        poposunZ = points1[0].Y;
                        poposunZxyz = new XYZ(points1[0].Z, points1[0].X, 0);

                        if (i != points1.Count - 1)
                        {
                            line1 = Line.CreateBound(new XYZ(points1[i].Z, points1[i].X, 0), new XYZ(points1[i + 1].Z, points1[i + 1].X, 0));
                        }
                        else
                        {
                            line1 = Line.CreateBound(new XYZ(points1[i].Z, points1[i].X, 0), new XYZ(points1[0].Z, points1[0].X, 0));
                        }
                        crvLoop1.Append(line1);
                    }
                }
                // One count per supplied list, even when the list is empty. The count decides
                // between a swept blend and a sweep.
                numOfProfiles++;
            }
            if (points2 != null)
            {
                CurveArray crvLoop2 = new CurveArray();
                crvLoopsTop.Append(crvLoop2);
                for (int i = 0; i < points2.Count; i++)
                {
                    Line line2;
                    // Unlike points1, the top points are used as given, without any flattening.
                    if (i != points2.Count - 1)
                    {
                        line2 = Line.CreateBound(points2[i], points2[i + 1]);
                    }
                    else
                    {
                        line2 = Line.CreateBound(points2[i], points2[0]);
                    }
                    crvLoop2.Append(line2);
                }
                numOfProfiles++;
            }

            if (curveList1 != null)
            {
                CurveArray crvLoop1 = new CurveArray();
                crvLoopsBottom.Append(crvLoop1);
                // Each CurveCL adds either straight edges from its Points or an arc from
                // PartCircle. Points takes precedence when both are set.
                foreach (CurveCL curve in curveList1)
                {
                    if (curve.Points != null)
                    {
                        // Three or more points form a closed polygon. Exactly two points add a
                        // single open edge, so neighbouring CurveCL entries must join up to close
                        // the loop.
                        if (curve.Points.Count > 2)
                        {
                            for (int i = 0; i < curve.Points.Count; i++)
                            {
                                Line line1;
                                if (i != curve.Points.Count - 1)
                                {
                                    line1 = Line.CreateBound(curve.Points[i], curve.Points[i + 1]);
                                }
                                else
                                {
                                    line1 = Line.CreateBound(curve.Points[i], curve.Points[0]);
                                }
                                crvLoop1.Append(line1);
                            }
                        }
                        else
                        {
                            Line line1 = Line.CreateBound(curve.Points[0], curve.Points[1]);
                            crvLoop1.Append(line1);
                        }
                    }
                    else if (curve.PartCircle != null)
                    {
                        Plane arcPlane = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, curve.PartCircle.Point);
                        // A reversed range is mirrored past Angle1. For example, Angle1 90 and
                        // Angle2 30 become 90 to 150. The new value is written into the shared
                        // PartCircle object, so later users see it.
                        if (curve.PartCircle.Angle2 < curve.PartCircle.Angle1)
                        {
                            curve.PartCircle.Angle2 = curve.PartCircle.Angle1 + (curve.PartCircle.Angle1 - curve.PartCircle.Angle2);
                        }

                        // IP keeps Angle1 of the last arc seen. It becomes the start angle of the
                        // circular profiles built from bottomCenter1 and bottomCenter2.
                        IP = curve.PartCircle.Angle1;

                        // The arc lies in a horizontal plane at the PartCircle point. Its radius
                        // is half the diameter: mm / 304.8 × Jednotky / 2.
                        Arc arc1 = Arc.Create(arcPlane, (curve.PartCircle.Diameter / 304.8) * CustomIndex.Jednotky / 2,
                            curve.PartCircle.Angle1 * (Math.PI / 180), curve.PartCircle.Angle2 * (Math.PI / 180));
                        crvLoop1.Append(arc1);
                    }
                }
                numOfProfiles++;
            }

            if (curveList2 != null)
            {
                CurveArray crvLoop2 = new CurveArray();
                crvLoopsTop.Append(crvLoop2);
                foreach (CurveCL curve in curveList2)
                {
                    if (curve.Points != null)
                    {
                        if (curve.Points.Count > 2)
                        {
                            for (int i = 0; i < curve.Points.Count; i++)
                            {
                                Line line2;
                                if (i != curve.Points.Count - 1)
                                {
                                    line2 = Line.CreateBound(curve.Points[i], curve.Points[i + 1]);
                                }
                                else
                                {
                                    line2 = Line.CreateBound(curve.Points[i], curve.Points[0]);
                                }
                                crvLoop2.Append(line2);
                            }
                        }
                        else
                        {
                            Line line1 = Line.CreateBound(curve.Points[0], curve.Points[1]);
                            crvLoop2.Append(line1);
                        }
                    }
                    else if (curve.PartCircle != null)
                    {
                        Plane arcPlane = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, curve.PartCircle.Point);
                        if (curve.PartCircle.Angle2 < curve.PartCircle.Angle1)
                        {
                            curve.PartCircle.Angle2 = curve.PartCircle.Angle1 + (curve.PartCircle.Angle1 - curve.PartCircle.Angle2);
                        }

                        // This overwrites any value set from curveList1, so the top list's last
                        // arc decides IP whenever it has one.
                        IP = curve.PartCircle.Angle1;

                        Arc arc2 = Arc.Create(arcPlane, (curve.PartCircle.Diameter / 304.8) * CustomIndex.Jednotky / 2,
                            curve.PartCircle.Angle1 * (Math.PI / 180), curve.PartCircle.Angle2 * (Math.PI / 180));
                        crvLoop2.Append(arc2);
                    }
                }
                numOfProfiles++;
            }


            if (bottomCenter1 != null)
            {
                // A full circle is added as two half arcs split at IP, from IP to IP+180° and from
                // IP+180° to IP+360°. diameter1 × 1000 / 304.8 × Jednotky is used directly as the
                // radius.
                Plane profile3Plane = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, bottomCenter1);
                Arc arc1 = Arc.Create(profile3Plane,
                    diameter1 * 1000 / 304.8 * CustomIndex.Jednotky,
                    IP * (Math.PI / 180),
                    (IP + 180) * (Math.PI / 180));

                Arc arc2 = Arc.Create(profile3Plane,
                    diameter1 * 1000 / 304.8 * CustomIndex.Jednotky,
                    (IP + 180) * (Math.PI / 180),
                    (IP + 360) * (Math.PI / 180));

                CurveArray crv3 = new CurveArray();

                crv3.Append(arc1);
                crv3.Append(arc2);

                crvLoopsBottom.Append(crv3);
                numOfProfiles++;
            }

            if (bottomCenter2 != null)
            {
                // This is the same two-half circle as above, centred at bottomCenter2, sized by
                // diameter2, and added to the top loops.
                Plane profile3Plane = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, bottomCenter2);
                Arc arc1 = Arc.Create(profile3Plane,
                   diameter2 * 1000 / 304.8 * CustomIndex.Jednotky,
                   IP * (Math.PI / 180),
                   (IP + 180) * (Math.PI / 180));

                Arc arc2 = Arc.Create(profile3Plane,
                    diameter2 * 1000 / 304.8 * CustomIndex.Jednotky,
                    (IP + 180) * (Math.PI / 180),
                    (IP + 360) * (Math.PI / 180));

                CurveArray crv3 = new CurveArray();

                crv3.Append(arc1);
                crv3.Append(arc2);

                crvLoopsTop.Append(crv3);
                numOfProfiles++;
            }

            // path is used only by the plain sweep. The swept blend below is given arcL or lineX
            // directly.
            CurveArray path = new CurveArray();
            if (arcL != null)
            {
                path.Append(arcL);
            }
            else
            {
                path.Append(lineX);
            }

            // Both profiles are always created, even if the top array received no loops.
            SweepProfile profileBase = famDoc.Application.Create.NewCurveLoopsProfile(crvLoopsBottom);
            SweepProfile profileTop = famDoc.Application.Create.NewCurveLoopsProfile(crvLoopsTop);

            // Two or more counted profiles give a swept blend from bottom to top. Otherwise only
            // the bottom profile is swept.
            if (numOfProfiles > 1)
            {
                SweptBlend sb = null;
                if (lineS != null)
                {
                    sb = famDoc.FamilyCreate.NewSweptBlend(true, arcL, SketchPlane.Create(famDoc, sp), profileBase, profileTop);
                }
                else
                {
                    sb = famDoc.FamilyCreate.NewSweptBlend(true, lineX, SketchPlane.Create(famDoc, sp), profileBase, profileTop);
                }

                // color assigns fixed material and subcategory ids when those parameters exist. It
                // also ties visibility to the family parameter with id 1287207, if the family has
                // one.
                if (color)
                {
                    if (sb.get_Parameter(BuiltInParameter.MATERIAL_ID_PARAM) != null)
                    {
                        sb.get_Parameter(BuiltInParameter.MATERIAL_ID_PARAM).Set(new ElementId(1275958));
                    }

                    if (sb.get_Parameter(BuiltInParameter.FAMILY_ELEM_SUBCATEGORY) != null)
                    {
                        sb.get_Parameter(BuiltInParameter.FAMILY_ELEM_SUBCATEGORY).Set(new ElementId(1275955));
                    }
                    
                    FamilyParameter fp = famDoc.FamilyManager.Parameters.OfType<FamilyParameter>().FirstOrDefault(a => a.Id.IntegerValue() == 1287207);
                    if (fp != null)
                    {
                        famDoc.FamilyManager.AssociateElementParameterToFamilyParameter(sb.get_Parameter(BuiltInParameter.IS_VISIBLE_PARAM), fp);
                    }
                }

                // The swept blend is returned here, so the move, mirror and rotation below apply
                // only to plain sweeps.
                return sb.Id;
            }

            // The profile is placed at the start of the path, with no particular profile curve
            // chosen (index 0).
            Sweep s = famDoc.FamilyCreate.NewSweep(true, path, SketchPlane.Create(famDoc, sp), profileBase, 0, ProfilePlaneLocation.Start);
            if (color)
            {
                if (s.get_Parameter(BuiltInParameter.MATERIAL_ID_PARAM) != null)
                {
                    s.get_Parameter(BuiltInParameter.MATERIAL_ID_PARAM).Set(new ElementId(1275958));
                }

                if (s.get_Parameter(BuiltInParameter.FAMILY_ELEM_SUBCATEGORY) != null)
                {
                    s.get_Parameter(BuiltInParameter.FAMILY_ELEM_SUBCATEGORY).Set(new ElementId(1275955));
                }
                    
                FamilyParameter fp = famDoc.FamilyManager.Parameters.OfType<FamilyParameter>().FirstOrDefault(a => a.Id.IntegerValue() == 1287207);
                if (fp != null)
                {
                    famDoc.FamilyManager.AssociateElementParameterToFamilyParameter(s.get_Parameter(BuiltInParameter.IS_VISIBLE_PARAM), fp);
                }
            }
            
            // Both branches move the sweep by poposunZ × lineX.Direction. MakeBound gets a
            // positive length in each, with the sign carried by the direction instead. For
            // example, poposunZ -2 runs 2 along -Direction. A zero offset skips the move.
            if (poposunZ != 0)
            {
                if (poposunZ < 0)
                {
                    Line lineZ1 = Line.CreateUnbound(poposunZxyz, -lineX.Direction);
                    lineZ1.MakeBound(0, -poposunZ);
                    XYZ pointZ = lineZ1.GetEndPoint(1);
                    ElementTransformUtils.MoveElement(famDoc, s.Id, pointZ - poposunZxyz);
                }
                else
                {
                    Line lineJZ = Line.CreateUnbound(poposunZxyz, lineX.Direction);
                    lineJZ.MakeBound(0, poposunZ);
                    XYZ pointJZ = lineJZ.GetEndPoint(1);
                    ElementTransformUtils.MoveElement(famDoc, s.Id, pointJZ - poposunZxyz);
                }
            }

            if (otocPrechodZ)
            {
                // The mirror acts on the element itself (copy is false) about the world XY plane
                // through the origin.
                ElementTransformUtils.MirrorElements(famDoc, new List<ElementId>() { s.Id }, Plane.CreateByNormalAndOrigin(new XYZ(0, 0, 1), new XYZ()), false);
            }

            try
            {
                // The profile plane's Y axis is its normal × XVec. When the path plane's normal
                // equals the opposite of that axis, the sweep is turned 180° about the basis[0]
                // axis through point. Any exception here leaves the sweep unrotated.
                Plane pathplane = s.PathSketch.SketchPlane.GetPlane();
                Plane profileplane = s.ProfileSketch.SketchPlane.GetPlane();
                XYZ profileY = profileplane.Normal.CrossProduct(profileplane.XVec);
                if (pathplane.Normal.IsAlmostEqualTo(-profileY))
                {
                    ElementTransformUtils.RotateElement(famDoc, s.Id, Line.CreateUnbound(point, basis[0]), Math.PI);
                }
            }
            catch
            {

            }
            

            return s.Id;
        }

        /// <summary>
        /// Draws a straight model line from p1 to p2 and returns it. It returns null when the two
        /// points are 0.1 or less apart after × 304.8, so very short segments are skipped.
        /// </summary>
        private static ModelCurve CreateModelLine(Document doc, XYZ p1, XYZ p2)
        {
            if (p1.DistanceTo(p2) * 304.8 > 0.1)
            {
                Line locationCurve = Line.CreateBound(p1, p2);

                // yPlane's XVec is perpendicular to the line. Using it as the normal of xPlane
                // through p1 gives a sketch plane that contains the whole line, which
                // NewModelCurve requires.
                Plane yPlane = Plane.CreateByNormalAndOrigin(locationCurve.Direction, p1);
                Plane xPlane = Plane.CreateByNormalAndOrigin(yPlane.XVec, p1);

                SketchPlane sketchPlane = SketchPlane.Create(doc, xPlane);
                ModelCurve modelCurve;

                // Family documents create curves through FamilyCreate and project documents
                // through Create. Both branches then apply the same fixed line style id.
                if (doc.IsFamilyDocument)
                {
                    modelCurve = doc.FamilyCreate.NewModelCurve(locationCurve, sketchPlane);
                    if (modelCurve.get_Parameter(BuiltInParameter.BUILDING_CURVE_GSTYLE) != null)
                    {
                        modelCurve.get_Parameter(BuiltInParameter.BUILDING_CURVE_GSTYLE).Set(new ElementId(649206));
                    }

                    if (modelCurve.get_Parameter(BuiltInParameter.ELEMENT_IS_REFERENCE_LINE) != null)
                    {
                        // Setting ELEMENT_IS_REFERENCE_LINE to 0 keeps the curve an ordinary model
                        // line rather than a reference line.
                        modelCurve.get_Parameter(BuiltInParameter.ELEMENT_IS_REFERENCE_LINE).Set(0);
                    }

                    return modelCurve;
                }

                modelCurve = doc.Create.NewModelCurve(locationCurve, sketchPlane);

                if (modelCurve.get_Parameter(BuiltInParameter.BUILDING_CURVE_GSTYLE) != null)
                {
                    modelCurve.get_Parameter(BuiltInParameter.BUILDING_CURVE_GSTYLE).Set(new ElementId(649206));
                }

                if (modelCurve.get_Parameter(BuiltInParameter.ELEMENT_IS_REFERENCE_LINE) != null)
                {
                    modelCurve.get_Parameter(BuiltInParameter.ELEMENT_IS_REFERENCE_LINE).Set(0);
                }

                return modelCurve;
            }

            return null;
        }

        /// <summary>
        /// Draws a model circle or arc centred at center. The radius argument is halved and scaled
        /// × 1000 / 304.8 × Jednotky. It returns null when the size test fails or when any step
        /// throws.
        /// </summary>
        private static ModelCurve CreateModelCircle(Document doc, XYZ center, XYZ xAxis, XYZ yAxis, double radius, double angle1 = 0, double angle2 = 0)
        {
            // The same halved, scaled radius must exceed 0.001. For example, radius 0.05 gives
            // 0.05 / 304.8 / 2 × 1000 ≈ 0.082 × Jednotky.
            if ((((radius / 304.8) / 2) * 1000) * CustomIndex.Jednotky > 0.001)
            {
                try
                {
                    Plane xYPlane;
                    // Both branches make a plane through center whose normal follows xAxis. The
                    // else branch first passes both axes through FixVector, and only xAxis is then
                    // used.
                    if (QuamevoNew)
                    {
                        xYPlane = Plane.CreateByNormalAndOrigin(Plane.CreateByOriginAndBasis(center, xAxis, yAxis).XVec, center);
                    }
                    else
                    {
                        xAxis = FixVector(xAxis);
                        yAxis = FixVector(yAxis);

                        xYPlane = Plane.CreateByNormalAndOrigin(xAxis, center);
                    }

                    Arc locationCircle;

                    // A full circle is drawn only when both angles are 0. For example, 0 and 90
                    // still produce an arc.
                    if (angle1 == 0 && angle2 == 0)
                    {
                        locationCircle = Arc.Create(xYPlane, ((radius / 304.8) / 2) * 1000 * CustomIndex.Jednotky, 0, 2 * Math.PI);
                    }
                    else
                    {
                        // Angles are turned -90° into the plane's frame, and the swap keeps the end
                        // greater than the start, so 30 and 120 in either order give the arc -60° →
                        // 30°. Equal non-zero angles give a zero-length arc, which throws, and the
                        // method then returns null.
                        double len1 = angle1 - 90;
                        double len2 = angle2 - 90;
                        if (len2 > len1)
                        {
                            len2 = angle1 - 90;
                            len1 = angle2 - 90;
                        }

                        locationCircle = Arc.Create(xYPlane, ((radius / 304.8) / 2) * 1000 * CustomIndex.Jednotky, len2 / 180 * Math.PI, len1 / 180 * Math.PI);
                    }

                    // The sketch plane is the same plane the arc was built in, so the curve lies
                    // on it.
                    SketchPlane sketchPlaneCircle = SketchPlane.Create(doc, xYPlane);

                    ModelCurve modelCircle;

                    if (doc.IsFamilyDocument)
                    {
                        modelCircle = doc.FamilyCreate.NewModelCurve(locationCircle, sketchPlaneCircle);

                        if (modelCircle.get_Parameter(BuiltInParameter.BUILDING_CURVE_GSTYLE) != null)
                        {
                            modelCircle.get_Parameter(BuiltInParameter.BUILDING_CURVE_GSTYLE).Set(new ElementId(649206));
                        }

                        if (modelCircle.get_Parameter(BuiltInParameter.ELEMENT_IS_REFERENCE_LINE) != null)
                        {
                            modelCircle.get_Parameter(BuiltInParameter.ELEMENT_IS_REFERENCE_LINE).Set(0);
                        }
                        return modelCircle;
                    }

                    modelCircle = doc.Create.NewModelCurve(locationCircle, sketchPlaneCircle);
                    {
                        if (modelCircle.get_Parameter(BuiltInParameter.BUILDING_CURVE_GSTYLE) != null)
                        {
                            modelCircle.get_Parameter(BuiltInParameter.BUILDING_CURVE_GSTYLE).Set(new ElementId(649206));
                        }

                        if (modelCircle.get_Parameter(BuiltInParameter.ELEMENT_IS_REFERENCE_LINE) != null)
                        {
                            modelCircle.get_Parameter(BuiltInParameter.ELEMENT_IS_REFERENCE_LINE).Set(0);
                        }
                    }
                    return modelCircle;
                }
                catch (Exception)
                {

                }
            }

            // This is reached when the circle is too small, or when plane, arc or curve creation
            // threw inside the try.
            return null;
        }
    }
}
