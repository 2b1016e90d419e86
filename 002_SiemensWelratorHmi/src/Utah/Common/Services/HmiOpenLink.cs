using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    ///     Represents a conversion class for all property types which contain a handle to an object.
    /// </summary>
    public class HmiOpenLink
    {
        /// <summary>
        /// A null or empty link is rejected, so Link is never empty and the hash and equality
        /// members can use it without checks.
        /// </summary>
        public HmiOpenLink(string link)
        {
            if (string.IsNullOrEmpty(link))
            {
                throw new ArgumentNullException("link");
            }
            Link = link;
        }
        public string Link
        {
            get;
            private set;
        }
        /// <summary>
        ///     Stringify the Open link.
        /// </summary>
        public override string ToString()
        {
            return Link;
        }

        /// <summary>
        ///     Hash function for this class to make the hashing before compare
        /// </summary>
        public override int GetHashCode()
        {
            return Link.GetHashCode();
        }

        /// <summary>
        ///     Compares two open links for equality
        /// </summary>
        /// <returns>True for equal, false otherwise</returns>
        public override bool Equals(object obj)
        {
            HmiOpenLink hmiOpenLink = obj as HmiOpenLink;
            if (null != hmiOpenLink)
            {
                // Equality is by ordinal link text, matching the hash code; any other object type
                // falls back to reference equality.
                return Link.Equals(hmiOpenLink.Link);
            }
            return base.Equals(obj);
        }
    }
}
