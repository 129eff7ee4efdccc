using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace BelriVel
{
    static partial class Helper
    {
        /// <summary>
        /// True pro soubor z exportu Quamevo, false pro AeroCAD; nastavuje CreateFamily.
        /// </summary>
        public static bool QuamevoNew { get; set; }

        /// <summary>
        /// Jména sdílených parametrů, sloupec NAME řádků PARAM v Properties.Resources.parameters.
        /// </summary>
        public static List<string> shared = new List<string>();

        /// <summary>
        /// Složky blízké nule (šum jako 6.12E-17) vynuluje a vektor normalizuje.
        /// </summary>
        public static XYZ FixVector(XYZ vector)
        {
            return new XYZ(Nula(vector.X), Nula(vector.Y), Nula(vector.Z)).Normalize();
        }

        static double Nula(double d)
        {
            return Math.Abs(d) < 1e-9 ? 0 : d;
        }
    }
}
