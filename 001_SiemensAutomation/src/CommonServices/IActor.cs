namespace Siemens.Automation.CommonServices
{
    using ComponentContracts;

    /// <summary>
    /// This interface is implemented by things which act.
    /// It is used in the decision table for deciding if a certain action is doable or not.
    /// Normally one does not have to implement ISensor just for checking if an object
    /// implementing IActor has performed its action or not.<br/>
    /// 
    /// <b>Note: </b> DecisionTable has corrsponding typedef "IDecisionActive".
    /// </summary>
    [PublicImplements]
    public interface IActor
    {
        /// <summary>
        /// Parameter gives the action an argument, and Inverted flips the meaning of State.
        /// </summary>
        string Parameter { get; set; }

        bool Inverted { get; set; }

        /// <summary>
        /// State holds the outcome that the decision table checks.
        /// </summary>
        bool State { get; set; }

        /// <summary>
        /// Performs the action; the decision table decides whether it is doable.
        /// </summary>
        void Act();
    }
}
