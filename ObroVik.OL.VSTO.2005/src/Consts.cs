/*
 * Holds the string values the rest of the assembly reads by name: registry key and value names,
 * item-template folder paths, wizard file names, operation and object-type tags, product
 * identifiers and message templates. The class runs no logic except static field initialization,
 * which happens once, top to bottom. The const fields are compile-time constants. The static
 * fields are read at run time and can be reassigned, but values built from other fields are fixed
 * when the type initializes.
 */
using System;

namespace ObroVik.OL
{
    internal class Consts
    {
        /// <summary>
        /// These are declared const, so they can serve as switch case labels and attribute
        /// arguments, which the static string fields further down cannot.
        /// </summary>
        internal const string index_D9 = "D9";
        internal const string index_D10 = "D10";

        internal const string index_crypt2003 = "crypt2003";
        internal const string index_crypt2005 = "crypt2005";
        internal const string index_2005 = "2005";
        internal const string index_encrypt = "encrypt";

        //------------------------------------------
        // Auxiliary
        //------------------------------------------
        internal const string index_CHR2003 = "CHR2003";
        internal const string index_CHR2005 = "CHR2005";
        internal const string index_VS2005Express = "2005EXPRESS";
        internal const string index_VB2005Express = "VB2005EXPRESS";
        internal const string index_VCS2005Express = "VCS2005EXPRESS";

        /// <summary>
        /// Written as a full assembly display name (simple name, version, culture, public key
        /// token), the form accepted by Assembly.Load and used in assembly-qualified type names.
        /// </summary>
        internal static string ADXXNETOLVersionFull = "ObroVik.OL.2003, Version=3.1.903.2003, Culture=neutral, PublicKeyToken=e69a7e0f3592d2b8";
        internal static string ProductVersionAndPackage = "3.1.0903 Trial";
        internal static string ProductNameForActivation = "ADX NET 3 Trial";

        internal static string CommandsKey = "VS2003 Commands";

        internal static string commandNewADXOLFormsManager = "Add Outlook Forms Manager";
        internal static string CompanyName = "ObroVik";

        internal static string ADXOlFormsManagerType = "ObroVik.OL.ADXOlFormsManager";
        internal static string ProductName = "ADX Extensions .NET for Microsoft Outlook";
        internal static string InsProdKey = "InstalledProducts";
        internal static string ObroVikKey = "ObroVik 2007 for .NET";

        /// <summary>
        /// This is declared before the three wizard file names that embed it, and static
        /// initializers run in textual order, so those names see the empty value. Assigning a new
        /// value later leaves the already-built file names unchanged.
        /// </summary>
        internal static string CompileVersion = "";

        /// <summary>
        /// These are relative folder paths, and the @ prefix keeps each backslash literal. The VB71
        /// pair uses "Local Project Items" with spaces where CSharp71 uses "LocalProjectItems".
        /// Every 80, Express and Chrome variant shares the same two values.
        /// </summary>
        internal static string CSharp71ObroVikItems = @"LocalProjectItems\ObroVikItems";
        internal static string CSharp71ObroVikItemsOutlook = @"LocalProjectItems\ObroVikItems\Outlook";
        internal static string CSharp80ObroVikItems = @"ObroVikItems";
        internal static string CSharp80ObroVikItemsOutlook = @"ObroVikItems\Outlook";

        internal static string VB71ObroVikItems = @"Local Project Items\ObroVikItems";
        internal static string VB71ObroVikItemsOutlook = @"Local Project Items\ObroVikItems\Outlook";
        internal static string VB80ObroVikItems = @"ObroVikItems";
        internal static string VB80ObroVikItemsOutlook = @"ObroVikItems\Outlook";

        internal static string CSharpExpress80ObroVikItems = @"ObroVikItems";
        internal static string CSharpExpress80ObroVikItemsOutlook = @"ObroVikItems\Outlook";
        
        internal static string VBExpress80ObroVikItems = @"ObroVikItems";
        internal static string VBExpress80ObroVikItemsOutlook = @"ObroVikItems\Outlook";

        internal static string Chrome71ObroVikItems = @"ObroVikItems";
        internal static string Chrome71ObroVikItemsOutlook = @"ObroVikItems\Outlook";

        internal static string Chrome80ObroVikItems = @"ObroVikItems";
        internal static string Chrome80ObroVikItemsOutlook = @"ObroVikItems\Outlook";

