using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace BelriVel
{
    /// <summary>
    /// Jedno těleso ze souboru IFC, připravené pro Helper.Create; vlastnosti odpovídají jeho
    /// parametrům ve stejném pořadí.
    /// </summary>
    internal class Volume
    {
        public Volume(string item, XYZ point, XYZ line, XYZ direction, List<XYZ> basis, double angle, XYZ point1, XYZ point2, double diameter1, double diameter2,
            List<XYZ> pointsB1, List<XYZ> pointsB2, List<CurveCL> curveList1, List<CurveCL> curveList2, bool color, double transparent)
        {
            Item = item;
            Point = point;
            Line = line;
            Direction = direction;
            Basis = basis;
            Angle = angle;
            Point1 = point1;
            Point2 = point2;
            Diameter1 = diameter1;
            Diameter2 = diameter2;
            PointsB1 = pointsB1;
            PointsB2 = pointsB2;
            CurveList1 = curveList1;
            CurveList2 = curveList2;
            Color = color;
            Transparent = transparent;
        }

        /// <summary>
        /// Kod tělesa v souboru IFC.
        /// </summary>
        public string Item { get; set; }
        public XYZ Point { get; set; }
        /// <summary>
        /// Bod osy rotace, u vytažení null.
        /// </summary>
        public XYZ Line { get; set; }
        public XYZ Direction { get; set; }
        public List<XYZ> Basis { get; set; }
        /// <summary>
        /// Délka vytažení, nebo úhel rotace ve stupních.
        /// </summary>
        public double Angle { get; set; }
        public XYZ Point1 { get; set; }
        public XYZ Point2 { get; set; }
        public double Diameter1 { get; set; }
        public double Diameter2 { get; set; }
        public List<XYZ> PointsB1 { get; set; }
        public List<XYZ> PointsB2 { get; set; }
        public List<CurveCL> CurveList1 { get; set; }
        public List<CurveCL> CurveList2 { get; set; }
        public bool Color { get; set; }
        public double Transparent { get; set; }
    }

    /// <summary>
    /// Jeden úsek složené křivky profilu: buď lomená čára (Points), nebo oblouk (PartCircle).
    /// </summary>
    internal class CurveCL
    {
        public CurveCL(List<XYZ> points, PartCircle partCircle)
        {
            Points = points;
            PartCircle = partCircle;
        }

        public List<XYZ> Points { get; set; }
        public PartCircle PartCircle { get; set; }
    }

    /// <summary>
    /// Oblouk kružnice se středem Point mezi úhly Angle1 a Angle2 (ve stupních).
    /// </summary>
    internal class PartCircle
    {
        public PartCircle(XYZ point, double diameter, double angle1, double angle2)
        {
            Point = point;
            Diameter = diameter;
            Angle1 = angle1;
            Angle2 = angle2;
        }

        public XYZ Point { get; set; }
        public double Diameter { get; set; }
        public double Angle1 { get; set; }
        public double Angle2 { get; set; }
    }
}
