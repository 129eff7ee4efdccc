// Stand-in for the Revit API (specs and units), written from this project's calls; not
// Autodesk's code. The identifiers are this stand-in's own. Revit's internal units rest on the
// foot (0.3048 m), the kilogram, the second and the ampere.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ForgeTypeId : IEquatable<ForgeTypeId>
    {
        public ForgeTypeId(string typeId)
        {
            TypeId = typeId;
        }

        public string TypeId { get; }

        public bool Equals(ForgeTypeId other) => other != null && other.TypeId == TypeId;
        public override bool Equals(object obj) => Equals(obj as ForgeTypeId);
        public override int GetHashCode() => TypeId.GetHashCode();
    }

    public static class SpecTypeId
    {
        public static class String
        {
            public static ForgeTypeId Text => new ForgeTypeId("spec:text");
        }

        public static class Int
        {
            public static ForgeTypeId Integer => new ForgeTypeId("spec:integer");
        }

        public static ForgeTypeId Area => new ForgeTypeId("spec:area");
        public static ForgeTypeId Volume => new ForgeTypeId("spec:volume");
        public static ForgeTypeId Number => new ForgeTypeId("spec:number");
        public static ForgeTypeId Length => new ForgeTypeId("spec:length");
        public static ForgeTypeId Mass => new ForgeTypeId("spec:mass");
        public static ForgeTypeId HvacPressure => new ForgeTypeId("spec:hvacPressure");
        public static ForgeTypeId ElectricalPower => new ForgeTypeId("spec:electricalPower");
        public static ForgeTypeId Current => new ForgeTypeId("spec:current");

        internal static StorageType StorageOf(ForgeTypeId spec)
        {
            return spec.Equals(String.Text) ? StorageType.String : spec.Equals(Int.Integer) ? StorageType.Integer : StorageType.Double;
        }
    }

    public static class UnitTypeId
    {
        public static ForgeTypeId Meters => new ForgeTypeId("unit:meters");
        public static ForgeTypeId SquareMeters => new ForgeTypeId("unit:squareMeters");
        public static ForgeTypeId CubicMeters => new ForgeTypeId("unit:cubicMeters");
        public static ForgeTypeId CubicMetersPerHour => new ForgeTypeId("unit:cubicMetersPerHour");
        public static ForgeTypeId Kilograms => new ForgeTypeId("unit:kilograms");
        public static ForgeTypeId Pascals => new ForgeTypeId("unit:pascals");
        public static ForgeTypeId Kilopascals => new ForgeTypeId("unit:kilopascals");
        public static ForgeTypeId Watts => new ForgeTypeId("unit:watts");
        public static ForgeTypeId Volts => new ForgeTypeId("unit:volts");
        public static ForgeTypeId Amperes => new ForgeTypeId("unit:amperes");
    }

    public static class UnitUtils
    {
        const double Foot = 0.3048;

        // Internal value per unit: lengths in ft, flow in ft³/s, pressure in kg/(ft·s²), power in
        // kg·ft²/s³ and voltage in kg·ft²/(s³·A).
        static readonly Dictionary<ForgeTypeId, double> factors = new Dictionary<ForgeTypeId, double>
        {
            { UnitTypeId.Meters, 1 / Foot },
            { UnitTypeId.SquareMeters, 1 / (Foot * Foot) },
            { UnitTypeId.CubicMeters, 1 / (Foot * Foot * Foot) },
            { UnitTypeId.CubicMetersPerHour, 1 / (Foot * Foot * Foot) / 3600 },
            { UnitTypeId.Kilograms, 1 },
            { UnitTypeId.Pascals, Foot },
            { UnitTypeId.Kilopascals, 1000 * Foot },
            { UnitTypeId.Watts, 1 / (Foot * Foot) },
            { UnitTypeId.Volts, 1 / (Foot * Foot) },
            { UnitTypeId.Amperes, 1 },
        };

        public static double ConvertToInternalUnits(double value, ForgeTypeId unitTypeId)
        {
            // Any unit missing from the table throws here, while Revit converts every unit it
            // defines.
            if (!factors.TryGetValue(unitTypeId, out double factor))
            {
                throw new ArgumentException("The stand-in does not convert " + unitTypeId.TypeId + ".", nameof(unitTypeId));
            }
            return value * factor;
        }
    }
}