        /// <summary>
        /// Each name is concatenated once during type initialization. With CompileVersion empty,
        /// "ADXOL" + "" + "NewFolderForm.vsz" gives "ADXOLNewFolderForm.vsz".
        /// </summary>
        internal static string adxOLNewFolderForm_vsz_FileName = "ADXOL" + CompileVersion + "NewFolderForm.vsz";
        internal static string adxOLNewFolderForm_vsdir_FileName = "ADXOL" + CompileVersion + "NewFolderForm.vsdir";
        internal static string adxOLItems_vsdir_FileName = "ADXOL" + CompileVersion + "Items.vsdir";

        /// <summary>
        /// These are value names rather than key names, meant to be read under a registry key built
        /// from the key strings above.
        /// </summary>
        internal static string InstallDirValue = "InstallDir";
        internal static string VersionValue = "Version";

        internal static string ObroVikVCSExpressKey = "ObroVik .NET for VCS";
        internal static string ObroVikVBExpressKey = "ObroVik .NET for VB";

        internal static string PluginsKey = "Plugins";
        internal static string SWKey = "Software";

        internal static string operationInstall = "Install";
        internal static string operationUnInstall = "UnInstall";

        /// <summary>
        /// These tags name kinds of install steps. Each is matched by its text, so renaming one
        /// changes every comparison against it.
        /// </summary>
        internal static string typeObjectCheckADXMSOVersion = "CheckADXMSOVersion";
        internal static string typeObjectDeleteFile = "DeleteFile";
        internal static string typeObjectDeleteDir = "DeleteDir";
        internal static string typeObjectExtractFile = "ExtractFile";
        internal static string typeObjectExtractCryptFile = "ExtractCryptFile";
        internal static string typeObjectUncryptFiles = "UncryptFiles";
        internal static string typeObjectUncryptDirectory = "UncryptDirectory";
        internal static string typeObjectWizards = "Wizards";

        internal static string typeObjectADXMSOCommand = "ADXMSOCommand";
        
        internal static string typeObjectRegisterPackage = "RegisterPackage";
        internal static string typeObjectRegisterComponent = "RegisterComponent";
        internal static string typeObjectRegisterAssembly = "RegisterAssembly";
        internal static string typeObjectRegister = "Register";
        internal static string typeObjectUnRegisterComponent = "UnRegisterComponent";
        internal static string typeObjectUnRegisterAssembly = "UnRegisterAssembly";

        internal static string typeObjectAssemblyFolder = "AssemblyFolder";

        internal static string typeObjectActivation = "Activation";

        internal static string productFullName = "ObroVik .NET Extensions for Microsoft Outlook";
        internal static string productADXOlFormsManager = "ADXOLFM";
        internal static string recourceADXOlFormsManager = "ObroVik.OL.ADXOlFormsManager";
        internal static string recourceADXOlEncrypt = "ObroVik.OL.ADXOLEncrypt";
        /// <summary>
        /// "ANY" and "VSTO" sit beside the forms-manager product code as alternative product
        /// identifiers.
        /// </summary>
        internal static string productANY = "ANY";
        internal static string productVSTO = "VSTO";

        internal static string index_2003 = "2003";

        internal static string cryptext = "crypt";

        internal static string ADXXName = "ADX Extensions for Outlook";

        /// <summary>
        /// Each is a composite format string with a single {0} placeholder, so string.Format needs
        /// one argument, the required version. The 2003 and 2005 texts are identical, and only the
        /// Express message differs.
        /// </summary>
        internal static string msgNotCompatibleVersion_ADXMSO2003 = @"ADX Extensions for Outlook requires ObroVik .NET version {0} or higher installed.";
        internal static string msgNotCompatibleVersion_ADXMSO2005 = @"ADX Extensions for Outlook requires ObroVik .NET version {0} or higher installed.";
        internal static string msgNotCompatibleVersion_ADXMSO2005Express = "ADX Extensions for Outlook (Express Edition) requires ObroVik .NET version {0} or higher installed.";

        /// <summary>
        /// Marking this member public does not widen its reach, because the containing class is
        /// internal and so limits access to this assembly.
        /// </summary>
        public static string ADXAssemblyFileWithoutExt = "ObroVik.MSO.dll";
    }
}
