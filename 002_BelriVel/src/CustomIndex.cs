using Autodesk.Revit.DB;

namespace BelriVel
{
    /// <summary>
    /// Délková jednotka načítaného souboru v metrech: 1 pro metry, 0.001 pro milimetry.
    /// </summary>
    internal static class CustomIndex
    {
        public static double Jednotky { get; set; } = 1;
    }

    internal static class IntegerValueEx
    {
        /// <summary>
        /// Číselná hodnota ElementId, jednotně pro všechny verze API.
        /// </summary>
        public static long IntegerValue(this ElementId id)
        {
            return id.Value;
        }
    }
}
