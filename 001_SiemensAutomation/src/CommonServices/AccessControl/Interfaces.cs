/*
 * Two immutable value types that each pair an AccessRight with the access info it applies to, one
 * for an access-control provider and one for the overall access-control result. The provider
 * result converts into the overall result through an internal constructor, and both have a Default
 * with no info and NotRequired access. Both compare by value.
 */
using System;
using Siemens.Automation.ComponentContracts;
using Siemens.Automation.ServiceLocator;

namespace Siemens.Automation.CommonServices.AccessControl
{
  [PublicUse]
  public struct CommandTargetAccessControlProviderResult : IEquatable<CommandTargetAccessControlProviderResult>
  {
    /// <summary>
    /// Access info may be null only when access is NotRequired. Any other right without info
    /// throws, so a non-NotRequired result built here always carries its info.
    /// </summary>
    public CommandTargetAccessControlProviderResult(ICommandTargetAccessInfo accessInfo, AccessRight access)
    {
      if (accessInfo == null && access != AccessRight.NotRequired) throw new ArgumentNullException(nameof(accessInfo));
      Access = access;
      AccessInfo = accessInfo;
    }

    public AccessRight Access { get; }
    public ICommandTargetAccessInfo AccessInfo { get; }

    public override string ToString()
    {
      var result = Access.ToString();
      // Null info is omitted, so Default prints only the access name.
      if (AccessInfo != null) result += ", " + AccessInfo;
      
      return result;
    }

    public bool Equals(CommandTargetAccessControlProviderResult other)
    {
      // The static object.Equals treats two null infos as equal and otherwise defers to the info's
      // own Equals.
      return Access == other.Access && Equals(AccessInfo, other.AccessInfo);
    }

    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      return obj is CommandTargetAccessControlProviderResult && Equals((CommandTargetAccessControlProviderResult) obj);
    }

    public override int GetHashCode()
    {
      unchecked
      {
        // The unchecked block lets the multiply wrap instead of throwing. For example, an Access
        // that converts to 2 gives 794 XOR the info's hash, or just 794 when the info is null.
        return ((int) Access * 397) ^ (AccessInfo != null ? AccessInfo.GetHashCode() : 0);
      }
    }

    public static bool operator ==(CommandTargetAccessControlProviderResult a, CommandTargetAccessControlProviderResult b)
    {
      return a.Equals(b);
    }

    public static bool operator !=(CommandTargetAccessControlProviderResult a, CommandTargetAccessControlProviderResult b)
    {
      return !a.Equals(b);
    }

    /// <summary>
    /// This is built through the validating constructor, which accepts null info because the access
    /// is NotRequired.
    /// </summary>
    public static CommandTargetAccessControlProviderResult Default { get; } = new CommandTargetAccessControlProviderResult(null, AccessRight.NotRequired);
  }

  [PublicUse]
  public struct CommandTargetAccessControlResult : IEquatable<CommandTargetAccessControlResult>
  {
    public CommandTargetAccessControlResult(ICommandTargetAccessInfo accessInfo, AccessRight access)
    {
      if (accessInfo == null && access != AccessRight.NotRequired) throw new ArgumentNullException(nameof(accessInfo));
      Access = access;
      AccessInfo = accessInfo;
    }

    /// <summary>
    /// This skips the null check because the provider result's own constructor already enforced the
    /// same rule.
    /// </summary>
    internal CommandTargetAccessControlResult(CommandTargetAccessControlProviderResult providerResult)
    {
      Access = providerResult.Access;
      AccessInfo = providerResult.AccessInfo;
    }

    public AccessRight Access { get; }
    public ICommandTargetAccessInfo AccessInfo { get; }

    public override string ToString()
    {
      var result = Access.ToString();
      if (AccessInfo != null) result += ", " + AccessInfo;
      
      return result;
    }

    public bool Equals(CommandTargetAccessControlResult other)
    {
      return Access == other.Access && Equals(AccessInfo, other.AccessInfo);
    }

    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      return obj is CommandTargetAccessControlResult && Equals((CommandTargetAccessControlResult) obj);
    }

    public override int GetHashCode()
    {
      unchecked
      {
        // Uses the same combination as the provider result, so a converted result hashes the same
        // as its source.
        return ((int) Access * 397) ^ (AccessInfo != null ? AccessInfo.GetHashCode() : 0);
      }
    }

    public static bool operator ==(CommandTargetAccessControlResult a, CommandTargetAccessControlResult b)
    {
      return a.Equals(b);
    }

    public static bool operator !=(CommandTargetAccessControlResult a, CommandTargetAccessControlResult b)
    {
      return !a.Equals(b);
    }

    /// <summary>
    /// Converting the provider Default gives the same NotRequired, null-info pair.
    /// </summary>
    public static CommandTargetAccessControlResult Default { get; } = new CommandTargetAccessControlResult(CommandTargetAccessControlProviderResult.Default);
  }
}
