using Autodesk.Revit.DB;

namespace BelriVel
{
    /// <summary>
    /// Rodina, která už v projektu je, se přepíše i s hodnotami svých parametrů.
    /// </summary>
    internal class FamilyOption : IFamilyLoadOptions
    {
        public bool OnFamilyFound(bool familyInUse, out bool overwriteParameterValues)
        {
            overwriteParameterValues = true;
            return true;
        }
    }
}
