// Stand-in for the Revit API (families, family parameters, shared parameters and connectors),
// written from this project's calls; not Autodesk's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;

namespace Autodesk.Revit.DB
{
    /// <summary>The parameters of a family document and their values for its one current type.</summary>
    public class FamilyManager
    {
        readonly Document document;
        internal readonly List<FamilyParameter> List = new List<FamilyParameter>();

        /// <summary>Every family document starts with Revit's built-in identity parameters of its type.</summary>
        internal FamilyManager(Document document)
        {
            this.document = document;
            List.Add(BuiltIn(BuiltInParameter.ALL_MODEL_MODEL, "Model"));
            List.Add(BuiltIn(BuiltInParameter.ALL_MODEL_MANUFACTURER, "Manufacturer"));
            List.Add(BuiltIn(BuiltInParameter.ALL_MODEL_URL, "URL"));
            List.Add(BuiltIn(BuiltInParameter.ALL_MODEL_DESCRIPTION, "Description"));
            List.Add(BuiltIn(BuiltInParameter.ALL_MODEL_TYPE_COMMENTS, "Type Comments"));
        }

        static FamilyParameter BuiltIn(BuiltInParameter id, string name)
        {
            return new FamilyParameter(new Definition(name, StorageType.String), new ElementId((long)id), false);
        }

        internal string CurrentTypeName { get; private set; }
        public FamilyParameterSet Parameters => new FamilyParameterSet(List);

        public FamilyParameter AddParameter(ExternalDefinition familyDefinition, BuiltInParameterGroup parameterGroup, bool isInstance)
        {
            // parameterGroup is dropped, so the parameter belongs to no group in this stub, unlike
            // Revit, which files it under that group.
            return Add(familyDefinition, isInstance);
        }

        public FamilyParameter AddParameter(string parameterName, ForgeTypeId groupTypeId, ForgeTypeId specTypeId, bool isInstance)
        {
            // groupTypeId is dropped here just as parameterGroup is in the other overload; only
            // the spec decides the storage type.
            return Add(new Definition(parameterName, SpecTypeId.StorageOf(specTypeId)), isInstance);
        }

        FamilyParameter Add(Definition definition, bool isInstance)
        {
            if (definition == null)
            {
                throw new ArgumentNullException(nameof(definition));
            }
            if (List.Any(p => p.Definition.Name == definition.Name))
            {
                throw new ArgumentException("The family already has a parameter named " + definition.Name + ".");
            }
            FamilyParameter parameter = new FamilyParameter(definition, document.NewId(), isInstance);
            List.Add(parameter);
            return parameter;
        }

        public void Set(FamilyParameter familyParameter, string value) => Store(familyParameter, StorageType.String, value);
        public void Set(FamilyParameter familyParameter, double value) => Store(familyParameter, StorageType.Double, value);
        public void Set(FamilyParameter familyParameter, int value) => Store(familyParameter, StorageType.Integer, value);

        void Store(FamilyParameter familyParameter, StorageType type, object value)
        {
            if (familyParameter == null)
            {
                throw new ArgumentNullException(nameof(familyParameter));
            }
            if (familyParameter.StorageType != type)
            {
                throw new InvalidOperationException("The parameter " + familyParameter.Definition.Name + " does not store " + type + ".");
            }
            familyParameter.Value = value;
        }

        public void RenameCurrentType(string typeName)
        {
            if (string.IsNullOrEmpty(typeName))
            {
                throw new ArgumentException("A type needs a name.", nameof(typeName));
            }
            CurrentTypeName = typeName;
        }

        public void RenameParameter(FamilyParameter familyParameter, string name)
        {
            // The new name is not checked against the other parameters, unlike Revit, which
            // refuses a name that another family parameter already has.
            familyParameter.Definition.Name = name;
        }

