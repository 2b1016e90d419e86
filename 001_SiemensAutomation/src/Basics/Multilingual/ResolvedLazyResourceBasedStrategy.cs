namespace Siemens.Automation.Basics.Multilingual
{
    using System;
    using System.Reflection;
    using System.Runtime.Serialization;

    using Siemens.Automation.Basics.Resources;

    /// <summary>
    /// Implementation of the lazy loading <see cref="IMultilingualStringProviderStrategy"/>.
    /// </summary>
	[Serializable]
    internal class ResolvedLazyResourceBasedStrategy : LazyResourceBasedStrategyBase
    {
        /// <summary>
        /// The serialization info value name.
        /// </summary>
        private const string s_ResourceIdentifierValueName = "ResourceIdentifier";

        /// <summary>
        /// The extension of dll files.
        /// </summary>
        private const string s_DllExtension = ".dll";

        /// <summary>
        /// The extension of exe files.
        /// </summary>
        private const string s_ExeExtension = ".exe";

        /// <summary>
        /// Field for property ResourceIdentifier.
        /// </summary>
        private readonly ResourceIdentifier m_ResourceIdentifier;

        /// <summary>
        /// If this strategy was used to retrieve a string.
        /// </summary>
        private bool m_Initialized;

        /// <summary>
        /// Initializes a new instance of the <see cref="ResolvedLazyResourceBasedStrategy"/> class.
        /// </summary>
        public ResolvedLazyResourceBasedStrategy(ResourceIdentifier resourceIdentifier, bool throwOnError = false) : base(throwOnError)
        {
            m_ResourceIdentifier = resourceIdentifier;
            // Only GetAssembly sets this to true.
            m_Initialized = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResolvedLazyResourceBasedStrategy"/> class.
        /// </summary>
        /// <param name="info">The serialization info object.</param>
        /// <param name="context">The streaming context.</param>
        public ResolvedLazyResourceBasedStrategy(SerializationInfo info, StreamingContext context)
            : this((ResourceIdentifier)info.GetValue(s_ResourceIdentifierValueName, typeof(ResourceIdentifier)), false)
        {
        }

        /// <summary>
        /// Populates a <see cref="System.Runtime.Serialization.SerializationInfo"/> with the data
        /// needed to serialize the target object.
        /// </summary>
        /// <param name="info"><inheritdoc/>.</param>
        /// <param name="context"><inheritdoc/>.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            // This key must match the one read by the deserialization constructor.
            info.AddValue(s_ResourceIdentifierValueName, m_ResourceIdentifier);
            info.AddValue(ThrowOnErrorValueName, ThrowOnError);
        }

        /// <summary>
        /// Returns the resource id of the resource string.
        /// </summary>
        /// <returns>The id of the resource string.</returns>
        public override string GetResourceId()
        {
            return m_ResourceIdentifier.ResourceId;
        }

        /// <summary>
        /// Returns the assembly of the resource string.
        /// </summary>
        /// <returns>The assembly of the resource string.</returns>
        public override Assembly GetAssembly()
        {
            try
            {
                string assemblyName = m_ResourceIdentifier.AssemblyName;

                // A name containing PublicKeyToken is taken as a full display name and loaded
                // directly, skipping the extension handling and the file lookup below. The match
                // is ordinal and case-sensitive.
                if (assemblyName.IndexOf("PublicKeyToken", StringComparison.Ordinal) >= 0)
                {
                    return Assembly.Load(assemblyName);
                }

                if (!IsAssemblyNameHavingAppropriateExtension())
                {
                    // Only a name without a .dll or .exe suffix gets one, so "Foo" is looked up as
                    // "Foo.dll" while "Foo.exe" stays as it is.
                    assemblyName = assemblyName + s_DllExtension;
                }

                if (AssemblyFinder.Instance.ExistsAssemblyByFileName(assemblyName))
                {
                    return AssemblyFinder.Instance.LoadAssemblyByFileName(assemblyName);
                }
                // Null rather than an exception when no file is found, so callers must handle a
                // missing assembly.
                return null;
            }
            catch (ArgumentException)
            {
                // Load failures of these kinds also yield null, but only these kinds. Any other
                // exception still propagates.
                return null;
            }
            catch (System.IO.IOException)
            {
                return null;
            }
            catch (BadImageFormatException)
            {
                return null;
            }
            catch (System.Security.SecurityException)
            {
                return null;
            }
            finally
            {
                // This runs on every exit, including a null result or an exception that escapes
                // the catch blocks, so IsInitialized reports that a load was attempted, not that
                // it succeeded.
                m_Initialized = true;
            }
        }

        /// <summary>
        /// Returns the assembly name of the resource string.
        /// </summary>
        /// <returns>The assembly name of the resource string.</returns>
        public override string GetAssemblyName()
        {
            string assemblyName = m_ResourceIdentifier.AssemblyName;

            if (!IsAssemblyNameHavingAppropriateExtension())
            {
                return assemblyName;
            }

            // The extension is stripped only when it is .dll or .exe, in any case, so "Foo.DLL"
            // gives "Foo" while "Foo.Bar" is returned whole.
            return System.IO.Path.GetFileNameWithoutExtension(assemblyName);
        }

        /// <summary>
        /// Returns the type name of the resource string.
        /// </summary>
        /// <returns>The type name of the resource string.</returns>
        public override string GetTypeName()
        {
            return m_ResourceIdentifier.TypeName;
        }

        /// <summary>
        /// Returns true if the strategy has been initialized and the resource string
        /// can be properly read, false otherwise.
        /// </summary>
        /// <returns>True if the strategy has been initialized and the resource string
        /// can be properly read, false otherwise.</returns>
        public override bool IsInitialized()
        {
            return m_Initialized;
        }

        /// <summary>
        /// Uninitializes the strategy.
        /// </summary>
        public override void Uninitialize()
        {
            // Nothing is cached, so the next GetAssembly call loads the assembly again and sets
            // the flag anew.
            m_Initialized = false;
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        protected internal override string GetUriBase()
        {
            // Only the resource id is escaped, and the assembly name keeps any extension, e.g.
            // "res/Foo.dll/Bar.Strings/Some%20Id" if EscapeUriString encodes spaces that way.
            return string.Format(
                "res/{0}/{1}/{2}",
                m_ResourceIdentifier.AssemblyName,
                m_ResourceIdentifier.TypeName,
                MultilingualStringProvider.EscapeUriString(m_ResourceIdentifier.ResourceId));
        }

        /// <summary>
        /// Determinates if an assembly name is ending with an appropriate extension.
        /// </summary>
        private bool IsAssemblyNameHavingAppropriateExtension()
        {
            string assemblyName = m_ResourceIdentifier.AssemblyName;

            return EndsWith(assemblyName, s_DllExtension) || EndsWith(assemblyName, s_ExeExtension);
        }

        /// <summary>
        /// Returns true, if the assemblyName string ends with the endsWith string.
        /// </summary>
        /// <returns>True if the assembly name ends with the endsWith string; otherwise, false.</returns>
        private static bool EndsWith(string assemblyName, string endsWith)
        {
            // Case-insensitive, so ".DLL" and ".Exe" also count.
            return assemblyName.EndsWith(endsWith, StringComparison.OrdinalIgnoreCase);
        }
    }
}
