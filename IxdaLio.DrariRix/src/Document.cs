/*
 * Holds a diagram document: its pages, styles, default styles, background and document info,
 * together with loading, saving and rendering. Loading checks the stream header, reads the
 * structured storage into a Document, then runs a post-deserialization visitor and clears the
 * dirty flag. Saving writes the header, then the same storage layout, and can also feed .NET
 * serialization through a byte blob. SerializeObjectInfo and DeserializeObjectInfo must read and
 * write fields in the same order, with version checks so that older archives still load. Change
 * events from owned sub-objects are re-raised as document property changes, and OnPropertyChanged
 * uses them to set IsDirty.
 */
namespace IxdaLio.DrariRix
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Runtime.Serialization;
    using System.Security.Permissions;
    using System.Collections;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using System.Xml.Serialization;
    using IxdaLio.Utility;
    using IxdaLio.Serialization;
    using IxdaLio.DrariRix.Actions;
    using IxdaLio.DrariRix.Design;
    using IxdaLio.DrariRix.Geometry2D;
    using Path = System.IO.Path;

    /// <summary>
    /// Root of the diagram object graph. Parent is always null, and the only child is the page
    /// collection, as the GetChild family of methods enforces.
    /// </summary>
    [Serializable, PropertyGridFriendlyTypeName("Diagram document")]
    public class Document : BaseObject, ITraversableHierarchicalObject, IHierarchicalObject, ICloneable, IStructuredSerialization, ISerializable
    {
        [Description("The property bag to be displayed in the custom property grid.")]

        PropertyTable propBaggage = new PropertyTable();
        
        /// <summary>
        /// Used by structured deserialization. It sets the same defaults as the public constructor
        /// except pages and styles, leaving allowDirty on. Any fields the archive carries are then
        /// filled in by DeserializeObjectInfo.
        /// </summary>
        [Description("Constructor.")]
        protected Document(StructuredDeserializationArchive archive) : base(archive)
        {
            documentInfo = new DocumentInfo();
            styles = new StyleBag();
            background = new Background(true);
            allowDirty = true;
            raiseEvents = true;
        }

        /// <summary>
        /// The .NET serialization constructor. It rebuilds the document from the "blob" byte array
        /// that ISerializable.GetObjectData produced, loading the storage into this instance
        /// instead of creating a new Document.
        /// </summary>
        protected Document(SerializationInfo info, StreamingContext context) : base()
        {
            documentInfo = new DocumentInfo();
            styles = new StyleBag();
            background = new Background(true);
            allowDirty = true;
            raiseEvents = true;

            // The blob is the full output of SaveDocument, header included, so it goes through the
            // same header checks as a file.
            byte[] data = info.GetValue("blob", typeof(byte [])) as byte [];
            MemoryStream memory = null;
            using ( memory = new MemoryStream(data) ) {
                DocumentStream documentStream = null;
                FileStream temporaryFile = null;
                string temporaryFilename = null;
                try
                {
                    Stream usingStream = null;
                    // DocumentStream and DocumentStorage are given a stream that can seek, so a
                    // source that cannot seek is first copied to a temporary file.
                    if ( memory.CanSeek == false )
                    {
                        string tempPath = Path.GetTempPath();
                        int counter;
                        // Picks the first DiagramTemp.N in the temp folder that does not exist,
                        // counting from 0. For example, if DiagramTemp.0 and DiagramTemp.1 exist,
                        // DiagramTemp.2 is used.
                        for ( counter = 0; counter < int.MaxValue; counter++ ) {
                            temporaryFilename = Path.Combine(tempPath, string.Format("DiagramTemp.{0}", counter));
                            if ( File.Exists(temporaryFilename) == false )
                                break;
                        }

                        // CreateNew throws if the chosen name has been created by someone else
                        // since the existence check.
                        temporaryFile = new FileStream(temporaryFilename, FileMode.CreateNew, FileAccess.ReadWrite, FileShare.None);
                        byte[] buffer = new byte[4096];
                        int count;
                        int length;
                        // Copies in 4096-byte chunks until Read returns 0. The last pass writes
                        // zero bytes.
                        do {
                            length = buffer.Length;
                            count = memory.Read(buffer, 0, length);
                            temporaryFile.Write(buffer, 0, count);
                        } while ( count != 0 );

                        // Rewinds the copy so the header is read from its first byte.
                        temporaryFile.Seek(0, SeekOrigin.Begin);

                        documentStream = new DocumentStream();
                        documentStream.OpenDocumentForReading(temporaryFile);
                        usingStream = temporaryFile;
                    }
                    else
                    {
                        documentStream = new DocumentStream();
                        documentStream.OpenDocumentForReading(memory);
                        usingStream = memory;
                    }

                    // The checks run in order: not a raw file, then the type string, then the data
                    // schema. Only StructuredStorage data is loaded; anything else throws.
                    if ( documentStream.IsRawFile )
                        throw new Exception("Invalid file format for diagram");

                    if ( documentStream.Header.FileType != "Diagramming.Document" )
                        throw new Exception("Failed to load file, file is not a document");

                    if ( documentStream.Header.DataSchema == DocumentDataSchema.DotNetSerialized )
                        throw new Exception("Deserialization of .NET serialized diagrams is no longer supported");
                    else if ( documentStream.Header.DataSchema == DocumentDataSchema.StructuredStorage )
                        Document.LoadStructuredData(this, documentStream, usingStream);
                    else
                        throw new Exception("Failed to load file, unsupported document data schema");

                    // Runs fixups over the loaded graph. Any elements it reports as broken are
                    // passed to subscribers of the static BrokenElementsDeserialized event.
                    PostDeserializationVisitor visitor = new PostDeserializationVisitor();
                    visitor.VisitGraph(this);
                    if ( visitor.BrokenElements.Count > 0 )
                        RaiseBrokenElementsDeserialized(this, visitor.BrokenElements);

                    // A freshly loaded document starts with no unsaved changes.
                    this.IsDirty = false;
                }
                finally
                {
                    // Cleanup runs even when a check above throws. The temporary copy is closed
                    // and then deleted.
                    if ( documentStream != null )
                        documentStream.CloseDocument();

                    if ( temporaryFile != null )
                    {
                        temporaryFile.Close();
                        File.Delete(temporaryFilename);
                    }
                }
            }
        }


        /// <summary>
        /// Static, so one subscription receives broken-element reports from every document load,
        /// whether it went through LoadDocument or the serialization constructor.
        /// </summary>
        [Description("The BrokenElementsDeserialized event.")]
        public static event BrokenElementsDeserializedHandler BrokenElementsDeserialized;

        /// <summary>
        /// Static hook that CompleteContextMenu raises for every document, after the base class has
        /// built the menu.
        /// </summary>
        [Description("The ContextMenuFilter event.")]
        public static event ContextMenuFilterHandler ContextMenuFilter;

        [Category("Rendering")]
        [Description("The DrawingBackground event will be raised after the background of this diagram document is rendered.\nThe event handler receives an argument of type RenderEventArgs containing data related to this event. The 'Engine' property references the object that provides rendering infrastructure.")]
        public event RenderEventHandler DrawBackgroundComplete
        {
            // Handlers are kept in the Events list under the event name. OnDrawBackgroundComplete
            // looks them up with the same key.
            add { Events.AddHandler("DrawBackgroundComplete", value); }
            remove { Events.RemoveHandler("DrawBackgroundComplete", value); }
        }

        [Category("Rendering")]
        [Description("The DrawingBackground event will be raised when the background of this diagram document is about to be rendered.\nThe event handler receives an argument of type RenderEventArgs containing data related to this event. The 'Engine' property references the object that provides rendering infrastructure.")]
        public event RenderEventHandler DrawingBackground
        {
            add { Events.AddHandler("DrawingBackground", value); }
            remove { Events.RemoveHandler("DrawingBackground", value); }
        }

        /// <summary>
        /// Static field initializers, including DefaultNormalStyle and both string collections, run
        /// before this body, so they already exist when it uses them.
        /// </summary>
        static Document()
        {
            InitializeDefaultNormalStyle();

            #region Initialize non referenced assemblies collection

            string location;
            string filename;
            string path;

            // File names are stored in lower case and compared in lower case, so the exclusion
            // check ignores case.
            lock ( nonReferencedAssemblies )
            {
                nonReferencedAssemblies.Add("IxdaLio.Editor.exe".ToLower());
                nonReferencedAssemblies.Add("IxdaLio.EditorFrame.dll".ToLower());
                nonReferencedAssemblies.Add("IxdaLio.EditorBase.dll".ToLower());
                nonReferencedAssemblies.Add("IxdaLio.EditorComponents.dll".ToLower());

                try
                {
                    // The entry assembly is excluded as well. If its location cannot be found, the
                    // failure is ignored.
                    nonReferencedAssemblies.Add(Path.GetFileName(AssemblyLocationHelper.GetAssemblyLocation(Assembly.GetEntryAssembly())).ToLower());
                }
                catch
                {
                }
            }

            foreach ( Assembly assembly in AppDomain.CurrentDomain.GetAssemblies() )
            {
                try
                {
                    location = AssemblyLocationHelper.GetAssemblyLocation(assembly);
                    if ( location.ToLower().StartsWith("http://") == false )
                    {
                        filename = Path.GetFileName(location);
                        if ( nonReferencedAssemblies.Contains(filename.ToLower()) == false )
                        {
                            lock ( cleanReferencedAssemblies )
                            {
                                path = AssemblyLocationHelper.GetAssemblyLocation(assembly);
                                if ( cleanReferencedAssemblies.Contains(path) == false )
                                {
                                    cleanReferencedAssemblies.Add(path);
                                }
                            }
                        }
                    }
                }
                catch
                {
                }
            }

            #endregion//Initialize non referenced assemblies collection

            #region Prime the type hash descriptor to speed-up type hashing

            // Warms up the type hash cache for this assembly before any serialization.
            TypeHashDescriptor.PrimeAssemblyCache(typeof(Document).Assembly);

            #endregion//Prime the type hash descriptor to speed-up type hashing
        }

        public Document() : base()
        {
            // Dirty tracking stays off while pages and styles are set up, so the new document does
            // not start dirty. It is turned back on at the end.
            this.allowDirty = false;
            this.documentInfo = new DocumentInfo();
            this.styles = new StyleBag();
            this.background = new Background(true);
            this.raiseEvents = true;

            // Subscribes to the static recording events. Only events whose instance id matches
            // this document's host change stopRecordingEventCount. ExecuteDispose removes these
            // handlers.
            ActionUtility.StopRecordingAction += new ChangeRecordingEventHandler(OnStopRecordingAction);
            ActionUtility.RestartRecordingAction += new ChangeRecordingEventHandler(OnRestartRecordingAction);

            Name = ObjectNameGenerator.EnsureValidObjectName(FriendlyTypeName);
            pages = new DocumentPageCollection(this);

            // The document gets its own Style object cloned from the shared static template.
            // "Connector" derives from it and differs by a filled arrow end cap.
            styles["Normal"] = Document.CloneDefaultNormalStyle();
            styles["Connector"] = new Style("Connector", styles["Normal"]);
            styles["Connector"].OutlineProperties.EndCap = LineCap.ArrowFilled;

            // The default styles derive from the named styles. The document owns them, so
            // ExecuteDispose disposes them.
            defaultStyle = new Style("DefaultStyle", styles["Normal"]);
            ownsDefaultStyle = true;

            defaultConnectorStyle = new Style("DefaultConnectorStyle", styles["Connector"]);
            ownsDefaultConnectorStyle = true;

            InitializePresentationProperties();
            
            // Hooks are attached only after every field they watch has been assigned.
            HookDocumentInfoEvents();
            HookStylesEvents();
            HookDefaultStyleEvents();
            HookBackgroundEvents();

            allowDirty = true;            
        }

        /// <summary>
        /// Filled by the static constructor with locations of assemblies other than the excluded
        /// ones.
        /// </summary>
        static System.Collections.Specialized.StringCollection cleanReferencedAssemblies = new System.Collections.Specialized.StringCollection();
        /// <summary>
        /// Shared template for every new document's "Normal" style. The static constructor fills it
        /// in, and CloneDefaultNormalStyle hands out copies.
        /// </summary>
        internal static IxdaLio.DrariRix.Style DefaultNormalStyle = new Style("Normal");
        Style defaultConnectorStyle;
        Style defaultStyle;
        DocumentInfo documentInfo;
        /// <summary>
        /// When false, the archive stores only a flag and no DocumentInfo object. Changes made
        /// outside deserialization set it to true.
        /// </summary>
        bool documentInfoNeedsSerialization;
        bool isDirty;
        static System.Collections.Specialized.StringCollection nonReferencedAssemblies = new System.Collections.Specialized.StringCollection();
        /// <summary>
        /// The owns flags say whether this document must dispose the default style itself. They
        /// drop to false when a style is assigned from outside or shared by cloning.
        /// </summary>
        bool ownsDefaultConnectorStyle;
        bool ownsDefaultStyle;
        DocumentPageCollection pages;
        bool raiseEvents;
        /// <summary>
        /// Nesting count of stop-recording requests for this host. For example, two stops and one
        /// restart leave 1, so RecordingActions reads false.
        /// </summary>
        int stopRecordingEventCount;
        StyleBag styles;
        Page activePage;
        bool allowDirty;
        IDiagramHost application;
        Background background;
        /// <summary>
        /// Like documentInfoNeedsSerialization, but for the background.
        /// </summary>
        bool backgroundNeedsSerialization;

        public static IxdaLio.DrariRix.Style CloneDefaultNormalStyle()
        {
            // Returns a separate Style object, so a document can edit its Normal style without
            // touching the shared template.
            return DefaultNormalStyle.Clone() as IxdaLio.DrariRix.Style;
        }

        /// <summary>
        /// Copies the document's data into another Document. Background, info, styles and pages are
        /// cloned, while the two default styles are shared by reference.
        /// </summary>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);

            if ( shallowCopy is Document )
            {
                Document document = shallowCopy as Document;

                if ( this.background != null )
                    document.Background = this.background.Clone() as Background;
                else
                    document.Background = null;

                // The needs-serialization flags are copied after the property setters, which may
                // have set them to true.
                document.backgroundNeedsSerialization = this.backgroundNeedsSerialization;

                if ( this.documentInfo != null )
                    document.DocumentInfo = this.documentInfo.Clone() as DocumentInfo;
                else
                    document.DocumentInfo = null;

                document.documentInfoNeedsSerialization = this.documentInfoNeedsSerialization;

                if ( this.styles != null )
                    document.Styles = this.styles.Clone() as StyleBag;
                else
                    document.Styles = null;

                // Both documents now refer to the same default style objects. Both give up
                // ownership so neither disposes a style the other still uses.
                document.DefaultStyle = this.defaultStyle;
                document.ownsDefaultStyle = false;
                this.ownsDefaultStyle = false;

                document.DefaultConnectorStyle = this.defaultConnectorStyle;
                document.ownsDefaultConnectorStyle = false;
                this.ownsDefaultConnectorStyle = false;

                if ( this.pages != null )
                {
                    document.RaisePropertyChangingEvent("Pages");

                    if ( document.pages != null )
                    {
                        // The target's existing page collection is handed to DisposableObjects
                        // instead of being dropped.
                        DisposableObjects.AddDisposableObject(document, document.pages, false);
                    }

                    // The cloned pages are re-owned by the target so that their change events
                    // reach it.
                    document.pages = (DocumentPageCollection)this.pages.Clone();
                    document.pages.Owner = document;

                    document.RaisePropertyChangedEvent("Pages");
                }

                // Set by index, because the ActivePage setter rejects pages that are not in the
                // target's own collection. The clone at the same index is chosen. For example, if
                // index 2 is active here, the target's third cloned page becomes active.
                if ( this.ActivePage != null )
                    document.ActivePageIndex = this.ActivePageIndex;
            }
        }

        /// <summary>
        /// Appends a clone of the given page, which may come from another document, and returns the
        /// clone that now belongs to this document.
        /// </summary>
        public virtual Page ClonePageToDocument(Page page)
        {
            Page pageClone = page.Clone() as Page;
            this.Pages.Add(pageClone);
            return pageClone;
        }

        [Description("Completes an object-specific context menu for a given context.")]
        public override void CompleteContextMenu(IList activeObjects, ContextMenuContext context, Point2D interactiveLogicalLocation, ContextMenu menu)
        {
            base.CompleteContextMenu(activeObjects, context, interactiveLogicalLocation, menu);
            // Runs after the base class has filled the menu, so filter subscribers see and can
            // change the complete menu.
            RaiseContextMenuFilter(this, activeObjects, context, interactiveLogicalLocation, menu);
        }

        /// <summary>
        /// Copies one document's internals into another through CloneInternals, with
        /// resetNontransferableData set to false. Both arguments are required.
        /// </summary>
        protected internal static void CopyInternalData(Document documentFrom, Document documentTo)
        {
            if ( documentFrom == null )
                throw new ArgumentNullException("documentFrom");

            if ( documentTo == null )
                throw new ArgumentNullException("documentTo");

            documentFrom.CloneInternals(documentTo, false);
        }

        [Description("Deserializes the object info part for the document.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);

            int version = archive.ReadVersion(1, 0, 0, 6);

            if ( version < DottedVersion.BuildVersion(1, 0, 0, 3) )
            {
                documentInfoNeedsSerialization = true;
            }
            else
            {
                documentInfoNeedsSerialization = archive.ReadBoolean();
            }

            if ( documentInfoNeedsSerialization )
            {
                documentInfo = archive.ReadObject() as DocumentInfo;
            }

            styles = archive.ReadObject() as StyleBag;

            if ( version < DottedVersion.BuildVersion(1, 0, 0, 4) )
            {
                styles["Connector"] = new Style("Connector", styles["Normal"]);
                styles["Connector"].OutlineProperties.EndCap = LineCap.ArrowFilled;
            }

            defaultStyle = archive.ReadObject() as Style;

            if ( version < DottedVersion.BuildVersion(1, 0, 0, 1) )
            {
                ownsDefaultStyle = true;
            }
            else
            {
                ownsDefaultStyle = archive.ReadBoolean();
            }

            if ( version < DottedVersion.BuildVersion(1, 0, 0, 4) )
            {
                defaultConnectorStyle = new Style("DefaultConnectorStyle");
                defaultStyle.CopyValue(defaultConnectorStyle);
                defaultConnectorStyle.BaseStyle = styles["Connector"];
                ownsDefaultConnectorStyle = true;
            }
            else
            {
                defaultConnectorStyle = archive.ReadObject() as Style;
                ownsDefaultConnectorStyle = archive.ReadBoolean();
            }

            if ( version < DottedVersion.BuildVersion(1, 0, 0, 3) )
            {
                backgroundNeedsSerialization = true;
            }
            else
            {
                backgroundNeedsSerialization = archive.ReadBoolean();
            }

            if ( backgroundNeedsSerialization )
            {
                background = archive.ReadObject() as Background;
            }
            else
            {
                // With no stored background, the background created by the archive constructor
                // gets the default presentation.
                InitializePresentationProperties();
            }

            pages = archive.ReadObject() as DocumentPageCollection;
            activePage = archive.ReadObject() as Page;

            if ( version >= DottedVersion.BuildVersion(1, 0, 0, 5) )
            {
                // Read only to stay in step with the archive. SerializeObjectInfo always writes
                // false here.
                bool gridRenderingCompleted = archive.ReadBoolean();
            }

            if ( version < DottedVersion.BuildVersion(1, 0, 0, 2) )
            {
                allowDirty = true;
            }
            else
            {
                allowDirty = archive.ReadBoolean();
            }

            if ( version >= DottedVersion.BuildVersion(1, 0, 0, 6) )
            {
                propBaggage = archive.ReadObject() as PropertyTable;

                foreach(PropertySpec spec in propBaggage.Properties)
                {
                    spec.Owner = this;
                }
            }

            // The objects just read are new instances, so the hooks are attached here, after all
            // reads. The same applies to the recording events.
            HookDocumentInfoEvents();
            HookStylesEvents();
            HookDefaultStyleEvents();
            HookBackgroundEvents();

            ActionUtility.StopRecordingAction += new ChangeRecordingEventHandler(OnStopRecordingAction);
            ActionUtility.RestartRecordingAction += new ChangeRecordingEventHandler(OnRestartRecordingAction);
        }

        public virtual void DrawBackground(IRenderEngine engine)
        {
            // Runs under SyncObject, as Render and DrawContents do. DrawingBackground is raised
            // first, and DrawBackgroundComplete is always raised last, even when the background is
            // null or hidden for this device.
            lock ( this.SyncObject )
            {
                RaiseDrawingBackgroundEvent(engine);

                if ( this.Background != null )
                {
                    IRenderGraphics graphics = engine.Graphics;
                    if ( this.Background.RenderVisibility[engine.DeviceName] )
                    {
                        // The clip is the graphics render area unless a page is active. In that
                        // case it is the union of the page's view rectangle and its pad area.
                        Rectangle2D clipArea = new Rectangle2D(graphics.RenderArea, graphics.UnitType);
                        if ( ActivePage != null )
                            clipArea = Rectangle2D.Union(
                                ActivePage.PageView.ViewRectangle, ActivePage.PageView.PadAreaRectangle,
                                graphics.UnitType
                                );

                        this.Background.Render(engine, clipArea);
                    }
                }
                RaiseDrawBackgroundCompleteEvent(engine);
            }
        }

        public virtual void DrawContents(IRenderEngine engine)
        {
            // Only the active page is rendered. With no active page nothing is drawn.
            lock ( SyncObject )
            {
                if ( activePage != null )
                {
                    activePage.Render(engine);
                }
            }
        }

        protected override void ExecuteDispose()
        {
            // Unhooks first, so disposing the sub-objects below raises no document events.
            UnhookDocumentInfoEvents();
            UnhookStylesEvents();
            UnhookDefaultStyleEvents();
            UnhookBackgroundEvents();

            ActionUtility.StopRecordingAction -= new ChangeRecordingEventHandler(OnStopRecordingAction);
            ActionUtility.RestartRecordingAction -= new ChangeRecordingEventHandler(OnRestartRecordingAction);

            // The element geometry generator pool is accessed through the type, not an instance,
            // so clearing it affects every document in the process.
            lock ( Element.ElementGeometryGeneratorPool )
            {
                Element.ElementGeometryGeneratorPool.Clear();
            }

            if ( documentInfo != null )
            {
                documentInfo.Dispose();
                documentInfo = null;
            }

            if ( this.styles != null )
            {
                // The style bag is only cleared, not disposed. Default styles are disposed only
                // when this document owns them.
                this.styles.Clear();
                this.styles = null;
            }

            if ( defaultStyle != null )
            {
                if ( this.ownsDefaultStyle )
                    defaultStyle.Dispose();

                defaultStyle = null;
            }

            if ( defaultConnectorStyle != null )
            {
                if ( ownsDefaultConnectorStyle )
                    defaultConnectorStyle.Dispose();

                defaultConnectorStyle = null;
            }

            if ( background != null )
            {
                background.Dispose();
                background = null;
            }

            if ( pages != null )
            {
                pages.Dispose();
                pages = null;
            }

            activePage = null;
            base.ExecuteDispose();
        }

        /// <summary>
        /// The single child is the page collection, at index 0, for DocumentPageCollection or a
        /// subclass of it. Any other type or index throws ArgumentOutOfRangeException.
        /// </summary>
        public override BaseObject GetChild(int index, Type type)
        {
            if ( type == null )
                throw new ArgumentNullException("type");

            if ( !(type.Equals(typeof(DocumentPageCollection)) || type.IsSubclassOf(typeof(DocumentPageCollection))) )
                throw new ArgumentOutOfRangeException("type", type,  "Only one child type is supported - DocumentPageCollection. 'type' does not match it");

            if ( index != 0)
                throw new ArgumentOutOfRangeException("index", index, "Only one child object - DocumentPageCollection. 'index' must be 0");
            
            return Pages;
        }

        /// <summary>
        /// The type is validated as in GetChild, and the count is always 1.
        /// </summary>
        public override int GetChildCount(Type type)
        {
            if ( type == null )
                throw new ArgumentNullException("type");

            if ( !(type.Equals(typeof(DocumentPageCollection)) || type.IsSubclassOf(typeof(DocumentPageCollection))) )
                throw new ArgumentOutOfRangeException("type", type,  "Only one child type is supported - DocumentPageCollection. 'type' does not match it");

            return 1;
        }

        public override Type GetSupportedChildType(int index)
        {
            if ( index != 0)
                throw new ArgumentOutOfRangeException("index", index, "Only one child type is supported - DocumentPageCollection. 'index' must be 0");

            return typeof(DocumentPageCollection);
        }

        public override int GetSupportedChildTypeCount()
        {
            return 1;
        }

        /// <summary>
        /// Linear search of the document, each page, and each element that a page's Elements
        /// collection enumerates. Returns null if no match is found.
        /// </summary>
        public object GetObjectByGuid(Guid objGuid)
        {
            if ( this.ObjectId == objGuid)
            {
                return this;
            }
            else
            {
                foreach ( Page page in this.Pages )
                {
                    if ( page.ObjectId == objGuid )
                    {
                        return page;
                    }
                    else
                    {
                        foreach ( Element element in page.Elements )
                        {
                            if ( element.ObjectId == objGuid )
                            {
                                return element;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The hook methods do nothing when their target is null. The matching Unhook methods
        /// remove the handlers again, because delegates compare equal by target and method.
        /// </summary>
        void HookBackgroundEvents()
        {
            if ( this.background != null )
            {
                this.background.PropertyChanging += new PropertyChangedEventHandler(OnBackgroundPropertyChanging);
                this.background.PropertyChanged += new PropertyChangedEventHandler(OnBackgroundPropertyChanged);
            }
        }

        void HookDefaultStyleEvents()
        {
            if ( this.defaultStyle != null )
            {
                this.defaultStyle.ValueChanging += new StylePropertyValueChangedEventHandler(OnDefaultStyleChanging);
                this.defaultStyle.ValueChanged += new StylePropertyValueChangedEventHandler(OnDefaultStyleChanged);
            }
        }

        void HookDocumentInfoEvents()
        {
            if ( this.documentInfo != null )
            {
                this.documentInfo.PropertyChanging += new PropertyChangedEventHandler(OnDocumentInfoPropertyChanging);
                this.documentInfo.PropertyChanged += new PropertyChangedEventHandler(OnDocumentInfoPropertyChanged);
            }
        }

        void HookStylesEvents()
        {
            if ( this.styles != null )
            {
                this.styles.CollectionChanging += new CollectionChangeEventHandler(OnStylesCollectionChanging);
                this.styles.CollectionChanged += new CollectionChangeEventHandler(OnStylesCollectionChanged);
            }
        }
    
        /// <summary>
        /// Fills in the shared Normal template: black solid one-line outline, white solid fill, and
        /// black centered wrapping text in a 10-point generic sans-serif font.
        /// </summary>
        static void InitializeDefaultNormalStyle()
        {
            OutlineProperties defaultNormalOutlineProperties;
            FillProperties defaultNormalFillProperties;
            TextProperties defaultNormalTextProperties;

            lock ( DefaultNormalStyle )
            {
                defaultNormalOutlineProperties = DefaultNormalStyle.OutlineProperties;
                defaultNormalOutlineProperties.Color = Color.Black;
                defaultNormalOutlineProperties.CompoundStyle = LineCompoundStyle.OneLine;
                defaultNormalOutlineProperties.DashStyle = LineDashStyle.Solid;
                defaultNormalOutlineProperties.JoinStyle = LineJoinStyle.Square;
                defaultNormalOutlineProperties.EnableAntialiasing = true;
                defaultNormalOutlineProperties.EndCap = LineCap.Flat;
                defaultNormalOutlineProperties.StartCap = LineCap.Flat;
                defaultNormalOutlineProperties.Rounding = IxdaLio.DrariRix.Measurement.MeasurementUnitExtended.Empty;
                defaultNormalOutlineProperties.Weight = LineWeight.Normal;

                defaultNormalFillProperties = DefaultNormalStyle.FillProperties;
                defaultNormalFillProperties.Color = Color.White;
                defaultNormalFillProperties.EnableGammaCorrection = true;
                defaultNormalFillProperties.EndColor = Color.Gray;
                defaultNormalFillProperties.GradientType = GradientType.LeftRight;
                defaultNormalFillProperties.HatchType = HatchType.Horizontal;
                defaultNormalFillProperties.Image = null;
                defaultNormalFillProperties.ImageWrapMode = ImageWrapMode.Scaled;
                defaultNormalFillProperties.Type = FillType.Solid;

                defaultNormalTextProperties = DefaultNormalStyle.TextProperties;
                defaultNormalTextProperties.Wrap = true;
                defaultNormalTextProperties.EnableAntialiasing = true;
                defaultNormalTextProperties.BackgroundColor = Color.Empty;
                defaultNormalTextProperties.Font = new Font(
                    System.Drawing.FontFamily.GenericSansSerif,
                    10
                    );

                defaultNormalTextProperties.HorizontalAlignment = System.Drawing.StringAlignment.Center;
                defaultNormalTextProperties.VerticalAlignment = VerticalAlignment.Middle;
                defaultNormalTextProperties.Trimming = System.Drawing.StringTrimming.Character;
                defaultNormalTextProperties.Margins = IxdaLio.DrariRix.Geometry2D.Margins2DExtended.Empty;

                defaultNormalTextProperties.Color = Color.Black;
            }
        }

        /// <summary>
        /// Default background for documents whose archive stored none: a solid light gray fill.
        /// </summary>
        protected virtual void InitializePresentationProperties()
        {
            background.Fill.Type = FillType.Solid;
            background.Fill.Color = Color.LightGray;
        }

        [Description("Load a document from the specified stream.")]
        public static Document LoadDocument(Stream stream)
        {
            // Convenience overload that discards the scripts-recompiled result.
            bool scriptsRecompileNecessary;
            return Document.LoadDocument(stream, out scriptsRecompileNecessary);
        }

        [Description("Load a document from a file with the given filename.")]
        public static Document LoadDocument(string filename)
        {
            bool scriptsRecompileNecessary;
            return Document.LoadDocument(filename, out scriptsRecompileNecessary);
        }

        [Description("Load a document from the specified stream.")]
        public static Document LoadDocument(Stream stream, out bool scriptsRecompiled)
        {
            Document document = null;

            DocumentStream documentStream = null;
            FileStream temporaryFile = null;
            string temporaryFilename = null;
            try
            {
                Stream usingStream = null;
                if ( stream.CanSeek == false )
                {
                    string tempPath = Path.GetTempPath();
                    int counter;
                    for ( counter = 0; counter < int.MaxValue; counter++ ) {
                        temporaryFilename = Path.Combine(tempPath,  string.Format( "DiagramTemp.{0}",  counter) );
                        if ( File.Exists(temporaryFilename) == false )
                            break;
                    }

                    temporaryFile = new FileStream(temporaryFilename,  FileMode.CreateNew,  FileAccess.ReadWrite,  FileShare.None);
                    byte[] buffer = new byte[4096];
                    int count;
                    int length;
                    do {
                        length = buffer.Length;
                        count = stream.Read(buffer, 0, length);
                        temporaryFile.Write(buffer, 0, count);
                    } while ( count != 0 );

                    temporaryFile.Seek(0, SeekOrigin.Begin);

                    documentStream = new DocumentStream();
                    documentStream.OpenDocumentForReading(temporaryFile);
                    usingStream = temporaryFile;
                }
                else
                {
                    documentStream = new DocumentStream();
                    documentStream.OpenDocumentForReading(stream);
                    usingStream = stream;
                }

                if ( documentStream.IsRawFile )
                    throw new Exception("Invalid file format for diagram");

                if ( documentStream.Header.FileType != "Diagramming.Document" )
                    throw new Exception("Failed to load file, file is not a document");

                if ( documentStream.Header.DataSchema == DocumentDataSchema.DotNetSerialized )
                    throw new Exception("Deserialization of .NET serialized diagrams is no longer supported");
                else if ( documentStream.Header.DataSchema == DocumentDataSchema.StructuredStorage )
                {
                    document = Document.LoadStructuredData(null, documentStream, usingStream);
                }
                else
                    throw new Exception("Failed to load file, unsupported document data schema");

                PostDeserializationVisitor visitor = new PostDeserializationVisitor();
                visitor.VisitGraph(document);
                scriptsRecompiled = visitor.ScriptsRecompiled;
                // Reports false when the graph has no scripts at all, whatever the visitor's
                // recompile flag says.
                if ( visitor.ScriptCount == 0 )
                    scriptsRecompiled = false;
                if ( visitor.BrokenElements.Count > 0 )
                    RaiseBrokenElementsDeserialized(document, visitor.BrokenElements);

                // The document returned has no unsaved changes.
                document.IsDirty = false;
            }
            finally
            {
                if ( documentStream != null )
                    documentStream.CloseDocument();

                if ( temporaryFile != null )
                {
                    temporaryFile.Close();
                    File.Delete(temporaryFilename);
                }
            }

            return document;
        }

        [Description("Load a document from a file with the given filename.")]
        public static Document LoadDocument(string filename, out bool scriptsRecompiled)
        {
            Document document = null;
            
            FileStream stream = null;
            try
            {
                stream = new FileStream(filename, FileMode.Open, FileAccess.Read);
                document = Document.LoadDocument(stream, out scriptsRecompiled);
            }
            finally
            {
                if ( stream != null )
                {
                    stream.Close();
                }
            }

            return document;
        }

        [Description("Load a document from the specified stream.")]
        public static StringDictionary LoadDocumentProperties(Stream stream)
        {
            StringDictionary documentProperties = null;

            DocumentStream documentStream = null;
            FileStream temporaryFile = null;
            string temporaryFilename = null;
            try
            {
                if ( stream.CanSeek == false )
                {
                    string tempPath = Path.GetTempPath();
                    int counter;
                    for ( counter = 0; counter < int.MaxValue; counter++ ) {
                        temporaryFilename = Path.Combine(tempPath, string.Format("DiagramTemp.{0}", counter));
                        if ( File.Exists(temporaryFilename) == false )
                            break;
                    }

                    temporaryFile = new FileStream(temporaryFilename, FileMode.CreateNew, FileAccess.ReadWrite, FileShare.None);
                    byte[] buffer = new byte[4096];
                    int count;
                    int length;
                    do {
                        length = buffer.Length;
                        count = stream.Read(buffer, 0, length);
                        temporaryFile.Write(buffer, 0, count);
                    } while ( count != 0 );

                    temporaryFile.Seek(0, SeekOrigin.Begin);
                    
                    documentStream = new DocumentStream();
                    documentStream.OpenDocumentForReading(temporaryFile);
                }
                else
                {
                    documentStream = new DocumentStream();
                    documentStream.OpenDocumentForReading(stream);
                }

                if ( documentStream.IsRawFile )
                    throw new Exception("Invalid file format for diagram");

                if ( documentStream.Header.FileType != "Diagramming.Document" )
                    throw new Exception("Failed to load file, file is not a document");

                // Copies the header properties into a new dictionary that the caller owns.
                documentProperties = new StringDictionary();
                foreach ( string key in documentStream.Header.GlobalProperties.Keys )
                    documentProperties.Add(key, documentStream.Header.GlobalProperties[key]);
            }
            catch ( Exception )
            {
            }
            finally
            {
                if ( documentStream != null )
                    documentStream.CloseDocument();

                if ( temporaryFile != null )
                {
                    temporaryFile.Close();
                    File.Delete(temporaryFilename);
                }
            }

            return documentProperties;
        }

        [Description("Load a document's properties from a file with the given filename.")]
        public static StringDictionary LoadDocumentProperties(string filename)
        {
            StringDictionary documentProperties = null;
            
            FileStream stream = null;
            try
            {
                stream = new FileStream(filename, FileMode.Open, FileAccess.Read);
                documentProperties = LoadDocumentProperties(stream);
            }
            finally
            {
                if ( stream != null )
                {
                    stream.Close();
                }
            }

            return documentProperties;
        }

        [Description("Loads the document from structured serialized data.")]
        private static Document LoadStructuredData(Document document, DocumentStream documentStream, Stream stream)
        {
            if ( documentStream.Header.SchemaVersion != DottedVersion.BuildVersion(1, 0, 0, 0) )
                throw new Exception("Failed to load file, unsupported document data schema version");

            SerializationStorage storage = null;
            DocumentStorage documentStorage = null;
            DocumentFile rootFile = null;
            try
            {
                documentStorage = new DocumentStorage();
                documentStorage.OpenStorage(stream);

                storage = new SerializationStorage(documentStorage);
                // These storage settings match those in SaveDocument, so load and save resolve
                // objects in the same way.
                storage.LastChanceHandler = new DomSerializationLastChance();
                storage.ServiceProvider = new DomSerializationServiceProvider(storage, storage.RootFolder);

                rootFile = storage.RootFolder.OpenFile("DocumentInfo");
                BinaryReader reader = new BinaryReader(rootFile.Stream);
                // The "DocumentInfo" entry starts with the same type string that SaveDocument
                // writes before the object data.
                if ( reader.ReadString() != "Diagramming.Document" )
                    throw new Exception("Failed to load file, invalid stored file type");

                document = storage.LoadObject(document, rootFile.Stream) as Document;
                // Called only after LoadObject has returned.
                storage.RaiseDocumentLoaded(document);
            }
            finally
            {
                // Closes in reverse order of opening: the entry file, the service provider, the
                // root folder, then the storage.
                if ( rootFile != null )
                    rootFile.Close();

                if ( storage != null && storage.ServiceProvider != null )
                    storage.ServiceProvider.Dispose();

                if ( storage != null && storage.RootFolder != null )
                    storage.RootFolder.Close();

                if ( documentStorage != null )
                    documentStorage.Close();
            }

            return document;
        }
        
        protected virtual void OnBackgroundPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes made while deserializing do not mark the background for saving, but any
            // other change does. The change is then forwarded as a "Background" change.
            if ( this.Deserializing == false )
                this.backgroundNeedsSerialization = true;

            RaisePropertyChangedEvent("Background");
        }

        protected virtual void OnBackgroundPropertyChanging(object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChangingEvent("Background");
        }

        protected override void OnCollectionChanged(BaseObject sender, CollectionChangeEventArgs e)
        {
            base.OnCollectionChanged(sender, e);

            // Only changes to the page collection are forwarded. A Refresh with a non-null element
            // is skipped. For example, Add is forwarded, and so is Refresh with a null element.
            if ( sender == Pages )
            {
                if ( (e.Action != CollectionChangeAction.Refresh) || (e.Element == null) )
                    this.RaisePropertyChangedEvent("Pages");
            }
        }

        protected override void OnCollectionChanging(BaseObject sender, CollectionChangeEventArgs e)
        {
            // Same filter as OnCollectionChanged, applied before the base class runs.
            if ( sender == Pages )
            {
                if ( (e.Action != CollectionChangeAction.Refresh) || (e.Element == null) )
                    RaisePropertyChangingEvent("Pages");
            }

            base.OnCollectionChanging(sender, e);
        }

        protected virtual void OnDefaultStyleChanged(object sender, StylePropertyValueChangedEventArgs e)
        {
            BaseStyleProperty defaultStyleProperty = e.Source;
            // Mirrors a local value set on a basic property of the default style onto the default
            // connector style, at the same path.
            if ( (defaultStyleProperty is IBasicTypeStyleProperty) &&
                ((IBasicTypeStyleProperty)defaultStyleProperty).IsLocal &&
                BaseStyleProperty.IsDescendantStyleProperty(defaultStyle, defaultStyleProperty) )
            {
                object value = ((IBasicTypeStyleProperty)defaultStyleProperty).Current;

                // Build the stack to actual property:
                ArrayList stack = new ArrayList();
                BaseStyleProperty current;
                // Collects property names from the changed property up to its root, leaving out
                // the root itself. For a property X inside Y on the style, the stack is [X, Y].
                for ( current = defaultStyleProperty;  current.Parent != null;  current = current.Parent )
                {
                    stack.Add(current.Name);
                }
                
                // Use this stack to iterate from defaultConnectorStyle down to the actual property
                current = defaultConnectorStyle;
                // Walks the connector style from the outermost name inward. With [X, Y], index 1
                // gets Y and index 0 sets X to the new value. A name the type lacks throws.
                for ( int counter = stack.Count - 1;  counter >= 0;  counter-- )
                {
                    string name = (string)stack[counter];
                    PropertyInfo propertyInfo = current.GetType().GetProperty(name);
                    if ( propertyInfo == null )
                        throw new Exception("Failed to find style property " + name);

                    if ( counter > 0 )
                        current = (BaseStyleProperty)propertyInfo.GetValue(current, null);
                    else
                        propertyInfo.SetValue(current, value, null);
                }
            }

            // Raised for every default style change, whether or not it was mirrored.
            RaisePropertyChangedEvent("DefaultStyle");
        }

        protected virtual void OnDefaultStyleChanging(object sender, StylePropertyValueChangedEventArgs e)
        {
            RaisePropertyChangingEvent("DefaultStyle");
        }

        protected virtual void OnDocumentInfoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Same rule as for the background: only changes made outside deserialization mark the
            // info for saving.
            if ( this.Deserializing == false )
                this.documentInfoNeedsSerialization = true;

            RaisePropertyChangedEvent("DocumentInfo");
        }

        protected virtual void OnDocumentInfoPropertyChanging(object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChangingEvent("DocumentInfo");
        }

        protected virtual void OnDrawBackgroundComplete(RenderEventArgs e)
        {
            // Handlers run only when CanRaiseEvents allows them and at least one is registered
            // under the event's key.
            if ( this.CanRaiseEvents() )
            {
                RenderEventHandler eventHandlers = (RenderEventHandler)Events["DrawBackgroundComplete"];
                if ( eventHandlers != null )
                {
                    eventHandlers(this, e);
                }
            }
        }

        protected virtual void OnDrawingBackground(RenderEventArgs e)
        {
            if ( this.CanRaiseEvents() )
            {
                RenderEventHandler eventHandlers = (RenderEventHandler)Events["DrawingBackground"];
                if ( eventHandlers != null )
                {
                    eventHandlers(this, e);
                }
            }
        }

        protected internal override void OnPostDeserialization(PostDeserializationVisitor visitor)
        {
            base.OnPostDeserialization(visitor);
        }

        protected override void OnPropertyChanged(BaseObject source, PropertyChangedEventArgs e)
        {
            // The dirty flag is set only when all of these hold: not deserializing, dirty tracking
            // allowed, not already dirty, and the source says the property marks the document
            // dirty.
            if ( (!this.Deserializing) && (AllowDirty) && (!IsDirty) && (source.PropertyMarksDocumentDirty(e.PropertyName)) )
                IsDirty = true;

            base.OnPropertyChanged(source, e);
        }

        [Description("Handles the ActionUtility RestartRecordingAction event.")]
        private void OnRestartRecordingAction(object sender, ChangeRecordingEventArgs e)
        {
            // Restarts from other host instances are ignored. The count goes down here, and
            // RecordingActions reads true once it is back at 0.
            if ( e.InstanceId == this.DiagramHostInstanceId )
            {
                stopRecordingEventCount--;
            }
        }

        [Description("Handles the ActionUtility StopRecordingAction event.")]
        private void OnStopRecordingAction(object sender, ChangeRecordingEventArgs e)
        {
            if ( e.InstanceId == this.DiagramHostInstanceId )
            {
                stopRecordingEventCount++;
            }
        }

        protected virtual void OnStylesCollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            RaisePropertyChangedEvent("Styles");
        }

        protected virtual void OnStylesCollectionChanging(object sender, CollectionChangeEventArgs e)
        {
            RaisePropertyChangingEvent("Styles");
        }

        [Description("Raises the BrokenElementsDeserialized event.")]
        static void RaiseBrokenElementsDeserialized(Document document, SimpleElementCollection brokenElements)
        {
            if ( BrokenElementsDeserialized != null )
            {
                BrokenElementsDeserializedArgs args = new BrokenElementsDeserializedArgs(brokenElements);
                BrokenElementsDeserialized(document, args);
            }
        }

        [Description("Raises the ContextMenuFilter event for all document context menus.")]
        static void RaiseContextMenuFilter(Document menuOwner, IList activeObjects, ContextMenuContext context, Point2D interactiveLogicalLocation, ContextMenu menu)
        {
            if ( ContextMenuFilter != null )
            {
                // The args carry the host instance id, so subscribers can tell which document's
                // menu they are filtering.
                ContextMenuFilterArgs args = new ContextMenuFilterArgs(menuOwner.DiagramHostInstanceId, activeObjects, context, interactiveLogicalLocation, menu);
                ContextMenuFilter(menuOwner, args);
            }
        }

        protected void RaiseDrawBackgroundCompleteEvent(IRenderEngine engine)
        {
            RenderEventArgs e = new RenderEventArgs(engine);
            this.OnDrawBackgroundComplete(e);
        }

        protected void RaiseDrawingBackgroundEvent(IRenderEngine engine)
        {
            RenderEventArgs e = new RenderEventArgs(engine);
            this.OnDrawingBackground(e);
        }

        public override void Render(IRenderEngine engine)
        {
            // The rendering order is start notice, background, active page, then finish notice,
            // all under the same lock.
            lock ( SyncObject )
            {
                engine.OnStartRendering(this);
                DrawBackground(engine);
                DrawContents(engine);
                engine.OnFinishRendering(this);
            }
        }

        [Description("Save the document to the specified stream.")]
        public void SaveDocument(Stream stream)
        {
            // Saves with a new empty property dictionary and clears the dirty flag afterwards.
            this.SaveDocument(stream, new System.Collections.Specialized.StringDictionary(), true);
        }
        
        [Description("Save the document to the specified stream on application recovery")]
        public void SaveDocumentAR(Stream stream)
        {
            // Same as SaveDocument(Stream) but leaves IsDirty unchanged.
            this.SaveDocument(stream, new System.Collections.Specialized.StringDictionary(), false);
        }

        [Description("Save the document to a file with the given filename.")]
        public void SaveDocument(string filename)
        {
            SaveDocument(filename, new System.Collections.Specialized.StringDictionary(), true);
        }
        [Description("Save the document to the specified stream.")]
        public void SaveDocument(Stream stream, StringDictionary documentProperties, bool resetIsDirty)
        {
            try
            {
                // Adds entries to the caller's dictionary. StringDictionary.Add throws on a key
                // that already exists, so the dictionary must not already hold "DOM Version",
                // "Thumbnail" or "Description".
                documentProperties.Add("DOM Version", Environment.Version.ToString());

                if ( this.documentInfo.ThumbnailImage != null && this.documentInfo.ThumbnailImage.Image != null )
                {
                    using ( MemoryStream thumbNailMemoryStream = new MemoryStream() )
                    {
                        this.documentInfo.ThumbnailImage.Image.Save(
                            thumbNailMemoryStream,
                            System.Drawing.Imaging.ImageFormat.Png
                            );

                        // The thumbnail is stored as base64 text of the PNG written to the memory
                        // stream.
                        documentProperties.Add("Thumbnail", Convert.ToBase64String( thumbNailMemoryStream.GetBuffer() ) );
                    }
                }

                if ( this.documentInfo.Description != null && this.documentInfo.Description.Length > 0 )
                {
                    documentProperties.Add("Description", this.documentInfo.Description);
                }

                // The header gets its own copy of the properties.
                StringDictionary copyDocumentProperties = new StringDictionary();
                foreach ( string key in documentProperties.Keys )
                    copyDocumentProperties.Add(key, documentProperties[key]);

                DocumentStream documentStream = new DocumentStream();
                documentStream.OpenDocumentForWriting(
                    stream, "Diagramming.Document",
                    DocumentDataSchema.StructuredStorage, DottedVersion.BuildVersion(1, 0, 0, 0),
                    copyDocumentProperties
                    );

                DocumentStorage documentStorage = new DocumentStorage();
                documentStorage.CreateStorage(stream, 256, 128);

                SerializationStorage storage = new SerializationStorage(documentStorage);
                storage.LastChanceHandler = new DomSerializationLastChance();
                storage.ServiceProvider = new DomSerializationServiceProvider(storage, storage.RootFolder);

                DocumentFile documentInfoFile = storage.RootFolder.CreateFile("DocumentInfo");
                (new BinaryWriter(documentInfoFile.Stream)).Write("Diagramming.Document");
                storage.SaveObject(documentInfoFile.Stream, this);
                documentInfoFile.Close();

                // Closes in the same order that LoadStructuredData uses.
                storage.ServiceProvider.Dispose();
                storage.RootFolder.Close();
                documentStorage.Close();

                documentStream.CloseDocument();
            }
            catch ( Exception exception )
            {
                throw exception;
            }
            if ( resetIsDirty )
                this.IsDirty = false;
        }

        [Description("Save the document to a file with the given filename.")]
        public void SaveDocument(string filename, StringDictionary documentProperties, bool resetIsDirty)
        {
            FileStream stream = null;
            try
            {
                stream = new FileStream(filename, FileMode.Create, FileAccess.ReadWrite, FileShare.None);
                SaveDocument(stream, documentProperties, resetIsDirty);
                stream.Close();
            }
            catch ( Exception exception )
            {
                if ( stream != null )
                    stream.Close();

                File.Delete(filename);
                throw exception;
            }
            if ( resetIsDirty )
                this.IsDirty = false;
        }

        [Description("Serializes the object info part for the document.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);

            archive.WriteVersion(1, 0, 0, 6);

            archive.Write(this.documentInfoNeedsSerialization);
            if ( this.documentInfoNeedsSerialization )
            {
                archive.WriteObject(this.documentInfo);
            }

            archive.WriteObject(this.styles);

            archive.WriteObject(this.defaultStyle);
            archive.Write(this.ownsDefaultStyle);

            archive.WriteObject(this.defaultConnectorStyle);
            archive.Write(this.ownsDefaultConnectorStyle);

            archive.Write(this.backgroundNeedsSerialization);
            if ( this.backgroundNeedsSerialization )
            {
                archive.WriteObject(this.background);
            }

            archive.WriteObject(this.pages);
            archive.WriteObject(this.activePage);
            // Always false. DeserializeObjectInfo reads this value and ignores it.
            archive.Write(false);

            archive.Write(allowDirty);
            archive.WriteObject(propBaggage);
        }

        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            MemoryStream stream = null;
            using ( stream = new MemoryStream() )
            {
                // Saves into memory without touching IsDirty. The buffer is stored as "blob" for
                // the serialization constructor.
                SaveDocument(stream, new System.Collections.Specialized.StringDictionary(), false);
                info.AddValue("blob", stream.GetBuffer());
            }
        }

        void UnhookBackgroundEvents()
        {
            if ( this.background != null )
            {
                this.background.PropertyChanging -= new PropertyChangedEventHandler(OnBackgroundPropertyChanging);
                this.background.PropertyChanged -= new PropertyChangedEventHandler(OnBackgroundPropertyChanged);
            }
        }

        void UnhookDefaultStyleEvents()
        {
            if ( this.defaultStyle != null )
            {
                this.defaultStyle.ValueChanging -= new StylePropertyValueChangedEventHandler(OnDefaultStyleChanging);
                this.defaultStyle.ValueChanged -= new StylePropertyValueChangedEventHandler(OnDefaultStyleChanged);
            }
        }

        void UnhookDocumentInfoEvents()
        {
            if ( this.documentInfo != null )
            {
                this.documentInfo.PropertyChanging -= new PropertyChangedEventHandler(OnDocumentInfoPropertyChanging);
                this.documentInfo.PropertyChanged -= new PropertyChangedEventHandler(OnDocumentInfoPropertyChanged);
            }
        }

        void UnhookStylesEvents()
        {
            if ( this.styles != null )
            {
                this.styles.CollectionChanging -= new CollectionChangeEventHandler(OnStylesCollectionChanging);
                this.styles.CollectionChanged -= new CollectionChangeEventHandler(OnStylesCollectionChanged);
            }
        }
        
        public override void VisitChildObjects(BaseVisitor visitor)
        {
            // The page collection is the only child visited.
            visitor.VisitGraph(this.Pages);
        }

        [Recordable(true), Hookable(false), Browsable(false), InvalidateOnChanged(true)]
        public virtual Page ActivePage
        {
            get { return activePage; }
            // Setting the current page again does nothing. A page outside Pages throws. Events are
            // raised in this order: new page activating, old page deactivating, property changing,
            // assignment, property changed, old page deactivated, new page activated.
            set
            {
                if ( !ReferenceEquals(activePage, value) )
                {
                    if ( value != null && !pages.Contains(value) )
                        throw new Exception("Specified page does not belong to this document page collection!");

                    if ( value != null )
                        value.RaiseActivatingEvent();

                    Page deactivatingPage = activePage;
                    if ( deactivatingPage != null )
                        deactivatingPage.RaiseDeactivatingEvent();

                    RaisePropertyChangingEvent("ActivePage");
                    activePage = value;
                    RaisePropertyChangedEvent("ActivePage");

                    if ( deactivatingPage != null )
                        deactivatingPage.RaiseDeactivatedEvent();

                    if ( activePage != null )
                        activePage.RaiseActivatedEvent();
                }
            }
        }

        [Description("The index of the active Page in the document."),
        Category("Data"), Recordable(false), 
        TypeConverter(typeof(DocumentActivePageIndexConverter))]
        public int ActivePageIndex
        {
            get
            {
                // -1 means there is no active page. Setting an index other than -1 takes
                // Pages[value], so an out-of-range value fails in the collection indexer.
                if ( activePage != null )
                    return Pages.IndexOf(activePage);

                return -1;
            }
            set
            {
                if ( value == -1 )
                    ActivePage = null;
                else
                    ActivePage = Pages[value];
            }
        }

        [Description("The allow dirty flag for the document."),
        Browsable(false), MarkDocumentDirty(false), Recordable(false)]
        public bool AllowDirty
        {
            get { return allowDirty; }
            set
            {
                if ( value != this.AllowDirty )
                {
                    allowDirty = value;
                    // Turning dirty tracking off clears the flag directly, without raising IsDirty
                    // events.
                    if ( !allowDirty )
                        isDirty = false;
                }
            }
        }

        [XmlIgnore(), Hookable(false), Browsable(false), MarkDocumentDirty(false), Recordable(false)]
        public override IDiagramHost Application
        {
            get { return application; }
            set
            {
                // Outside deserialization, a host change is pushed through the whole graph by a
                // DiagramHostChangedVisitor.
                if ( application != value )
                {
                    RaisePropertyChangingEvent("Application");
                    application = value;
                    RaisePropertyChangedEvent("Application");

                    if ( this.Deserializing == false )
                        new DiagramHostChangedVisitor().VisitGraph(this);
                }
            }
        }

        [Description("Presentation properties that determine how the document's background is rendered."),
        Category("Appearance"), Hookable(true), Recordable(true), InvalidateOnChanged(true)]
        public Background Background
        {
            get { return background; }
            set
            {
                if ( background != value )
                {
                    // Null is rejected. The old background is unhooked and handed to
                    // DisposableObjects, and the new one is hooked and marked for saving.
                    if ( value == null )
                        throw new ArgumentNullException("value");

                    RaisePropertyChangingEvent("Background");

                    UnhookBackgroundEvents();

                    if ( background != null )
                    {
                        DisposableObjects.AddDisposableObject(this, background, false);
                    }

                    background = value;

                    if ( this.Deserializing == false )
                        this.backgroundNeedsSerialization = true;

                    HookBackgroundEvents();

                    RaisePropertyChangedEvent("Background");
                }
            }
        }

        [Description("The default style of the document, which is applied to new connectors added to the document."),
        Category("Style"), Hookable(false), Browsable(false), Recordable(false)]
        internal Style DefaultConnectorStyle
        {
            get { return defaultConnectorStyle; }
            set
            {
                // Unlike DefaultStyle, this setter raises no events and attaches no hooks. The
                // document never owns the assigned style, and an old style it did own goes to
                // DisposableObjects.
                if ( defaultConnectorStyle != value )
                {
                    if ( value == null )
                        throw new ArgumentNullException("DefaultConnectorStyle");

                    if ( this.ownsDefaultConnectorStyle && defaultConnectorStyle != null )
                    {
                        DisposableObjects.AddDisposableObject(this, defaultConnectorStyle, false);
                    }

                    defaultConnectorStyle = value;
                    this.ownsDefaultConnectorStyle = false;
                }
            }
        }

        [Description("The default style of the document, which is applied to new elements added to the document."),
        Category("Style"), Recordable(true), Hookable(false)]
        public Style DefaultStyle
        {
            get { return defaultStyle; }
            set
            {
                // Null is rejected. Hooks move to the new style, and an old owned style goes to
                // DisposableObjects. The document never owns the assigned style.
                if ( defaultStyle != value)
                {
                    if ( value == null )
                        throw new ArgumentNullException("value");

                    RaisePropertyChangingEvent("DefaultStyle");

                    UnhookDefaultStyleEvents();

                    if ( this.ownsDefaultStyle && defaultStyle != null )
                    {
                        DisposableObjects.AddDisposableObject(this, defaultStyle, false);
                    }

                    defaultStyle = value;
                    this.ownsDefaultStyle = false;

                    HookDefaultStyleEvents();

                    RaisePropertyChangedEvent("DefaultStyle");
                }
            }
        }

        [Description("Document information, which provides authoring as well as discovery data."),
        Category("Data"), Recordable(true), Hookable(true)]
        public DocumentInfo DocumentInfo
        {
            get { return documentInfo; }
            set
            {
                if ( documentInfo != value )
                {
                    // Null is rejected. The old info is handed to DisposableObjects, and the new
                    // info is hooked and, outside deserialization, marked for saving.
                    if ( value == null )
                        throw new ArgumentNullException("value");

                    RaisePropertyChangingEvent("DocumentInfo");

                    UnhookDocumentInfoEvents();

                    if ( documentInfo != null )
                    {
                        DisposableObjects.AddDisposableObject(this, documentInfo, false);
                    }

                    documentInfo = value;

                    if ( this.Deserializing == false )
                        this.documentInfoNeedsSerialization = true;

                    HookDocumentInfoEvents();

                    RaisePropertyChangedEvent("DocumentInfo");
                }
            }
        }

        [DefaultValue("Document"), Browsable(false), ReadOnly(true)]
        public override string FunctionalSubUnitName
        {
            get { return "Document"; }
        }

        [Description("The \"dirty\" (modified) flag for the document."),
        Browsable(false), MarkDocumentDirty(false), Recordable(true)]
        public bool IsDirty
        {
            get
            {
                // With dirty tracking off, the getter always reads false and the setter only
                // clears the stored flag.
                if ( !allowDirty )
                    return false;

                return isDirty;
            }
            set
            {
                if ( !allowDirty )
                {
                    isDirty = false;
                    return;
                }

                if ( isDirty != value )
                {
                    RaisePropertyChangingEvent("IsDirty");

                    isDirty = value;

                    RaisePropertyChangedEvent("IsDirty");
                }
            }
        }

        [Browsable(false)]
        public int PageCount
        {
            get { return pages.Count; }
        }

        [Description("Collection of all pages defined in the document. There can be only one active page."),
        Category("Data"), Hookable(true), MergableProperty(false), TypeConverter(typeof(StaticNameObjectConverter))]
        public DocumentPageCollection Pages
        {
            get { return pages; }
        }

        [Hookable(false), Browsable(false), DefaultValue(null)]
        public override BaseObject Parent
        {
            get { return null; }
        }

        [Browsable(false), Hookable(false), DefaultValue(null)]
        public PropertyTable CustPropertyList
        {
            get
            {
                return this.propBaggage;
            }
        }

        [Browsable(false), Recordable(false)]
        public bool RaiseEvents
        {
            get { return raiseEvents; }
            set { raiseEvents = value; }
        }

        [Browsable(false), ReadOnly(true),
        Hookable(false), Recordable(false)]
        public bool RecordingActions
        {
            // Setting the value does not change the count directly. It raises the static stop or
            // restart event for this host, which this document's own handlers count.
            get { return this.stopRecordingEventCount == 0; }
            set
            {
                if ( value == true )
                    ActionUtility.RaiseRestartRecordingActionEvent(this.DiagramHostInstanceId);
                else
                    ActionUtility.RaiseStopRecordingActionEvent(this.DiagramHostInstanceId);
            }
        }

        [Description("Collection of named references to diagram styles that can be applied to diagram elements.\n\nStyles added to this collection can be specified as the base style of the document's diagram elements."),
        Category("Style"), Hookable(true), Recordable(true), XmlIgnore()]
        public StyleBag Styles
        {
            get { return styles; }
            set
            {
                // Null is rejected. The old bag is unhooked but not disposed, and change events
                // are moved to the new bag.
                if ( styles != value )
                {
                    if ( value == null )
                        throw new ArgumentNullException("value");

                    RaisePropertyChangingEvent("Styles");

                    UnhookStylesEvents();

                    styles = value;

                    HookStylesEvents();

                    RaisePropertyChangedEvent("Styles");
                }
            }
        }
    }
}
