/*
 * Decides whether a core object counts as a shell object. It is one if its core attributes mark it
 * as a shell, or if it lives in a library environment that is not a by-reference version and is
 * neither a library part nor below one. Being below a part is found by recursing up through real
 * parents and through pseudo-parents. Pseudo-parents are reached over non-parent relations whose
 * inverse has deep read behavior for related objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.CommonServices.Library.Model;
using Siemens.Automation.Multiuser;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Utilities.PE
{
  /// <summary>
  /// Helper class for detecting shell objects.
  /// </summary>
  public class PeCoreObjectHelper
  {
    /// <summary>
    /// Prevents a default instance of the <see cref="PeCoreObjectHelper" /> class from being created.
    /// </summary>
    private PeCoreObjectHelper()
    {
    }

    /// <summary>
    /// Determines whether the specified core object is an shell instance or a child of an shell
    /// </summary>
    /// <param name="objectToCheck">core object to check</param>
    /// <returns>true if the specified core object is an shell instance or a child of an shell, false otherwise</returns>
    public static bool IsShellObject(ICoreObject objectToCheck)
    {
      if (objectToCheck == null)
        throw new ArgumentNullException("objectToCheck");

      ICoreAttributes attSet = objectToCheck.GetAttributeSet(typeof(ICoreAttributes), false) as ICoreAttributes;
      // An object without a core attribute set is not a shell.
      if (attSet == null)
        return false;

      // Because || and && short-circuit, the library walk runs only when the direct flag is false
      // and the environment qualifies.
      return attSet.IsShell || (IsEnvironmentThatMayContainShellObjects(attSet.Environment) && !IsOrIsBeneathLibraryPartObject(objectToCheck));
    }

    private static bool IsEnvironmentThatMayContainShellObjects(ICoreObject env)
    {
      return env != null &&
             env.GetObjectType().IsTypeOf(typeof(CoreLibraryObject)) &&
             !env.GetObjectType().IsTypeOf(typeof(ByRefVersionObject));
    }

    private static bool IsOrIsBeneathLibraryPartObject(ICoreObject obj)
    {
      if (obj == null)
        return false;

      // The walk stops at the environment root, so the root counts as not being below a part.
      if (IsEnvironmentRootObject(obj))
        return false;

      if (IsLibraryPartObject(obj))
        return true;

      // Recursion continues through the real parent and the pseudo-parents until it reaches a
      // part, the root or a null parent.
      return IsBeneathLibraryPartObject(obj);
    }

    private static bool IsEnvironmentRootObject(ICoreObject obj)
    {
      return obj.GetObjectType().IsTypeOf(typeof(CoreEnvironment));
    }

    private static bool IsBeneathLibraryPartObject(ICoreObject obj)
    {
      return IsOneOfTheParentsALibraryPartObject(obj) || IsOneOfThePseudoParentsALibraryPartObject(obj);
    }

    private static bool IsOneOfThePseudoParentsALibraryPartObject(ICoreObject obj)
    {
      var parent = obj.GetParent();

      foreach (var pseudoParentRelation in GetPseudoParentRelations(obj.GetObjectType()))
      {
        using (var pseudoParents = obj.GetLinkedObjects(pseudoParentRelation.Id))
        {
          // The real parent is skipped here because IsOneOfTheParentsALibraryPartObject already
          // covers it. The linked-object collection is disposed after the check.
          if (pseudoParents.Cast<ICoreObject>().Any(pseudoParent => pseudoParent != parent && IsOrIsBeneathLibraryPartObject(pseudoParent)))
            return true;
        }
      }
      return false;
    }

    private static bool IsOneOfTheParentsALibraryPartObject(ICoreObject obj)
    {
      return IsOrIsBeneathLibraryPartObject(obj.GetParent());
    }

    private static bool IsLibraryPartObject(ICoreObject obj)
    {
      // An object is a library part when it has an inverse visible-part link, meaning some object
      // holds it as a visible part.
      return obj.GetLinkedObject(CoreObject.VisiblePartInverse) != null;
    }

    private static IEnumerable<IRelationInfo> GetPseudoParentRelations(IObjectTypeInfo childType)
    {
      return childType.Relations.Cast<IRelationInfo>().Where(candidate => IsPseudoParentRelation(candidate, childType));
    }

    private static bool IsPseudoParentRelation(IRelationInfo rel, IObjectTypeInfo childType)
    {
      // if the relations is a physical one, we are done
      if (rel.IsParent)
        return false;

      // otherwise we might be still in a pseudo-navigation.
      return IsPseudoDeepRelation(rel.Inverse, childType);
    }

    private static bool IsPseudoDeepRelation(IRelationInfo rel, IObjectTypeInfo childType)
    {
      if (rel == null)
        return false;

      // For a dynamic relation, the behavior is taken from the child type rather than from the
      // relation.
      return IsReusableDeepBehaviour(rel.IsDynamic ? childType.BehaviourType : rel.BehaviourType, childType);
    }

    private static bool IsReusableDeepBehaviour(IBehaviourTypeInfo behaviour, IObjectTypeInfo childType)
    {
      if (behaviour == null)
        return false;

      // Only the read operation on related objects decides depth; any other operation, or none,
      // gives false.
      var deep = behaviour.GetOperation(Scope.RelatedObject, Siemens.Automation.ObjectFrame.Meta.Action.Read);
      if (deep != null)
      {
        switch (deep.Operation)
        {
          case BehaviourOperation.Deep:
            return true;
          case BehaviourOperation.ObjectTypeDependent:
            // ObjectTypeDependent defers to the child type's behavior and passes null, so a second
            // ObjectTypeDependent ends the recursion with false.
            return childType != null && IsReusableDeepBehaviour(childType.BehaviourType, null);
        }
      }

      return false;
    }
  }
}
