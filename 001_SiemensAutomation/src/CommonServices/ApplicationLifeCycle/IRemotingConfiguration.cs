namespace Siemens.Automation.CommonServices.ApplicationLifeCycle
{
    using System;

    /// <summary>
    /// Interface that makes some background related configuration infomrations
    /// available for clients
    /// </summary>
    /// <remarks>Should be used exclusively for access control purposes.</remarks>
    internal interface IRemotingConfiguration
    {
        /// <summary>
        /// Returns the unique Guid that identifies the remote endpoint of
        /// the background-frontend bridge. It is used for access control purposes:
        /// Whenever a service wants to access security-sensitive data it can compare
        /// the Guid received from the background framwork with the expected one
        /// an can therefore verify that it is running within a call of a 
        /// background process or within the main application.
        /// </summary>
        Guid RemotingServiceGuid { get;}
    }
}
