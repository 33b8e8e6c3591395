/*
 * Locates the automation object of the development environment hosting the current process, then
 * uses late-bound reflection calls and the deployment plug-in interfaces to inspect and edit a
 * setup project in the open solution. The constructor finds that object, then reads the solution,
 * the project of the active document and one chosen setup project into fields. The other members
 * work on those fields: they look up merge modules, assemblies, files and custom actions, and add
 * new ones. The setup project can also be rebuilt: read its project file into a StringBuilder,
 * remove it from the solution, then write the text back and add it again.
 */
using System ;
using System.Text ;
using System.IO ;
using System.Reflection ;
using System.Security.Cryptography ;
using System.Runtime.InteropServices ;
using DeployPluginsLib71 ;

namespace ObroVik.OL
{
    internal class ADXSolutionUtilites
    {
        /// <summary>
        /// Late-bound solution object read from the automation object. Project enumeration and the
        /// remove and re-add steps use it.
        /// </summary>
        private object solution = null ;
        private String solutionFile = String.Empty ;
        /// <summary>
        /// The selected setup project as a solution item, and below it the object from its Object
        /// property. Every setup query and edit casts that second object to IVsdDeployable.
        /// </summary>
        private object ADXSetupProject = null ;
        private object ADXSetupProjectObject = null ;
        /// <summary>
        /// Full path of the selected setup project's file, built by GetSetupProjectFile. It keeps
        /// its value after ADXSetupRemove, so ADXSetupAddNew can write to the same path.
        /// </summary>
        private String ADXSetupProjectFile = String.Empty ;
        private String currentProjectName = String.Empty ;
        private object currentProject = null ;
        private object currentProjectObject = null ;

