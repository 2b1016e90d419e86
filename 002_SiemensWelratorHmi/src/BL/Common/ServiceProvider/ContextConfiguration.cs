using System;
using Siemens.Welrator.Hmi.Common;

namespace Siemens.Welrator.Hmi.BL.Common.ServiceProvider
{
    /// <summary>
    /// The scope of the configuration.
    /// </summary>
    internal struct ContextConfiguration
    {
        /// <summary>
        /// The four values are fixed at construction and only read back; the struct is handed to
        /// the service configuration reader to select which entries apply.
        /// </summary>
        private readonly ConfigurationType s_ConfigurationType;
        private readonly ProjectTargetType s_Environment;
        private readonly LayerToRunInType s_Layer;
        private readonly string s_Scope;

        /// <summary>
        /// Constructor of <see cref="ContextConfiguration"/>.
        /// </summary>
        /// <param name="configurationType">Type of configuration file to retrieve</param>
        /// <param name="environment">Target technology.</param>
        /// <param name="scope">Optional sub-scoping of the project/library.</param>
        /// <param name="layer">Architecture layer to run in (BL,UI or common).</param>
        internal ContextConfiguration(ConfigurationType configurationType, ProjectTargetType environment, string scope, LayerToRunInType layer)
        {
            s_ConfigurationType = configurationType;
            s_Environment = environment;
            // Scope may be null or empty; it is stored as given and no check is made here.
            s_Scope = scope;
            s_Layer = layer;
        }

        /// <summary>
        /// Selects which kind of configuration file entries are read, for example manager
        /// configuration.
        /// </summary>
        internal ConfigurationType ConfigurationType
        {
            get { return s_ConfigurationType; }
        }

        /// <summary>
        /// Gets the environment.
        /// </summary>
        /// <value>The environment.</value>
        internal ProjectTargetType Environment
        {
            get { return s_Environment; }
        }

        /// <summary>
        /// Gets the scope.
        /// </summary>
        /// <value>The scope.</value>
        internal string Scope
        {
            get { return s_Scope; }
        }

        /// <summary>
        /// The architecture layer the configured services are meant to run in.
        /// </summary>
        internal LayerToRunInType Layer
        {
            get { return s_Layer; }
        }
    }
}