        /// <summary>A null family parameter removes the association.</summary>
        public void AssociateElementParameterToFamilyParameter(Parameter elementParameter, FamilyParameter familyParameter)
        {
            if (elementParameter == null)
            {
                throw new ArgumentNullException(nameof(elementParameter));
            }
            // Storage types are not compared here, unlike Revit, which refuses to associate an
            // element parameter with a family parameter of an incompatible type.
            elementParameter.AssociatedParameter = familyParameter;
        }
    }

    public class FamilyParameter
    {
        internal FamilyParameter(Definition definition, ElementId id, bool isInstance)
        {
            Definition = definition;
            Id = id;
            IsInstance = isInstance;
        }

        public Definition Definition { get; }
        public ElementId Id { get; }
        public StorageType StorageType => Definition.StorageType;
        internal bool IsInstance { get; }
        internal object Value { get; set; }
    }

    public class FamilyParameterSet : IEnumerable
    {
        readonly List<FamilyParameter> parameters;

        internal FamilyParameterSet(List<FamilyParameter> parameters)
        {
            this.parameters = parameters.ToList();
        }

        public IEnumerator GetEnumerator() => parameters.GetEnumerator();
    }

    public class Definition
    {
        internal Definition(string name, StorageType storageType)
        {
            Name = name;
            StorageType = storageType;
        }

        public string Name { get; internal set; }
        internal StorageType StorageType { get; }
    }

    public class ExternalDefinition : Definition
    {
        internal ExternalDefinition(string name, StorageType storageType) : base(name, storageType) { }
    }

    /// <summary>A shared parameter file as Application.OpenSharedParameterFile reads it.</summary>
    public class DefinitionFile
    {
        internal DefinitionFile(string path)
        {
            Dictionary<string, DefinitionGroup> byId = new Dictionary<string, DefinitionGroup>();
            string[] groupColumns = null, paramColumns = null;
            // Tab-separated lines: "*GROUP" and "*PARAM" name the columns of the "GROUP" and
            // "PARAM" lines after them; a PARAM's GROUP column is the ID of its group.
            foreach (string line in File.ReadAllLines(path))
            {
                string[] cells = line.Split('\t');
                switch (cells[0])
                {
                    case "*GROUP": groupColumns = cells; break;
                    case "*PARAM": paramColumns = cells; break;
                    case "GROUP":
                        DefinitionGroup group = new DefinitionGroup(Cell(groupColumns, cells, "NAME"));
                        byId[Cell(groupColumns, cells, "ID")] = group;
                        Groups.List.Add(group);
                        break;
                    case "PARAM":
                        // Every data type except TEXT and INTEGER is stored as a double here; in
                        // Revit, for example, a YESNO parameter stores an integer and a MATERIAL
                        // parameter stores an element id.
                        StorageType type = Cell(paramColumns, cells, "DATATYPE") == "TEXT" ? StorageType.String
                            : Cell(paramColumns, cells, "DATATYPE") == "INTEGER" ? StorageType.Integer : StorageType.Double;
                        byId[Cell(paramColumns, cells, "GROUP")].Definitions.List.Add(new ExternalDefinition(Cell(paramColumns, cells, "NAME"), type));
                        break;
                }
            }
        }

        public DefinitionGroups Groups { get; } = new DefinitionGroups();

        static string Cell(string[] columns, string[] cells, string column)
        {
            int index = columns == null ? -1 : Array.IndexOf(columns, column);
            if (index < 0 || index >= cells.Length)
            {
                throw new FormatException("The shared parameter file has no " + column + " column here.");
            }
            return cells[index];
        }
    }

    public class DefinitionGroups : IEnumerable<DefinitionGroup>
    {
        internal readonly List<DefinitionGroup> List = new List<DefinitionGroup>();

