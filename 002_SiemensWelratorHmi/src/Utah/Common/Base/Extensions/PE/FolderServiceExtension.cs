using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.DomainServices.FolderService;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Extensions.PE
{
    /// <summary>
    /// Extension for IFolderService
    /// </summary>
    public static class FolderServiceExtension
    {
        #region Public Methods

        /// <summary>
        /// Returns the CommonDataFolder of the given parent (the parent might be a system folder. In that case then the CommonDataFolder of the parent's environment will be returned)
        /// </summary>
        /// <param name="folderService"> The folder service.</param>
        /// <param name="parent">The CommonDataFolder of the given parent is searched for.</param>
        /// <returns>The CommonDataFolder</returns>
        public static IBrowsable GetCommonDataFolder(this IFolderService folderService, IBrowsable parent)
        {
            // The collection is disposed after the lookup. An empty or null environment relation
            // yields null instead of throwing.
            using (IBrowsableCollection coll = parent.GetRelatedObjects(new string[] {"Environment"}, null))
            {
                if (coll == null || coll.Count == 0)
                {
                    return null;
                }

                // Only the first environment is used. The result of GetAppropriateSubFolder is
                // dereferenced without a check.
                ICoreObject coreObject = coll[0] as ICoreObject;
                string cDataFolderId = "Siemens.Automation.DomainModel.FolderData.CommonDataFolder";
                return folderService.GetAppropriateSubFolder(coreObject, cDataFolderId).GetService<IBrowsable>();
            }
        }

        #endregion Public Methods
    }
}
