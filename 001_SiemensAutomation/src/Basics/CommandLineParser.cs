/*
 * Parses a string array of command line arguments against options and positional parameters
 * registered beforehand through the chained Add methods, invoking each one's callback as its
 * argument is met. The constructor only stores the array; callers register options and parameters,
 * then call Parse. Parse walks the arguments once, maps option names through FindOption and
 * ParseOption, and routes every other argument to the next registered parameter. Callbacks may
 * call StopParsing or IgnoreParameters during Parse to steer it through the shared m_Quit and
 * m_IgnoreParams flags. ShowUsage and DisplayLogo format the same registrations as help text on a
 * TextWriter.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using Siemens.Automation.ComponentContracts;
using MultilingualText = Siemens.Automation.Basics.Multilingual.MultilingualText;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Command line parser.
    /// </summary>
    /// <remarks>
    /// This class parses the usual command line parameters, specified as options and parameters. An option has a long name,
    /// which has to be prefixed by "--" and an optional short name, which has to be prefixed by "-". Options can have options.
    /// A parameter is an unnamed data, whose order to the other parameters is important. In addion to the help, which is shown
    /// with a textwriter, the class provides methods to obtain logo and name of the application.
    /// </remarks>
    [PublicUse]
    public class CommandLineParser
    {
        #region Fields

        /// <summary>
        /// Registered Option objects; FindOption scans them in registration order, so the first
        /// option with a matching name wins.
        /// </summary>
        readonly ArrayList m_Options = new ArrayList();
        /// <summary>
        /// Registered Parameter objects; their order is the order in which positional arguments are
        /// assigned, and only the last one may allow multiple values.
        /// </summary>
        readonly ArrayList m_Parameters = new ArrayList();
        readonly string[] m_Args;

        /// <summary>
        /// Set by IgnoreParameters and not cleared by Parse, so it also affects later Parse calls
        /// on the same instance.
        /// </summary>
        bool m_IgnoreParams;
        /// <summary>
        /// Set by StopParsing, typically from inside a callback, to end the argument loop early.
        /// </summary>
        bool m_Quit;
        string m_ApplicationName = "";
        readonly string m_Logo = "";
        readonly bool m_ShowLogo = true;
        bool m_Help;

        #endregion

        #region public members
        
        public string ApplicationName
        {
            get { return m_ApplicationName; }
        }

        public string Logo
        {
            get { return m_Logo; }
        }

        public bool IsEmpty
        {
            get { return m_Args.Length == 0; }
        }

        public bool ShowLogo
        {
            get { return m_ShowLogo; }
        }

        public bool Help
        {
            get
            {
                return m_Help;
            }
            set
            {
                m_Help = value;
            }
        }

        /// <summary>
        /// Initilaizes a new instance of the <see cref="CommandLineParser"/> class.
        /// </summary>
        /// <param name="args">The args.</param>
        public CommandLineParser(string[] args)
        {
            m_Quit = false;
            m_IgnoreParams = false;
            m_Args = args;
        }

        /// <summary>
        /// Returns false for an unknown option, a lone "-", a positional argument with no parameter
        /// registered, or a mandatory parameter left without an argument; otherwise it returns
        /// true. Example with option v (no value), option o (takes a value) and one parameter: for
        /// {"-vo", "out.txt", "in.txt"}, v's callback gets null and o's gets "out.txt". i then
        /// skips past "out.txt", and "in.txt" goes to the parameter.
        /// </summary>
        public bool Parse()
        {
            // Cleared so that a StopParsing from an earlier parse does not end this one at once.
            m_Quit = false;
            // Index of the next parameter to receive a positional argument.
            int currentParam = 0;

            // evaluate all arguments
            for (int i = 0; i < m_Args.Length && !m_Quit; i++)
            {
                // Arguments starting with '-' or '/' are option words; anything else is positional
                // and, while parameters are ignored, is skipped without a callback and without
                // advancing currentParam.
                string argument = m_Args[ i ];

                // it's an option or an option's option
                if (IsShortOptionPrefix(argument) == false)
                {
                    // evaluate parameters
                    if (!m_IgnoreParams)
                    {
                        // Fails if no parameter is registered at all. Otherwise Math.Min clamps
                        // the index, so once every parameter has had an argument, each further
                        // positional argument goes to the last parameter again: with parameters a
                        // and b, the arguments x y z call a(x), b(y), b(z).
                        if (m_Parameters.Count == 0)
                        {
                            return false;
                        }
                        ((Parameter)m_Parameters[ Math.Min(currentParam, m_Parameters.Count -1 ) ] ).Action(argument);
                        // Keeps counting past the end of the list; the mandatory check after the
                        // loop starts from here, so it finds nothing left once all parameters were
                        // reached.
                        currentParam++;
                    }
                }
                else
                {
                    // merely one dash? It's not an option, it's parameter
                    if (argument == "-")
                    {
                        return false;
                    }
                    
                    // long option?
                    if (IsLongOptionPrefix(argument))
                    {
                        // evaluate long option
                        Option option = FindOption(argument.Substring(2));
                        // An unregistered long name fails the whole parse; callbacks already run
                        // for earlier arguments are not undone.
                        if (option == null)
                        {
                            return false;
                        }
                        // ParseOption returns how many following arguments the option consumed (0
                        // or 1), so adding it to i skips a consumed value; at the last argument
                        // the option receives null.
                        i += ParseOption(option, (i + 1 < m_Args.Length) ? m_Args[i + 1] : null);
                    }
                    else
                    {
                        // evaluate short option(s)
                        var optionLength = argument.Length - 1;
                        // Each character after the prefix is a separate short option, so "-ab"
                        // acts like "-a -b".
                        for (var j = 1; j <= optionLength; j++)
                        {
                            Option option = FindOption(argument[j]);
                            if (option == null)
                            {
                                return false;
                            }
                            if (j < optionLength)
                            {
                                // Only the last option of a group may take the next argument as
                                // its value; earlier ones get null even if they declare a
                                // parameter.
                                ParseOption(option, null);
                            }
                            else
                            {
                                i += ParseOption(option, (i + 1 < m_Args.Length) ? m_Args[i + 1] : null);
                            }
                        }
                    }

                }
            }

            // check for remaining mandatory options
            if (m_Quit || m_IgnoreParams)
            {
                // Stopping or ignoring parameters skips the mandatory check entirely and counts as
                // success.
                return true;
            }
            // Parameters from currentParam onward received no argument; optional ones may stay
            // empty, but any mandatory one fails the parse.
            for ( int  i = currentParam; i < m_Parameters.Count; ++i )
            {
                if ((( Parameter ) m_Parameters[ i ] ).IsMandatory )
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Output shape for an application named tool, with mandatory parameter input and optional
        /// multi parameter files: logo, then "Syntax:", then "  tool [options] &lt;input&gt;
        /// [&lt;files list&gt;] ". After that come the parameter table and the option table, each
        /// with its left column padded to its longest entry.
        /// </summary>
        public void ShowUsage(TextWriter os)
        {
            if (os == null)
            {
                throw new ArgumentNullException("os", "os can not be null");
            }
            
            DisplayLogo(os);
            os.WriteLine("Syntax:");
            os.Write("  {0} [options] ", m_ApplicationName);

            foreach (Parameter parameter in m_Parameters)
            {
                string name = "<{0}{1}>";
                if (parameter.IsOptional)
                {
                    name = "[" + name + "]";
                }
                os.Write(name, parameter.Name, (parameter.AllowMulti)?" list":"");
                os.Write(' ');
            }
            os.WriteLine();
            os.WriteLine("Parameters:");

            // find first column width for parameter names
            int width = 0;
            // The pad width is the longest parameter name, so the descriptions line up in one
            // column.
            foreach (Parameter parameter in m_Parameters)
            {
                width = Math.Max(width, parameter.Name.Length);
            }

            // output parameters with description
            foreach(Parameter parameter in m_Parameters)
            {
                os.WriteLine("  {0}  {1}", parameter.Name.PadRight(width), parameter.Description);
            }
            os.WriteLine();
            os.WriteLine("Options:");

            // get widht of first column
            width = 0;
            foreach(Option option in m_Options)
            {
                width = Math.Max(width, option.GetOptionString().Length);
            }

            foreach(Option option in m_Options)
            {
                StringBuilder optionStr = new StringBuilder();
                optionStr.Append(option.GetOptionString());
                while (optionStr.Length < width)
                {
                    optionStr.Append(' ');
                }
                optionStr.Append(' ');
                os.WriteLine("  {0} {1}", optionStr, option.Description);
            }
        }

        /// <summary>
        /// Displays the logo on screen.
        /// </summary>
        /// <param name="os">The os.</param>
        public void DisplayLogo(TextWriter os)
        {
            if (os == null)
            {
                throw new ArgumentNullException("os", "os can not be null");
            }
            // Writes nothing when logo display is off or the logo is null or empty.
            if (m_ShowLogo && !string.IsNullOrEmpty(m_Logo))
            {
                os.WriteLine(m_Logo);
                os.WriteLine();
            }
        }

        /// <summary>
        /// Sets the name of the application.
        /// </summary>
        /// <param name="applicationName">Name of the application.</param>
        /// <returns></returns>
        public CommandLineParser SetApplicationName(string applicationName)
        {
            m_ApplicationName = applicationName;
            return this;
        }

        /// <summary>
        /// Adds a new option.
        /// </summary>
        /// <param name="shortOption">The short option.</param>
        /// <param name="longOption">The long option.</param>
        /// <param name="description">The description.</param>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="action">The action.</param>
        /// <returns>the instance itself to support method chaining</returns>
        public CommandLineParser AddOption(char shortOption, string longOption, string description, string parameterName,
                                           CommandLineOptionCallback action)
        {
            // A short name of '\0' means the option has no short form, and FindOption(char) skips
            // it.
            m_Options.Add(new Option(shortOption, longOption, description, parameterName, action));
            return this;
        }

        /// <summary>
        /// Adds a new option.
        /// </summary>
        /// <param name="shortOption">The short option.</param>
        /// <param name="longOption">The long option.</param>
        /// <param name="description">The description.</param>
        /// <param name="action">The action.</param>
        /// <returns>the instance itself to support method chaining</returns>
        public CommandLineParser AddOption(char shortOption, string longOption, string description, CommandLineOptionCallback action)
        {
            // A null parameter name makes HasParameter false, so this option never consumes the
            // next argument.
            m_Options.Add(new Option(shortOption, longOption, description, null, action));
            return this;
        }

        /// <summary>
        /// Adds a new parameter.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="description">The description.</param>
        /// <param name="action">The action.</param>
        /// <param name="type">The type.</param>
        /// <param name="allowMulti">true: parameter may occur multiple times</param>
        /// <returns>the instance itself to support method chaining</returns>
        public CommandLineParser AddParameter(string name, string description, CommandLineParameterCallback action, 
                                                CommandLineParameterType type, bool allowMulti)
        {
            // Throws InvalidOperationException if the previously added parameter allows multiple
            // values, which keeps a multi parameter in the last position.
            CheckForParameterAfterMulti();
            m_Parameters.Add(new Parameter(name, description, type, action, allowMulti));
            return this;
        }

        public CommandLineParser AddParameter(string name, string description, CommandLineParameterCallback action,
                                              CommandLineParameterType type)
        {
            CheckForParameterAfterMulti();
            m_Parameters.Add(new Parameter(name, description, type, action, false));
            return this;
        }

        public CommandLineParser AddParameter(string name, string description, CommandLineParameterCallback action)
        {
            CheckForParameterAfterMulti();
            // Defaults to a mandatory, single-valued parameter.
            m_Parameters.Add(new Parameter(name, description, CommandLineParameterType.IsMandatory, action, false));
            return this;
        }

        /// <summary>
        /// Tells the parser to ignore further parameters.
        /// </summary>
        public void IgnoreParameters()
        {
            // Once set, positional arguments are skipped and the final mandatory check in Parse is
            // bypassed.
            m_IgnoreParams = true;
        }

        /// <summary>
        /// Stops Parsing.
        /// </summary>
        public void StopParsing()
        {
            m_Quit = true;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Immutable description of one positional parameter; its type decides whether usage shows
        /// it in brackets and whether Parse demands an argument for it.
        /// </summary>
        private sealed class Parameter
        {
            private readonly string m_Name;
            private readonly string m_Description;
            private readonly CommandLineParameterCallback m_Action;
            private readonly CommandLineParameterType m_Type;
            private readonly bool m_AllowMulti;

            public Parameter(string name, string description, CommandLineParameterType type,
                CommandLineParameterCallback action, bool allowMulti = false)
            {
                m_Name = name;
                m_Description = description;
                m_Action = action;
                m_Type = type;
                m_AllowMulti = allowMulti;
            }

            public string Name
            {
                get
                {
                    return m_Name;
                }
            }

            public string Description
            {
                get
                {
                    return m_Description;
                }
            }

            public CommandLineParameterCallback Action
            {
                get
                {
                    return m_Action;
                }
            }

            public bool IsOptional
            {
                get { return m_Type == CommandLineParameterType.IsOptional; }
            }

            public bool AllowMulti
            {
                get
                {
                    return m_AllowMulti;
                }
            }

            public bool IsMandatory
            {
                get
                {
                    return m_Type == CommandLineParameterType.IsMandatory;
                }
            }
        }

        private class Option
        {
            private readonly char m_ShortOption;
            private readonly string m_LongOption;
            private readonly string m_Description;
            private readonly CommandLineOptionCallback m_Action;
            private readonly string m_ParameterName;

            public Option(char shortOption, string longOption, string description, string parameterName,
                        CommandLineOptionCallback action)
            {
                m_ShortOption = shortOption;
                m_LongOption = longOption;
                m_Description = description;
                m_Action = action;
                m_ParameterName = parameterName;
            }

            public char ShortOption
            {
                get { return m_ShortOption; }
            }

            public string LongOption
            {
                get { return m_LongOption; }
            }

            public string Description
            {
                get { return m_Description; }
            }

            public CommandLineOptionCallback Action
            {
                get { return m_Action; }
            }

            /// <summary>
            /// An option takes a value exactly when a non-empty parameter name was registered,
            /// which makes ParseOption consume the following argument.
            /// </summary>
            public bool HasParameter
            {
                get { return !string.IsNullOrEmpty(m_ParameterName); }
            }

            /// <summary>
            /// Builds the usage label: "--name" or "--name &lt;param&gt;" for the long form,
            /// followed by " (-c)" when a short name exists. An option with only a short name
            /// yields " (-c)" with a leading space.
            /// </summary>
            public string GetOptionString()
            {
                StringBuilder result = new StringBuilder();

                if (!string.IsNullOrEmpty(m_LongOption))
                {
                    if (HasParameter)
                    {
                        result.AppendFormat(CultureInfo.InvariantCulture, "--{0} <{1}>", m_LongOption, m_ParameterName);
                    }
                    else
                    {
                        result.AppendFormat(CultureInfo.InvariantCulture, "--{0}", m_LongOption);
                    }
                }
                if (m_ShortOption != '\0')
                {
                    result.AppendFormat(CultureInfo.InvariantCulture, " (-{0})", m_ShortOption);
                }
                return result.ToString();
            }
        }

        /// <summary>
        /// '/' is accepted as an alternative prefix, so "/x" is handled like "-x".
        /// </summary>
        private static bool IsShortOptionPrefix(string argument)
        {
            char singleChar = argument[0];
            return singleChar == '-' || singleChar == '/';
        }

        /// <summary>
        /// Ordinal comparison, so the check does not depend on the current culture.
        /// </summary>
        private static bool IsLongOptionPrefix(string argument)
        {
            return argument.StartsWith("--", StringComparison.Ordinal);
        }

        private void CheckForParameterAfterMulti()
        {
            // Only the most recently added parameter needs checking, because this check runs
            // before every addition.
            var lastIndex = m_Parameters.Count;
            if (lastIndex > 0 )
            {
                Parameter lastParam = (Parameter) m_Parameters[lastIndex - 1];
                if (lastParam.AllowMulti)
                {
                    throw new InvalidOperationException("no further parameters after multi parameter allowed");
                }
            }
        }

        private Option FindOption(char soughtShortOption)
        {
            foreach (Option option in m_Options)
            {
                char shortOption = option.ShortOption;
                if (shortOption != '\0' && shortOption == soughtShortOption)
                {
                    return option;
                }
            }
            return null;
        }

        private Option FindOption(string soughtLongOption)
        {
            foreach (Option option in m_Options)
            {
                string longOption = option.LongOption;
                // Compares with ==, so matching is exact and case-sensitive; options registered
                // without a long name are skipped.
                if (longOption != null && longOption == soughtLongOption)
                {
                    return option;
                }
            }
            return null;
        }

        /// <summary>
        /// Invokes the option's callback with either the following argument or null and returns how
        /// many arguments it consumed. That is 1 for options with a parameter name, even when
        /// nextField is null because nothing follows, and 0 otherwise.
        /// </summary>
        private static int ParseOption(Option option, string nextField)
        {
            if (option == null)
            {
                throw new UnknownCommandLineOptionException(string.Format(CultureInfo.InvariantCulture, "{0} is not a valid option",
                    nextField));
            }

            string parameter;
            int result;
            if (option.HasParameter)
            {
                parameter = nextField;
                result = 1;
            }
            else
            {
                parameter = null;
                result = 0;
            }
            option.Action(parameter);
            return result;
        }

        #endregion
    }
}
