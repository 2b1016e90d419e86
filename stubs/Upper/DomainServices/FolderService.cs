// Stand-in for the domain folder service, the host DLC "Siemens.Automation.DomainServices.FolderService":
// finds the folder below a host object where objects of a type belong. Folders are host objects of the
// type FolderData (or one below it) whose name is the folder id; a missing folder is created when asked to.
using System;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Automation.DomainServices.FolderService
{
    public interface IFolderService
    {
        ICoreObject GetAppropriateFolder(ICoreObject parent, string objectTypeName, bool createIfMissing, bool searchRecursive);
        ICoreObject GetAppropriateSubFolder(ICoreObject parent, string folderId);
    }

    public class CoreFolderService : Siemens.Stubs.Upper.StandInDlc, IFolderService
    {
        /// <summary>The type folders are made of.</summary>
        public const string FolderTypeName = "Siemens.Automation.DomainModel.FolderData";

        private static ICoreObject FindFolder(ICoreObject parent, string folderId, bool searchRecursive)
        {
            var store = (CoreContext)parent.Context;
            return store.Objects.FirstOrDefault(o => o.GetObjectType().IsTypeOf(FolderTypeName)
                && ((searchRecursive && IsBelow(o, parent)) || o.GetParent() == parent)
                && folderId == ((ICoreAttributes)o.GetAttributeSet(typeof(ICoreAttributes))).Name);
        }

        private static bool IsBelow(ICoreObject o, ICoreObject parent)
        {
            for (ICoreObject p = o.GetParent(); p != null; p = p.GetParent()) { if (p == parent) { return true; } }
            return false;
        }

        public ICoreObject GetAppropriateFolder(ICoreObject parent, string objectTypeName, bool createIfMissing, bool searchRecursive)
        {
            if (parent == null) { throw new ArgumentNullException("parent"); }
            ICoreObject folder = FindFolder(parent, objectTypeName, searchRecursive);
            if (folder == null && createIfMissing)
            {
                var store = (CoreContext)parent.Context;
                var folderType = store.MetaSystem.GetObjectType(FolderTypeName) ?? store.MetaSystem.RegisterObjectType(FolderTypeName, null);
                folder = store.CreateInstance(folderType, parent, new CreateParams { Name = objectTypeName });
            }
            return folder;
        }

        public ICoreObject GetAppropriateSubFolder(ICoreObject parent, string folderId)
        {
            return GetAppropriateFolder(parent, folderId, true, false);
        }
    }
}
