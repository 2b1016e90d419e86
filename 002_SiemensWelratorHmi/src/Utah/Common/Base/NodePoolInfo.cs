namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    using System;
    using System.Drawing;


    /// <summary>
    /// Serializable, so the icon and bitmap are serialized along with the strings.
    /// </summary>
    [Serializable()]
	public class NodePoolInfo
	{   
        /// <summary>
        /// All fields start null; nothing here checks that they are set before use.
        /// </summary>
        private string m_DefaultName;
        /// <summary>
        /// Icon and bitmap are held by reference, and this class never disposes them.
        /// </summary>
        private Icon m_HmiTypeIcon;
        private string m_HmiTypeName;
        private Bitmap m_HmiCreateTypeBitmap;

        #region Public methods
        /// <summary>
        /// Default Name of the created object
        /// </summary>
        public string DefaultName
        {
            get { return m_DefaultName; }
            set { m_DefaultName = value; }
        }

        /// <summary>
        /// Icon of the created object shown in Browse Tree
        /// </summary>
        public Icon HmiTypeIcon
        {
            get { return m_HmiTypeIcon; }
            set { m_HmiTypeIcon = value; }
        }

        /// <summary>
        /// Name of the created object shown in Browse Tree
        /// </summary>
        public string HmiTypeName
        {
            get { return m_HmiTypeName; }
            set { m_HmiTypeName = value; }
        }

        /// <summary>
        /// Shadow bitmap of the created object
        /// </summary>
        public Bitmap HmiCreateTypeBitmap
        {
            get { return m_HmiCreateTypeBitmap; }
            set { m_HmiCreateTypeBitmap = value; }
        }
        #endregion
        /// <summary>
        /// Constructor
        /// </summary>
        public NodePoolInfo()
        {
        }
	}
}