        public IEnumerator<DefinitionGroup> GetEnumerator() => List.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class DefinitionGroup
    {
        internal DefinitionGroup(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public Definitions Definitions { get; } = new Definitions();
    }

    public class Definitions
    {
        internal readonly List<Definition> List = new List<Definition>();

        /// <summary>Null when no definition has that name.</summary>
        public Definition this[string name] => List.FirstOrDefault(d => d.Name == name);
    }

    public static class ParameterUtils
    {
        public static ForgeTypeId GetParameterGroupTypeId(BuiltInParameterGroup parameterGroup)
        {
            // The id string is this stub's own and is not the one Revit returns for the group.
            return new ForgeTypeId("group:" + parameterGroup);
        }
    }

    public interface IFamilyLoadOptions
    {
        /// <summary>Asked when the project already holds the family; false keeps the loaded one.</summary>
        bool OnFamilyFound(bool familyInUse, out bool overwriteParameterValues);
    }

    public class Family : Element
    {
        List<FamilyParameter> instanceParameters = new List<FamilyParameter>();

        internal FamilySymbol Symbol { get; set; }

        /// <summary>
        /// A family here has exactly one type, so only that one id comes back, unlike Revit, which
        /// gives the ids of all the family's types.
        /// </summary>
        public ISet<ElementId> GetFamilySymbolIds() => new HashSet<ElementId> { Symbol.Id };

        internal void Load(FamilyManager manager, bool overwriteValues)
        {
            instanceParameters = manager.List.Where(p => p.IsInstance).ToList();
            Symbol.Name = manager.CurrentTypeName ?? Name;
            foreach (FamilyParameter p in manager.List.Where(p => !p.IsInstance))
            {
                Parameter parameter = Symbol.LookupParameter(p.Definition.Name);
                if (parameter == null)
                {
                    Symbol.Named.Add(parameter = new Parameter(p.Definition.Name, p.StorageType));
                }
                else if (!overwriteValues)
                {
                    continue;
                }
                parameter.Store(p.StorageType, p.Value);
            }
        }

        /// <summary>A new instance gets the family's instance parameters with their values.</summary>
        internal IEnumerable<Parameter> NewInstanceParameters()
        {
            foreach (FamilyParameter p in instanceParameters)
            {
                Parameter parameter = new Parameter(p.Definition.Name, p.StorageType);
                parameter.Store(p.StorageType, p.Value);
                yield return parameter;
            }
        }
    }

    public class ElementType : Element
    {
        public string FamilyName { get; internal set; }
    }

    public class FamilySymbol : ElementType
    {
        internal Family Family { get; set; }
        public bool IsActive { get; private set; }

        public void Activate() => IsActive = true;
    }

    public class FamilyInstance : Element
    {
        internal FamilyInstance(FamilySymbol symbol, XYZ point, ElementId levelId)
        {
            if (!symbol.IsActive)
            {
                throw new InvalidOperationException("The type " + symbol.Name + " is not active.");
            }
            Symbol = symbol;
            Name = symbol.Name;
            Location = new LocationPoint(point);
            LevelId = levelId;
            Named.AddRange(symbol.Family.NewInstanceParameters());
        }

        public FamilySymbol Symbol { get; }
    }

    public class ConnectorElement : Element
    {
        /// <summary>
        /// The system type, the profile shape and the kind of face are unused in all three
        /// factories, unlike Revit, which sets the connector's system and shape from them and
        /// accepts only a reference to a planar face.
        /// </summary>
        public static ConnectorElement CreateDuctConnector(Document document, DuctSystemType ductSystemType, ConnectorProfileType profileShape, Reference planarFace)
        {
            return Create(document, planarFace);
        }

        public static ConnectorElement CreatePipeConnector(Document document, PipeSystemType pipeSystemType, Reference planarFace)
        {
            return Create(document, planarFace);
        }

        public static ConnectorElement CreateElectricalConnector(Document document, ElectricalSystemType electricalSystemType, Reference planarFace)
        {
            return Create(document, planarFace);
        }

        /// <summary>A connector sits on a face of the family's geometry, so it needs that face's reference.</summary>
        static ConnectorElement Create(Document document, Reference planarFace)
        {
            if (!document.IsFamilyDocument)
            {
                throw new InvalidOperationException("Connectors are made in family documents.");
            }
            if (planarFace == null)
            {
                throw new ArgumentNullException(nameof(planarFace));
            }
            return document.Add(new ConnectorElement());
        }
    }
}
