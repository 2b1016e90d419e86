using System;
using Siemens.Welrator.Hmi.Utah.Common.Base.ApplicableTypes;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.ApplicableTypes
{
    /// <summary>
    /// Path information for auto-completion.
    /// </summary>
    public class AutocompletionPathInfo
    {
        /// <summary>
        /// Stays true until PathRootType, FullPath, FullPathByDifferentTarget or Separator is
        /// assigned. Assigning Versionable leaves it unchanged.
        /// </summary>
        private bool isEmpty = true;
        private PathBehaviour pathRootObject;
        private bool fullPath = true;
        /// <summary>
        /// Defaults to a backslash, like a Windows path.
        /// </summary>
        private char separator = '\\';
        private bool fullPathByDifferentTarget;
        private Boolean versionable;
        /// <summary>
        /// PathInfo is empty.
        /// </summary>
        public Boolean IsEmpty
        {
            get { return isEmpty; }
        }

        /// <summary>
        /// Insert CurrentPath
        /// </summary>
        public PathBehaviour PathRootType
        {
            get
            {
                return pathRootObject;
            }
            set 
            {
                isEmpty = false; 
                pathRootObject = value;
            }
        }

        /// <summary>
        /// FullPath oder ShortPath (Path with * as first Position)
        /// </summary>
        public Boolean FullPath
        {
            get
            {
                return fullPath;
            }
            internal set
            { 
                isEmpty = false; 
                fullPath = value;
            }
        }

        /// <summary>
        /// FullPath will be set by choosing different Target.
        /// </summary>
        public Boolean FullPathByDifferentTarget
        {
            get
            {
                return fullPathByDifferentTarget;
            }
            internal set
            { 
                isEmpty = false;
                fullPathByDifferentTarget = value;
            }
        }

        /// <summary>
        /// Insert version, used for AMO Smart ID.
        /// </summary>
        public Boolean Versionable
        {
            get
            {
                return versionable;
            }
            internal set
            {
                versionable = value;
            }
        }

        /// <summary>
        /// Separator character
        /// </summary>
        public Char Separator
        {
            get
            {
                return separator;
            }
            internal set { isEmpty = false; separator = value; }
        }

        /// <summary>
        /// Create clone from this instance.
        /// </summary>
        /// <returns></returns>
        public AutocompletionPathInfo Clone()
        {
            // The clone's state is set through its setters, so the clone always reports IsEmpty as
            // false.
            AutocompletionPathInfo info = new AutocompletionPathInfo();
            info.Separator = Separator;
            info.FullPathByDifferentTarget = FullPathByDifferentTarget;
            info.FullPath = FullPath;
            info.PathRootType = PathRootType;
            info.Versionable = Versionable;
            return info;
        } //Clone()
    }
}
