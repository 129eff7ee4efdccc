// Stand-in for the Revit API (documents, elements and parameters), written from this project's
// calls; not Autodesk's code. A document keeps its elements in memory and nothing is saved.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ElementId : IEquatable<ElementId>
    {
        public ElementId(long id)
        {
            Value = id;
        }

        public long Value { get; }

        public bool Equals(ElementId other) => other != null && other.Value == Value;
        public override bool Equals(object obj) => Equals(obj as ElementId);
        public override int GetHashCode() => Value.GetHashCode();
        public override string ToString() => Value.ToString();
    }

    public class Document
    {
        readonly Dictionary<ElementId, Element> elements = new Dictionary<ElementId, Element>();
        long nextId = 1;

        internal Document(ApplicationServices.Application application, string title, bool isFamilyDocument)
        {
            Application = application;
            Title = title;
            IsFamilyDocument = isFamilyDocument;
            Create = new Creation.Document(this);
            if (isFamilyDocument)
            {
                FamilyManager = new FamilyManager(this);
                FamilyCreate = new Creation.FamilyItemFactory(this);
            }
        }

        public ApplicationServices.Application Application { get; }
        public string Title { get; }
        public bool IsFamilyDocument { get; }
        /// <summary>Only a family document has one; it is null in a project.</summary>
        public FamilyManager FamilyManager { get; }
        public Creation.FamilyItemFactory FamilyCreate { get; }
        public Creation.Document Create { get; }

        internal IEnumerable<Element> Elements => elements.Values.ToList();

        public Element GetElement(ElementId id)
        {
            return id != null && elements.TryGetValue(id, out Element element) ? element : null;
        }

        internal ElementId NewId() => new ElementId(nextId++);

        internal T Add<T>(T element) where T : Element
        {
            // Adding an element needs no open transaction in this stub, unlike Revit, which
            // refuses changes to a document outside a transaction.
            element.Id = NewId();
            elements.Add(element.Id, element);
            return element;
        }

        public bool Close(bool saveModified)
        {
            // saveModified is ignored, so nothing is ever written, unlike Revit, which saves a
            // modified document when saveModified is true.
            return Application.Close(this);
        }

        /// <summary>
        /// Loads this family document into the project as a family named after its title, with one
        /// type named after the current type. A family of that name already in the project is
        /// reloaded only when options agree, and keeps its type values unless they are overwritten.
        /// </summary>
        public Family LoadFamily(Document targetDocument, IFamilyLoadOptions options)
        {
            if (!IsFamilyDocument)
            {
                throw new InvalidOperationException("Only a family document can be loaded.");
            }
            string name = Path.GetFileNameWithoutExtension(Title);
            Family family = targetDocument.Elements.OfType<Family>().FirstOrDefault(f => f.Name == name);
            bool overwriteValues = true;
            if (family != null)
            {
                bool inUse = targetDocument.Elements.OfType<FamilyInstance>().Any(i => i.Symbol.Family == family);
                if (!options.OnFamilyFound(inUse, out overwriteValues))
                {
                    return null;
                }
            }
            else
            {
                family = targetDocument.Add(new Family { Name = name });
                family.Symbol = targetDocument.Add(new FamilySymbol { Family = family, FamilyName = name });
            }
            family.Load(FamilyManager, overwriteValues);
            return family;
        }
    }

    public class Element
    {
        readonly Dictionary<BuiltInParameter, Parameter> builtIn = new Dictionary<BuiltInParameter, Parameter>();
        internal readonly List<Parameter> Named = new List<Parameter>();

        public ElementId Id { get; internal set; }
        public virtual string Name { get; set; } = "";
        public ElementId LevelId { get; internal set; } = new ElementId(-1);
        public Location Location { get; internal set; }

        /// <summary>Every element answers for every built-in parameter; it keeps what is set on it.</summary>
        public Parameter get_Parameter(BuiltInParameter parameterId)
        {
            // A built-in parameter the element lacks is created on first request in this stub,
            // unlike Revit, which gives null for it.
            if (!builtIn.TryGetValue(parameterId, out Parameter parameter))
            {
                builtIn[parameterId] = parameter = new Parameter(parameterId.ToString(), StorageType.None);
            }
            return parameter;
        }

        public Parameter LookupParameter(string name) => Named.FirstOrDefault(p => p.Name == name);

        public GeometryElement get_Geometry(Options options) => GetGeometry(options);

        internal virtual GeometryElement GetGeometry(Options options) => null;
        internal virtual void ApplyTransform(Transform t) { }
    }

    public class Parameter
    {
        object value;

        internal Parameter(string name, StorageType storageType)
        {
            Name = name;
            StorageType = storageType;
        }

        internal string Name { get; }
        internal FamilyParameter AssociatedParameter { get; set; }
        public StorageType StorageType { get; private set; }

        public bool Set(double value) => Store(StorageType.Double, value);
        public bool Set(int value) => Store(StorageType.Integer, value);
        public bool Set(string value) => Store(StorageType.String, value);
        public bool Set(ElementId value) => Store(StorageType.ElementId, value);
        public string AsString() => value as string;
        public double AsDouble() => value is double d ? d : 0;

        /// <summary>A parameter not yet set takes the first storage type given; another one is refused.</summary>
        internal bool Store(StorageType type, object newValue)
        {
            if (StorageType != StorageType.None && StorageType != type)
            {
                return false;
            }
            StorageType = type;
            value = newValue;
            return true;
        }
    }

    public class FilteredElementCollector : IEnumerable<Element>
    {
        readonly Document document;
        Type type = typeof(Element);

        public FilteredElementCollector(Document document)
        {
            this.document = document;
        }

        public FilteredElementCollector OfClass(Type type)
        {
            this.type = type;
            return this;
        }

        /// <summary>
        /// Without OfClass this stub enumerates every element of the document, unlike Revit, which
        /// throws when a collector with no filter is iterated.
        /// </summary>
        public IEnumerator<Element> GetEnumerator() => document.Elements.Where(type.IsInstanceOfType).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>Marks a change to a document; the stand-in changes the document at once and rolls nothing back.</summary>
    public class Transaction : IDisposable
    {
        bool started;

        /// <summary>
        /// The document and name are ignored; this stub checks only the order of Start and Commit.
        /// </summary>
        public Transaction(Document document, string name) { }

        public void Start()
        {
            if (started)
            {
                throw new InvalidOperationException("The transaction has already started.");
            }
            started = true;
        }

        public void Commit()
        {
            if (!started)
            {
                throw new InvalidOperationException("The transaction has not started.");
            }
            started = false;
        }

        /// <summary>
        /// An unfinished transaction is left as it is, unlike Revit, where disposing an uncommitted
        /// transaction rolls its changes back.
        /// </summary>
        public void Dispose() { }
    }

    public class TransactionGroup : IDisposable
    {
        readonly Transaction inner;

        public TransactionGroup(Document document, string name)
        {
            inner = new Transaction(document, name);
        }

        public void Start() => inner.Start();
        public void Assimilate() => inner.Commit();
        public void Dispose() { }
    }

    public class Location { }

    public class LocationPoint : Location
    {
        internal LocationPoint(XYZ point)
        {
            Point = point;
        }

        public XYZ Point { get; }
    }

    public class Level : Element { }

    public class Category
    {
        public ElementId Id { get; internal set; }
    }

    public class GraphicsStyle : Element
    {
        public Category GraphicsStyleCategory { get; internal set; }
    }
}
