// Stand-in for the Revit API (Autodesk.Revit.DB geometry), written from this project's calls;
// not Autodesk's code. Lengths are in feet, angles in radians, as Revit's internal units are.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class XYZ
    {
        internal const double Tolerance = 1e-9;

        public XYZ() : this(0, 0, 0) { }

        public XYZ(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static XYZ BasisZ => new XYZ(0, 0, 1);
        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public XYZ CrossProduct(XYZ v) => new XYZ(Y * v.Z - Z * v.Y, Z * v.X - X * v.Z, X * v.Y - Y * v.X);
        internal double DotProduct(XYZ v) => X * v.X + Y * v.Y + Z * v.Z;
        internal double GetLength() => Math.Sqrt(DotProduct(this));

        /// <summary>A zero vector stays zero.</summary>
        public XYZ Normalize()
        {
            double length = GetLength();
            return length < Tolerance ? new XYZ() : this * (1 / length);
        }

        public double DistanceTo(XYZ p) => (this - p).GetLength();
        public bool IsAlmostEqualTo(XYZ p) => DistanceTo(p) < Tolerance;

        public static XYZ operator +(XYZ a, XYZ b) => new XYZ(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static XYZ operator -(XYZ a, XYZ b) => new XYZ(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static XYZ operator -(XYZ a) => new XYZ(-a.X, -a.Y, -a.Z);
        public static XYZ operator *(XYZ a, double d) => new XYZ(a.X * d, a.Y * d, a.Z * d);

        public override string ToString() => FormattableString.Invariant($"({X}, {Y}, {Z})");
    }

    /// <summary>An affine map: a point p goes to Origin + p.X*BasisX + p.Y*BasisY + p.Z*BasisZ.</summary>
    public class Transform
    {
        Transform(XYZ origin, XYZ x, XYZ y, XYZ z)
        {
            Origin = origin;
            BasisX = x;
            BasisY = y;
            BasisZ = z;
        }

        /// <summary>A new identity each time, so a caller may change its axes.</summary>
        public static Transform Identity => new Transform(new XYZ(), new XYZ(1, 0, 0), new XYZ(0, 1, 0), new XYZ(0, 0, 1));
        internal XYZ Origin { get; set; }
        public XYZ BasisX { get; set; }
        public XYZ BasisY { get; set; }
        public XYZ BasisZ { get; set; }

        public XYZ OfPoint(XYZ p) => Origin + OfVector(p);
        internal XYZ OfVector(XYZ v) => BasisX * v.X + BasisY * v.Y + BasisZ * v.Z;

        internal static Transform CreateTranslation(XYZ v)
        {
            Transform t = Identity;
            t.Origin = v;
            return t;
        }

        /// <summary>Rodrigues' rotation by angle about axis, through point.</summary>
        internal static Transform CreateRotationAtPoint(XYZ axis, double angle, XYZ point)
        {
            XYZ k = axis.Normalize();
            Func<XYZ, XYZ> rotate = v => v * Math.Cos(angle) + k.CrossProduct(v) * Math.Sin(angle) + k * (k.DotProduct(v) * (1 - Math.Cos(angle)));
            return new Transform(point - rotate(point), rotate(new XYZ(1, 0, 0)), rotate(new XYZ(0, 1, 0)), rotate(new XYZ(0, 0, 1)));
        }

        internal static Transform CreateReflection(Plane plane)
        {
            XYZ n = plane.Normal;
            Func<XYZ, XYZ> reflect = v => v - n * (2 * v.DotProduct(n));
            return new Transform(n * (2 * plane.Origin.DotProduct(n)), reflect(new XYZ(1, 0, 0)), reflect(new XYZ(0, 1, 0)), reflect(new XYZ(0, 0, 1)));
        }
    }

    public class Plane
    {
        Plane(XYZ origin, XYZ x, XYZ y, XYZ normal)
        {
            Origin = origin;
            XVec = x;
            YVec = y;
            Normal = normal;
        }

        public XYZ Origin { get; }
        public XYZ Normal { get; }
        public XYZ XVec { get; }
        internal XYZ YVec { get; }

        /// <summary>
        /// XVec is Z × normal, or X when the normal is along Z; YVec completes a right-handed frame.
        /// </summary>
        public static Plane CreateByNormalAndOrigin(XYZ normal, XYZ origin)
        {
            XYZ n = normal.Normalize();
            if (n.GetLength() < XYZ.Tolerance)
            {
                throw new ArgumentException("The normal is a zero vector.", nameof(normal));
            }
            XYZ x = Math.Abs(n.Z) < 1 - 1e-6 ? XYZ.BasisZ.CrossProduct(n).Normalize() : new XYZ(1, 0, 0);
            return new Plane(origin, x, n.CrossProduct(x), n);
        }

        public static Plane CreateByOriginAndBasis(XYZ origin, XYZ basisX, XYZ basisY)
        {
            Curve.CheckAxes(basisX, basisY);
            return new Plane(origin, basisX, basisY, basisX.CrossProduct(basisY));
        }

        internal Plane CreateTransformed(Transform t) => new Plane(t.OfPoint(Origin), t.OfVector(XVec), t.OfVector(YVec), t.OfVector(Normal));
    }

    public abstract class Curve
    {
        /// <summary>Shorter curves are refused, as Revit refuses curves below its tolerance.</summary>
        internal const double ShortCurveTolerance = 1e-6;

        public abstract XYZ GetEndPoint(int index);
        internal abstract XYZ Tangent(int index);
        internal abstract Curve CreateTransformed(Transform t);

        internal static void CheckAxes(XYZ x, XYZ y)
        {
            if (Math.Abs(x.GetLength() - 1) > 1e-6 || Math.Abs(y.GetLength() - 1) > 1e-6 || Math.Abs(x.DotProduct(y)) > 1e-6)
            {
                throw new ArgumentException("The axes must be unit vectors at right angles.");
            }
        }

        protected static void CheckIndex(int index)
        {
            if (index != 0 && index != 1)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }
        }
    }

    public class Line : Curve
    {
        XYZ origin;
        double length;
        bool bound;

        Line(XYZ origin, XYZ direction, double length, bool bound)
        {
            this.origin = origin;
            Direction = direction;
            this.length = length;
            this.bound = bound;
        }

        /// <summary>The start point of a bound line.</summary>
        public XYZ Origin => origin;
        public XYZ Direction { get; }

        public static Line CreateBound(XYZ endpoint1, XYZ endpoint2)
        {
            double length = endpoint1.DistanceTo(endpoint2);
            // Revit measures this against Application.ShortCurveTolerance, which is far above this
            // stub's 1e-6 ft, and throws its own ArgumentsInconsistentException rather than
            // System.ArgumentException, so a line this stub accepts may still be refused by Revit.
            if (length < ShortCurveTolerance)
            {
                throw new ArgumentException("The curve is too short.");
            }
            return new Line(endpoint1, (endpoint2 - endpoint1).Normalize(), length, true);
        }

        public static Line CreateUnbound(XYZ origin, XYZ direction)
        {
            if (direction.GetLength() < XYZ.Tolerance)
            {
                throw new ArgumentException("The direction is a zero vector.", nameof(direction));
            }
            return new Line(origin, direction.Normalize(), 0, false);
        }

        /// <summary>Bounds the line between origin + start*Direction and origin + end*Direction.</summary>
        public void MakeBound(double start, double end)
        {
            if (end - start < ShortCurveTolerance)
            {
                throw new ArgumentException("The curve is too short.");
            }
            origin = origin + Direction * start;
            length = end - start;
            bound = true;
        }

        /// <summary>The copy lies distance away along referenceVector × Direction.</summary>
        public Curve CreateOffset(double offsetDist, XYZ referenceVector)
        {
            XYZ side = referenceVector.CrossProduct(Direction).Normalize();
            if (side.GetLength() < XYZ.Tolerance)
            {
                throw new ArgumentException("The reference vector is parallel to the line.", nameof(referenceVector));
            }
            return new Line(origin + side * offsetDist, Direction, length, bound);
        }

        public override XYZ GetEndPoint(int index)
        {
            if (!bound)
            {
                throw new InvalidOperationException("An unbound line has no end points.");
            }
            CheckIndex(index);
            return index == 0 ? origin : origin + Direction * length;
        }

        internal override XYZ Tangent(int index) => Direction;
        /// <summary>
        /// The length is copied unchanged and Direction is not renormalized, so only rigid
        /// transforms give the right end point here, while Revit's Curve.CreateTransformed also
        /// applies a transform's scale.
        /// </summary>
        internal override Curve CreateTransformed(Transform t) => new Line(t.OfPoint(origin), t.OfVector(Direction), length, bound);
    }

    /// <summary>The points center + radius*(cos a*xAxis + sin a*yAxis) for a from the start to the end angle.</summary>
    public class Arc : Curve
    {
        readonly XYZ center, xAxis, yAxis;
        readonly double radius, startAngle, endAngle;

        Arc(XYZ center, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis)
        {
            this.center = center;
            this.radius = radius;
            this.startAngle = startAngle;
            this.endAngle = endAngle;
            this.xAxis = xAxis;
            this.yAxis = yAxis;
        }

        public static Arc Create(Plane plane, double radius, double startAngle, double endAngle)
        {
            return Create(plane.Origin, radius, startAngle, endAngle, plane.XVec, plane.YVec);
        }

        public static Arc Create(XYZ center, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis)
        {
            // The same 1e-6 ft limit stands in here for Revit's Application.ShortCurveTolerance,
            // which is much larger.
            if (radius < ShortCurveTolerance || (endAngle - startAngle) * radius < ShortCurveTolerance)
            {
                throw new ArgumentException("The arc is too short.");
            }
            CheckAxes(xAxis, yAxis);
            return new Arc(center, radius, startAngle, endAngle, xAxis, yAxis);
        }

        public override XYZ GetEndPoint(int index)
        {
            CheckIndex(index);
            double a = index == 0 ? startAngle : endAngle;
            return center + (xAxis * Math.Cos(a) + yAxis * Math.Sin(a)) * radius;
        }

        internal override XYZ Tangent(int index)
        {
            double a = index == 0 ? startAngle : endAngle;
            return yAxis * Math.Cos(a) - xAxis * Math.Sin(a);
        }

        /// <summary>
        /// Radius and angles are kept as they are, so a scaling transform would leave the arc at
        /// its old size, unlike Revit's Curve.CreateTransformed.
        /// </summary>
        internal override Curve CreateTransformed(Transform t) => new Arc(t.OfPoint(center), radius, startAngle, endAngle, t.OfVector(xAxis), t.OfVector(yAxis));
    }

    public class CurveArray : IEnumerable
    {
        internal readonly List<Curve> Curves = new List<Curve>();

        public void Append(Curve curve) => Curves.Add(curve);
        public IEnumerator GetEnumerator() => Curves.GetEnumerator();
    }

    public class CurveArrArray : IEnumerable
    {
        internal readonly List<CurveArray> Loops = new List<CurveArray>();

        public void Append(CurveArray curves) => Loops.Add(curves);
        public IEnumerator GetEnumerator() => Loops.GetEnumerator();

        internal bool IsEmpty => Loops.All(l => l.Curves.Count == 0);

        internal CurveArrArray CreateTransformed(Transform t)
        {
            CurveArrArray copy = new CurveArrArray();
            foreach (CurveArray loop in Loops)
            {
                CurveArray curves = new CurveArray();
                curves.Curves.AddRange(loop.Curves.Select(c => c.CreateTransformed(t)));
                copy.Append(curves);
            }
            return copy;
        }
    }

    /// <summary>The profile loops that NewCurveLoopsProfile wraps.</summary>
    public class SweepProfile
    {
        internal SweepProfile(CurveArrArray loops)
        {
            Loops = loops;
        }

        internal CurveArrArray Loops { get; }
    }

    public class SketchPlane : Element
    {
        Plane plane;

        public static SketchPlane Create(Document doc, Plane plane)
        {
            return doc.Add(new SketchPlane { plane = plane });
        }

        public Plane GetPlane() => plane;

        internal override void ApplyTransform(Transform t) => plane = plane.CreateTransformed(t);
    }

    /// <summary>A sketch plane with the curves drawn on it.</summary>
    public class Sketch
    {
        internal Sketch(SketchPlane sketchPlane, CurveArrArray profile)
        {
            SketchPlane = sketchPlane;
            Profile = profile;
        }

        public SketchPlane SketchPlane { get; }
        public CurveArrArray Profile { get; private set; }

        internal void ApplyTransform(Transform t)
        {
            SketchPlane.ApplyTransform(t);
            Profile = Profile.CreateTransformed(t);
        }
    }

    /// <summary>
    /// A solid swept along the path of PathSketch through its profile sketches. Its geometry is
    /// one solid whose planar faces are the caps at the two ends of the path.
    /// </summary>
    public abstract class GenericForm : Element
    {
        internal readonly List<Sketch> ProfileSketches = new List<Sketch>();

        internal GenericForm(Document doc, CurveArray path, SketchPlane pathPlane, params SweepProfile[] profiles)
        {
            if (path == null || path.Curves.Count == 0 || profiles.Any(p => p == null || p.Loops.IsEmpty))
            {
                throw new ArgumentException("A sweep needs a path and a profile with curves.");
            }
            CurveArrArray pathLoops = new CurveArrArray();
            pathLoops.Append(path);
            PathSketch = new Sketch(pathPlane, pathLoops);
            for (int i = 0; i < profiles.Length; i++)
            {
                // The first profile stands at the path's start, a second one at its end.
                Curve end = i == 0 ? path.Curves.First() : path.Curves.Last();
                Plane plane = Plane.CreateByNormalAndOrigin(end.Tangent(i), end.GetEndPoint(i));
                ProfileSketches.Add(new Sketch(SketchPlane.Create(doc, plane), profiles[i].Loops));
            }
        }

        public Sketch PathSketch { get; }

        internal override void ApplyTransform(Transform t)
        {
            PathSketch.ApplyTransform(t);
            ProfileSketches.ForEach(s => s.ApplyTransform(t));
        }

        internal override GeometryElement GetGeometry(Options options)
        {
            Reference reference = options.ComputeReferences ? new Reference() : null;
            // Only two faces are returned, with no surface, edges or volume, and both share one
            // Reference object; Revit's swept solid also has its side faces, and each face gets a
            // reference of its own.
            return new GeometryElement(new Solid(new PlanarFace(reference), new PlanarFace(reference)));
        }
    }

    public class Sweep : GenericForm
    {
        internal Sweep(Document doc, CurveArray path, SketchPlane pathPlane, SweepProfile profile) : base(doc, path, pathPlane, profile) { }

        public Sketch ProfileSketch => ProfileSketches[0];
    }

    public class SweptBlend : GenericForm
    {
        internal SweptBlend(Document doc, CurveArray path, SketchPlane pathPlane, SweepProfile bottom, SweepProfile top) : base(doc, path, pathPlane, bottom, top) { }
    }

    public class ModelCurve : Element
    {
        Curve curve;

        internal ModelCurve(Curve curve)
        {
            this.curve = curve;
        }

        public Curve GeometryCurve => curve;

        internal override void ApplyTransform(Transform t) => curve = curve.CreateTransformed(t);
    }

    public static class ElementTransformUtils
    {
        public static void MoveElement(Document document, ElementId elementToMove, XYZ translation)
        {
            Find(document, elementToMove).ApplyTransform(Transform.CreateTranslation(translation));
        }

        /// <summary>Mirrors the elements in place; copies are not made by this stand-in.</summary>
        public static void MirrorElements(Document document, ICollection<ElementId> elementsToMirror, Plane plane, bool mirrorCopies)
        {
            if (mirrorCopies)
            {
                throw new NotSupportedException("The stand-in mirrors in place only.");
            }
            foreach (ElementId id in elementsToMirror)
            {
                Find(document, id).ApplyTransform(Transform.CreateReflection(plane));
            }
        }

        public static void RotateElement(Document document, ElementId elementToRotate, Line axis, double angle)
        {
            Find(document, elementToRotate).ApplyTransform(Transform.CreateRotationAtPoint(axis.Direction, angle, axis.Origin));
        }

        static Element Find(Document document, ElementId id)
        {
            return document.GetElement(id) ?? throw new ArgumentException("No element has the id " + id + ".");
        }
    }

    public class Options
    {
        public bool ComputeReferences { get; set; }
    }

    public abstract class GeometryObject { }

    public class GeometryElement : IEnumerable<GeometryObject>
    {
        readonly List<GeometryObject> objects;

        internal GeometryElement(params GeometryObject[] objects)
        {
            this.objects = objects.ToList();
        }

        public IEnumerator<GeometryObject> GetEnumerator() => objects.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Solid : GeometryObject
    {
        internal Solid(params Face[] faces)
        {
            Faces = new FaceArray(faces);
        }

        public FaceArray Faces { get; }
    }

    public class FaceArray : IEnumerable
    {
        readonly Face[] faces;

        internal FaceArray(Face[] faces)
        {
            this.faces = faces;
        }

        public IEnumerator GetEnumerator() => faces.GetEnumerator();
    }

    /// <summary>Its reference is filled only when the geometry was asked with ComputeReferences.</summary>
    public abstract class Face
    {
        internal Face(Reference reference)
        {
            Reference = reference;
        }

        public Reference Reference { get; }
    }

    public class PlanarFace : Face
    {
        internal PlanarFace(Reference reference) : base(reference) { }
    }

    public class Reference { }
}
