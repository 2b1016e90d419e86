/*
 * Parses an argument array once, at construction, into a table from switch name to value and
 * exposes accessors for the known switches. Items starting with "-" are either "-name" (stored as
 * "true") or "-name=value"; one argument without a dash is taken as the project. Parsing stops at
 * the first invalid item and sets IsCommandLineValid to false, and a repeated key also empties the
 * table. Lookups go through GetCommandLineItem, which tells an absent switch (null) apart from a
 * present one.
 */
using System;
using System.Collections;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Bootstrapper
{
    [PublicUse]
    public sealed class CommandLineArguments
    {
        #region Private Declarations

        #region Const Declarations

        /// <summary>
        /// Keys keep their leading dash because they are matched against the raw text before the
        /// "=".
        /// </summary>
        const string PROJECT = "-project";
        const string LANGUAGE = "-lang";
        const string BOOTSTRAPPER = "-bootstrapper";
        const string SPLASHSCREEN = "-nosplashscreen";
        const string HELP = "-help";
        const string FACTORYRESET = "-factoryReset";
        const string TOPIC = "-Topic";
        const string FssGroupToken = "-FssGroupToken";
        const string APPLICATIONID = "-applicationId";
        const string TELEMETRYUSERCONSENT = "-telemetryUserConsent";

        #endregion

        #region Local Declarations
        /// <summary>
        /// Keys are switch names with their dash; values are the strings stored by AddToCollection.
        /// </summary>
        readonly Hashtable m_CommandLineItems;
        readonly string[] m_Arguments;
        /// <summary>
        /// Set once a project is stored, so a second argument without a dash is rejected.
        /// </summary>
        bool m_ProjectExists;

        #endregion

        #endregion

        #region Ctor
        /// <summary>
        /// args must not be null, since ParseArguments reads its Length right away.
        /// </summary>
        public CommandLineArguments(string[] args)
        {
            m_CommandLineItems = new Hashtable();
            m_Arguments = args;
            ParseArguments();
        }

        #endregion

        #region Public Properties


        /// <summary>
        /// Returns true if OpenProject is defined in the command line.
        /// </summary>
        public bool IsOpenProjectDefined
        {
            get
            {
                // "-project" alone stores "true" and counts as defined; "-project=" stores an
                // empty string and does not.
                if (String.IsNullOrEmpty(GetCommandLineItem(PROJECT)))
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Returns true if the application id is defined.
        /// </summary>
        public bool IsApplicationIdDefined
        {
            get
            {
                if (String.IsNullOrEmpty(GetCommandLineItem(APPLICATIONID)))
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Returns the application id.
        /// </summary>
        public string ApplicationId
        {
            get
            {
                return GetCommandLineItem(APPLICATIONID);
            }
        }

        /// <summary>
        /// Returns the user consent for telemetry data.
        /// </summary>
        public string TelemetryUserConsent
        {
            get
            {
                return GetCommandLineItem(TELEMETRYUSERCONSENT);
            }
        }

        /// <summary>
        /// Filled either by "-project=path" or by a single argument without a leading dash.
        /// </summary>
        public string OpenProject
        {
            get
            {
                return GetCommandLineItem(PROJECT);
            }
        }

        public bool IsStartLanguageDefined
        {
            get
            {
                if (String.IsNullOrEmpty(GetCommandLineItem(LANGUAGE)))
                {
                    return false;
                }
                return true;
            }
        }

        public string Topic
        {
            get { return GetCommandLineItem(TOPIC); }
        }

        public string StartLanguage
        {
            get
            {
                return GetCommandLineItem(LANGUAGE);
            }
        }

        public bool IsSplashScreenDefined
        {
            get
            {
                // True when -nosplashscreen is absent or has an empty value; "-nosplashscreen"
                // alone stores "true" and makes this false.
                return string.IsNullOrEmpty(GetCommandLineItem(SPLASHSCREEN));
            }
        }

        /// <summary>
        /// Returns true when FactoryReset is defined in the command line.
        /// </summary>
        public bool IsFactoryResetDefined
        {
            get
            {
                if (String.IsNullOrEmpty(GetCommandLineItem(FACTORYRESET)))
                {
                    return false;
                }
                return true;

            }
        }

        internal bool IsBootStrapperDefined
        {
            get
            {
                if (String.IsNullOrEmpty(GetCommandLineItem(BOOTSTRAPPER)))
                {
                    return false;
                }
                return true;
            }
        }

        internal string BootStrapper
        {
            get
            {
                return GetCommandLineItem(BOOTSTRAPPER);
            }
        }
        #endregion

        #region Internal Properties

        /// <summary>
        /// False after any rejected item; the accessors still read whatever remains in the table.
        /// </summary>
        internal bool IsCommandLineValid
        {
            get
            {
                return m_IsValid;
            }
        }

        /// <summary>
        /// Returns true, if help statement is defined in the command line.
        /// </summary>
        internal bool IsHelpDefined
        {
            get
            {
                if (String.IsNullOrEmpty(GetCommandLineItem(HELP)))
                {
                    return false;
                }
                return true;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns the value of the command line switch declared as -name=value. (case is significant)
        /// Returns null, if the switch is not defined.
        /// </summary>
        /// <param name="name">name of the command line switch.</param>
        /// <returns>Returns the value as string.</returns>
        /// <exception cref="ArgumentNullException">The name of the command line switch is null.</exception>
        /// <exception cref="ArgumentException">The name of the command line switch is an empty string.</exception>
        public string GetCommandLineItem(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name", "Object value is null!");
            }
            if (name.Length == 0)
            {
                throw new ArgumentException("An empty string is not a valid name!", "name");
            }

            string returnValue = null;
            // The Hashtable lookup is case-sensitive, so "-Lang" does not match "-lang".
            if (m_CommandLineItems != null && m_CommandLineItems.ContainsKey(name))
            {
                returnValue = string.Empty;
                // Parsing never stores null, so values are "true", the text after "=" (possibly
                // empty), or a project argument.
                if (m_CommandLineItems[name] != null)
                {
                    returnValue = m_CommandLineItems[name].ToString();
                }
            }
            return returnValue;
        }
        /// <summary>
        /// Starts true and is cleared only by AddParameters.
        /// </summary>
        private bool m_IsValid = true;

        #endregion

        #region Private Methods

        void ParseArguments()
        {
            // An empty array leaves the table empty and the command line valid.
            if (m_Arguments.Length != 0)
            {
                if (m_Arguments.Length == 1)
                {
                    String paramArg = m_Arguments[0];
                    // A lone argument such as MyProject is stored under -project without going
                    // through AddParameters.
                    if (!paramArg.StartsWith("-"))
                    {
                        m_CommandLineItems.Add(PROJECT, paramArg);
                        m_ProjectExists = true;
                        return;
                    }
                    AddParameters();
                }
                else
                {
                    AddParameters();
                }
            }
        }

        private void AddParameters()
        {
            foreach (String param in m_Arguments)
            {
                if (param.StartsWith("-"))
                {
                    // "-lang=de" splits into two parts; "-a=b=c" gives three and is invalid, so a
                    // value cannot contain "=".
                    String[] parameters = param.Split('=');
                    if (parameters.Length == 1)
                    {
                        // A bare switch is stored with the value "true".
                        if (AddToCollection(parameters[0], "true") == false)
                        {
                            m_IsValid = false;
                            break;
                        }
                    }
                    else if (parameters.Length == 2)
                    {
                        if (AddToCollection(parameters[0], parameters[1]) == false)
                        {
                            m_IsValid = false;
                            break;
                        }
                    }
                    else
                    {
                        // More than one "=" in a switch ends parsing, with the command line marked
                        // invalid.
                        m_IsValid = false;
                        break;
                    }
                }
                else
                {
                    // The first argument without a dash becomes the project; it fails as a
                    // duplicate if "-project=..." came earlier.
                    if (m_ProjectExists == false)
                    {
                        m_ProjectExists = true;
                        if (AddToCollection(PROJECT, param) == false)
                        {
                            m_IsValid = false;
                            break;
                        }
                    }
                    else
                    {
                        // A second argument without a dash is invalid; items already added stay in
                        // the table in this case.
                        m_IsValid = false;
                        break;
                    }
                }
            }
            return;
        }

        bool AddToCollection(string key, string value)
        {
            // Only a duplicate key clears everything, so after "-lang=de -lang=en" no switch can
            // be read, not even earlier ones.
            if (m_CommandLineItems.ContainsKey(key))
            {
                m_CommandLineItems.Clear();
                return false;
            }
            else
            {
                m_CommandLineItems.Add(key, value);
            }
            return true;
        }
        #endregion
    }
}
