using System.IO;

namespace Siemens.Automation.Basics.DeploymentFiles.Private
{
    /// <summary>
    /// Class: DEploymentFileContstats
    /// Desription: hold all Constant/Identifiers 
    /// </summary>
    internal static class DeploymentFileConstants
    {
        /// <summary>
        /// constant Id which identify the elements goes inside <Base>
        /// The deploymentunit file contain a base element 
        /// </summary>
        internal const string MainIdentifier = "DeploymentunitMainIdentifier";
        /// <summary>
        /// constant Id which identify the path which are building the 
        /// basic ways in memory deployment file
        /// </summary>
        internal const string PathIdentifier = "DeploymentPathIdentifier";
        /// <summary>
        /// constant anchor used for setting/storing 
        /// the current Managed Deployment 
        /// path as variable
        /// example: ${pathAnchor}/_meta
        /// </summary>
        internal const string PathAnchor = "pathAnchor";
        /// <summary>
        /// constant Id which identify opliging path prefixes 
        /// for example relPath_01 and relPath_02 goes into 
        /// variable relPath, where a "V0101_" is preposed to relPath_01 path 
        /// and relPath_02 becomes "V0102_" as prefixing value
        /// 
        /// note1: the planed layout(subpaths) must be defined by planing tool and setup the 
        /// anticipated varable 'V0101' value.
        /// note2: the prepath value is dependend on <section> element in DeploymentDescription file
        /// note3: this value could be overwritten by using prepath_variable and the related 
        /// prepath; this two attributes must be written in conjunction in DPI file
        /// </summary>
        internal const string PathPrefix = "PathPrefix";
        /// <summary>
        /// constant define the way of creating the path/unit 
        /// can be false/true
        /// if true, a new dir with the same name will be created
        /// example: dir/forAbc relPath=forAbc exist!!!-->create dir_1/forAbc
        /// </summary>
        internal const string MayCreateDir = "mayCreatePathFirst";
        //XML ATTRIBUTES
        #region ATTRIBUTES
        /// <summary>
        /// constant dedicated attributes belongs to 
        /// deploymentunit/path element must named as ID
        /// </summary>
        internal const string AttrID = "id";
        /// <summary>
        /// constant dedicated attributes, defines the 
        /// root of registry path 
        /// </summary>
        internal const string AttrHkmlKey = "HKLMKey";
        /// <summary>
        /// constant dedicated attributes, defines the 
        /// query path/key for registry entry point
        /// </summary>
        internal const string AttrEntry = "entry";
        /// <summary>
        /// constant dedicated attributes, defines the 
        /// resource file, where the query should applied
        /// </summary>
        internal const string AttrReadFrom = "read_from";
        //! constant AttrOfAttr. Dedicated attributes, defines the 
        /**
        Dedicated attributes, belongs to <registry> element. This attribute 
    	defines the attribute where feteched value os stored in.
    	
    	Example:
    	@code{.cs}
    	<registry of_attrib='i386' entry='value_i386'/>
    	@endcode
    	Note: somewhere also known as Route Path(works only with COM Access)
        */
        internal const string AttrOfAttr = "of_attrib";
        /**
        Dedicated attributes, belongs to <Registry> element. This attribute 
        defines the path to get to  attribute, where feteched value should 
        be stored.
    	
        Example:
         @code{.cs}
         <registry of_attrib ='i386' entry='value_i386'/>
         @endcode
         
    	Note: somewhere also known as Route Path(works only with COM Access)
        */
        internal const string AttrName = "name";
        /// <summary>
        /// constant define the attribute refering to another element 
        /// within the deploydescription/deployment unit description
        /// it is very common for /path and /resource
        /// </summary>
        internal const string AttrHref = "href";
        /// <summary>
        /// constant define the attribute refering to the path within given 
        /// file; the resulting path os used for path assambling. Used inside
        /// /path and /deploydescription
        /// </summary>
        internal const string AttrXpath = "from_xpath";
        /// <summary>
        /// constant define the attribute refering to a direct literial value 
        /// is proirity is the string first, then the variable if no literial is set
        /// </summary>
        internal const string AttrString = "string";
        /// <summary>
        /// constant define the attribute refering to a variable 
        /// </summary>
        internal const string AttrVar = "variable";
        /// <summary>
        /// constant define the attribute refering to the scope 
        /// this attribute can contain machine or user
        /// </summary>
        internal const string AttrDpiScope = "scope";
        /// <summary>
        /// constant,defines whether the scope user  can know  
        /// the current used path like HKCU or user profile   
        /// </summary>
        internal const string AttrDpiUserRo = "user_readonly";
        /// <summary>
        /// constant, defines whether the path must exist or not
        /// </summary>
        internal const string AttrDpiMustexist = "pathMustExistAlready";
        /// <summary>
        /// constant, defines whether the relative path is acceptable
        /// </summary>
        internal const string AttrDpiExpectFullPath = "errorIfNotFullPath";
        /// <summary>
        /// constant, defines whether path could be create or not.
        /// </summary>
        internal const string AttrDpiCanCreatePath = "canCreatePath";
        #endregion
        //XML NODES    
        #region ELEMENTS
        /// <summary>
        /// constant defines the element name reffering to system 
        /// utilities to fetch a path
        /// </summary>
        internal const string ShFolderPath = "SHGetFolderPath";
        /// <summary>
        /// constant defines the element  reffering an element 
        /// to validate the best utility to be used for path generation; 
        /// this realtive path path/@href refers to path/RelativePath
        /// </summary>
        internal const string RelPathPart = "RelativePathPart";
        /// <summary>
        /// constant defines the element to read a registry 
        /// entry 
        /// </summary>
        internal const string ReadRegistry = "ReadRegistry";
        /// <summary>
        /// constant defines an element to insert a path value
        /// </summary>
        internal const string InsertPath = "InsertPath";
        /// <summary>
        /// constant defines an element to insert a literal
        /// </summary>
        internal const string InsertLiteral = "InsertLiteral";
        /// <summary>
        /// constant defines an element to insert a realtive literal
        /// </summary>
        internal const string InsertRelativeLiteral = "InsertRelativeLiteral";
        /// <summary>
        /// constant defines an element to insert a constant values
        /// </summary>
        internal const string InsertConstVal = "InsertConstantValue";
        /// <summary>
        /// constant defines an element to insert an environment variable
        /// </summary>
        internal const string InsertEnvironmentVar = "InsertEnv";
        /// <summary>
        /// constant defines an element to indicate a language dependency
        /// </summary>
        internal const string LangDependent = "OSLanguageDependent";
        #endregion
        //fix paths
        #region DEFAULT PATHS
        /// <summary>
        /// constant defines defualt path to META dir 
        /// </summary>
        internal const string DefMETAPath = @"meta\";
        /// <summary>
        /// constant defines default path to Meta/Global dir 
        /// </summary>
        internal const string DefMETAGlobalPath = @"meta\Global\";
        /// <summary>
        /// constant, identified the parent directory
        /// </summary>
        internal const string DefParentdirectory = "..";
        #endregion
    }
}