        /// <summary>
        /// Automation root found in the running object table. It stays null when no entry matches,
        /// and then the constructor reads nothing else.
        /// </summary>
        private object dteObj = null ;
        /// <summary>
        /// The order matters: SetADXSetupProject enumerates the solution that SetSolution stores.
        /// Each step returns early on null, so a missing document or setup project just leaves the
        /// related fields at their defaults.
        /// </summary>
        public ADXSolutionUtilites()
        {
            GetDTE() ;
            if (dteObj != null)
            {
                SetSolution() ;
                SetCurrentProject() ;
                SetADXSetupProject() ;
            }
        }
        /// <summary>
        /// Name of the project that owns the active document, or empty when there is no active
        /// document or it belongs to no project.
        /// </summary>
        public String CurrentProjectName
        {
            get { return currentProjectName ; }
        }
        public object CurrentProject
        {
            get { return currentProject ; }
        }
        public object CurrentProjectObject
        {
            get { return currentProjectObject ; }
        }
        /// <summary>
        /// Runs the save-all command only if the environment reports it as available. Exceptions
        /// while looking up the command are written to Trace, tagged with class and method name.
        /// The later availability check and execution run outside that try block.
        /// </summary>
        private void SolutionSave()
        {
            if (DTEObj == null)
                return ;
            object tmpObj = null ;
            object commandsObj ;
            object[] parameters ;
            try
            {
                commandsObj = null ;
                commandsObj = DTEObj.GetType().InvokeMember("Commands", BindingFlags.GetProperty, null, DTEObj, new object[] { }) ;
                if (commandsObj != null)
                {
                    // The second argument of Item is passed as -1.
                    parameters = new object[] {"File.SaveAll", -1} ;
                    tmpObj = commandsObj.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, null, commandsObj, parameters) ;
                }
            }
            catch (Exception everything)
            {
                System.Diagnostics.Trace.WriteLine(everything.Message, base.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name) ;
            } 
            if (tmpObj != null)
            {
                if (Convert.ToBoolean(tmpObj.GetType().InvokeMember("IsAvailable", BindingFlags.GetProperty, null, tmpObj, new object[] {})))
                {
                    parameters = new object[] {"File.SaveAll", ""} ;
                    DTEObj.GetType().InvokeMember("ExecuteCommand", BindingFlags.InvokeMethod, null, DTEObj, parameters) ;
                }
            }
        }
        /// <summary>
        /// Reads the solution and its FileName through reflection, because the automation object is
        /// only held as object.
        /// </summary>
        private void SetSolution()
        {
            if (DTEObj != null)
            {
                solution = DTEObj.GetType().InvokeMember("Solution", BindingFlags.GetProperty, null, DTEObj, new object[] {}) ;
                if (solution != null)
                {
                    solutionFile = Convert.ToString(solution.GetType().InvokeMember("FileName", BindingFlags.GetProperty, null, solution, new object[] {})) ;
                }
            }
        }
        /// <summary>
        /// Walks ActiveDocument, then ProjectItem, then ContainingProject, stopping at the first
        /// null. The three fields are set together, or none of them are.
        /// </summary>
        private void SetCurrentProject()
        {
            object docObject = null ;
            object proItem = null ;
            object proj = null ;
            if (dteObj != null)
                docObject = dteObj.GetType().InvokeMember("ActiveDocument", BindingFlags.GetProperty, null, dteObj, new object[] {}) ;
            if (docObject != null)
                proItem = docObject.GetType().InvokeMember("ProjectItem", BindingFlags.GetProperty, null, docObject, new object[] { }) ;
            if (proItem != null)
                proj = proItem.GetType().InvokeMember("ContainingProject",BindingFlags.GetProperty, null, proItem, new object[] { }) ;
            if (proj != null)
            {
                currentProject = proj ;
                currentProjectName = Convert.ToString(proj.GetType().InvokeMember("Name", BindingFlags.GetProperty, null, proj, new object[] {})) ;
                currentProjectObject = currentProject.GetType().InvokeMember("Object", BindingFlags.GetProperty, null, currentProject, new object[] {}) ;
            }
        }
        /// <summary>
        /// Builds the setup project file path by appending ".vdproj" to the project's FileName. For
        /// example, "C:\Sln\Setup" becomes "C:\Sln\Setup.vdproj". A null project, or a failed or
        /// empty FileName, yields an empty string, and the failure is traced.
        /// </summary>
        private String GetSetupProjectFile(object project)
        {
            String prjFullName = String.Empty ;
            if (project == null)
                return String.Empty ;
            try
            {
                prjFullName = Convert.ToString(project.GetType().InvokeMember("FileName", BindingFlags.GetProperty, null, project, new object[] { })) ;
            }
            catch (Exception everything)
            {
                System.Diagnostics.Trace.WriteLine(everything.Message, base.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name) ;
                prjFullName = String.Empty ;
            }
            if (prjFullName != String.Empty)
                prjFullName += ".vdproj" ;
            return prjFullName ;
        }      
        /// <summary>
        /// Picks the setup project the other members work on. A solution with fewer than two
        /// projects is skipped entirely. Among setup-kind projects that have a non-null Object, one
        /// that contains the assembly named by Consts.ADXAssemblyFileWithoutExt is preferred. Each
        /// later match overwrites an earlier one, so the last match wins. If none matches, the
        /// first setup project found is used. If there are no setup projects, the fields stay null.
        /// </summary>
        private void SetADXSetupProject()
        {
            if (solution == null)
                return ;

            object projects = null ;
            projects = solution.GetType().InvokeMember("Projects", BindingFlags.GetProperty, null, solution, new object[] { }) ;
            if (projects == null)
                return ;
            int cnt = 0 ;
            cnt = Convert.ToInt32(projects.GetType().InvokeMember("Count", BindingFlags.GetProperty, null, projects, new object[] { })) ;
            if (cnt < 2)
                return ;

            object proj = null ;
            object prjObj = null ;
            object firstProj = null ;
            object firstPrjObj = null ;
            String prjFullName = String.Empty ;
            object i ;
            // The collection is indexed from 1. The index is boxed into an object so the
            // late-bound Item call receives it as a variant argument.
            for(int j = 1 ; j <= cnt ; j ++)
            {
                i = j;
                proj = projects.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, null, projects, new object[] {i}) ;
                if (proj != null)
                {
                    if (IsSetupProject(proj))
                    {
                        prjObj = null ;
                        prjObj = proj.GetType().InvokeMember("Object", BindingFlags.GetProperty, null, proj, new object[] {}) ;
                        if (prjObj != null)
                        {
                            if (firstPrjObj == null)
                            {
                                firstProj = proj ;
                                firstPrjObj = prjObj ;
                                // The path of the first setup project is remembered only as the
                                // fallback used after the loop.
                                prjFullName = GetSetupProjectFile(firstProj) ;
                            }
                            // SetupExistsAssembly takes the candidate object explicitly, because
                            // ADXSetupProjectObject is not chosen yet at this point.
                            if (SetupExistsAssembly(prjObj, Consts.ADXAssemblyFileWithoutExt))
                            {
                                ADXSetupProject = proj ;
                                ADXSetupProjectObject = prjObj ;
                                ADXSetupProjectFile = GetSetupProjectFile(proj) ;
                            }
                        }
                    }
                }
            }
            // No setup project contained the assembly, so the first setup project seen is used.
            // That can still be null.
            if (ADXSetupProject == null && ADXSetupProjectObject == null)
            {
                ADXSetupProject = firstProj ;
                ADXSetupProjectObject = firstPrjObj ;
                ADXSetupProjectFile = prjFullName ;
            }
        }
        /// <summary>
        /// Drops the held references so the late-bound objects are no longer kept reachable from
        /// here. Afterwards every setup method sees a null setup object and returns its default.
        /// </summary>
        public void Dispose()
        {
            currentProject = null ;
            solution = null ;
            ADXSetupProject = null ;
            ADXSetupProjectObject = null ;
            dteObj = null ;
            currentProjectName = String.Empty ;
            ADXSetupProjectFile = String.Empty ;
        }
        public object DTEObj
        {
            get { return dteObj ; }
        }
        /// <summary>
        /// Enumerates the running object table one moniker at a time. An entry is taken directly if
        /// its display name starts with "!VisualStudio.DTE" and ends with this process id. An entry
        /// whose display name has a ".sln" extension is taken if its Parent's main window handle
        /// equals this process's main window handle. If reading the process's main window handle
        /// throws, the first such solution entry is accepted.
        /// </summary>
        private void GetDTE()
        {
            int numFetched ;
            System.Runtime.InteropServices.UCOMIRunningObjectTable runningObjectTable ;
            System.Runtime.InteropServices.UCOMIEnumMoniker monikerEnumerator ;
            WindowsAPI.GetRunningObjectTable(0, out runningObjectTable) ;
            runningObjectTable.EnumRunning(out monikerEnumerator) ;
            monikerEnumerator.Reset() ;
            System.Runtime.InteropServices.UCOMIBindCtx ctx ;
            string displayName ;
            string prc ;
            int mainWindowHandle = 0 ;
            bool noMainWindow = false ;
            System.Runtime.InteropServices.UCOMIMoniker[] monikers = new System.Runtime.InteropServices.UCOMIMoniker[1] ;
            prc = System.Diagnostics.Process.GetCurrentProcess().Id.ToString() ;
            try
            {
                // If this throws, noMainWindow lets the first solution entry through.
                mainWindowHandle = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle.ToInt32() ;
            }
            catch
            {
                noMainWindow = true ;
            }
            object parent ;
            object mainWindow ;
            int hWnd ;
            while (monikerEnumerator.Next(1, monikers, out numFetched) == 0)
            {
                WindowsAPI.CreateBindCtx(0, out ctx) ;
                monikers[0].GetDisplayName(ctx, null, out displayName) ;
                // A plain suffix test, so it also matches any display name that merely ends with
                // the same digits as the process id.
                if (displayName.StartsWith("!VisualStudio.DTE") && displayName.EndsWith(prc))
                {
                    runningObjectTable.GetObject(monikers[0], out dteObj) ;
                    break ;
                }
                if (Path.HasExtension(displayName) && Globals.CompareADXStrings(Path.GetExtension(displayName), ".sln"))
                {
                    runningObjectTable.GetObject(monikers[0], out dteObj) ;
                    // For a solution entry, the owner is reached through Parent, and that owner's
                    // MainWindow HWnd identifies which environment instance holds it.
                    parent = dteObj.GetType().InvokeMember("Parent", BindingFlags.GetProperty, null, dteObj, null) ;
                    mainWindow = parent.GetType().InvokeMember("MainWindow", BindingFlags.GetProperty, null, parent, null) ;
                    hWnd = Convert.ToInt32(mainWindow.GetType().InvokeMember("HWnd", BindingFlags.GetProperty, null, mainWindow, null)) ;
                    if (mainWindowHandle == hWnd || noMainWindow)
                    {
                        // The owner of the solution, not the solution itself, becomes the
                        // automation root.
                        dteObj = parent ;
                        break ;
                    }
                    // Reset before moving on, so a non-matching solution is never left in dteObj
                    // when the loop ends.
                    dteObj = null ;
                }
            }
            return ;
        }
        /// <summary>
        /// Compares the project's Kind against a fixed GUID. Kind is parsed into a Guid, so the
        /// comparison is by value and ignores case or brace formatting. A Kind that is not GUID
        /// text makes the Guid constructor throw.
        /// </summary>
        private bool IsSetupProject(object project)
        {
            if (project == null)
                return false ;
            Guid guidADXSetupProject = new Guid("{54435603-DBB4-11D2-8724-00A0C9A8B90C}") ;
            object kind = null ;
            kind = project.GetType().InvokeMember("Kind", BindingFlags.GetProperty, null, project, new object[] { }) ;
            Guid KindGuid = new Guid(kind.ToString()) ;
            if (guidADXSetupProject == KindGuid)
                return true ;
            else
                return false ;
        }
      
        /// <summary>
        /// Linear scan of the merge-module plug-in items, comparing each module's Name with
        /// Globals.CompareADXStrings. It stops at the first hit and returns false when no setup
        /// project was selected.
        /// </summary>
        internal bool ADXSetupExistsMergeModule(String mergeModuleName)
        {
            bool setupExistsMergeModule = false ;
            if (ADXSetupProjectObject == null)
                return setupExistsMergeModule ;

            IVsdDeployable VsdDeployableObject = ADXSetupProjectObject as IVsdDeployable ;
            if (VsdDeployableObject != null)
            {
                IVsdMergeModulePlugIn mergeModulePlugInObj = VsdDeployableObject.PlugIns.Item("MergeModule") as IVsdMergeModulePlugIn ;
                System.Collections.IEnumerator e = mergeModulePlugInObj.Items.GetEnumerator();
                while (e.MoveNext())
                {
                    VsdModule module = e.Current as VsdModule;
                    if (Globals.CompareADXStrings(module.Name, mergeModuleName))
                    {
                        setupExistsMergeModule = true ;
                        break ;
                    }
                }
            }
            return setupExistsMergeModule ;
        }
        /// <summary>
        /// Returns the first folder of the setup project that is a global assembly cache folder, or
        /// null if there is none or no setup project.
        /// </summary>
        internal object ADXSetupGACFolder()
        {
            if (ADXSetupProjectObject == null)
                return null ;

            IVsdDeployable DeployableProject = ADXSetupProjectObject as IVsdDeployable ;
            if (DeployableProject != null)
            {
                IVsdFolderPlugIn FolderPlugIn = DeployableProject.PlugIns.Item("Folder") as IVsdFolderPlugIn;
                System.Collections.IEnumerator e = FolderPlugIn.Items.GetEnumerator();
                while (e.MoveNext())
                {
                    VsdFolder Folder = e.Current as VsdFolder;
                    if (Folder is VsdGlobalAssemblyCacheFolder)
                        return Folder ;
                }
            }
            return null ;
        }
        /// <summary>
        /// True only when one assembly entry matches both conditions: its DisplayName equals the
        /// given name, and its Folder is the global assembly cache folder. An entry with the same
        /// name in another folder does not count.
        /// </summary>
        internal bool ADXSetupExistsAssemblyInGACFolder(String DisplayAssemblyName)
        {
            if (ADXSetupProjectObject == null)
                return false ;

            IVsdDeployable DeployableProject = ADXSetupProjectObject as IVsdDeployable ;
            if (DeployableProject != null)
            {
                IVsdFilePlugIn FilePlugIn = DeployableProject.PlugIns.Item("File") as IVsdFilePlugIn ;
                System.Collections.IEnumerator e1 = FilePlugIn.Items.GetEnumerator();
                while (e1.MoveNext())
                {
                    VsdAssembly Assembly = e1.Current as VsdAssembly ;
                    if (Assembly != null)
                    {
                        if ((Globals.CompareADXStrings(Assembly.DisplayName, DisplayAssemblyName)) && 
                            (Assembly.Folder is IVsdGlobalAssemblyCacheFolder))
                            return true ;
                    }
                }
            }
            return false ;
        }
        /// <summary>
        /// Scans the custom-action plug-in for a matching Name. Since ADXSetupAddCustomAction adds
        /// three actions with the same name, one hit is enough to show they were added.
        /// </summary>
        internal bool ADXSetupExistsCustomAction(String customActionName)
        {
            bool setupExistsCustomAction = false ;
            if (ADXSetupProjectObject == null)
                return setupExistsCustomAction ;

            IVsdDeployable VsdDeployableObject = ADXSetupProjectObject as IVsdDeployable ;
            if (VsdDeployableObject != null)
            {
                IVsdCustomActionPlugIn customActionPlugInObj = VsdDeployableObject.PlugIns.Item("CustomAction") as IVsdCustomActionPlugIn ;
                System.Collections.IEnumerator e = customActionPlugInObj.Items.GetEnumerator();
                while (e.MoveNext())
                {
                    VsdCustomAction customAction = e.Current as VsdCustomAction;
                    if (Globals.CompareADXStrings(customAction.Name, customActionName))
                    {
                        setupExistsCustomAction = true ;
                        break ;
                    }
                }
            }
            return setupExistsCustomAction ;
        }
        /// <summary>
        /// Same search as SetupExistsAssembly, but always against the selected setup project.
        /// Entries that are not assemblies are skipped.
        /// </summary>
        internal bool ADXSetupExistsAssembly(String AssemblyName)
        {
            bool setupExistsAssembly = false ;
            if (ADXSetupProjectObject == null)
                return setupExistsAssembly ;

            IVsdDeployable VsdDeployableObject = ADXSetupProjectObject as IVsdDeployable ;
            if (VsdDeployableObject != null)
            {
                IVsdFilePlugIn FilePlugIn = VsdDeployableObject.PlugIns.Item("File") as IVsdFilePlugIn ;
                System.Collections.IEnumerator e = FilePlugIn.Items.GetEnumerator();
                while (e.MoveNext())
                {
                    if (e.Current is IVsdAssembly)
                    {
                        IVsdAssembly Assembly = e.Current as IVsdAssembly ;

                        if (Globals.CompareADXStrings(Assembly.DisplayName, AssemblyName))
                        {
                            setupExistsAssembly = true ;
                            break ;
                        }
                    }
                }
            }
            return setupExistsAssembly ;
        }
        /// <summary>
        /// Looks for an assembly by DisplayName in any setup project object passed in.
        /// SetADXSetupProject uses it to test candidates before one is chosen.
        /// </summary>
        internal bool SetupExistsAssembly(object SetupProjectObject, String AssemblyName)
        {
            bool setupExistsAssembly = false ;
            if (SetupProjectObject == null)
                return setupExistsAssembly ;

            IVsdDeployable VsdDeployableObject = SetupProjectObject as IVsdDeployable ;
            if (VsdDeployableObject != null)
            {
                IVsdFilePlugIn FilePlugIn = VsdDeployableObject.PlugIns.Item("File") as IVsdFilePlugIn ;
                System.Collections.IEnumerator e = FilePlugIn.Items.GetEnumerator();
                while (e.MoveNext())
                {
                    if (e.Current is IVsdAssembly)
                    {
                        IVsdAssembly Assembly = e.Current as IVsdAssembly ;

                        if (Globals.CompareADXStrings(Assembly.DisplayName, AssemblyName))
                        {
                            setupExistsAssembly = true ;
                            break ;
                        }
                    }
                }
            }
            return setupExistsAssembly ;
        }
        /// <summary>
        /// Adds the assembly at the given path to the first folder that implements
        /// IVsdTargetFolder, as a non-dependency entry of the File plug-in. Returns the new entry,
        /// or null when no target folder exists. It does not check for duplicates; callers use
        /// ADXSetupExistsFile first.
        /// </summary>
        internal IVsdAssembly ADXSetupAddAssemblyInTargetFolder(String AssemblyFullPath)
        {
            IVsdAssembly IVsdAssemblyObj = null ;
            if (ADXSetupProjectObject == null)
                return IVsdAssemblyObj ;

            IVsdAssembly _assembly = null ;
            IVsdDeployable VsdDeployableObject = ADXSetupProjectObject as IVsdDeployable ;
            IVsdFolderPlugIn folderPlugInObj = VsdDeployableObject.PlugIns.Item("Folder") as IVsdFolderPlugIn ;
            System.Collections.IEnumerator e = folderPlugInObj.Items.GetEnumerator();
            while (e.MoveNext())
            {
                VsdFolder Folder = e.Current as VsdFolder;
                if (Folder is IVsdTargetFolder)
                {
                    _assembly = new VsdAssembly() ;
                    _assembly.Folder = Folder ;
                    _assembly.SourcePath = AssemblyFullPath ;
                    _assembly.IsDependency = false ;

                    IVsdFilePlugIn filePlugInObj = VsdDeployableObject.PlugIns.Item("File") as IVsdFilePlugIn ;
                    filePlugInObj.Items.Add(_assembly) ;
                    IVsdAssemblyObj = _assembly;
                    break;
                }
            }
            return IVsdAssemblyObj ;
        }
        /// <summary>
        /// Same as ADXSetupAddAssemblyInTargetFolder, but places the entry in the first global
        /// assembly cache folder instead of the target folder.
        /// </summary>
        internal IVsdAssembly ADXSetupAddAssemblyInGACFolder(String AssemblyFullPath)
        {
            IVsdAssembly IVsdAssemblyObj = null ;
            if (ADXSetupProjectObject == null)
                return IVsdAssemblyObj ;

            IVsdAssembly _assembly = null ;
            IVsdDeployable VsdDeployableObject = ADXSetupProjectObject as IVsdDeployable ;
            IVsdFolderPlugIn folderPlugInObj = VsdDeployableObject.PlugIns.Item("Folder") as IVsdFolderPlugIn ;
            System.Collections.IEnumerator e = folderPlugInObj.Items.GetEnumerator();
            while (e.MoveNext())
            {
                VsdFolder Folder = e.Current as VsdFolder;
                if (Folder is IVsdGlobalAssemblyCacheFolder)
                {
                    _assembly = new VsdAssembly() ;
                    _assembly.Folder = Folder ;
                    _assembly.SourcePath = AssemblyFullPath ;
                    _assembly.IsDependency = false ;

                    IVsdFilePlugIn filePlugInObj = VsdDeployableObject.PlugIns.Item("File") as IVsdFilePlugIn ;
                    filePlugInObj.Items.Add(_assembly) ;
                    IVsdAssemblyObj = _assembly;
                    break;
                }
            }
            return IVsdAssemblyObj ;
        }
        /// <summary>
        /// Matches by full source path, not by name. Assembly entries and plain file entries are
        /// checked separately because each exposes SourcePath through its own interface.
        /// </summary>
        internal bool ADXSetupExistsFile(String fullFileName)
        {
            bool setupExistsFile = false ;
            if (ADXSetupProjectObject == null)
                return setupExistsFile ;

            IVsdDeployable VsdDeployableObject = ADXSetupProjectObject as IVsdDeployable ;
            if (VsdDeployableObject != null)
            {
                IVsdFilePlugIn FilePlugIn = VsdDeployableObject.PlugIns.Item("File") as IVsdFilePlugIn ;
                System.Collections.IEnumerator e = FilePlugIn.Items.GetEnumerator();
                while (e.MoveNext())
                {
                    if (e.Current is IVsdAssembly)
                    {
                        IVsdAssembly Assembly = e.Current as IVsdAssembly ;
                        if (Globals.CompareADXStrings(fullFileName, Assembly.SourcePath))
                        {
                            setupExistsFile = true ;
                            break ;
                        }
                    }
                    else if (e.Current is IVsdFile)
                    {
                        IVsdFile File = e.Current as IVsdFile ;
                        if (Globals.CompareADXStrings(fullFileName, File.SourcePath))
                        {
                            setupExistsFile = true ;
                            break ;
                        }
                    }
                }
            }
            return setupExistsFile ;
        }
        /// <summary>
        /// Returns true whenever an automation object and a setup project are present, whether the
        /// module was just added or already there. It returns false only when either is missing.
        /// The existence check uses the file name alone: "C:\M\foo.msm" is looked up as "foo.msm",
        /// while the add uses the full path.
        /// </summary>
        internal bool ADXSetupCheckAndAddMergeModule(String FullFileName)
        {
            if (DTEObj != null && ADXSetupProjectObject != null)
            {
                String fileName = Path.GetFileName(FullFileName) ;
                if (!ADXSetupExistsMergeModule(fileName))
                {
                    ADXSetupAddMergeModule(FullFileName) ;
                    return true ;
                }
                else
                    return true ;
            }
            return false ;
        }
        /// <summary>
        /// Reads the whole setup project file into a StringBuilder, one line at a time. Each line
        /// is rewritten with WriteLine, so line endings become Environment.NewLine and the text
        /// always ends with one. Opening happens before the try, so a missing file or an empty path
        /// throws without anything to close.
        /// </summary>
        internal StringBuilder ADXSetupToStringBuilder()
        {
            StringBuilder SetupProject = null ;

            FileStream _target = null ;
            // ReadWrite sharing lets the file be read while the environment may still hold it
            // open.
            _target = new FileStream(ADXSetupProjectFile, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite) ;
            try
            {
                if (_target != null)
                {
                    StreamReader _source = new StreamReader(_target) ;
                    StringWriter _content = new StringWriter();
                    try
                    {
                        // Reading restarts from the beginning of the stream. Peek returning -1
                        // marks the end of the stream.
                        _source.BaseStream.Seek(0, SeekOrigin.Begin);
                        while (_source.Peek() > -1)
                            _content.WriteLine(_source.ReadLine());
                        SetupProject = _content.GetStringBuilder();
                    }
                    finally
                    {
                        if (_source != null)
                            _source.Close();
                        if (_content != null)
                            _content.Close();
                    }
                }
            }
            finally
            {
                if (_target != null)
                    _target.Close();
            }

            return SetupProject ;
        }
        /// <summary>
        /// Removes the selected setup project from the solution and clears both references.
        /// ADXSetupProjectFile is kept for a following ADXSetupAddNew.
        /// </summary>
        internal void ADXSetupRemove()
        {
            solution.GetType().InvokeMember("Remove", BindingFlags.InvokeMethod, null, solution, new object[] {ADXSetupProject}) ;
            ADXSetupProject = null ;
            ADXSetupProjectObject = null ;
        }
        /// <summary>
        /// Overwrites or creates the file at ADXSetupProjectFile with the given text, then loads it
        /// back into the solution. The result of AddFromFile is not stored, so the setup fields
        /// stay null after this call.
        /// </summary>
        internal void ADXSetupAddNew(StringBuilder SetupProject)
        {
           FileStream _target = null ;

            _target = new FileStream(ADXSetupProjectFile, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite) ;
            try
            {
                StreamWriter _content = new StreamWriter(_target) ;
                _content.Write(SetupProject.ToString()) ;
                // Closing the writer flushes the text; without that, content could stay buffered
                // when the stream closes.
                _content.Close(); 
            }
            finally
            {
                if (_target != null)
                    _target.Close() ;
            }
            // False is passed as the second argument of AddFromFile.
            solution.GetType().InvokeMember("AddFromFile", BindingFlags.InvokeMethod, null, solution, new object[] {ADXSetupProjectFile, false}) ;
        }
        /// <summary>
        /// Looks up a reference of the current project by display name through the References
        /// collection of the project object. It writes Path and Version only when the reference is
        /// found; otherwise the caller's values are left as they were. A failure reading References
        /// is swallowed, but an exception from Find is not caught.
        /// </summary>
        internal void CurrentProjectGetReferenceFile(String ReferenceDisplayName, ref String Path, ref String Version)
        {
            object references = null ;
            if (CurrentProjectObject != null)
            {
                try
                {
                    references = CurrentProjectObject.GetType().InvokeMember("References", BindingFlags.GetProperty, null, CurrentProjectObject, null) ;
                }
                catch
                {
                    references = null ;
                }
            }
            if (references != null)
            {
                object reference = null ;
                reference = references.GetType().InvokeMember("Find", BindingFlags.InvokeMethod, null, references, new object[] {ReferenceDisplayName}) ;
                if (reference != null)
                {
                    Path = Convert.ToString(reference.GetType().InvokeMember("Path", BindingFlags.GetProperty, null, reference, new object[] {})) ;
                    Version = Convert.ToString(reference.GetType().InvokeMember("Version", BindingFlags.GetProperty, null, reference, new object[] {})) ;
                }
            }
        }
        /// <summary>
        /// Adds a new module entry whose only setting is its source path. Callers are expected to
        /// check for an existing module first, as ADXSetupCheckAndAddMergeModule does.
        /// </summary>
        private void ADXSetupAddMergeModule(String FullFileName)
        {
            if (ADXSetupProjectObject == null)
                return ;
            IVsdDeployable VsdDeployableObject = ADXSetupProjectObject as IVsdDeployable ;
            if (VsdDeployableObject != null)
            {
                IVsdMergeModulePlugIn mergeModulePlugInObj = VsdDeployableObject.PlugIns.Item("MergeModule") as IVsdMergeModulePlugIn ;
                IVsdModule module = new VsdModule() ;
                module.SourcePath = FullFileName ;
                mergeModulePlugInObj.Items.Add(module) ;
            }
        }
        /// <summary>
        /// Acts only if no entry in the setup project already has this full source path. It then
        /// adds the file to the target folder and registers custom actions named by its file name,
        /// so repeated calls do not add duplicates. If no target folder exists, nothing is added.
        /// </summary>
        internal void ADXSetupCheckAndAddCustomAction(String FullFileName, String CustomActionData, String EntryPoint)
        {
            if (DTEObj != null && ADXSetupProjectObject != null)
            {
                String fileName = Path.GetFileName(FullFileName) ;
                if (!this.ADXSetupExistsFile(FullFileName))
                {
                    IVsdAssembly _assembly = ADXSetupAddAssemblyInTargetFolder(FullFileName);
                    if (_assembly != null)
                        ADXSetupAddCustomAction(_assembly, Path.GetFileName(FullFileName)) ;
                }
            }
        }
        /// <summary>
        /// Registers the assembly as an installer-class custom action three times, once each for
        /// uninstall, install and rollback. Each entry gets its own VsdCustomAction object with the
        /// same name and data. The AssemblyName argument becomes the action name.
        /// </summary>
        internal void ADXSetupAddCustomAction(IVsdAssembly assembly, String AssemblyName)
        {
            if (ADXSetupProjectObject == null)
                return ;
            IVsdDeployable VsdDeployableObject = ADXSetupProjectObject as IVsdDeployable ;
            if (VsdDeployableObject != null)
            {
                string customActionName = AssemblyName;
                // For a current project named "MyAddin", this gives
                // /Addin="[TARGETDIR]\MyAddin.dll". [TARGETDIR] is a Windows Installer property
                // resolved at install time. If no current project was found, the name part is
                // empty.
                string customActionData = "/Addin=\"[TARGETDIR]\\" + CurrentProjectName + ".dll\"";

                IVsdCustomActionPlugIn customActionPlugInObj = VsdDeployableObject.PlugIns.Item("CustomAction") as IVsdCustomActionPlugIn;

                VsdCustomAction customAction = new VsdCustomAction();
                customAction.Object = assembly;
                customAction.Name = customActionName;
                customAction.InstallerClass = true;
                customAction.CustomActionData = customActionData;
                customAction.InstallAction = vsdCustomActionInstallActions.vsdCAUninstall;
                customAction.FileType = vsdCustomActionFileTypes.vsdCAPrimaryOutput;
                customActionPlugInObj.Items.Add(customAction);

                customAction = new VsdCustomAction();
                customAction.Object = assembly;
                customAction.Name = customActionName;
                customAction.InstallerClass = true;
                customAction.CustomActionData = customActionData;
                customAction.InstallAction = vsdCustomActionInstallActions.vsdCAInstall;
                customAction.FileType = vsdCustomActionFileTypes.vsdCAPrimaryOutput;
                customActionPlugInObj.Items.Add(customAction);

                customAction = new VsdCustomAction();
                customAction.Object = assembly;
                customAction.Name = customActionName;
                customAction.InstallerClass = true;
                customAction.CustomActionData = customActionData;
                customAction.InstallAction = vsdCustomActionInstallActions.vsdCARollback;
                customAction.FileType = vsdCustomActionFileTypes.vsdCAPrimaryOutput;
                customActionPlugInObj.Items.Add(customAction);
            }
        }
    }
}
