// Stand-in for the Revit API (Autodesk.Revit.ApplicationServices), written from this project's
// calls; not Autodesk's code. The host example creates these objects, as Revit does.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.ApplicationServices
{
    public enum LanguageType { English_USA, Czech, Russian }

    public class ControlledApplication
    {
        public ControlledApplication(string versionNumber, LanguageType language)
        {
            VersionNumber = versionNumber;
            Language = language;
        }

        public string VersionNumber { get; }
        public LanguageType Language { get; }
    }

    public class Application
    {
        readonly List<Document> documents = new List<Document>();

        public Application(string versionNumber)
        {
            VersionNumber = versionNumber;
        }

        public string VersionNumber { get; }
        public string SharedParametersFilename { get; set; } = "";
        public Creation.Application Create { get; } = new Creation.Application();
        public DocumentSet Documents => new DocumentSet(documents);

        /// <summary>Null when no shared parameter file is set or it does not exist.</summary>
        public DefinitionFile OpenSharedParameterFile()
        {
            return File.Exists(SharedParametersFilename) ? new DefinitionFile(SharedParametersFilename) : null;
        }

        /// <summary>
        /// Opens the file as a document titled after it: an .rfa file as a family document. Revit's
        /// file formats are not read, so every document opens empty.
        /// </summary>
        public Document OpenDocumentFile(string fileName)
        {
            if (!File.Exists(fileName))
            {
                throw new FileNotFoundException("No file to open.", fileName);
            }
            return Open(Path.GetFileName(fileName), Path.GetExtension(fileName).ToLowerInvariant() == ".rfa");
        }

        /// <summary>An empty project; this stand-in has no templates to read.</summary>
        public Document NewProjectDocument(string templateFileName)
        {
            return Open("Project" + (documents.Count + 1), false);
        }

        Document Open(string title, bool isFamilyDocument)
        {
            Document document = new Document(this, title, isFamilyDocument);
            documents.Add(document);
            return document;
        }

        internal bool Close(Document document) => documents.Remove(document);
    }

    public class DocumentSet : IEnumerable
    {
        readonly List<Document> documents;

        internal DocumentSet(List<Document> documents)
        {
            this.documents = new List<Document>(documents);
        }

        public IEnumerator GetEnumerator() => documents.GetEnumerator();
    }
}
