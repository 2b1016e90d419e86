using System.Collections.Generic;

namespace Siemens.Welrator.Hmi.Utah.Common.Utils
{
    /// <summary>Helper class to resolve the manager interface to help module
    /// </summary>
    public class HelpIdResolver
    {

        private static readonly HelpIdResolver s_Instance;

        /// <summary>the Manager of thehelp plugin</summary>
        private List<Common.Base.IHmiHelpManager> m_manager;

        /// <summary>The help interface witch will be used for the help action
        /// </summary>
        private List<Common.Base.IHmiHelp> m_helpinterface;

        /// <summary>
        /// Created in the static constructor, so the single instance exists before GetInstance is
        /// first called.
        /// </summary>
        static HelpIdResolver()
        {
            s_Instance = new HelpIdResolver();
        }

        public static HelpIdResolver GetInstance()
        {
            return s_Instance;
        }

        private HelpIdResolver()
        {
            m_manager = new List<Common.Base.IHmiHelpManager>();
            m_helpinterface = new List<Common.Base.IHmiHelp>();
        }

        /// <summary>The current manager interface
        /// </summary>
        public Common.Base.IHmiHelpManager Manager
        {
            get
            {
                // Works like a stack: the last manager added wins, and removing it makes the
                // previous one active again.
                return (m_manager.Count > 0 ? m_manager[m_manager.Count - 1] : null);
            }
        }

        /// <summary>Add the manager plugin interface
        /// </summary>
        public void AddHelpManager(Common.Base.IHmiHelpManager manager)
        {
            m_manager.Add(manager);
        }

        /// <summary>Remove the help manager plugin interface
        /// </summary>
        public void RemoveHelpManager(Common.Base.IHmiHelpManager manager)
        {
            // Compares by reference and removes only the first match, so a manager added twice
            // stays registered once.
            int index = -1;
            for (int i = 0; i < m_manager.Count; ++i)
            {
                if (m_manager[i] == manager)
                {
                    index = i;
                    break;
                }
            }
            if (index >= 0)
            {
                m_manager.RemoveAt(index);
            }
        }

        /// <summary>Get the current help interface witch will be used for the help action
        /// </summary>
        public Common.Base.IHmiHelp IHelp
        {
            get
            {
                // Returns null when no help interface is registered.
                return (m_helpinterface.Count > 0 ? m_helpinterface[m_helpinterface.Count - 1] : null);
            }
        }

        /// <summary>Add the help interface witch will be used for the help action
        /// </summary>
        public void AddHelpInterface(Common.Base.IHmiHelp helpInterface)
        {
            m_helpinterface.Add(helpInterface);
        }

        /// <summary>Remove the help interface witch will be used for the help action
        /// </summary>
        public void RemoveHelpInterface(Common.Base.IHmiHelp helpInterface)
        {
            // Compares by reference and removes only the first match; an unknown interface is
            // ignored.
            int index = -1;
            for (int i = 0; i < m_helpinterface.Count; ++i)
            {
                if (m_helpinterface[i] == helpInterface)
                {
                    index = i;
                    break;
                }
            }
            if (index >= 0)
            {
                m_helpinterface.RemoveAt(index);
            }
        }
    }
}
