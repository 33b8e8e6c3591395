/*
 * Supplies design-time support for a forms manager component and its collection items. The item
 * designer finds the running Visual Studio automation object through the COM running object table,
 * then walks the active project's code model with late-bound InvokeMember calls. It lists the full
 * names of public classes derived from ADXOlForm in a ListBox. Two CodeDom serializers let the
 * serializer registered for the manager's base type do the work, then adjust the statements it
 * produced. The manager designer limits where and how often the manager can be placed, counts its
 * property changes, and adds setup entries to the solution.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;

using System.CodeDom;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using Microsoft.Win32;

namespace ObroVik.OL
{
    #region ADXOlFormsItemDesigner
    /// <summary>
    /// Component designer for a forms collection item; its public entry point is
    /// ScanOlPropertyPages, which fills a ListBox with candidate form class names.
    /// </summary>
    internal class ADXOlFormsItemDesigner : System.ComponentModel.Design.ComponentDesigner
    {
        private Guid regMenuGroup;
        /// <summary>
        /// Set in Initialize by an as-cast, so it is null when the designed component is not an
        /// ADXOlFormsCollectionItem.
        /// </summary>
        private ADXOlFormsCollectionItem instance = null;
        private IComponentChangeService iComponentChangeService = null;
        /// <summary>
        /// Written only by GetDTE and GetDTE_; holds the automation object found or null. It is not
        /// cleared at the start of a search, so a search that sees no matching entry leaves the
        /// earlier value in place.
        /// </summary>
        private object dteObj = null;

        public ADXOlFormsItemDesigner()
        {
        }
        public object DTEObj
        {
            get { return dteObj; }
        }

        /// <summary>
        /// Mirrors the code-model access constants; the integer read from a code element's Access
        /// property is cast to this enum.
        /// </summary>
        private enum vsCMAccess
        {
            vsCMAccessAssemblyOrFamily = 64,
            vsCMAccessDefault = 32,
            vsCMAccessPrivate = 2,
            vsCMAccessProject = 4,
            vsCMAccessProjectOrProtected = 12, // 0x0000000C
            vsCMAccessProtected = 8,
            vsCMAccessPublic = 1,
            vsCMAccessWithEvents = 128, // 0x00000080
        }

        /// <summary>
        /// Mirrors the code-model element kinds; the integer from a code element's Kind property is
        /// cast to this. Only the Class and Namespace kinds are acted on by the walkers below.
        /// </summary>
        private enum vsCMElement
        {
            vsCMElementAssignmentStmt = 16, // 0x00000010
            vsCMElementAttribute = 7,
            vsCMElementClass = 1,
            vsCMElementDeclareDecl = 24, // 0x00000018
            vsCMElementDefineStmt = 25, // 0x00000019
            vsCMElementDelegate = 9,
            vsCMElementEnum = 10, // 0x0000000A
            vsCMElementEvent = 38, // 0x00000026
            vsCMElementEventsDeclaration = 22, // 0x00000016
            vsCMElementFunction = 2,
            vsCMElementFunctionInvokeStmt = 14, // 0x0000000E
            vsCMElementIDLCoClass = 33, // 0x00000021
            vsCMElementIDLImport = 31, // 0x0000001F
            vsCMElementIDLImportLib = 32, // 0x00000020
            vsCMElementIDLLibrary = 34, // 0x00000022
            vsCMElementImplementsStmt = 18, // 0x00000012
            vsCMElementImportStmt = 35, // 0x00000023
            vsCMElementIncludeStmt = 27, // 0x0000001B
            vsCMElementInheritsStmt = 17, // 0x00000011
            vsCMElementInterface = 8,
            vsCMElementLocalDeclStmt = 13, // 0x0000000D
            vsCMElementMacro = 29, // 0x0000001D
            vsCMElementMap = 30, // 0x0000001E
            vsCMElementMapEntry = 36, // 0x00000024
            vsCMElementModule = 39, // 0x00000027
            vsCMElementNamespace = 5,
            vsCMElementOptionStmt = 19, // 0x00000013
            vsCMElementOther = 0,
            vsCMElementParameter = 6,
            vsCMElementProperty = 4,
            vsCMElementPropertySetStmt = 15, // 0x0000000F
            vsCMElementStruct = 11, // 0x0000000B
            vsCMElementTypeDef = 26, // 0x0000001A
            vsCMElementUDTDecl = 23, // 0x00000017
            vsCMElementUnion = 12, // 0x0000000C
            vsCMElementUsingStmt = 28, // 0x0000001C
            vsCMElementVariable = 3,
            vsCMElementVBAttributeGroup = 21, // 0x00000015
            vsCMElementVBAttributeStmt = 20, // 0x00000014
            vsCMElementVCBase = 37, // 0x00000025
        }

        /// <summary>
        /// Scans the running object table for the Visual Studio instance that hosts this process.
        /// An entry whose display name starts with the DTE prefix and ends with this process id is
        /// taken directly. Otherwise a solution entry (".sln" extension) is fetched, and its
        /// Parent's MainWindow.HWnd is compared with this process's main window handle. Example:
        /// with pid "4120", a display name ending in "4120" is taken at once.
        /// </summary>
        private void GetDTE()
        {
            int fetched;
            UCOMIRunningObjectTable runningObjectTable;
            UCOMIEnumMoniker enumMoniker;
            UCOMIBindCtx bindCtx;
            string adsDisplayName, pid;
            int handle = 0;
            WindowsAPI.GetRunningObjectTable(0, out runningObjectTable);
            runningObjectTable.EnumRunning(out enumMoniker);
            enumMoniker.Reset();
            UCOMIMoniker[] monikers = new UCOMIMoniker[1];
            bool stopSearch = false;
            // Process id as text, matched against the end of each display name.
            pid = Process.GetCurrentProcess().Id.ToString();
            try
            {
                // If reading the main window handle throws, stopSearch makes the first solution
                // entry found be accepted without the window comparison.
                handle = Process.GetCurrentProcess().MainWindowHandle.ToInt32();
            }
            catch { stopSearch = true; }

            object obj, mainWindow;
            int hwndMainWindow;
            // Next returns 0 while it fetched a moniker, so the loop ends when the table is
            // exhausted.
            while (enumMoniker.Next(1, monikers, out fetched) == 0)
            {
                // A fresh bind context is created for each moniker because GetDisplayName requires
                // one.
                WindowsAPI.CreateBindCtx(0, out bindCtx);
                monikers[0].GetDisplayName(bindCtx, null, out adsDisplayName);
                if (adsDisplayName.StartsWith("!VisualStudio.DTE") && adsDisplayName.EndsWith(pid))
                {
                    // The DTE entry is the automation object itself, so it is stored as is.
                    runningObjectTable.GetObject(monikers[0], out dteObj);
                    break;
                }
                else if (Path.HasExtension(adsDisplayName) && Globals.CompareADXStrings(Path.GetExtension(adsDisplayName), ".sln"))
                {
                    runningObjectTable.GetObject(monikers[0], out dteObj);
                    // For a solution entry, Parent is the owning automation object; its main
                    // window handle identifies which Visual Studio instance it is.
                    obj = dteObj.GetType().InvokeMember("Parent", BindingFlags.GetProperty, null, dteObj, null);
                    mainWindow = obj.GetType().InvokeMember("MainWindow", BindingFlags.GetProperty, null, obj, null);
                    hwndMainWindow = Convert.ToInt32(mainWindow.GetType().InvokeMember("HWnd", BindingFlags.GetProperty, null, mainWindow, null));
                    // On a match the parent replaces the solution object in dteObj; on a mismatch
                    // dteObj is reset to null so a foreign instance is not kept.
                    if (handle == hwndMainWindow || stopSearch)
                    {
                        dteObj = obj;
                        break;
                    }
                    else
                        dteObj = null;
                }
            }
        }
        /// <summary>
        /// Variant of GetDTE that fetches the object for every moniker before testing it and has no
        /// fallback when the main window handle cannot be read. A solution entry whose window does
        /// not match leaves the last fetched object in dteObj.
        /// </summary>
        private void GetDTE_()
        {
            int fetched;
            UCOMIRunningObjectTable runningObjectTable;
            WindowsAPI.GetRunningObjectTable(0, out runningObjectTable);
            UCOMIEnumMoniker enumMoniker;
            runningObjectTable.EnumRunning(out enumMoniker);
            enumMoniker.Reset();
            UCOMIBindCtx bindCtx;
            string adsDisplayName, pid;
            int handle;
            UCOMIMoniker[] monikers = new UCOMIMoniker[1];
            pid = Process.GetCurrentProcess().Id.ToString();
            // No try here, so an exception from reading the handle propagates to the caller.
            handle = Process.GetCurrentProcess().MainWindowHandle.ToInt32();
            object obj, mainWindow;
            int hwndMainWindow;
            while (enumMoniker.Next(1, monikers, out fetched) == 0)
            {
                WindowsAPI.CreateBindCtx(0, out bindCtx);
                monikers[0].GetDisplayName(bindCtx, null, out adsDisplayName);
                // Fetched before any test, so dteObj always holds the object for the current
                // entry.
                runningObjectTable.GetObject(monikers[0], out dteObj);
                if (adsDisplayName.StartsWith("!VisualStudio.DTE") && adsDisplayName.EndsWith(pid))
                {
                    runningObjectTable.GetObject(monikers[0], out dteObj);
                    break;
                }
                else if (Path.HasExtension(adsDisplayName) && Globals.CompareADXStrings(Path.GetExtension(adsDisplayName), ".sln"))
                {
                    obj = dteObj.GetType().InvokeMember("Parent", BindingFlags.GetProperty, null, dteObj, null);
                    mainWindow = obj.GetType().InvokeMember("MainWindow", BindingFlags.GetProperty, null, obj, null);
                    hwndMainWindow = Convert.ToInt32(mainWindow.GetType().InvokeMember("HWnd", BindingFlags.GetProperty, null, mainWindow, null));
                    // Only an exact window handle match replaces dteObj with the parent and ends
                    // the search.
                    if (handle == hwndMainWindow)
                    {
                        dteObj = obj;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when one of the class's direct bases, resolved to a runtime Type, is
        /// baseType or derives from it. Deeper ancestry is covered by IsSubclassOf on the resolved
        /// Type. Example: for a class declared as deriving from ADXOlForm, the base's FullName
        /// resolves to typeof(ADXOlForm), Equals matches, and the result is true.
        /// </summary>
        private bool ProcessBases(object classObj, Type baseType)
        {
            Type _type;
            int basesCount;
            string elementFN;
            vsCMElement elementKind;
            object classBase = null;
            object classBases = null;

            try
            {
                // Bases is a code-model collection; it is released in the outer finally even when
                // a match returns early.
                classBases = classObj.GetType().InvokeMember("Bases", BindingFlags.GetProperty, null, classObj, null);
                basesCount = Convert.ToInt32(classBases.GetType().InvokeMember("Count", BindingFlags.GetProperty, null, classBases, null));
                // Automation collections are indexed from 1, so the loop runs 1..Count inclusive.
                for (int i = 1; i <= basesCount; i++)
                {
                    classBase = null;
                    try
                    {
                        classBase = classBases.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, null, classBases, new object[] { i });
                        elementKind = (vsCMElement)Convert.ToInt32(classBase.GetType().InvokeMember("Kind", BindingFlags.GetProperty, null, classBase, null));
                        // Only class bases are considered; interface bases are skipped.
                        if (elementKind == vsCMElement.vsCMElementClass)
                        {
                            elementFN = Convert.ToString(classBase.GetType().InvokeMember("FullName", BindingFlags.GetProperty, null, classBase, null));
                            try
                            {
                                // Type.GetType with a name that is not assembly-qualified searches
                                // only the calling assembly and mscorlib. A null result makes
                                // IsSubclassOf throw, and the empty catch then just skips that
                                // base.
                                _type = Type.GetType(elementFN);
                                if (_type.IsSubclassOf(baseType) || _type.Equals(baseType))
                                    return true;
                            }
                            catch
                            {
                            }
                        }
                    }
                    finally
                    {
                        // Each base wrapper is released on every path, including the early return
                        // true.
                        if (classBase != null)
                            Marshal.ReleaseComObject(classBase);
                    }
                }
            }
            finally
            {
                if (classBases != null)
                    Marshal.ReleaseComObject(classBases);
            }
            return false;
        }


        /// <summary>
        /// Adds the class's full name to the list when the class is public and ProcessBases finds
        /// the required base. Exceptions from the late-bound reads propagate to the caller.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ProcessClass(object _class, System.Windows.Forms.ListBox listBox, Type baseType)
        {
            object _class2 = null;
            vsCMAccess acceptKind = (vsCMAccess)Convert.ToInt32(_class.GetType().InvokeMember("Access", BindingFlags.GetProperty, null, _class, null));
            // ProcessBases is evaluated only for public classes because of short-circuit &&, so
            // non-public classes cost no base lookups.
            if ((acceptKind == vsCMAccess.vsCMAccessPublic) &&
                 (ProcessBases(_class, baseType)))
            {
                try
                {
                    string fullName = Convert.ToString(_class.GetType().InvokeMember("FullName", BindingFlags.GetProperty, null, _class, null));
                    listBox.Items.Add(fullName);
                }
                finally
                {
                    if (_class2 != null)
                        Marshal.ReleaseComObject(_class2);
                }
            }
        }

        /// <summary>
        /// Walks a namespace's Members recursively, sending nested namespaces back here and classes
        /// to ProcessClass; other kinds are ignored.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ProcessNamespace(object _namespace, System.Windows.Forms.ListBox listBox, Type baseType)
        {
            int count;
            object liItem = null;
            object _namespace_ = null;
            string namespaceName = Convert.ToString(_namespace.GetType().InvokeMember("Fullname", BindingFlags.GetProperty, null, _namespace, new object[0]));
            try
            {
                // The Members collection is released in the outer finally after all children are
                // processed.
                _namespace_ = _namespace.GetType().InvokeMember("Members", BindingFlags.GetProperty, null, _namespace, null);
                count = Convert.ToInt32(_namespace_.GetType().InvokeMember("Count", BindingFlags.GetProperty, null, _namespace_, null));
                // 1-based automation indexing, as in ProcessBases.
                for (int i = 1; i <= count; i++)
                {
                    liItem = null;
                    try
                    {
                        liItem = _namespace_.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, null, _namespace_, new object[] { i });
                        // Classes nested inside classes are not visited, because only namespace
                        // members are walked.
                        vsCMElement respace = (vsCMElement)Convert.ToInt32(liItem.GetType().InvokeMember("Kind", BindingFlags.GetProperty, null, liItem, null));
                        switch (respace)
                        {
                            case vsCMElement.vsCMElementNamespace:
                                ProcessNamespace(liItem, listBox, baseType);
                                break;
                            case vsCMElement.vsCMElementClass:
                                ProcessClass(liItem, listBox, baseType);
                                break;
                        }
                    }
                    finally
                    {
                        // Each member wrapper is released after its subtree has been processed, so
                        // recursion never uses a released object.
                        if (liItem != null)
                            Marshal.ReleaseComObject(liItem);
                    }
                }
            }
            finally
            {
                if (_namespace_ != null)
                    Marshal.ReleaseComObject(_namespace_);
            }

        }

        /// <summary>
        /// Walks the top-level ProjectItems of rootObj and feeds each file's top-level code
        /// elements to ProcessNamespace or ProcessClass. Items without a FileCodeModel are skipped,
        /// and nested ProjectItems are not descended. A null rootObj or ProjectItems returns with
        /// nothing added.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ProcessItems(object rootObj, System.Windows.Forms.ListBox listBox, Type baseType)
        {
            int i, k, itemsCount, elementsCount;
            object codeModel = null;
            object prItem = null;
            object codeElement = null;
            object codeElements = null;
            object projectItems = null;
            try
            {
                if (rootObj == null)
                    return;
                projectItems = rootObj.GetType().InvokeMember("ProjectItems", BindingFlags.GetProperty, null, rootObj, null);
                if (projectItems == null)
                    return;
                itemsCount = Convert.ToInt32(projectItems.GetType().InvokeMember("Count", BindingFlags.GetProperty, null, projectItems, null));
                for (i = 1; i <= itemsCount; i++)
                {
                    // These locals are reset for each item so the finally releases only wrappers
                    // obtained for this item.
                    prItem = null;
                    codeModel = null;
                    codeElements = null;
                    try
                    {
                        prItem = projectItems.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, null, projectItems, new object[] { i });
                        // A null item ends the whole scan, not just this item; the finally blocks
                        // still run.
                        if (prItem == null)
                            return;
                        codeModel = prItem.GetType().InvokeMember("FileCodeModel", BindingFlags.GetProperty, null, prItem, null);
                        if (codeModel == null)
                        {
                            // continue still runs the finally, so prItem is released for items
                            // that have no code model.
                            continue;
                        }
                        if (codeModel != null)
                        {
                            codeElements = codeModel.GetType().InvokeMember("CodeElements", BindingFlags.GetProperty, null, codeModel, null);
                            elementsCount = Convert.ToInt32(codeElements.GetType().InvokeMember("Count", BindingFlags.GetProperty, null, codeElements, null));
                            for (k = 1; k <= elementsCount; k++)
                            {
                                codeElement = null;
                                try
                                {
                                    codeElement = codeElements.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, null, codeElements, new object[] { k });
                                    switch ((vsCMElement)Convert.ToInt32(codeElement.GetType().InvokeMember("Kind", BindingFlags.GetProperty, null, codeElement, null)))
                                    {
                                        case vsCMElement.vsCMElementNamespace:
                                            ProcessNamespace(codeElement, listBox, baseType);
                                            break;
                                        case vsCMElement.vsCMElementClass:
                                            ProcessClass(codeElement, listBox, baseType);
                                            break;
                                    }
                                }
                                finally
                                {
                                    if (codeElement != null)
                                        Marshal.ReleaseComObject(codeElement);
                                }
                            }
                        }
                    }
                    finally
                    {
                        // codeElements and codeModel are reset per item, so only this item's
                        // wrappers are released here.
                        if (codeElements != null)
                            Marshal.ReleaseComObject(codeElements);
                        if (codeModel != null)
                            Marshal.ReleaseComObject(codeModel);
                        if (prItem != null)
                            Marshal.ReleaseComObject(prItem);
                    }
                }
            }
            finally
            {
                if (projectItems != null)
                    Marshal.ReleaseComObject(projectItems);
            }

        }

        /// <summary>
        /// Finds the Visual Studio instance, takes the first active solution project and lists its
        /// public ADXOlForm-derived classes into listBox. Throws ApplicationException when no
        /// instance is found; an empty project array returns before the list is touched.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void ScanOlPropertyPages(System.Windows.Forms.ListBox listBox)
        {
            object ActiveSolutionProject = null;

            GetDTE();
            if (DTEObj == null)
                throw new ApplicationException("Error: The active process of Visual Studio is not found.");
            // ActiveSolutionProjects comes back as a COM array; only element 0 is used.
            Array ActiveSolutionProjects = dteObj.GetType().InvokeMember("ActiveSolutionProjects", BindingFlags.GetProperty, null, dteObj, null) as Array;
            if (ActiveSolutionProjects.Length == 0)
                return;

            try
            {
                ActiveSolutionProject = ActiveSolutionProjects.GetValue(0);
                // BeginUpdate is paired with EndUpdate in the finally, so every exit path,
                // including the early return below, ends the update.
                listBox.BeginUpdate();
                if (ActiveSolutionProject != null)
                {
                    string kInd = Convert.ToString(ActiveSolutionProject.GetType().InvokeMember("Kind", BindingFlags.GetProperty, null, ActiveSolutionProject, new object[0]));
                    // A project whose Kind matches this GUID, compared in upper case, is not
                    // scanned and the list stays unchanged.
                    if (kInd.ToUpper() == "{656346D9-4656-40DA-A068-22D5425D4639}")
                        return;
                }
                // ADXOlForm is the base every listed class must have, checked through
                // ProcessBases.
                ProcessItems(ActiveSolutionProject, listBox, typeof(ADXOlForm));
            }
            finally
            {
                listBox.EndUpdate();
                if (ActiveSolutionProject != null)
                    Marshal.ReleaseComObject(ActiveSolutionProject);
            }
        }

        /// <summary>
        /// Gets the change service from the site. A null service is stored as is, since nothing
        /// here checks it.
        /// </summary>
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            // A new Guid is generated on each Initialize.
            regMenuGroup = System.Guid.NewGuid();
            this.instance = component as ADXOlFormsCollectionItem;

            this.iComponentChangeService = (IComponentChangeService)this.GetService(typeof(IComponentChangeService));
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
            }
            base.Dispose(disposing);
        }
    }
    #endregion

    #region ADXOlFormsManagerCodeDomSerializer
    /// <summary>
    /// Serializes the manager through the serializer registered for the manager's base type, then
    /// appends a call that passes the root component to the manager.
    /// </summary>
    internal class ADXOlFormsManagerCodeDomSerializer : CodeDomSerializer
    {
        public ADXOlFormsManagerCodeDomSerializer()
            : base()
        {
        }
        public override object Deserialize(IDesignerSerializationManager manager, object codeObject)
        {
            // Deserialization is passed through unchanged; the manager needs no special reading.
            CodeDomSerializer baseSerializer = (CodeDomSerializer)manager.GetSerializer(typeof(ADXOlFormsManager).BaseType,
                typeof(CodeDomSerializer));
            return baseSerializer.Deserialize(manager, codeObject);
        }
        public override object Serialize(IDesignerSerializationManager manager, object value)
        {
            CodeDomSerializer baseSerializer = (CodeDomSerializer)manager.GetSerializer(typeof(ADXOlFormsManager).BaseType,
                typeof(CodeDomSerializer));

            // The base serializer emits the creation and property assignments; the extra statement
            // is only added when that output is a statement collection.
            object codeObject = baseSerializer.Serialize(manager, value);
            if (codeObject is CodeStatementCollection)
            {
                CodeStatementCollection statements = (CodeStatementCollection)codeObject;
                // Yields an expression such as this.adxOlFormsManager1; when it is null, no
                // SetOwner call can be emitted and the output is left as produced.
                CodeExpression expression = base.SerializeToReferenceExpression(manager, value);
                if (expression != null)
                {
                    // Appended last, so the generated code reads e.g.
                    // this.adxOlFormsManager1.SetOwner(this) after the manager's properties are
                    // set.
                    statements.Add(new CodeMethodInvokeExpression(expression, "SetOwner", new CodeThisReferenceExpression()));
                }
            }
            return codeObject;
        }
    }
    #endregion

    #region ADXOlFormsCollectionItemCodeDomSerializer
    /// <summary>
    /// Serializes a collection item through the serializer for the manager's base type, then moves
    /// the ItemId assignment to the end of the generated statements.
    /// </summary>
    internal class ADXOlFormsCollectionItemCodeDomSerializer : CodeDomSerializer
    {
        public ADXOlFormsCollectionItemCodeDomSerializer()
            : base()
        {
        }
        public override object Deserialize(IDesignerSerializationManager manager, object codeObject)
        {
            CodeDomSerializer baseSerializer = (CodeDomSerializer)manager.GetSerializer(typeof(ADXOlFormsManager).BaseType,
                typeof(CodeDomSerializer));
            return baseSerializer.Deserialize(manager, codeObject);
        }
        public override object Serialize(IDesignerSerializationManager manager, object value)
        {
            CodeDomSerializer baseSerializer = (CodeDomSerializer)manager.GetSerializer(typeof(ADXOlFormsManager).BaseType, typeof(CodeDomSerializer));
            // Only a statement collection is rearranged; any other output is returned untouched.
            object codeObject = baseSerializer.Serialize(manager, value);
            if (codeObject is CodeStatementCollection)
            {
                CodeStatementCollection statements = (CodeStatementCollection)codeObject;
                CodeExpression expression = base.SerializeToReferenceExpression(manager, value);

                CodeStatement statement = null;
                // Finds the first assignment whose target is a property reference on a field
                // reference named ItemId, compared in upper case, such as this.item1.ItemId = 3.
                for (int i = 0; i < statements.Count; i++)
                {
                    if (statements[i] is CodeAssignStatement)
                    {
                        CodeExpression left = (statements[i] as CodeAssignStatement).Left;
                        if (left is CodePropertyReferenceExpression)
                        {
                            CodePropertyReferenceExpression pre = left as CodePropertyReferenceExpression;
                            if (pre.TargetObject is CodeFieldReferenceExpression)
                            {
                                CodeFieldReferenceExpression fre = pre.TargetObject as CodeFieldReferenceExpression;
                                if (pre.PropertyName.ToUpper() == "ITEMID")
                                {
                                    statement = statements[i];
                                    // Only the first matching assignment is moved.
                                    break;
                                }
                            }
                        }
                    }
                }
                if (statement != null)
                {
                    // Removing and re-inserting at Count moves it to the end: statements [A,
                    // ItemId =, B] become [A, B, ItemId =], so ItemId is assigned after the item's
                    // other properties.
                    statements.Remove(statement);
                    statements.Insert(statements.Count, statement);
                }
            }
            return codeObject;
        }
    }
    #endregion

    #region ADXOlFormsManagerDesigner
    /// <summary>
    /// Designer for ADXOlFormsManager. It allows the component only on an add-in or Outlook module
    /// and only once per container. It checks the product registration and adds the setup merge
    /// module and the ObroVik.MSO GAC entry to the solution.
    /// </summary>
    internal class ADXOlFormsManagerDesigner : System.ComponentModel.Design.ComponentDesigner
    {
        /// <summary>
        /// The manager this designer serves, set in Initialize; ComponentPropertyChanged compares
        /// incoming events against it.
        /// </summary>
        private ADXOlFormsManager olFolderPages = null;
        private IComponentChangeService iComponentChangeService = null;
        /// <summary>
        /// Holds only the About verb added in the constructor; Verbs returns this same collection.
        /// </summary>
        private DesignerVerbCollection dVerbs = new DesignerVerbCollection();

        public override DesignerVerbCollection Verbs
        {
            get { return dVerbs; }
        }
        public ADXOlFormsManagerDesigner()
        {
            dVerbs.Add(new DesignerVerb("About...", new EventHandler(onAbout)));
        }

        protected void onVerb(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Returns 2 when the helper ProgID is not registered; otherwise it returns the helper's
        /// own IsRegistered result. onAbout maps 0 to Registered and 1 to Trial, and leaves any
        /// other value as an empty status.
        /// </summary>
        private int IsRegistered()
        {
            int isReg = 0;
            Type oObj = ComActivator.GetTypeFromProgID("ADXOLUtils.DTTools", false);
            if (oObj == null)
                return 2;
            // The helper COM object is released right after the single call.
            object adxOLUtils = Activator.CreateInstance(oObj);
            isReg = Convert.ToInt32(adxOLUtils.GetType().InvokeMember("IsRegistered", BindingFlags.InvokeMethod, null, adxOLUtils, null));
            Marshal.ReleaseComObject(adxOLUtils);
            adxOLUtils = null;
            return isReg;
        }

        protected void onAbout(object sender, EventArgs e)
        {
            // The dialog is shown modally and disposed afterwards; Status is set to an empty
            // string first so unknown codes show nothing.
            About objAbout = new About();
            if (objAbout != null)
            {
                int isReg = IsRegistered();
                objAbout.Status = "";
                if (isReg == 0)
                    objAbout.Status = "Registered";
                else if (isReg == 1)
                    objAbout.Status = "Trial";
                objAbout.ShowDialog();
                objAbout.Dispose();
            }
        }

        /// <summary>
        /// Order matters: the root type check runs first and throws before anything is hooked up.
        /// The duplicate check and the setup work run only when a current project name is known.
        /// Registry and setup failures inside the inner try are reported through DoError instead of
        /// aborting placement.
        /// </summary>
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
            olFolderPages = component as ADXOlFormsManager;

            string rootName = String.Empty;
            try
            {
                // A missing host or root component lands in the catch, and the empty name then
                // fails the check below.
                rootName = host.RootComponent.GetType().Name;
            }
            catch
            {
                rootName = String.Empty;
            }
            // The root component's type name must equal one of these three names, compared through
            // CompareADXStrings, or placement throws with that name in the message.
            if ((!Globals.CompareADXStrings(rootName, "ADXAddinModule"))
                && (!Globals.CompareADXStrings(rootName, "ADXOutlookModule"))
                && (!Globals.CompareADXStrings(rootName, "ADXOutlookAddin")))
                throw new Exception("It isn't possible to place the component here!" + "(" + rootName + ")");
            ADXSolutionUtilites ADXSolution = new ADXSolutionUtilites();
            try
            {

                if (ADXSolution.CurrentProjectName != String.Empty)
                {
                    int flds = 0;
                    // The component being placed is already in the container, so reaching a count
                    // of 2 means a manager already existed; the first one found is not an error.
                    for (int i = 0; i < host.Container.Components.Count; i++)
                        if (Globals.CompareADXStrings(host.Container.Components[i].GetType().Name, typeof(ADXOlFormsManager).Name))
                        {
                            flds++;
                            if (flds == 2)
                                throw new Exception(
                                    "It isn't possible to place second " + typeof(ADXOlFormsManager).Name + " component!");
                        }
                }
                // Subscribed before the generator checks below, so if they throw, the handler
                // stays attached until Dispose removes it.
                iComponentChangeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));

                if (iComponentChangeService != null)
                    iComponentChangeService.ComponentChanged += new ComponentChangedEventHandler(ComponentPropertyChanged);

                if (ADXSolution.CurrentProjectName != String.Empty)
                {
                    // Unlike IsRegistered, this lookup uses the single-argument call, and a
                    // missing class throws instead of returning 2.
                    Type oObj = ComActivator.GetTypeFromProgID("ADXOLUtils.ADXOLTemplateGenerator");
                    if (oObj == null)
                        throw new Exception("Class ADXOutlookTemplateGenerator is not registered.");
                    object adxADXOutlookTmpGenerator = null;
                    adxADXOutlookTmpGenerator = Activator.CreateInstance(oObj);

                    // A result of 2 from the generator's IsRegistered blocks placement with an
                    // exception.
                    if (Convert.ToInt32(adxADXOutlookTmpGenerator.GetType().InvokeMember("IsRegistered", BindingFlags.InvokeMethod, null, adxADXOutlookTmpGenerator, null)) == 2)
                        throw new Exception("ObroVik Extensions 2007 for Microsoft Outlook is not activated!");
                    try
                    {
                        string instDir = String.Empty;
                        string adxLibPath = String.Empty;
                        Assembly dt = component.GetType().Assembly;
                        if (dt != null)
                        {
                            RegistryKey rk = null;
                            try
                            {
                                string createSubKey = String.Empty;
                                // Any missing key in this chain makes the next OpenSubKey run on
                                // null; the resulting exception is caught and rk becomes null, so
                                // the setup step is skipped.
                                rk = Registry.LocalMachine.OpenSubKey(
                                    Consts.SWKey, true).OpenSubKey(Consts.CompanyName, true).OpenSubKey(Consts.InsProdKey, true).
                                    OpenSubKey(Consts.ObroVikKey).OpenSubKey(Consts.PluginsKey).OpenSubKey(Consts.ProductName);
                            }
                            catch
                            {
                                rk = null;
                            }
                            if (rk != null)
                            {
                                // The "" default means a missing value gives an empty path, and
                                // the merge module and GAC steps are then skipped.
                                object regValue = rk.GetValue(Consts.InstallDirValue, "");
                                if (regValue != null)
                                {
                                    instDir = regValue.ToString();
                                    adxLibPath = instDir;
                                }
                                rk.Close();
                            }
                        }
                        if (adxLibPath != String.Empty)
                        {
                            // The merge module path is built from the install directory read
                            // above.
                            ADXSolution.ADXSetupCheckAndAddMergeModule(Path.Combine(adxLibPath, "ADXOlFormContainer.2003.msm"));

                            object references = null;
                            if (ADXSolution.CurrentProjectObject != null)
                            {
                                try
                                {
                                    // References is read late-bound; a project type without it
                                    // lands in the catch and the GAC step is skipped.
                                    references = ADXSolution.CurrentProjectObject.GetType().InvokeMember(
                                            "References", BindingFlags.GetProperty,
                                            null, ADXSolution.CurrentProjectObject, null);
                                }
                                catch
                                {
                                    references = null;
                                }
                            }
                            if (references != null)
                            {
                                object reference = null;
                                // Find looks up the reference by its identity and gives null when
                                // the project does not reference it.
                                reference = references.GetType().InvokeMember(
                                            "Find", BindingFlags.InvokeMethod,
                                            null, references, new object[] { "ObroVik.MSO" });
                                if (reference != null)
                                {
                                    string refPath = Convert.ToString(reference.GetType().InvokeMember(
                                            "Path", BindingFlags.GetProperty,
                                            null, reference, new object[] { }));
                                    // ObroVik.MSO is added to the setup's GAC folder once, from
                                    // the path of the project's own reference to it. Nothing is
                                    // added if the project doesn't reference it.
                                    if (!(ADXSolution.ADXSetupExistsAssemblyInGACFolder("ObroVik.MSO.dll")))
                                        ADXSolution.ADXSetupAddAssemblyInGACFolder(refPath);
                                }
                            }
                        }
                    }
                    catch (Exception excp)
                    {
                        // Errors are reported with this designer as context, and Initialize then
                        // continues to the finally.
                        ADXExceptionManager.DoError(excp, this, "ADXOlFormsManager.Designer");
                    }
                }
            }
            finally
            {
                // The solution helper is disposed on every path, including the placement
                // exceptions thrown above.
                ADXSolution.Dispose();
                ADXSolution = null;
            }
        }

        /// <summary>
        /// Bumps UpdateCounter on every change to this manager except changes to Items. A change
        /// with no member is counted as well.
        /// </summary>
        public void ComponentPropertyChanged(object sender, ComponentChangedEventArgs e)
        {
            // The comparison is by reference, so change events for other components, including the
            // collection items, are ignored.
            if (olFolderPages == e.Component)
                if (e.Member == null || !Globals.CompareADXStrings(e.Member.Name, "Items"))
                    olFolderPages.UpdateCounter++;
        }
        /// <summary>
        /// Delegate removal matches by target and method, so a new delegate instance removes the
        /// handler added in Initialize.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (iComponentChangeService != null)
                iComponentChangeService.ComponentChanged -= new ComponentChangedEventHandler(ComponentPropertyChanged);
            base.Dispose(disposing);
        }
    }
    #endregion
}
