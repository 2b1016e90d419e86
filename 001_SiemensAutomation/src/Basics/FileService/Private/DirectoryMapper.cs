/*
 * A read-only IFileService that redirects relative paths through a fixed table of folder pairs,
 * each pairing an older nested folder with a newer flattened one. Each request is matched to the
 * PathCollector whose old or new folder equals the requested folder; file operations use the
 * file's directory for this. Single-file operations then try the new folder first and fall back to
 * the old one, while listings and integrity checks combine the results of both folders. FilePath
 * members choose the backing IDynamicAccess from the path's Strategy, whereas string members
 * always use the installation access. Writing, moving, deleting and cache invalidation throw
 * InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Siemens.Automation.Utilities.ApplicationConfiguration;
using Siemens.Automation.Utilities.DynamicConfiguration;
using Siemens.Automation.Utilities.IO;

namespace Siemens.Automation.Basics.FileService.Private
{
  class DirectoryMapper : IFileService
  {
    #region fields

    /// <summary>
    /// Searched in list order, and the first collector whose old or new folder matches is used for
    /// the whole operation.
    /// </summary>
    private readonly IList<PathCollector> m_PathCollectors;
    /// <summary>
    /// Used by every string-based member, and by FilePath members whose Strategy is Installation.
    /// </summary>
    private readonly IDynamicAccess m_InstallationAccess;
    private readonly IDynamicAccess m_AllUserInstallationAccess;
    private readonly IDynamicAccess m_TempAccess;



    #endregion

    #region constructor

    internal DirectoryMapper(IDynamicAccess installationAccess, IDynamicAccess allUsersAccess, IDynamicAccess tempAccess, IList<PathCollector> pathCollectors)
    {
      m_InstallationAccess = installationAccess;
      m_AllUserInstallationAccess = allUsersAccess;
      m_TempAccess = tempAccess;
      m_PathCollectors = pathCollectors;
    }

    #endregion

    #region internal methods

    /// <summary>
    /// Exact-match test: true only if relativePath equals a collector's old or new folder, ignoring
    /// case and separator style. A subfolder such as Meta\XRefService\Crossreferences\Sub gives
    /// false. Rooted paths throw ArgumentException before any search.
    /// </summary>
    internal bool IsPathInMappingTable(string relativePath)
    {
      CheckNotRooted(relativePath);

      foreach (var pathCollector in m_PathCollectors)
      {
        if (pathCollector.ContainsPath(relativePath))
          return true;
      }
      return false;
    }

    internal bool IsPathInMappingTable(FilePath filePath)
    {
      return IsPathInMappingTable(filePath.RelativePath);
    }

    /// <summary>
    /// Tests the directory part of a file path, so Meta\FrameApplication\PropertyEditor\a.xml is
    /// checked as Meta\FrameApplication\PropertyEditor. A bare file name has an empty directory,
    /// which matches no entry.
    /// </summary>
    internal bool IsFileInMappingTable(string relativeFilePath)
    {
      return IsPathInMappingTable(Path.GetDirectoryName(relativeFilePath));
    }

    internal bool IsFileInMappingTable(FilePath filePath)
    {
      return IsFileInMappingTable(filePath.RelativePath);
    }

    #endregion

    #region implementation of IFileService

    /// <summary>
    /// Looks for the file name in both folders of the matched collector, whichever of the two the
    /// caller named. For example, Meta/OnlineAccess/Custom/x.xml tests
    /// meta\onlineaccesscustom\x.xml and meta\onlineaccess\custom\x.xml. An unmapped folder throws
    /// InvalidOperationException rather than returning false.
    /// </summary>
    public bool FileExists(string relativePath)
    {
      var fileName = Path.GetFileName(relativePath);
      // Path.GetFileName returns null only for null input, so this check turns a null path into an
      // ArgumentException.
      if (fileName == null)
        throw new ArgumentException("The relativePath is not an relative FilePath.");

      var pathCollector = GetCollectorFromCollectionForFilePath(relativePath);

      var newPath = Path.Combine(pathCollector.NewPath, fileName);
      var oldPath = Path.Combine(pathCollector.OldPath, fileName);
      return m_InstallationAccess.FileExists(newPath) || m_InstallationAccess.FileExists(oldPath);
    }
   
    public Siemens.Automation.Basics.IO.PlatformStream OpenFile(string relativeFilePath)
    {
      var fileName = Path.GetFileName(relativeFilePath);
      if (fileName == null)
        throw new ArgumentException("The relativePath is not an relative FilePath.");

      var pathCollector = GetCollectorFromCollectionForFilePath(relativeFilePath);

      var newPath = Path.Combine(pathCollector.NewPath, fileName);
      var oldPath = Path.Combine(pathCollector.OldPath, fileName);

      // The file must exist in at least one of the two folders, otherwise the message names both
      // folders.
      if (!m_InstallationAccess.FileExists(newPath) && !m_InstallationAccess.FileExists(oldPath))
        throw new ArgumentException("The file:" + fileName + "  does not exist in the folders " + pathCollector.NewPath + " or " + pathCollector.OldPath);

      // When the file exists in both folders, the copy in the new folder wins.
      var usedPath = m_InstallationAccess.FileExists(newPath) ? newPath : oldPath;

      var stream = m_InstallationAccess.OpenFile(usedPath);

      // Wraps the access stream and passes on its IsClearText flag unchanged.
      return new Siemens.Automation.Basics.IO.PlatformStream(stream, stream.IsClearText);
    }

    /// <seealso cref="IFileService.GetAllFiles(string,string, Siemens.Automation.Utilities.ApplicationConfiguration.GetFilesOptions)"/>
    public IList<string> GetAllFiles(string relativeFolderPath, string pattern, GetFilesOptions options)
    {
      // The argument is a folder here, so the folder itself is looked up rather than its parent.
      var pathCollector = GetCollectorFromCollection(relativeFolderPath);
      var oldFiles = m_InstallationAccess.GetAllFiles(pathCollector.OldPath, pattern, options);
      var newFiles = m_InstallationAccess.GetAllFiles(pathCollector.NewPath, pattern, options);
      // The result lists the new folder's entries first, followed by the old folder's. A name
      // present in both folders appears twice.
      var allFiles = JoinLists(oldFiles, newFiles);

      return allFiles;
    }

    public IList<string> GetAllFiles(string relativeFolderPath, GetFilesOptions options)
    {
      return GetAllFiles(relativeFolderPath, "*.*", options);
    }

    /// <summary>
    /// This mapper only reads, so the call always throws.
    /// </summary>
    public Stream OpenFileForWriting(string relativeFilePath)
    {
      throw new InvalidOperationException("Unexpected call.");
    }

    /// <summary>
    /// Determines whether a filepathObject exists.
    /// </summary>
    public bool ExistsFile(FilePath filePath)
    {
      if (filePath == null)
        throw new ArgumentNullException("filePath");

      // The store is chosen before the mapping lookup, so an unknown Strategy throws even when the
      // path is not mapped.
      var access = GetAccess(filePath);

      var fileName = Path.GetFileName(filePath.RelativePath);
      if (fileName == null)
        throw new ArgumentException("The relativePath is not an relative FilePath.");

      var pathCollector = GetCollectorFromCollectionForFilePath(filePath.RelativePath);

      var tempNewPath = Path.Combine(pathCollector.NewPath, fileName);
      var tempOldPath = Path.Combine(pathCollector.OldPath, fileName);

      return access.ExistsFile(tempNewPath) || access.ExistsFile(tempOldPath);
    }

    /// <summary>
    /// Determines whether a folder path exists.
    /// </summary>
    public bool ExistsDirectory(FilePath path)
    {
      if (path == null)
        throw new ArgumentNullException("path");

      var access = GetAccess(path);
      var pathCollector = GetCollectorFromCollection(path.RelativePath);
      // Reports true if either folder of the pair exists in the chosen store.
      return access.ExistsDirectory(pathCollector.OldPath) || access.ExistsDirectory(pathCollector.NewPath);

    }

    /// <summary>
    /// Resolves the file the same way ReadFile does: ArgumentException if it is in neither folder,
    /// otherwise the new folder is preferred.
    /// </summary>
    public long GetFileSize(FilePath filePath)
    {
      if (filePath == null)
        throw new ArgumentNullException("filePath");

      var access = GetAccess(filePath);

      var fileName = Path.GetFileName(filePath.RelativePath);
      if (fileName == null)
        throw new ArgumentException("The relativePath is not an relative FilePath.");

      var pathCollector = GetCollectorFromCollectionForFilePath(filePath.RelativePath);

      var newPath = Path.Combine(pathCollector.NewPath, fileName);
      var oldPath = Path.Combine(pathCollector.OldPath, fileName);

      if (!access.ExistsFile(newPath) && !access.ExistsFile(oldPath))
        throw new ArgumentException("The file:" + fileName + "  does not exist in the folders " + pathCollector.NewPath + " or " + pathCollector.OldPath);

      var usedPath = access.ExistsFile(newPath) ? newPath : oldPath;

      return access.GetFileSize(usedPath);
    }

    public string GetExtension(FilePath filePath)
    {
      throw new InvalidOperationException("Unexpected call.");
    }

    /// <summary>
    /// Returns the timestamp of whichever copy is chosen, so an older copy in the old folder is
    /// ignored once the new folder holds the file.
    /// </summary>
    public DateTime GetModifiedTime(FilePath filePath)
    {
      if (filePath == null)
        throw new ArgumentNullException("filePath");

      var access = GetAccess(filePath);

      var fileName = Path.GetFileName(filePath.RelativePath);
      if (fileName == null)
        throw new ArgumentException("The relativePath is not an relative FilePath.");

      var pathCollector = GetCollectorFromCollectionForFilePath(filePath.RelativePath);

      var newPath = Path.Combine(pathCollector.NewPath, fileName);
      var oldPath = Path.Combine(pathCollector.OldPath, fileName);

      if (!access.ExistsFile(newPath) && !access.ExistsFile(oldPath))
        throw new ArgumentException("The file:" + fileName + "  does not exist in the folders " + pathCollector.NewPath + " or " + pathCollector.OldPath);

      var usedPath = access.ExistsFile(newPath) ? newPath : oldPath;

      return access.GetModifiedTime(usedPath);
    }


    /// <summary>
    /// Lists the files of both folders and wraps each returned string in a FilePath with the
    /// caller's Strategy. Entries stay as the access layer returns them; they are not translated
    /// back to the folder name the caller used.
    /// </summary>
    public IEnumerable<FilePath> GetFiles(FilePath path)
    {
      if (path == null)
        throw new ArgumentNullException("path");

      var access = GetAccess(path);

      var pathCollector = GetCollectorFromCollection(path.RelativePath);

      var oldFiles = access.GetFiles(pathCollector.OldPath);
      var newFiles = access.GetFiles(pathCollector.NewPath);

      var allFiles = JoinLists(oldFiles, newFiles);

      return ConvertFromStringToFilePathCollection(path, allFiles);
    }

    /// <summary>
    /// The pattern is applied to each folder separately before the two results are joined.
    /// </summary>
    public IEnumerable<FilePath> GetFiles(FilePath path, string pattern)
    {
      if (path == null)
        throw new ArgumentNullException("path");

      var access = GetAccess(path);

      var pathCollector = GetCollectorFromCollection(path.RelativePath);

      var oldFiles = access.GetFiles(pathCollector.OldPath, pattern);
      var newFiles = access.GetFiles(pathCollector.NewPath, pattern);

      var allFiles = JoinLists(oldFiles, newFiles);

      return ConvertFromStringToFilePathCollection(path, allFiles);
    }

    public IEnumerable<FilePath> GetDirectories(FilePath path)
    {
      if (path == null)
        throw new ArgumentNullException("path");

      var access = GetAccess(path);
      var pathCollector = GetCollectorFromCollection(path.RelativePath);

      var oldDirs = access.GetDirectories(pathCollector.OldPath);
      var newDirs = access.GetDirectories(pathCollector.NewPath);
      var allDirs = JoinLists(oldDirs, newDirs);

      return ConvertFromStringToFilePathCollection(path, allDirs);
    }

    /// <summary>
    /// The search option goes to both folders, so with AllDirectories each tree is walked on its
    /// own and the results are concatenated.
    /// </summary>
    public IEnumerable<FilePath> GetDirectories(FilePath path, SearchOption opt)
    {
      if (path == null)
        throw new ArgumentNullException("path");

      var access = GetAccess(path);
      var pathCollector = GetCollectorFromCollection(path.RelativePath);

      var oldDirs = access.GetDirectories(pathCollector.OldPath, opt);
      var newDirs = access.GetDirectories(pathCollector.NewPath, opt);
      var allDirs = JoinLists(oldDirs, newDirs);

      return ConvertFromStringToFilePathCollection(path, allDirs);
    }

    /// <summary>
    /// Both folders are checked in the chosen store and their results are combined into one.
    /// </summary>
    public IIntegrityCheckResult CheckDirectoryIntegrity(FilePath filePath)
    {
      if (filePath == null)
        throw new ArgumentNullException("filePath");

      var access = GetAccess(filePath);
      var pathCollector = GetCollectorFromCollection(filePath.RelativePath);

      var oldFiles = IntegrityCheckResult.FromBasicIntegrityResult(access.CheckDirectoryIntegrity(pathCollector.OldPath));
      var newFiles = IntegrityCheckResult.FromBasicIntegrityResult(access.CheckDirectoryIntegrity(pathCollector.NewPath));

      // Merge folds the new folder's result into the old folder's result object, which is then
      // returned as the combined outcome.
      oldFiles.Merge(newFiles);

      return oldFiles;
    }

    /// <summary>
    /// This and the following mutating members throw, because the mapped folders are exposed for
    /// reading only.
    /// </summary>
    public void DeleteFile(FilePath filePath)
    {
      throw new InvalidOperationException("Unexpected call.");
    }

    public void RenameFile(FilePath oldFile, FilePath newFile)
    {
      throw new InvalidOperationException("Unexpected call.");
    }

    public void MoveFile(FilePath sourceFilePath, FilePath destinationFilePath)
    {
      throw new InvalidOperationException("Unexpected call.");
    }

    public void CopyFile(FilePath sourceFilePath, FilePath destinationFilePath, bool overwrite)
    {
      throw new InvalidOperationException("Unexpected call.");
    }

    public void CreateDirectory(FilePath path)
    {
      throw new InvalidOperationException("Unexpected call.");
    }

    public void DeleteDirectory(FilePath path)
    {
      throw new InvalidOperationException("Unexpected call.");
    }

    public void RenameDirectory(FilePath path, FilePath newName)
    {
      throw new InvalidOperationException("Unexpected call.");
    }

    public void MoveDirectory(FilePath path, FilePath destinationPath)
    {
      throw new InvalidOperationException("Unexpected call.");
    }

    public void CopyDirectory(FilePath path, FilePath destinationPath, bool overwrite)
    {
      throw new InvalidOperationException("Unexpected call.");
    }

    /// <summary>
    /// Opens the copy in the new folder when it exists, otherwise the copy in the old folder. If
    /// the file is in neither folder, it throws ArgumentException before any stream is opened.
    /// </summary>
    public Stream ReadFile(FilePath relativeFilePath)
    {
      if (relativeFilePath == null)
        throw new ArgumentNullException("relativeFilePath");

      var access = GetAccess(relativeFilePath);

      var fileName = Path.GetFileName(relativeFilePath.RelativePath);
      if (fileName == null)
        throw new ArgumentException("The relativePath is not an relative FilePath.");

      var pathCollector = GetCollectorFromCollectionForFilePath(relativeFilePath.RelativePath);

      var newPath = Path.Combine(pathCollector.NewPath, fileName);
      var oldPath = Path.Combine(pathCollector.OldPath, fileName);

      if (!access.ExistsFile(newPath) && !access.ExistsFile(oldPath))
        throw new ArgumentException("The file:" + fileName + "  does not exist in the folders " + pathCollector.NewPath + " or " + pathCollector.OldPath);

      var usedPath = access.ExistsFile(newPath) ? newPath : oldPath;

      return access.ReadFile(usedPath);
    }

    public Stream CreateFile(FilePath relativeFilePath, string packageName)
    {
      throw new InvalidOperationException("Unexpected call.");
    }

    public Stream WriteFile(FilePath relativeFilePath)
    {
      throw new InvalidOperationException("Unexpected call.");
    }

    public Stream WriteAppendFile(FilePath relativeFilePath)
    {
      throw new InvalidOperationException("Unexpected call.");
    }

    /// <summary>
    /// Passes the path straight to the installation access without consulting the mapping table, so
    /// unmapped and rooted paths are accepted here.
    /// </summary>
    public string GetAbsolutePath(string relativeFilePath)
    {
      return m_InstallationAccess.GetAbsolutePath(relativeFilePath);
    }

    public string GetAbsolutePath(FilePath relativeFilePath)
    {
      if (relativeFilePath == null)
        throw new ArgumentNullException("relativeFilePath");

      var access = GetAccess(relativeFilePath);

      var fileName = Path.GetFileName(relativeFilePath.RelativePath);
      if (fileName == null)
        throw new ArgumentException("The relativePath is not an relative FilePath.");

      var pathCollector = GetCollectorFromCollectionForFilePath(relativeFilePath.RelativePath);

      var newPath = Path.Combine(pathCollector.NewPath, fileName);
      var oldPath = Path.Combine(pathCollector.OldPath, fileName);

      // There is no existence guard here: if the file is absent from the new folder, the
      // old-folder path is returned even if that file is missing too.
      var usedPath = access.ExistsFile(newPath) ? newPath : oldPath;

      return access.GetAbsolutePath(usedPath);
    }

    public void InvalidateCache()
    {
      // Cache invalidation is not offered by this mapper and throws.
      throw new InvalidOperationException("Unexpected call.");
    }

    public void InvalidateCache(string relativePath)
    {
      throw new InvalidOperationException("Unexpected call.");
    }

    #endregion

    #region private methods

    /// <summary>
    /// Path.IsPathRooted treats paths with a drive or a leading separator as rooted, for example
    /// C:\Meta or \Meta.
    /// </summary>
    private static void CheckNotRooted(string path)
    {
      if (Path.IsPathRooted(path))
        throw new ArgumentException("Path '" + path + "' is not a relative path.");
    }

    /// <summary>
    /// Linear search that returns the first collector ContainsPath accepts. An unmapped or empty
    /// folder throws InvalidOperationException. relativePath must not be null, because ContainsPath
    /// calls IndexOf on it.
    /// </summary>
    internal PathCollector GetCollectorFromCollection(string relativePath)
    {
      foreach (var pathCollector in m_PathCollectors)
      {
        if (pathCollector.ContainsPath(relativePath))
          return pathCollector;
      }

      throw new InvalidOperationException("The relativePath " + relativePath + " is not existing in the V11 MappingTable");
    }

    /// <summary>
    /// Maps by the file's directory, so only files directly inside a mapped folder resolve; deeper
    /// files throw, because matching is exact.
    /// </summary>
    internal PathCollector GetCollectorFromCollectionForFilePath(string relativeFilePath)
    {
      return GetCollectorFromCollection(Path.GetDirectoryName(relativeFilePath));
    }

    /// <summary>
    /// Appends oldFiles to newFiles and returns that same list object, so the caller's list is
    /// changed. For example, new [b] and old [a] give [b, a].
    /// </summary>
    internal static IList<string> JoinLists(IEnumerable<string> oldFiles, IList<string> newFiles)
    {
      foreach (var oldFile in oldFiles)
      {
        newFiles.Add(oldFile);
      }

      return newFiles;
    }

    /// <summary>
    /// Copies newFiles into a fresh List first, so the source sequence is left untouched and any
    /// enumerable, including a lazy one, is accepted.
    /// </summary>
    internal static IEnumerable<string> JoinLists(IEnumerable<string> oldFiles, IEnumerable<string> newFiles)
    {
      return JoinLists(oldFiles, new List<string>(newFiles));
    }

    /// <summary>
    /// Maps each FileServiceStrategy to one of the three injected accesses. Any other value throws,
    /// with the value named in the message.
    /// </summary>
    private IDynamicAccess GetAccess(FilePath filePath)
    {
      switch (filePath.Strategy)
      {
        case FileServiceStrategy.Installation:
          return m_InstallationAccess;
        case FileServiceStrategy.AllUsersBeforeInstallation:
          return m_AllUserInstallationAccess;
        case FileServiceStrategy.Temp:
          return m_TempAccess;
        default:
          throw new InvalidOperationException(string.Format("The enum {0} is not a valid FileStrategy.", filePath.Strategy));
      }
    }

    /// <summary>
    /// Each string is wrapped with the source FilePath's Strategy, so the results resolve against
    /// the same store the listing came from.
    /// </summary>
    private static IEnumerable<FilePath> ConvertFromStringToFilePathCollection(FilePath filePath, IEnumerable<string> paths)
    {
      IList<FilePath> myList = new List<FilePath>();

      foreach (string entry in paths)
      {
        myList.Add(FilePath.CreateFilePath(filePath.Strategy, entry));
      }
      return myList;
    }

    #endregion

    /// <summary>
    /// Builds the fixed table of 18 pairs. The first argument is the older nested folder and the
    /// second the newer flattened one, for example Meta\OnlineAccess\Custom and
    /// Meta\OnlineAccessCustom. No two entries share a folder, so at most one collector matches any
    /// path.
    /// </summary>
    internal static IList<PathCollector> CreateMappingCollection()
    {
      var collection = new List<PathCollector>();
      collection.Add(new PathCollector(@"Meta\OnlineAccess\Custom", @"Meta\OnlineAccessCustom"));
      collection.Add(new PathCollector(@"Meta\ChangeListService\Consumer", @"Meta\ChangeListServiceConsumer"));
      collection.Add(new PathCollector(@"Meta\ChangeListService\Provider", @"Meta\ChangeListServiceProvider"));
      collection.Add(new PathCollector(@"Meta\CommonTypeSystem\ParserInfo", @"Meta\CommonTypeSystemParserInfo"));
      collection.Add(new PathCollector(@"Meta\CommonTypeSystem\TypeInfo", @"Meta\CommonTypeSystemTypeInfo"));
      collection.Add(new PathCollector(@"Meta\DomainGrid\CrossInfoCols", @"Meta\DomainGridCrossInfoCols"));
      collection.Add(new PathCollector(@"Meta\DomainGrid\CrossRefCols", @"Meta\DomainGridCrossRefCols"));
      collection.Add(new PathCollector(@"Meta\DomainGrid\InterfaceDBEditor\Base", @"Meta\DomainGridInterfaceDBEditorBase"));
      collection.Add(new PathCollector(@"Meta\DomainGrid\InterfaceDBEditor\DBEditorBase", @"Meta\DomainGridInterfaceDBEditorDBEditorBase"));
      collection.Add(new PathCollector(@"Meta\DomainGrid\InterfaceDBEditor\DBEditorContextMenuStructure", @"Meta\DomainGridInterfaceDBEditorDBEditorContextMenuStructure"));
      collection.Add(new PathCollector(@"Meta\DomainGrid\InterfaceDBEditor\InterfaceEditorBase", @"Meta\DomainGridInterfaceDBEditorInterfaceEditorBase"));
      collection.Add(new PathCollector(@"Meta\DomainGrid\InterfaceDBEditor\InterfaceEditorCols", @"Meta\DomainGridInterfaceDBEditorInterfaceEditorCols"));
      collection.Add(new PathCollector(@"Meta\DomainGrid\InterfaceDBEditor\Tooltip", @"Meta\DomainGridInterfaceDBEditorTooltip"));
      collection.Add(new PathCollector(@"Meta\FrameApplication\FolderPortal", @"Meta\FrameApplicationFolderPortal"));
      collection.Add(new PathCollector(@"Meta\FrameApplication\ProjectNavigator", @"Meta\FrameApplicationProjectNavigator"));
      collection.Add(new PathCollector(@"Meta\FrameApplication\PropertyEditor", @"Meta\FrameApplicationPropertyEditor"));
      collection.Add(new PathCollector(@"Meta\FrameApplication\SettingsEditor", @"Meta\FrameApplicationSettingsEditor"));
      collection.Add(new PathCollector(@"Meta\XRefService\Crossreferences", @"Meta\XRefServiceCrossreferences"));

      return collection;
    }
  }

  /// <summary>
  /// Holds one old/new folder pair and answers whether a relative folder names either of them.
  /// </summary>
  class PathCollector
  {
    #region fields

    private readonly string m_OldPath;
    private readonly string m_NewPath;

    #endregion

    #region constructor

    /// <summary>
    /// Lowercasing here means every combined path that DirectoryMapper builds from OldPath or
    /// NewPath is lowercase. A null argument throws NullReferenceException.
    /// </summary>
    internal PathCollector(string oldPath, string newPath)
    {
      m_OldPath = oldPath.ToLowerInvariant();
      m_NewPath = newPath.ToLowerInvariant();
    }

    #endregion

    #region internal propalties

    internal string OldPath
    {
      get
      {
        return m_OldPath;
      }
    }

    internal string NewPath
    {
      get
      {
        return m_NewPath;
      }
    }

    #endregion

    #region internal methods

    /// <summary>
    /// Normalises the alternate separator to the primary one, then compares the whole string with
    /// both folders, ignoring case. For example, on Windows meta/xrefservice/crossreferences
    /// becomes meta\xrefservice\crossreferences and matches the old folder. A trailing separator or
    /// any extra segment prevents a match.
    /// </summary>
    internal bool ContainsPath(string relativeFolder)
    {
      // Replace runs only when an alternate separator is present; otherwise the string is compared
      // as given.
      if (relativeFolder.IndexOf(Path.AltDirectorySeparatorChar) >= 0)
      {
        relativeFolder = RemoveAltDirectorySeparatorChar(relativeFolder);
      }

      if (string.Equals(m_OldPath, relativeFolder, StringComparison.InvariantCultureIgnoreCase) ||
          string.Equals(m_NewPath, relativeFolder, StringComparison.InvariantCultureIgnoreCase))
        return true;
      return false;
    }

    #endregion

    #region private methods

    private static string RemoveAltDirectorySeparatorChar(string relativeFolder)
    {
      return relativeFolder.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
    }

    #endregion
  }
}
