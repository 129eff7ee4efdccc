// Stand-in for the Revit API (Autodesk.Revit.Creation), written from this project's calls; not
// Autodesk's code. Each method adds the new element to its document.
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.Creation
{
    public class Application
    {
        public SweepProfile NewCurveLoopsProfile(CurveArrArray profile)
        {
            return new SweepProfile(profile ?? throw new ArgumentNullException(nameof(profile)));
        }
    }

    public class ItemFactoryBase
    {
        internal readonly DB.Document document;

        internal ItemFactoryBase(DB.Document document)
        {
            this.document = document;
        }

        public ModelCurve NewModelCurve(Curve curve, SketchPlane sketchPlane)
        {
            // The sketch plane is ignored here, unlike Revit, which rejects a curve that does not
            // lie in its sketch plane.
            return document.Add(new ModelCurve(curve));
        }
    }

    public class Document : ItemFactoryBase
    {
        internal Document(DB.Document document) : base(document) { }

        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Level level, StructuralType structuralType)
        {
            return document.Add(new FamilyInstance(symbol, location, level?.Id ?? new ElementId(-1)));
        }

        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, StructuralType structuralType)
        {
            return NewFamilyInstance(location, symbol, null, structuralType);
        }
    }

    public class FamilyItemFactory : ItemFactoryBase
    {
        internal FamilyItemFactory(DB.Document document) : base(document) { }

        /// <summary>The profile stands at the start of the path; profileLocationCurveIndex must be 0.</summary>
        public Sweep NewSweep(bool isSolid, CurveArray path, SketchPlane pathPlane, SweepProfile profile, int profileLocationCurveIndex, ProfilePlaneLocation profilePlaneLocation)
        {
            if (profileLocationCurveIndex != 0)
            {
                throw new NotSupportedException("The stand-in places the profile on the first curve only.");
            }
            // isSolid and profilePlaneLocation are ignored in this stub, unlike Revit, where false
            // makes a void sweep.
            return document.Add(new Sweep(document, path, pathPlane, profile));
        }

        public SweptBlend NewSweptBlend(bool isSolid, Curve path, SketchPlane pathPlane, SweepProfile bottomProfile, SweepProfile topProfile)
        {
            CurveArray curves = new CurveArray();
            curves.Append(path ?? throw new ArgumentNullException(nameof(path)));
            // isSolid is ignored here, unlike Revit, where false makes a void swept blend.
            return document.Add(new SweptBlend(document, curves, pathPlane, bottomProfile, topProfile));
        }
    }
}
