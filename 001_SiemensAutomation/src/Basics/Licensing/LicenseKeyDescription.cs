/*
 * Holds one license key's data as read-only values: a constructor copies every argument into a
 * private field, and each property only returns its field. The constructor that takes strings
 * converts the ten numeric texts with Convert.ToInt32 and then chains to the int constructor. A
 * null text therefore becomes 0, and text that is not a whole number throws FormatException or
 * OverflowException. Because both paths pass through int, the Int64 properties only ever hold
 * values in the Int32 range.
 */
using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Licensing
    {
        /// <summary>
        /// No member of the class changes a field after construction, so the values stay as the
        /// constructor received them.
        /// </summary>
        [PublicUse]
        public class LicenseKeyDescription
        {
            private String m_Source;
            private String m_Licensor;
            private String m_DisplayName;
            private String m_Name;
            /// <summary>
            /// Type, Count and the state, validity and time fields are Int64, yet every constructor
            /// fills them from an int. For example, a count text of "3000000000" throws
            /// OverflowException in Convert.ToInt32 before it could reach these fields.
            /// </summary>
            private Int64  m_Type;
            private Int64  m_Count;
            private string m_ProductFamily;
            private string m_ProductVersion;
            private string m_UserName;
            private string m_UserPC;
            private string m_SerialId;
            private Int64 m_StateLogical;
            private Int64 m_StatePhysical;
            private Int64 m_Validity;
            private Int64 m_ValidityAct;
            private Int64 m_TimeStep;
            private Int64 m_TimeUnit;
            private String m_MLFB;
            private String m_Path;
            private String m_PluginType;

            // for backward compatibility. Int parse methods throw an exception when input is NULL.
            // For example:
            // Old installations contain licenses stored in the database without the property "validityAct".
            // Therefore, the new version saves the "validityAct" value to null for such licenses.
            public LicenseKeyDescription(String source, string licensor,
                String serialid, string licDisplayName, String licName, String licType, String licCount,
                string productFamily, string productVersion, string username, string userpc,
                String mlfb, String path, String pluginType,
                String statelog, String statephy, String validity, String validityact, string timestep, string timeunit)
                : this(source, licensor, serialid, licDisplayName, licName, Convert.ToInt32(licType), Convert.ToInt32(licCount),
                        productFamily, productVersion, username, userpc, mlfb, path, pluginType, Convert.ToInt32(statelog), Convert.ToInt32(statephy),
                        Convert.ToInt32(validity), Convert.ToInt32(validityact), Convert.ToInt32(timestep), Convert.ToInt32(timeunit))
            { }

            /// <summary>
            /// Stores each argument unchanged, with no null or range check. Null strings stay null
            /// and come back from the properties as null, and each int widens to Int64 without
            /// loss.
            /// </summary>
            public LicenseKeyDescription(String source, string licensor,
                String serialid, string licDisplayName, String licName, int licType, int licCount,
                string productFamily, string productVersion, string username, string userpc,
                String mlfb, String path, String pluginType,
                int statelog, int statephy, int validity, int validityact, int timestep, int timeunit)
            {

                m_Licensor = licensor;
                m_Source = source;
                m_SerialId = serialid;
                m_DisplayName = licDisplayName;
                m_Name = licName;
                m_Type = licType;
                m_Count = licCount;
                m_ProductFamily = productFamily;
                m_ProductVersion = productVersion;
                m_UserName = username;
                m_UserPC = userpc;
                m_MLFB = mlfb;
                m_Path = path;
                m_PluginType = pluginType;
                m_StateLogical = statelog;
                m_StatePhysical = statephy;
                m_Validity = validity;
                m_ValidityAct = validityact;
                m_TimeStep = timestep;
                m_TimeUnit = timeunit;
            }

            public String Source
            {
                get { return m_Source; }
            }
            public String Licensor
            {
                get { return m_Licensor; }
            }

            public String DisplayName
            {
                get { return m_DisplayName; }
            }
            
            public String Name
            {
                get { return m_Name; }
            }

            /// <summary>
            /// Widened from the int passed in; no mapping to named values is done here.
            /// </summary>
            public Int64 Type
            {
                get { return m_Type; }
            }

            public Int64 Count
            {
                get { return m_Count; }
            }

            public string ProductFamily
            {
                get { return m_ProductFamily; }
            }    

            public string ProductVersion
            {
                get { return m_ProductVersion; }
            }
              
            public string UserName
            {
                get { return m_UserName; }
            }

            public string UserPC
            {
                get { return m_UserPC; }
            }

            public string SerialId
            {
                get { return m_SerialId; }
            }

            public Int64 StateLogical
            {
                get { return m_StateLogical; }
            }

            public Int64 StatePhysical
            {
                get { return m_StatePhysical; }
            }

            public Int64 Validity
            {
                get { return m_Validity; }
            }

            /// <summary>
            /// Holds 0 for a license whose stored validityAct was null and came through the string
            /// constructor, since Convert.ToInt32 maps a null string to 0. Callers cannot tell that
            /// case apart from a real 0.
            /// </summary>
            public Int64 ValidityAct
            {
                get { return m_ValidityAct; }
            }
            public Int64 TimeStep
            {
                get { return m_TimeStep; }
            }

            public Int64 TimeUnit
            {
                get { return m_TimeUnit; }
            }

            public String MLFB
            {
                get { return m_MLFB; }
            }

            /// <summary>
            /// Returned as passed; nothing here checks that it names an existing file or folder.
            /// </summary>
            public String Path
            {
                get { return m_Path; }
            }

            public String PluginType
            {
                get { return m_PluginType; }
            }
        }
    }
