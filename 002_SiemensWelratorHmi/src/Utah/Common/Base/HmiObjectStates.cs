namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// The states of an HMI object that HmiObjectStateFilter matches against a required value.
    /// </summary>
    public enum HmiObjectStates
    {
        /// <summary>The object is constant (IHmiObject.IsConstant).</summary>
        IsConstant,
        /// <summary>The object cannot be deleted (IHmiObject.IsUndeletable).</summary>
        IsUndeletable
    }
}
