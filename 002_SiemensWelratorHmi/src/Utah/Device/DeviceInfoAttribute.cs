/*
 * A class-level attribute that holds the strings describing a device type: category path, category
 * positions, official name and version, editions, MLFB number, delivery version and node type. A
 * chain of constructors takes longer and longer argument lists, and every property is get-only, so
 * the values are fixed once the attribute is built. The DeviceTypeInfo constructor that takes this
 * attribute copies most of these values, and its Categories property parses the category and
 * position strings.
 */
using System;

namespace Siemens.Welrator.Hmi.Utah.Device
{
    //DeviceInfo für die Konfiguration des Gerätes im HW-Konf-Manager
    [AttributeUsage(AttributeTargets.Class)]
    public class DeviceInfoAttribute : Attribute
    {
        /// <summary>
        /// These three fields have no initializer, but every constructor assigns them; the five
        /// fields below start as string.Empty and keep that value when a shorter constructor does
        /// not set them.
        /// </summary>
        private string m_Category;
        private string m_OfficalVersion;
        private string m_OfficalDeviceName;
        private string m_NodeType = string.Empty;
        private string m_Editions = string.Empty;
        private string m_CategoryPositions = string.Empty;
        private string m_MLFBNumber = string.Empty;
        private string m_DeliveryVersion = string.Empty;

        public DeviceInfoAttribute(string category, string officalDeviceName, string officalVersion)
        {
            m_Category = category;
            m_OfficalVersion = officalVersion;
            m_OfficalDeviceName = officalDeviceName;
        }

        /// <summary>
        /// Category positions are a dot-separated list of integers that DeviceTypeInfo.Categories
        /// matches against the dot-separated category. For example, category "A.B" with positions
        /// "1.2.7" gives A position 1, B position 2, and a device position of 7.
        /// </summary>
        public DeviceInfoAttribute(string category, string categoryPositions, string officalDeviceName,
                                   string officalVersion)
        {
            m_Category = category;
            m_OfficalVersion = officalVersion;
            m_OfficalDeviceName = officalDeviceName;
            m_CategoryPositions = categoryPositions;
        }

        /// <summary>
        /// Passing null for an optional argument replaces the string.Empty default, so the matching
        /// property then returns null.
        /// </summary>
        public DeviceInfoAttribute(string category, string categoryPositions, string officalDeviceName,
                                   string officalVersion, string editions)
        {
            m_Category = category;
            m_OfficalVersion = officalVersion;
            m_OfficalDeviceName = officalDeviceName;
            m_CategoryPositions = categoryPositions;
            m_Editions = editions;
        }

        /// <summary>
        /// The MLFB number stored here is what DeviceTypeInfo.MLFBNumber later returns.
        /// </summary>
        public DeviceInfoAttribute(string category, string categoryPositions, string officalDeviceName,
                                   string officalVersion, string editions, string mLFBNumber)
        {
            m_Category = category;
            m_OfficalVersion = officalVersion;
            m_OfficalDeviceName = officalDeviceName;
            m_MLFBNumber = mLFBNumber;
            m_CategoryPositions = categoryPositions;
            m_Editions = editions;
        }

        public DeviceInfoAttribute(string category, string categoryPositions, string officalDeviceName,
                                   string officalVersion, string editions, string mLFBNumber, string deliveryVersion)
        {
            m_Category = category;
            m_OfficalVersion = officalVersion;
            m_OfficalDeviceName = officalDeviceName;
            m_MLFBNumber = mLFBNumber;
            m_CategoryPositions = categoryPositions;
            m_Editions = editions;
            m_DeliveryVersion = deliveryVersion;
        }

        /// <summary>
        /// This is the only constructor that sets NodeType; every shorter overload leaves it as
        /// string.Empty.
        /// </summary>
        public DeviceInfoAttribute(string category, string categoryPositions, string officalDeviceName,
                                   string officalVersion, string editions, string mLFBNumber, string deliveryVersion,
                                   string nodeType)
        {
            m_Category = category;
            m_OfficalVersion = officalVersion;
            m_OfficalDeviceName = officalDeviceName;
            m_MLFBNumber = mLFBNumber;
            m_CategoryPositions = categoryPositions;
            m_Editions = editions;
            m_DeliveryVersion = deliveryVersion;
            m_NodeType = nodeType;
        }

        public string NodeType
        {
            get { return m_NodeType; }
        }

        public string Editions
        {
            get { return m_Editions; }
        }

        public string CategoryPositions
        {
            get { return m_CategoryPositions; }
        }

        public string MLFBNumber
        {
            get { return m_MLFBNumber; }
        }

        public string DeliveryVersion
        {
            get { return m_DeliveryVersion; }
        }

        public string Category
        {
            get { return m_Category; }
        }

        public string OfficalVersion
        {
            get { return m_OfficalVersion; }
        }

        public string OfficalDeviceName
        {
            get { return m_OfficalDeviceName; }
        }

    }
}
