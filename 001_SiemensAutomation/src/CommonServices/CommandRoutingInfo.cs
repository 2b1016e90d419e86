using System;
using System.Xml;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices
{
    /// <summary>
    /// Holds all command routing properties, that defines the command routing behavior.
    /// </summary>
    [PublicUse]
    public struct CommandRoutingInfo
    {
        CommandRoutingStrategy m_Strategy;
        string m_LoadInfo;

        internal CommandRoutingInfo(System.Xml.XmlReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            // Enum.Parse is case-sensitive and throws on a missing or unknown Strategy attribute.
            m_Strategy =
                (CommandRoutingStrategy)Enum.Parse(typeof(CommandRoutingStrategy), reader.GetAttribute("Strategy"));
            // LoadInfo is optional; an absent attribute leaves it null.
            m_LoadInfo = reader.GetAttribute("LoadInfo");
            // Advances past the current element so the caller's reader sits on the next node.
            reader.Read();
        }

        internal CommandRoutingInfo(CommandRoutingStrategy strategy, string loadInfo)
        {
            m_Strategy = strategy;
            m_LoadInfo = loadInfo;
        }

        /// <summary>
        /// The routing strategy, that will be exexuted when an other layer
        /// request the command result.
        /// </summary>
        public CommandRoutingStrategy Strategy
        {
            get { return m_Strategy; }
            set { m_Strategy = value; }
        }

        /// <summary>
        /// Additional information that is depending of the routing strategy.
        /// For the strategy <see cref="CommandRoutingStrategy.TopLayer"/> the <c>LoadInfo</c> 
        /// defines the name of the channel that will be used for the routing.
        /// </summary>
        public string LoadInfo
        {
            get { return m_LoadInfo; }
            set { m_LoadInfo = value; }
        }
    }
}
