/*
 * Holds a multi-level workbook hierarchy and the spreadsheets derived from it, and saves and loads
 * it as a zip archive. There are two QuickGraph bidirectional graphs. One links each child
 * workbook to its parent. The other links each spreadsheet of a child to the same-named
 * spreadsheet of the parent, one spreadsheet per blueprint. Editing calls such as AddWorkbook,
 * MoveWorkbook and UpdateSpreadsheets keep the two graphs in step and draw vertex ids from the
 * shared NextVertexId counter. Deserialize reads the current archive layout, while FromOldCBE
 * reads the older structure.xml/iff.csv layout; both rebuild the graphs from scratch.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Xml.XPath;
using Ionic.Zip;
using Microsoft.VisualBasic.FileIO;
using NLog;
using NUnit.Framework;
using QuickGraph;
using QuickGraph.Serialization;
using SpreadsheetGear;
using File = System.IO.File;

namespace MergeXLLib {
    /// <summary>
    /// Edges in both graphs run from child to parent, so "targets" are parents and "sources" are
    /// children; a vertex with no out-edges is a root.
    /// </summary>
    public class Application
    {
        public static readonly string AppName = "MergeXL";
        public static readonly string AppRootName = "XL_APPROOT";
        /// <summary>
        /// Expands to "%XL_APPROOT%"; FixIncomingPath rewrites the older root tokens in stored
        /// paths to this one.
        /// </summary>
        public static readonly string AppRoot = "%" + AppRootName + "%";
        public static readonly string AppExtension = "mge";

        public static readonly int LiteWorkbookMax = 6;

        /// <summary>
        /// Previous AppRoots not currently used, but kept for
        /// backwards-compatibility in case an application
        /// file is used with a renamed XL_APPROOT variable.
        /// </summary>
        static ISet<string> pastAppRoots = new HashSet<string> {"%EC_APPROOT%", "%EM_APPROOT%"};

        static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Live view over the spreadsheet graph's vertices, not a copy; it changes as vertices are
        /// added or removed.
        /// </summary>
        public IEnumerable<SpreadsheetVertex> Spreadsheets
        {
            get { return spreadsheetGraph.Vertices; }
        }

        public IEnumerable<WorkbookVertex> Workbooks
        {
            get { return workbookGraph.Vertices; }
        }

        public ApplicationVersion Version { get; set; }
        /// <summary>
        /// Last id handed out; NextId increments it before use, so after a load the next vertex
        /// gets NextVertexId + 1.
        /// </summary>
        public ulong NextVertexId { get; set; }

        public string TemplateWorkbookPath { get; set; }

        public IEnumerable<Blueprint> Blueprints { get; set; }
        /// <summary>
        /// Throws if Blueprints has been set to null; both constructors start it as an empty
        /// sequence.
        /// </summary>
        public bool HasBlueprints {
            get { return Blueprints.Any(); }
        }

        public IEnumerable<CrossSection> CrossSections { get; set; }

        /// <summary>
        /// Maps sheet name to a key (the "a" attribute in the saved XML, the second CSV field in
        /// the old format) to the list of row numbers for that key.
        /// </summary>
        public IDictionary<string, IDictionary<string, IList<int>>> IFFRowMap { get; set; }

        /// <summary>
        /// Both graphs are replaced by the two-argument constructor and cleared and refilled by
        /// Deserialize and FromOldCBE.
        /// </summary>
        IMutableBidirectionalGraph<SpreadsheetVertex, Edge<SpreadsheetVertex>> spreadsheetGraph 
            = new BidirectionalGraph<SpreadsheetVertex, Edge<SpreadsheetVertex>>();
        IMutableBidirectionalGraph<WorkbookVertex, Edge<WorkbookVertex>> workbookGraph 
            = new BidirectionalGraph<WorkbookVertex, Edge<WorkbookVertex>>();

        public Application()
        {
            NextVertexId = 0;
            Version = ApplicationVersion.Lite;
            Blueprints = Enumerable.Empty<Blueprint>();
            CrossSections = Enumerable.Empty<CrossSection>();
            IFFRowMap = new Dictionary<string, IDictionary<string, IList<int>>>();
        }

        public Application(IMutableBidirectionalGraph<SpreadsheetVertex, Edge<SpreadsheetVertex>> spreadsheetGraph, 
            IMutableBidirectionalGraph<WorkbookVertex, Edge<WorkbookVertex>> workbookGraph)
            : this() {
                // Runs after this() has set the default id counter, version, blueprints, cross
                // sections and row map, so only the graphs are overridden.
                this.spreadsheetGraph = spreadsheetGraph;
                this.workbookGraph = workbookGraph;
        }

        /// <summary>
        /// Given workbook vertex indicate all 
        /// forward depedencies 
        /// </summary>
        public IEnumerable<WorkbookVertex> Targets(WorkbookVertex source)
        {
            // Immediate parents only; the query is lazy and reads the graph when enumerated.
            return workbookGraph.OutEdges(source).Select(e => e.Target);
        }

        public IEnumerable<SpreadsheetVertex> Targets(SpreadsheetVertex source)
        {
            return spreadsheetGraph.OutEdges(source).Select(e => e.Target);
        }

        /// <summary>
        /// Given spreadsheet vertex target indicate all 
        /// backwards dependencies, or sources. 
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        public IEnumerable<SpreadsheetVertex> Sources(SpreadsheetVertex target)
        {
            // Immediate children of a spreadsheet: the matching spreadsheets of child workbooks.
            return spreadsheetGraph.InEdges(target).Select(e => e.Source);
        }

        public IEnumerable<WorkbookVertex> Sources(WorkbookVertex target)
        {
            return workbookGraph.InEdges(target).Select(e => e.Source);
        }

        public IEnumerable<SpreadsheetVertex> TopLevelSpreadsheets()
        {
            // Roots of the spreadsheet graph, i.e. sheets of workbooks that have no parent.
            return spreadsheetGraph.Vertices.Where(v => spreadsheetGraph.IsOutEdgesEmpty(v));
        }

        public IEnumerable<WorkbookVertex> TopLevelWorkbooks()
        {
            return workbookGraph.Vertices.Where(v => workbookGraph.IsOutEdgesEmpty(v));
        }

        /// <summary>
        /// Yields every ancestor depth-first, the starting vertex first when asked; an ancestor
        /// reached through two paths is yielded twice.
        /// </summary>
        public IEnumerable<WorkbookVertex> TargetsTransitive(WorkbookVertex wbVertex, bool includeThisWorkbook = false) {
            if(includeThisWorkbook) {
                yield return wbVertex;
            }
            
            // Recursive calls pass includeThisWorkbook true so each parent is itself yielded
            // before its own parents.
            foreach(var parent in Targets(wbVertex)) {
                foreach(var ancestor in TargetsTransitive(parent, includeThisWorkbook: true)) {
                    yield return ancestor;
                }
            }
        }

        /// <summary>
        /// Mirror of TargetsTransitive over children: yields every descendant in depth-first
        /// preorder, e.g. root A with children B (child D) and C gives B, D, C.
        /// </summary>
        public IEnumerable<WorkbookVertex> SourcesTransitive(WorkbookVertex wbVertex, bool includeThisWorkbook = false) {
            if(includeThisWorkbook) {
                yield return wbVertex;
            }
            
            foreach(var child in Sources(wbVertex)) {
                foreach(var descendant in SourcesTransitive(child, includeThisWorkbook: true)) {
                    yield return descendant;
                }
            }
        }

        /// <summary>
        /// Creates a workbook vertex and, if a parent is given, links it under that parent. Any
        /// spreadsheets are created only through UpdateSpreadsheets, so a workbook added without a
        /// parent gets none here.
        /// </summary>
        public WorkbookVertex AddWorkbook(string workbookPath, string displayName = "", WorkbookVertex wbParent = null) {
            logger.Trace("AddWorkbook");
            logger.Debug("Adding workbook with path {0}, name {1}, and parent {2}", workbookPath, displayName, wbParent);

            // Reuses the properties object of any workbook already at the same path, so two
            // vertices for one file share a single WorkbookProperties instance.
            WorkbookProperties properties = GetWorkbookProperties(workbookPath);
            if(properties == null) {
                properties = new WorkbookProperties() {
                    WorkbookPath = workbookPath
                };
            }

            // Takes a fresh id; when no display name is given, the file name is used, e.g.
            // "C:\data\North.xlsx" becomes "North.xlsx".
            WorkbookVertex newWorkbook = new WorkbookVertex(this) {
                Id = NextId(),
                DisplayName = string.IsNullOrEmpty(displayName) ? Path.GetFileName(workbookPath) : displayName,
                Properties = properties,
                WorkbookPath = workbookPath,
            };

            workbookGraph.AddVertex(newWorkbook);

            if (wbParent != null) {
                workbookGraph.AddEdge(new Edge<WorkbookVertex>(newWorkbook, wbParent));
                
                // Updating from the parent recurses into its children, which includes the new
                // workbook. That gives the new workbook one spreadsheet per blueprint and links
                // each to the parent's sheet of the same name.
                UpdateSpreadsheets(wbParent);
            }

            return newWorkbook;
        }

        /// <summary>
        /// Detaches wbVertex from wbParent when one is given and deletes it, by default together
        /// with its whole subtree, then drops its spreadsheet vertices.
        /// </summary>
        public void RemoveWorkbook(WorkbookVertex wbVertex, WorkbookVertex wbParent = null, bool removeChildren = true) {
            logger.Trace("RemoveWorkbook");
            logger.Debug("Removing workbook {0} with parent {1} (removeChildren: {2})", wbVertex, wbParent, removeChildren);
            if (wbParent != null) {
                workbookGraph.RemoveEdge(new Edge<WorkbookVertex>(wbVertex, wbParent));
            }

            if (removeChildren) {
                // Children are copied with ToArray before the loop, because each recursive removal
                // changes the graph being enumerated.
                foreach(var source in wbVertex.Sources.ToArray()) {
                    RemoveWorkbook(source, wbVertex);
                }
            }

            // QuickGraph also removes the vertex's remaining in- and out-edges. With
            // removeChildren false, children therefore survive as vertices with no parent and
            // become top-level.
            workbookGraph.RemoveVertex(wbVertex);
            // Spreadsheets are matched by WorkbookId, not by the graph, so every sheet that
            // records this workbook's id is removed.
            spreadsheetGraph.RemoveVertexIf(sv => sv.WorkbookId == wbVertex.Id);
        }

        /// <summary>
        /// Re-parents a workbook: all existing parent links of the workbook and of its spreadsheets
        /// are dropped first. Passing null for wbNewParent leaves it as a top-level workbook.
        /// </summary>
        public void MoveWorkbook(WorkbookVertex wbVertex, WorkbookVertex wbNewParent) {
            logger.Trace("MoveWorkbook");
            logger.Debug("Moving workbook {0} to new parent {1}", wbVertex, wbNewParent);
            // ToArray snapshots the out-edges so they can be removed while iterating.
            foreach (var toWbEdge in workbookGraph.OutEdges(wbVertex).ToArray()) {
                workbookGraph.RemoveEdge(toWbEdge);
            }

            // Spreadsheet links are cleared separately because the spreadsheet graph is not
            // derived automatically from the workbook graph.
            foreach (var sheet in wbVertex.SpreadsheetVertices)
            {
                foreach (var toSsEdge in spreadsheetGraph.OutEdges(sheet).ToArray())
                {
                    spreadsheetGraph.RemoveEdge(toSsEdge);
                }
            }

            if (wbNewParent != null)
            {
                workbookGraph.AddEdge(new Edge<WorkbookVertex>(wbVertex, wbNewParent));
                // Parent sheets are looked up by SpreadsheetName; ToDictionary throws if the new
                // parent has two sheets with the same name.
                var newParentSheets = wbNewParent.SpreadsheetVertices
                    .ToDictionary(sv => sv.SpreadsheetName, sv => sv);

                foreach (var sheet in wbVertex.SpreadsheetVertices)
                {
                    SpreadsheetVertex parentSheet;
                    // A child sheet without a same-named sheet in the new parent stays unlinked
                    // and is only logged. UpdateSpreadsheets is not called here.
                    if (newParentSheets.TryGetValue(sheet.SpreadsheetName, out parentSheet))
                    {
                        spreadsheetGraph.AddEdge(new Edge<SpreadsheetVertex>(sheet, parentSheet));
                    }
                    else {
                        logger.Warn("Missing spreadsheet {0} in {1}", sheet.SpreadsheetName, wbNewParent.WorkbookPath);
                    }
                }
            }
        }

        /// <summary>
        /// Linear scan over all workbooks comparing paths after ToCanonicalPath on both sides;
        /// returns the first match's properties, or null if none.
        /// </summary>
        public WorkbookProperties GetWorkbookProperties(string path, bool ignoreCase = true) {
            logger.Trace("GetWorkbookProperties");
            path = path.ToCanonicalPath();
            foreach(WorkbookVertex wb in Workbooks) {
                string wbPath = wb.WorkbookPath.ToCanonicalPath();
                // With ignoreCase true (the default), paths differing only in letter case match.
                if(string.Compare(wbPath, path, ignoreCase) == 0) {
                    return wb.Properties;
                }
            }

            return null;
        }

        /// <summary>
        /// Brings a workbook's spreadsheets in line with the current Blueprints, then does the same
        /// for every descendant and links each child sheet to this workbook's sheet of the same
        /// name.
        /// </summary>
        public void UpdateSpreadsheets(WorkbookVertex wbVertex) {
            logger.Trace("UpdateSpreadsheets");
            logger.Debug("Updating spreadsheets for workbook {0}", wbVertex.WorkbookPath);
            // A sheet is removed when its BlueprintName is no longer among the blueprint names;
            // e.g. after blueprint "Cost" is deleted, the "Cost" sheet of every visited workbook
            // goes.
            var blueprintNames = Blueprints.Select(bp => bp.Name).ToList();
            
            // Pull out spreadsheets to be removed
            var removals = wbVertex.SpreadsheetVertices.Where(sv => blueprintNames.Contains(sv.BlueprintName) == false).ToArray();
            
            // Remove older spreadsheets that are no longer relevant
            foreach(var spreadsheet in removals)
            {
                spreadsheetGraph.RemoveVertex(spreadsheet);
            }

            // Remove them from the workbook spreadsheet list
            var wbSheets = wbVertex.SpreadsheetVertices.Except(removals).ToList();
            // The workbook's list is replaced by the survivors and then extended in place with the
            // new sheets below.
            wbVertex.SpreadsheetVertices = wbSheets;

            // Check for new spreadsheets that need to be added
            foreach (Blueprint bp in Blueprints) {
                // A blueprint gets a new sheet only if no existing sheet has its name as
                // SpreadsheetName, so repeated calls add nothing twice.
                if(wbSheets.Any(sv => sv.SpreadsheetName == bp.Name) == false) {
                    SpreadsheetVertex spreadsheet = new SpreadsheetVertex(bp.Name) {
                        Id = NextId(),
                        WorkbookVertex = wbVertex,
                        BlueprintName = bp.Name,
                    };
                    spreadsheetGraph.AddVertex(spreadsheet);
                    wbSheets.Add(spreadsheet);
                }
            }

            logger.Trace("Spreadsheets: {0}", string.Join(", ", wbSheets.Select(sv => sv.SpreadsheetName)));

            // Children are updated first so their sheets exist before the links to this workbook's
            // sheets are made; the recursion covers the whole subtree.
            foreach (WorkbookVertex child in wbVertex.Sources)
            {
                UpdateSpreadsheets(child);
                // ToDictionary throws if a child has two sheets with the same SpreadsheetName.
                var childSheets = child.SpreadsheetVertices.ToDictionary(sv => sv.SpreadsheetName, sv => sv);
                foreach (SpreadsheetVertex sheet in wbSheets) {
                    // The indexer throws KeyNotFoundException if the child has no sheet with this
                    // name.
                    SpreadsheetVertex childSheet = childSheets[sheet.SpreadsheetName];
                    // The existing-edge check keeps repeated updates from adding duplicate links.
                    if (!spreadsheetGraph.ContainsEdge(childSheet, sheet))
                    {
                        spreadsheetGraph.AddEdge(new Edge<SpreadsheetVertex>(childSheet, sheet));
                    }
                }
            }
        }

        /// <summary>
        /// Loads a saved archive into a new Application; Deserialize falls back to the old layout
        /// when application.xml is absent.
        /// </summary>
        public static Application FromFile(string filePath) {
            filePath = filePath.ToCanonicalPath();
            logger.Info("Loading application from {0}", filePath);
            var app = new Application();
            
            using(var fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read)) {
                app.Deserialize(fileStream);
            }

            return app;
        }

        /// <summary>
        /// Loads an archive in the old structure.xml layout directly, without looking for
        /// application.xml.
        /// </summary>
        public static Application FromOldApp(string filePath) {
            filePath = filePath.ToCanonicalPath();
            logger.Info("Loading old CBE from {0}", filePath);
            var app = new Application();
            
            using(var fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read)) {
                app.FromOldCBE(fileStream);
            }

            return app;
        }

        /// <summary>
        /// Writes the application archive to filePath, replacing the file only when overwrite is
        /// true or the file does not yet exist.
        /// </summary>
        public void ToFile(string filePath, bool overwrite = false) {
            filePath = filePath.ToCanonicalPath();
            logger.Info("Saving application to {0}", filePath);

            ZipFile zipFile;
            // When the file exists and overwrite is false, the existing archive is opened.
            // Serialize then replaces only its four entries and keeps any other entries already in
            // it.
            if (File.Exists(filePath) && !overwrite)
            {
                zipFile = ZipFile.Read(filePath);
            }
            else
            {
                zipFile = new ZipFile();
            }

            // The using block disposes the archive whichever branch created it, including when
            // Serialize throws.
            using (zipFile)
            {
                this.Serialize(zipFile);

                zipFile.Save(filePath);
            }
        }

        /// <summary>
        /// Replaces the graphs, blueprints, cross sections and row map with the archive's contents
        /// and returns this instance. The order matters: the graphs are read first so that workbook
        /// paths, properties and spreadsheet ownership can be attached to their vertices
        /// afterwards.
        /// </summary>
        public Application Deserialize(Stream zipStream) {
            ZipFile zipFile = ZipFile.Read(zipStream);

            // Archives without application.xml are treated as the old format.
            if(zipFile.ContainsEntry("application.xml") == false) {
                logger.Debug("Application file not found. Loading file as old CBE");
                return FromOldCBE(zipFile);
            }

            logger.Debug("Loading spreadsheet graph");
            // Each entry is read with DTD processing prohibited. An entry missing from the archive
            // makes the indexer return null and the OpenReader call fail.
            using(var spreadsheetsStream = zipFile["spreadsheets.xml"].OpenReader()) {
                spreadsheetGraph.Clear();
                spreadsheetGraph.DeserializeFromGraphML(new XmlTextReader(spreadsheetsStream) { DtdProcessing = DtdProcessing.Prohibit },
                                                        id => new SpreadsheetVertex(),
                                                        (source, target, id) => new Edge<SpreadsheetVertex>(source, target));
            }

            logger.Debug("Loading workbook graph");
            using(var workbooksStream = zipFile["workbooks.xml"].OpenReader()) {
                workbookGraph.Clear();
                // Workbook vertices are built with a back-reference to this Application.
                workbookGraph.DeserializeFromGraphML(new XmlTextReader(workbooksStream) { DtdProcessing = DtdProcessing.Prohibit },
                                                     id => new WorkbookVertex(this),
                                                     (source, target, id) => new Edge<WorkbookVertex>(source, target));
            }

            logger.Debug("Loading application file");
            XDocument appDoc;
            using(var appStream = zipFile["application.xml"].OpenReader()) {
                appDoc = XDocument.Load(appStream);
            }

            var appElem = appDoc.Root;

            // Parse throws if the nextId attribute is missing or not a valid unsigned number.
            NextVertexId = ulong.Parse(appElem.Attribute("nextId").Value);
            Version = (ApplicationVersion) Convert.ToInt32(appElem.Attribute("version").Value);

            // The version is stored as the integer value of ApplicationVersion; a Full file is
            // rejected with WrongApplicationKindException after the graphs have already been
            // replaced.
            if(Version == ApplicationVersion.Full) {
                throw new WrongApplicationKindException();
            }
            
            // Stored paths go through FixIncomingPath so files saved under an older root token
            // resolve under the current one.
            TemplateWorkbookPath = FixIncomingPath(appElem.Element("templatePath").Value);

            logger.Debug("Loading workbook properties");
            var wbSerializer = new XmlSerializer(typeof (WorkbookProperties));
            // Each workbook element is deserialized with XmlSerializer and keyed by canonical
            // path; two entries with the same canonical path make ToDictionary throw.
            var wbProperties = appElem.XPathSelectElements("workbookProperties/workbook")
                .Select(we => (WorkbookProperties) wbSerializer.Deserialize(we.CreateReader()))
                .Select(wp => {
                    wp.WorkbookPath = FixIncomingPath(wp.WorkbookPath);
                    return wp;
                })
                .ToDictionary(wp => wp.WorkbookPath.ToCanonicalPath(), wp => wp);

            logger.Debug("Attaching workbook properties");
            foreach (WorkbookVertex wb in Workbooks)
            {
                wb.WorkbookPath = FixIncomingPath(wb.WorkbookPath);
                // Each workbook vertex must have a properties entry for its canonical path,
                // otherwise the indexer throws KeyNotFoundException.
                wb.Properties = wbProperties[wb.WorkbookPath.ToCanonicalPath()];
            }

            // Id-to-workbook map used both by CrossSection.FromXElement and by the spreadsheet
            // linking at the end.
            var workbookMap = Workbooks.ToDictionary(wv => wv.Id, wv => wv);

            logger.Debug("Loading blueprints");
            // ToArray materializes the parsed items once, so later enumerations do not re-parse
            // the XML or create new objects.
            Blueprints = appElem.Element("blueprints").Elements("blueprint")
                .Select(e => new Blueprint().FromXElement(e)).ToArray();

            logger.Debug("Loading cross sections");
            CrossSections = appElem.Element("crossSections")
                .Elements("crossSection")
                .Select(e => new CrossSection().FromXElement(e, workbookMap))
                .Select(cs => {
                    cs.OutputPath = FixIncomingPath(cs.OutputPath);
                    cs.UnderlayPath = FixIncomingPath(cs.UnderlayPath);
                    return cs;
                })
                .ToArray();

            logger.Debug("Loading IFF row map");
            // Rebuilds the nested row map from <sheet name>/<map a>/<row> elements; a non-numeric
            // row value makes int.Parse throw.
            IFFRowMap = appElem.Element("iffRowMap")
                .Elements("sheet")
                .ToDictionary(
                    sheet => sheet.Attribute("name").Value,
                    sheet => (IDictionary<string, IList<int>>) sheet.Elements("map")
                                    .ToDictionary(
                                        map => map.Attribute("a").Value,
                                        map => (IList<int>) new List<int>(
                                                                map.Elements("row")
                                                                    .Select(row => int.Parse(row.Value)))));
                
            logger.Debug("Linking workbooks and spreadsheets");
            // Spreadsheets are grouped by the WorkbookId read from GraphML so each group can be
            // attached to its owner workbook.
            foreach(var ssGrouping in Spreadsheets.GroupBy(v => v.WorkbookId)) {
                WorkbookVertex workbook;
                // Spreadsheets whose workbook id has no vertex are removed rather than left
                // without an owner.
                if(!workbookMap.TryGetValue(ssGrouping.Key, out workbook)) {
                    logger.Warn("Workbook {0} missing. Removing corresponding spreadsheets", ssGrouping.Key);
                    foreach(var spreadsheet in ssGrouping) {
                        spreadsheetGraph.RemoveVertex(spreadsheet);
                    }
                    continue;
                }

                // Each grouping becomes the workbook's sheet list, and every sheet in it gets its
                // back-reference set below.
                workbook.SpreadsheetVertices = ssGrouping;

                foreach(var spreadsheet in ssGrouping) {
                    spreadsheet.WorkbookVertex = workbook;
                }
            }

            return this;
        }

        /// <summary>
        /// Always builds a new archive, unlike ToFile, so the stream receives only the four entries
        /// Serialize writes.
        /// </summary>
        public void Serialize(Stream zipStream) {
            var zipFile = new ZipFile();
            Serialize(zipFile);
            zipFile.Save(zipStream);
        }

        /// <summary>
        /// Writes spreadsheets.xml and workbooks.xml as GraphML plus application.xml. UpdateEntry
        /// adds or replaces each entry, so an existing archive keeps its other entries.
        /// </summary>
        void Serialize(ZipFile zipFile) {
            logger.Debug("Writing spreadsheet graph");
            XDocument ssDoc = new XDocument();
            using (var writer = ssDoc.CreateWriter()) {
                spreadsheetGraph.SerializeToGraphML<SpreadsheetVertex, Edge<SpreadsheetVertex>, IMutableBidirectionalGraph<SpreadsheetVertex, Edge<SpreadsheetVertex>>>(writer);
            }

            // The GraphML document is stored as text via ToString.
            zipFile.UpdateEntry("spreadsheets.xml", ssDoc.ToString());

            logger.Debug("Writing workbook graph");
            XDocument wbDoc = new XDocument();
            using(var writer = wbDoc.CreateWriter()) {
                workbookGraph.SerializeToGraphML<WorkbookVertex, Edge<WorkbookVertex>, IMutableBidirectionalGraph<WorkbookVertex, Edge<WorkbookVertex>>>(writer);
            }

            zipFile.UpdateEntry("workbooks.xml", wbDoc.ToString());

            logger.Debug("Writing blueprints");
            // Serialize Blueprints
            XElement blueprints =
                new XElement("blueprints", Blueprints.Select(bp => bp.ToXElement()));

            logger.Debug("Writing cross sections");
            // Serialize Cross-Sections (if we have any)
            XElement crossSections =
                new XElement("crossSections",
                             CrossSections.Select(cs => cs.ToXElement()));

            logger.Debug("Writing IFF row map");
            // Serialize IFF Row Maps
            XElement iffRowMap =
                new XElement(
                    "iffRowMap",
                    IFFRowMap.Select(sheetMap => (new XElement("sheet", 
                                             new XAttribute("name", sheetMap.Key),
                                             sheetMap.Value.Select(accountRows => (new XElement("map",
                                                                                   new XAttribute("a", accountRows.Key),
                                                                                   accountRows.Value.Select(v => new XElement("row", v))))))))
                );

            // Serialize Workbook Properties
            var wbSerializer = new XmlSerializer(typeof(WorkbookProperties));
            // Distinct collapses properties shared by several vertices, so a shared instance is
            // written once; Deserialize then looks it up by path for each vertex.
            var wbProperties = Workbooks.Select(wb => wb.Properties).Distinct();

            // The root holds nextId and version attributes, templatePath, blueprints,
            // crossSections and iffRowMap. For example, IFFRowMap["S1"]["100"] = [5, 7] is written
            // as <sheet name="S1"><map a="100"><row>5</row><row>7</row></map></sheet>.
            logger.Debug("Writing application file");
            // Serialize Application file
            XDocument appDoc = new XDocument(
                new XElement("application",
                             new XAttribute("nextId", NextVertexId),
                             new XAttribute("version", (int)Version),
                             new XElement("templatePath", TemplateWorkbookPath),
                             blueprints, crossSections, iffRowMap,
                             new XElement("workbookProperties", 
                                          wbProperties.Select(wp => wbSerializer.SerializeAsXElement(wp)))));

            // Deserialize checks for this entry to tell the current layout from the old one.
            zipFile.UpdateEntry("application.xml", appDoc.ToString());
        }
        
        /// <summary>
        /// Deserialize old .csv format.
        /// </summary>
        public Application FromOldCBE(Stream zipStream) {
            // Public entry for old-format archives; reads the stream as a zip and delegates to the
            // ZipFile overload.
            return FromOldCBE(ZipFile.Read(zipStream));
        }

        /// <summary>
        /// Builds the application from the old layout in this order: blueprints from the template
        /// workbook, then the workbook tree, then cross sections, then the optional iff.csv row
        /// map. Blueprints must come first because each loaded node gets one spreadsheet per
        /// blueprint.
        /// </summary>
        Application FromOldCBE(ZipFile zipFile)
        {
            // Uses an NUnit assertion, so a missing structure.xml raises an assertion exception
            // instead of returning.
            Assert.IsNotNull(zipFile["structure.xml"], "Missing structure.xml");

            logger.Debug("Loading structure file");
            // Deserialize old CBE .csv file
            XDocument structureDoc;
            using (var structureStream = zipFile["structure.xml"].OpenReader())
            {
                structureDoc = XDocument.Load(structureStream);
            }

            XElement structureElem = structureDoc.Element("structure");

            logger.Debug("Loading blueprint");
            XElement blueprintElem = structureElem.Element("blueprint");

            // Without a blueprint element, Blueprints ends up empty and loaded workbooks get no
            // spreadsheets.
            var blueprints = new List<Blueprint>();
            if (blueprintElem != null)
            {
                TemplateWorkbookPath = FixIncomingPath(blueprintElem.Element("raw-file-path").Value);
                string fullTemplatePath = TemplateWorkbookPath.ToCanonicalPath();
                logger.Debug("Loading template workbook from {0}", fullTemplatePath);
                // The template is opened with SpreadsheetGear to read the header texts named by
                // the blueprint cells.
                var templateWorkbook = Factory.GetWorkbook(fullTemplatePath);
                try
                {
                    foreach (XElement blueprintSheetElem in blueprintElem.XPathSelectElements("sheets/bluePrintSheet"))
                    {
                        var blueprint = new Blueprint(blueprintSheetElem.Element("sheetName").Value);

                        logger.Trace("Loading blueprint sheet {0}", blueprint.Name);
                        var sheet = templateWorkbook.Worksheets[blueprint.Name];

                        Assert.IsNotNull(sheet, "Missing sheet {0} from template workbook", blueprint.Name);

                        // Each blueprint sheet is unprotected before its cells are read.
                        sheet.Unprotect(password: null);

                        foreach (XElement cellElem in blueprintSheetElem.Elements("cell"))
                        {
                            // x is the column and y the row, so Cells is indexed [y, x]; e.g. x=2,
                            // y=0 with type ColumnName sets ColumnNameMap[2] to the trimmed text
                            // at row 0, column 2.
                            int x = int.Parse(cellElem.Attribute("x").Value);
                            int y = int.Parse(cellElem.Attribute("y").Value);
                            int t = int.Parse(cellElem.Attribute("type").Value);
                            if (Enum.IsDefined(typeof (BlueprintCell), t))
                            {
                                BlueprintCell cellType = (BlueprintCell) t;
                                blueprint[x, y] = cellType;

                                // Only ColumnName and RowName cells copy a label from the sheet;
                                // other defined types are just recorded in the blueprint grid.
                                if (cellType == BlueprintCell.ColumnName)
                                {
                                    blueprint.ColumnNameMap[x] = string.Format("{0}", sheet.Cells[y, x].Value).Trim();
                                }
                                else if (cellType == BlueprintCell.RowName)
                                {
                                    blueprint.RowNameMap[y] = string.Format("{0}", sheet.Cells[y, x].Value).Trim();
                                }
                            }
                            else {
                                logger.Debug("Skipping blueprint cell with type {0}", t);
                            }
                        }
                        blueprints.Add(blueprint);
                    }
                }
                finally
                {
                    // Closed also when a sheet is missing or a cell fails to parse.
                    templateWorkbook.Close();
                }
            }

            // Set before loading nodes, since LoadNodeAndDescendants creates sheets from
            // Blueprints.
            Blueprints = blueprints;

            logger.Debug("Loading node graph");
            // Deserialize Nodes and Graph
            var guidWorkbookMap = new Dictionary<Guid, WorkbookVertex>();
            // Both graphs are emptied, so any earlier contents of this instance are discarded
            // before the old tree is loaded.
            workbookGraph.Clear();
            spreadsheetGraph.Clear();
            foreach (XElement nodeElement in structureElem.Elements("node"))
            {
                LoadNodeAndDescendants(nodeElement, guidWorkbookMap);
            }

            XElement crossSectionsElem = structureElem.Element("crossSections");
            var crossSections = new List<CrossSection>();
            if (crossSectionsElem != null)
            {
                logger.Debug("Loading cross-sections");
                foreach (XElement csElem in crossSectionsElem.Elements("crossSection"))
                {
                    var name = csElem.Element("name").Value;
                    var sheetName = csElem.Element("sheetName").Value;

                    logger.Trace("Loading cross-section {0} for sheet {1}", name, sheetName);
                    // Each old cross section covers one sheet, so SheetNames, Columns and Rows
                    // each have a single entry keyed by that sheet name. Periods become column
                    // numbers and accounts become row numbers.
                    var cs = new CrossSection
                    {
                        DisplayName = name,
                        SheetNames = new[] {sheetName},
                        OutputPath = FixIncomingPath(csElem.Element("filePath").Value),
                        Grouping = (CrossSectionGrouping) int.Parse(csElem.Element("grouping").Value),
                        IsRotated = csElem.ElementDefault("rotated", false),
                        HasUnderlay = csElem.ElementDefault("useUnderlay", false),
                        UnderlayPath = FixIncomingPath(csElem.ElementDefault<string>("underlayPath", string.Empty)),
                        Columns = new Dictionary<string, IEnumerable<int>> {
                                    {sheetName, csElem.XPathSelectElements("periods/period").Select(p => int.Parse(p.Value)).ToArray()},
                                      },
                        Rows = new Dictionary<string, IEnumerable<int>> {
                                {sheetName, csElem.XPathSelectElements("accounts/account").Select(p => int.Parse(p.Value)).ToArray()},
                                   },
                    };

                    var wbVertices = new List<WorkbookVertex>();
                    // Workbooks are referenced by the GUIDs from structure.xml; unknown GUIDs are
                    // logged and skipped.
                    foreach(XElement fileIdElement in csElem.XPathSelectElements("fileIDList/fileID")) {
                        Guid key = new Guid(fileIdElement.Value);
                        if(!guidWorkbookMap.ContainsKey(key)) {
                            logger.Warn("Missing workbook id {0} in cross-section", key);
                            continue;
                        }
                        wbVertices.Add(guidWorkbookMap[key]);
                    }
                    cs.Workbooks = wbVertices;

                    crossSections.Add(cs);
                }
            }
            CrossSections = crossSections;

            // Load IFF CSV
            if(zipFile.ContainsEntry("iff.csv")) {
                // Each CSV line is sheet,account,row and is appended into IFFRowMap. For example,
                // "S1,100,5" followed by "S1,100,7" gives IFFRowMap["S1"]["100"] = [5, 7].
                logger.Debug("Loading IFF row map");
                using(var iffStream = zipFile["iff.csv"].OpenReader()) {
                    var csvReader = new TextFieldParser(iffStream);
                    csvReader.Delimiters = new[] {","};
                    csvReader.TextFieldType = FieldType.Delimited;

                    while(!csvReader.EndOfData) {
                        string[] fields = csvReader.ReadFields();
                        // A line without exactly three fields fails the assertion and aborts the
                        // load; a non-numeric third field makes int.Parse throw.
                        Assert.AreEqual(3, fields.Length, "IFF CSV row should have three fields");
                        string sheet = fields[0];
                        string account = fields[1];
                        int row = int.Parse(fields[2]);

                        IDictionary<string, IList<int>> accounts;
                        // Inner dictionaries and lists are created on first use, so repeated sheet
                        // and account keys accumulate rows.
                        if(!IFFRowMap.TryGetValue(sheet, out accounts)) {
                            accounts = new Dictionary<string, IList<int>>();
                            IFFRowMap[sheet] = accounts;
                        }

                        IList<int> rows;
                        if(!accounts.TryGetValue(account, out rows))
                        {
                            rows = new List<int>();
                            accounts[account] = rows;
                        }

                        rows.Add(row);
                    }
                }
            }

            return this;
        }

        /// <summary>
        /// Recursively loads one old-format node and its subtree. It returns the workbook vertex
        /// and its sheets keyed by blueprint name, so the caller can link the subtree's sheets to
        /// its own.
        /// </summary>
        Tuple<WorkbookVertex, IDictionary<string, SpreadsheetVertex>> LoadNodeAndDescendants(XElement node, IDictionary<Guid, WorkbookVertex> guidWorkbookMap)
        {
            string wbPath = FixIncomingPath(node.Element("filePath").Value);
            logger.Debug("Loading workbook {0}", wbPath);
            // An earlier node with the same path donates its properties, so duplicates share one
            // object; only the first node's code, type and timestamp are used.
            var properties = GetWorkbookProperties(wbPath);

            if(properties == null)
            {
                properties = new WorkbookProperties
                {
                    WorkbookPath = wbPath,
                    Code = node.Element("code").Value,
                    IsConsolidated = int.Parse(node.Element("type").Value) == 1,
                    LastCalculated = DateTime.ParseExact(node.Element("lastCalculated").Value, "MM-dd-yyyy HH:mm:ss",
                                        null),
                };
            }
                
            // Ids are assigned in preorder: the node, then its sheets, then each child subtree.
            var wbVertex = new WorkbookVertex(this)
            {
                Id = NextId(),
                DisplayName = node.Element("name").Value,
                WorkbookPath = wbPath,
                Properties = properties,
            };

            // The old file's GUID is recorded so cross sections can find this vertex later; a
            // repeated GUID points to the last node loaded with it.
            var id = new Guid(node.Element("id").Value);
            guidWorkbookMap[id] = wbVertex;

            workbookGraph.AddVertex(wbVertex);

            // The node's credit flag, defaulting to false, is copied to every spreadsheet of this
            // workbook.
            bool isCredit = node.ElementDefault("credit", false);
            // One spreadsheet per blueprint; ToDictionary throws if two blueprints share a name.
            var spreadsheets = Blueprints
                                .ToDictionary(b => b.Name, b => new SpreadsheetVertex(b.Name) {
                                                    Id = NextId(),
                                                    WorkbookVertex = wbVertex,
                                                    IsCredit = isCredit,
                                                    BlueprintName = b.Name,
                                                });

            wbVertex.SpreadsheetVertices = spreadsheets.Values;

            spreadsheetGraph.AddVertexRange(spreadsheets.Values);

            // Children are loaded first, then linked to this workbook with a child-to-parent edge.
            foreach(XElement child in node.Elements("node")) {
                var tpl = LoadNodeAndDescendants(child, guidWorkbookMap);
                var childVertex = tpl.Item1;
                var spreadsheetMap = tpl.Item2;
                
                workbookGraph.AddEdge(new Edge<WorkbookVertex>(childVertex, wbVertex));

                // Every child has sheets for the same blueprint names, so each lookup finds a
                // match and links child sheet to parent sheet per name.
                foreach(var key in spreadsheets.Keys) {
                    spreadsheetGraph.AddEdge(new Edge<SpreadsheetVertex>(spreadsheetMap[key], spreadsheets[key]));
                }
            }

            // The dictionary is returned so the caller can link its own sheets by name without
            // searching the graph.
            return Tuple.Create(wbVertex, (IDictionary<string, SpreadsheetVertex>) spreadsheets);
        }

        /// <summary>
        /// Refreshes all the column and row names stored in the blueprint.
        /// </summary>
        public void RefreshColumnAndRowNames()
        {
            // Does nothing, apart from a warning, when the template path is empty or the file is
            // missing.
            logger.Trace("RefreshColumnAndRowNames");
            if(string.IsNullOrEmpty(TemplateWorkbookPath))
            {
                logger.Warn("No blueprint path");
                return;
            }

            string path = TemplateWorkbookPath.ToCanonicalPath();
            if(!File.Exists(path)) {
                logger.Warn("Blueprint file does not exist");
                return;
            }

            var wb = Factory.GetWorkbook(path);
            foreach(Blueprint bp in Blueprints) {
                IWorksheet sheet = wb.Worksheets[bp.Name];
                if(sheet == null) {
                    logger.Warn("Missing blueprint sheet {0}", bp.Name);
                    continue;
                }

                // Both maps are rebuilt from the blueprint's ColumnName and RowName cells, so
                // labels for cells no longer in the blueprint are dropped; a blueprint whose sheet
                // is missing keeps its old maps.
                bp.ColumnNameMap = bp.Cells(BlueprintCell.ColumnName).ToDictionary(c => c.Column, c => string.Format("{0}", sheet.Cells[c.Row, c.Column].Value).Trim());
                bp.RowNameMap = bp.Cells(BlueprintCell.RowName).ToDictionary(c => c.Row, c => string.Format("{0}", sheet.Cells[c.Row, c.Column].Value).Trim());
            }
            wb.Close();
        }

        /// <summary>
        /// Pre-increments the counter and returns it as text; starting from 0, the first call
        /// returns "1" and leaves NextVertexId at 1.
        /// </summary>
        private string NextId()
        {
            NextVertexId += 1;
            return NextVertexId.ToString();
        }

        /// <summary>
        /// Replaces every past root token with the current one, e.g. "%EM_APPROOT%\a.xlsx" becomes
        /// "%XL_APPROOT%\a.xlsx"; other paths are returned unchanged.
        /// </summary>
        private string FixIncomingPath(string path)
        {
            foreach (var past in pastAppRoots)
            {
                path = path.Replace(past, AppRoot);
            }

            return path;
        }
    }
}
