/*
 * Describes one selectable device type: it wraps a device Type together with its category,
 * positions, official name and version, and MLFB data, usually copied from a DeviceInfoAttribute.
 * Most values are derived on first read and then cached. Categories parses the category and
 * position strings and, as a side effect, sets DevicePosition and ShowMLFBNumber, so those two
 * read -1 and false until Categories has been read once. The Internal* properties split the type's
 * class name at underscores, as in TD_200_V1_00. DeviceCategoryInfo holds one parsed category
 * entry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Text;
using Siemens.Automation.Basics;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Utils.Helpers;
using Siemens.Welrator.Hmi.Utah.SystemDiagnosis;

namespace Siemens.Welrator.Hmi.Utah.Device
{
    /// <summary>
    /// Detailed description for the class DeviceTypeInfo.
    /// The device can be selected in the HW-Konfi-Manager.
    /// This class is a template for such a device (ie the data for display in HW-Konfi-Manager)
    /// </summary>
    [Serializable]
    public class DeviceTypeInfo : IDeviceTypeInfo, ICustomTypeDescriptor
    {
        //Helper Member
        private readonly string s_Category;
        /// <summary>
        /// This is null when either constructor without an attribute was used; Categories treats
        /// null as an empty position string.
        /// </summary>
        private readonly string s_CategoryPostions;
        /// <summary>
        /// Built once by the Categories getter and reused on every later read; nothing resets it.
        /// </summary>
        private List<DeviceCategoryInfo> m_storedCategories;
        private readonly Type s_DeviceType;
        private readonly string s_MLfbNumber = string.Empty;
        private readonly string s_DeliveryVersion = string.Empty;
        /// <summary>
        /// Set to true only when Categories finds the extra faceplate position.
        /// </summary>
        private bool m_showMlfbNumber;
        /// <summary>
        /// Written only by Categories; -1 means Categories has not run yet or no readable device
        /// position was found.
        /// </summary>
        private int m_devicePosition = -1;
        private readonly string s_OfficalDeviceName;
        private readonly string s_OfficalVersion;

        //Properties
        private int m_internalVersion = -1;
        /// <summary>
        /// An empty string means "not computed yet", so a name whose second part is empty is split
        /// again on every read.
        /// </summary>
        private string m_internalName = string.Empty;
        private string m_internalVersionString = string.Empty;
        /// <summary>
        /// Null until InternalVersionAndName first computes it.
        /// </summary>
        private string m_internalVersionAndName;

        public DeviceTypeInfo(Type deviceType, string category, string officalVersion, string officalDeviceName)
        {
            s_Category = category;
            s_DeviceType = deviceType;
            s_OfficalDeviceName = officalDeviceName;
            s_OfficalVersion = officalVersion;
        }

        public DeviceTypeInfo(Type deviceType, string category, string officalVersion, string officalDeviceName,
                              string mLfbNumber)
        {
            s_Category = category;
            s_DeviceType = deviceType;
            s_OfficalDeviceName = officalDeviceName;
            s_OfficalVersion = officalVersion;
            s_MLfbNumber = mLfbNumber;
        }

        /// <summary>
        /// Copies every attribute value except Editions and NodeType. A null attribute throws here,
        /// but a null deviceType is accepted and only fails later, when the Internal* properties
        /// read its Name.
        /// </summary>
        public DeviceTypeInfo(Type deviceType, DeviceInfoAttribute deviceInfoAttribute)
        {
            if (deviceInfoAttribute == null)
                throw new ArgumentNullException("deviceInfoAttribute");

            s_DeviceType = deviceType;
            s_OfficalDeviceName = deviceInfoAttribute.OfficalDeviceName;
            s_OfficalVersion = deviceInfoAttribute.OfficalVersion;
            s_Category = deviceInfoAttribute.Category;
            s_CategoryPostions = deviceInfoAttribute.CategoryPositions;
            s_MLfbNumber = deviceInfoAttribute.MLFBNumber;
            s_DeliveryVersion = deviceInfoAttribute.DeliveryVersion;
            
        }

        public List<DeviceCategoryInfo> Categories
        {
            get
            {
                if (m_storedCategories == null)
                {
                    string[] categoryParts = s_Category.Split('.');
                    // When no positions were given, Split returns one empty element; parsing it
                    // throws FormatException, which is logged, so every category gets -1 and
                    // DevicePosition stays -1.
                    string[] categoryPostionsArray = (s_CategoryPostions ?? string.Empty).Split('.');

                    // ensure valid string formats
                    if (categoryParts.Length > 0 && !String.IsNullOrEmpty(s_Category))
                    {
                        m_storedCategories = new List<DeviceCategoryInfo>(categoryPostionsArray.Length);

                        for (int i = 0; i < categoryParts.Length; i++)
                        {
                            int curPos = -1;
                            // A category part with no matching position gets -1 without a log
                            // entry; a position that cannot be parsed also gets -1, but is logged.
                            if (i <= categoryPostionsArray.Length - 1)
                            {
                                try
                                {
                                    curPos = Convert.ToInt32(categoryPostionsArray[i]);
                                }
                                catch (FormatException ex)
                                {
                                    ErrorLogFile.AddMessageToLogFile(this, ex, "Categories");
                                    curPos = -1;
                                }
                                catch( OverflowException ex)
                                {
                                    ErrorLogFile.AddMessageToLogFile(this, ex, "Categories");
                                    curPos = -1;
                                }
                            }
                            
                            // Each category part becomes an entry that is not a sub-category; its
                            // name is a MultiLanguageString built from the part text and the
                            // device type.
                            m_storedCategories.Add(new DeviceCategoryInfo(new MultiLanguageString(categoryParts[i], s_DeviceType), curPos, false));
                        }


                        // Handle Faceplates
                        // if there exists one further entry in the categoryPostions-array
                        // than the category-array, it is a Faceplate

                        // first part is the Faceplate, second part is the DevicePos
                        if (categoryPostionsArray.Length == categoryParts.Length + 2)
                        {
                            // Unlike the other parses, this one has no catch, so a non-numeric
                            // value here escapes the getter as a FormatException.
                            m_storedCategories.Add(new DeviceCategoryInfo(new MultiLanguageString(OfficalDeviceName, s_DeviceType), Convert.ToInt32(categoryPostionsArray[categoryPostionsArray.Length - 2]), true));
                            m_showMlfbNumber = true;
                        }
                        // then just try to get the devicepostions
                        try
                        {
                            // This always reads the last position, even when there are no extra
                            // entries. Category "A.B" with positions "1.2" therefore gives
                            // DevicePosition 2, the same number as B.
                            m_devicePosition = Convert.ToInt32(categoryPostionsArray[categoryPostionsArray.Length - 1]);
                        }
                        catch (FormatException ex)
                        {
                            ErrorLogFile.AddMessageToLogFile(this, ex, "Categories");
                            m_devicePosition = -1;
                        }
                        catch (IndexOutOfRangeException ex)
                        {
                            ErrorLogFile.AddMessageToLogFile(this, ex, "Categories");
                            m_devicePosition = -1;
                        }
                        catch (OverflowException ex)
                        {
                            ErrorLogFile.AddMessageToLogFile(this, ex, "Categories");
                            m_devicePosition = -1;
                        }
                    }
                    else
                    {
                        // if there are no categories, just set to an empty list
                        m_storedCategories = new List<DeviceCategoryInfo>();
                    }
                }

                return m_storedCategories;
            }
        }


        public Type DeviceType
        {
            get { return s_DeviceType; }
        }

        /// <summary>
        /// Meaningful only after Categories has been read; before that it is false.
        /// </summary>
        public bool ShowMLFBNumber
        {
            get { return m_showMlfbNumber; }
        }

        public string MLFBNumber
        {
            get { return s_MLfbNumber; }
        }

        public string DeliveryVersion
        {
            get { return s_DeliveryVersion; }
        }

        /// <summary>
        /// Reads -1 until Categories has been read.
        /// </summary>
        public int DevicePosition
        {
            get { return m_devicePosition; }
        }

        public string OfficalDeviceName
        {
            get
            {
                return s_OfficalDeviceName;
            }
        }

        public string OfficalVersion
        {
            get
            {
                return s_OfficalVersion;
            }
        }

        /// <summary>
        /// Gets the internal version of the device.
        /// </summary>
        public int InternalVersion
        {
            get
            {
                // -1 also means "not computed yet", so a name with no digits after its last
                // underscore is scanned again on every read.
                if (m_internalVersion == -1)
                {
                    // With no underscore, LastIndexOf returns -1 and the scan starts at index 0,
                    // covering the whole name.
                    int posUnderscore = s_DeviceType.Name.LastIndexOf("_");

                    StringBuilder actVersion = new StringBuilder();
                    for (int i = posUnderscore + 1; i < s_DeviceType.Name.Length; i++)
                    {
                        // Non-digits are skipped rather than ending the scan, so the digits are
                        // joined together: "V1x2" yields "12".
                        if (Char.IsNumber(s_DeviceType.Name[i]))
                            actVersion.Append(s_DeviceType.Name[i]);
                    }

                    // Nine digits or fewer always fit in Int32, so Convert.ToInt32 cannot overflow
                    // here; a longer run leaves -1. For TD_200_V1_00 the scan sees "00" and the
                    // result is 0.
                    if (actVersion.Length > 0 && actVersion.Length < 10)
                    {
                        m_internalVersion = Convert.ToInt32(actVersion.ToString());
                    }
                }
                return m_internalVersion;
            }
        }

        /// <summary>
        /// Gets the internal name of the device. 
        /// <example>For a device TD_200_V1_00, the internal name "200" is returned</example>
        /// </summary>
        public string InternalName
        {
            get
            {
                if (String.IsNullOrEmpty(m_internalName))
                {
                    string[] nameParts = s_DeviceType.Name.Split('_');
                    // The name needs at least one underscore, or nameParts[1] throws
                    // IndexOutOfRangeException; TD_200_V1_00 gives "200".
                    m_internalName = nameParts[1];
                }
                return m_internalName;
            }
        }

        /// <summary>
        /// Gets the internal version in string format. 
        /// <example>value for device TD_200_V1_00 is "1"</example>
        /// </summary>
        public string InternalVersionString
        {
            get
            {
                if (String.IsNullOrEmpty(m_internalVersionString))
                {
                    string[] nameParts = s_DeviceType.Name.Split('_');

                    StringBuilder numString = new StringBuilder();
                    // The name needs at least two underscores; only the digits of the third part
                    // are kept, so "V1" gives "1" and "V10" gives "10".
                    for (int j = 0; j < nameParts[2].Length; j++)
                    {
                        if (Char.IsNumber(nameParts[2][j]))
                            numString.Append(nameParts[2][j]);
                    }

                    m_internalVersionString = numString.ToString();
                }
                return m_internalVersionString;
            }
        }

        /// <summary>
        /// Gets the name of the device in the internal format. 
        /// <example>TD_200_V1_00 is the devicename.</example>
        /// </summary>
        public string InternalVersionAndName
        {
            get
            {
                if (m_internalVersionAndName == null)
                {
                    // Everything up to and including the first underscore is removed: TD_200_V1_00
                    // gives "200_V1_00". With no underscore, IndexOf gives -1, Remove(0, 0)
                    // removes nothing, and the full name is returned.
                    int posUnderscore = s_DeviceType.Name.IndexOf("_");
                    m_internalVersionAndName = s_DeviceType.Name.Remove(0, posUnderscore + 1);
                }
                return m_internalVersionAndName;
            }
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", MessageId = "System.IO.MemoryStream.#ctor(System.Byte[])")]
        public Image DeviceImagePreview
        {
            get
            {
                System.Drawing.Image previewImage = null;
                try
                {
                    // Returns null straight away when no resource manager is found for the device
                    // type.
                    ResourceManager resManager = UtahResourceManagerHelper.CachedResourceManager(s_DeviceType);
                    if (resManager == null)
                        return null;

                    // A Bitmap resource is returned as stored and a byte array is decoded as a
                    // Metafile; a missing entry or any other object type leaves the result null.
                    object deviceImage = resManager.GetObject("DeviceImage_Preview");
                    if (deviceImage is Bitmap)
                        previewImage = deviceImage as Image;

                    if (deviceImage is byte[])
                    {
                        MemoryStream imgStream = null;
                        try
                        {
                            imgStream = new MemoryStream((byte[])deviceImage);
                            // The image is not cached, so each read of this property creates a new
                            // Metafile.
                            previewImage =
                                new System.Drawing.Imaging.Metafile(imgStream);
                        }
                        catch (ArgumentNullException ex)
                        {
                            ErrorLogFile.AddMessageToLogFile(this, ex, "DeviceImagePreview");
                        }
                        finally
                        {
                            // The stream is closed whether or not decoding succeeded.
                            if (imgStream != null)
                            {
                                imgStream.Close();
                            }
                        }
                    }
                }
                catch (MissingManifestResourceException ex)
                {
                    // A type with no manifest resources is logged and yields null instead of
                    // throwing.
                    ErrorLogFile.AddMessageToLogFile(this, ex, "DeviceImagePreview");
                }

                return previewImage;
            }
        }

        #region ICustomTypeDescriptor Members

        /// <summary>
        /// Passing true for noCustomTypeDesc makes TypeDescriptor use plain reflection instead of
        /// calling back into this ICustomTypeDescriptor, which would otherwise recurse.
        /// </summary>
        public virtual TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public virtual EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        public virtual EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        public virtual string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public virtual object GetPropertyOwner(PropertyDescriptor pd)
        {
            // The instance itself owns every property it describes.
            return this;
        }

        public virtual AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        public virtual PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // Properties are taken from the DeviceTypeInfo type rather than from this instance, so
            // a subclass exposes only DeviceTypeInfo's properties unless it overrides these
            // virtual methods.
            return TypeDescriptor.GetProperties(typeof (DeviceTypeInfo), attributes);
        }

        public virtual PropertyDescriptorCollection GetProperties()
        {
            return TypeDescriptor.GetProperties(typeof (DeviceTypeInfo));
        }

        public virtual object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public virtual PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        public virtual EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public virtual string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        #endregion
    }

    /// <summary>
    /// Is used for storing some informations about a device categories like <see cref="CategoryProsition"/>.
    /// </summary>
    public struct DeviceCategoryInfo
    {
        /// <summary>
        /// Entries come from DeviceTypeInfo.Categories; a position of -1 means the position string
        /// had no readable value for this entry.
        /// </summary>
        private readonly int s_CategoryPosition;
        private readonly MultiLanguageString s_OfficalCategoryName;
        
        /// <summary>
        /// True only for the faceplate entry that Categories appends after the regular category
        /// parts.
        /// </summary>
        private readonly bool s_IsSubCategory;
        /// <summary>
        /// All fields are readonly and set only here, so an entry never changes after construction.
        /// </summary>
        public DeviceCategoryInfo(MultiLanguageString officalCategoryName, int categoryPosition, bool isSubCategroy)
        {
            s_CategoryPosition = categoryPosition;
            s_OfficalCategoryName = officalCategoryName;
            s_IsSubCategory = isSubCategroy;
        }
        
        /// <summary>
        /// Gets the category position. This information is used for determine the posision in the tree of the HW-Konfig-Manager..
        /// <example>lowest number=highest position</example>
        /// </summary>
        public int CategoryProsition
        {
            get { return s_CategoryPosition; }
        }
        
        public MultiLanguageString OfficalCategoryName
        {
            get
            {
                return s_OfficalCategoryName;
            }
        }
        
        /// <summary>
        /// Determines if the current catergoryname is a device category or not
        /// </summary>
        public bool IsSubCatregory
        {
            get { return s_IsSubCategory; }
        }
    }
}
