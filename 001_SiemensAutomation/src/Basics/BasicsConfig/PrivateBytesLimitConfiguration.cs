namespace Siemens.Automation.Basics.BasicsConfig
{
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;

    using Siemens.Automation.ComponentContracts;

    /// <summary>
    /// Represents configurations for Domain for Accumulation of Private Bytes Memory.
    /// </summary>
    [InternalUse]
    internal class PrivateBytesLimitConfiguration
    {
        /// <summary>
        /// All limits are in MB. The defaults rise with installed RAM: 2800, 4096, 6144, 10240.
        /// </summary>
        private int _mInstalledRamLessThan8GbPrivateBytesLimit = 2800;
        private int _mInstalledRamGreaterThan8GbPrivateBytesLimit = 4096;
        private int _mInstalledRamGreaterThan16GbPrivateBytesLimit = 6144;
        private int _mInstalledRamGreaterThan32GbPrivateBytesLimit = 10240;
        /// <summary>
        /// The default is equal to the limit for less than 8 GB of RAM.
        /// </summary>
        private int _mLargeObjectHeapLimitWarnRatePrivateBytesLimit = 2800;

        /// <summary>
        /// Gets or sets the private bytes memory value in MB for 4GB RAM.
        /// </summary>
        internal int InstalledRamLessThan8GBPrivateBytesLimit
        {
            get
            {
                return _mInstalledRamLessThan8GbPrivateBytesLimit;
            }

            // The setters do no range check; any int is accepted, including zero and negative
            // values, which presumably allows XML serialization to overwrite the defaults.
            set
            {
                _mInstalledRamLessThan8GbPrivateBytesLimit = value;
            }
        }

        /// <summary>
        /// Gets or sets the private bytes memory value in MB for 8GB RAM.
        /// </summary>
        internal int InstalledRamGreaterThan8GBPrivateBytesLimit
        {
            get
            {
                return _mInstalledRamGreaterThan8GbPrivateBytesLimit;
            }

            set
            {
                _mInstalledRamGreaterThan8GbPrivateBytesLimit = value;
            }
        }

        /// <summary>
        /// Gets or sets the private bytes memory value in MB for 16GB RAM.
        /// </summary>
        internal int InstalledRamGreaterThan16GBPrivateBytesLimit
        {
            get
            {
                return _mInstalledRamGreaterThan16GbPrivateBytesLimit;
            }

            set
            {
                _mInstalledRamGreaterThan16GbPrivateBytesLimit = value;
            }
        }


        /// <summary>
        /// Gets or sets the private bytes memory value in MB for 32GB RAM.
        /// </summary>
        internal int InstalledRamGreaterThan32GBPrivateBytesLimit
        {
            get
            {
                return _mInstalledRamGreaterThan32GbPrivateBytesLimit;
            }

            set
            {
                _mInstalledRamGreaterThan32GbPrivateBytesLimit = value;
            }
        }


        /// <summary>
        /// Gets or sets the Large Object Heap Limit value in MB .
        /// </summary>
        internal int LargeObjectHeapLimitWarnRatePrivateBytesLimit
        {
            get
            {
                return _mLargeObjectHeapLimitWarnRatePrivateBytesLimit;
            }

            set
            {
                _mLargeObjectHeapLimitWarnRatePrivateBytesLimit = value;
            }
        }
    }
}
