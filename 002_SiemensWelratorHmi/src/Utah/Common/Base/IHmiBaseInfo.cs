using Siemens.Welrator.HwConfiguration.Hmi.Model;
using Siemens.Automation.ObjectFrame.Meta;
using System;
using System.Drawing;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Name, icon and child-type information used by navigation trees.
    /// </summary>
    public interface IHmiBaseInfo
    {
        /// <summary>
        /// Name of the object.
        /// </summary>
        String Name { get; }

        /// <summary>
        /// Return an icon which was set before (e.g. in the CreateNew-Method) or an empty icon.
        /// Currently only the Children of StringTableSet use SetIcon and GetIcon when the method CreateNew is called.
        /// </summary>
        Icon Icon { get; }

        /// <summary>
        /// Extra information text of the object.
        /// </summary>
        String Info { get; }

        /// <summary>
        /// Name built from the full path through the hierarchy.
        /// </summary>
        String FullHierarchyName { get; }

        /// <summary>
        /// Deprecated; use MayHaveChildren, whose rules on assignable types are given below.
        /// </summary>
        [Obsolete("Please use the new MayHaveChildren method instead.")]
        bool HasChildren(Type hmiType);

        /// <summary>
        /// This method is used to determine whether an object of the specified type has children
        /// of the given type. It is intended to be used by the client code.
        /// <p/>
        /// If called on a HmiCollection-object, the answer depends on whether
        /// the element type of the collection is <strong>assignable</strong>
        /// to the 'hmiType'.<br/>
        /// Note that the Pe-Model in this regards behaves differently. There is no
        /// relation between inheritance and containment, the Pe-Container wants
        /// exact type maches even when the actual instances are child objects
        /// of a type with compatible type.
        /// <p/>
        /// If called on a 'ordinary' HmiObject the answer depends on the test,
        /// whether the type of the HmiObject on which the method is calles
        /// can have child objects of objects that are convertible to the
        /// 'hmiType' (assignable). Here the behavior is again different
        /// from the PeModel, which excepts children who's type exactly match
        /// those accepted by a certain container.
        /// <p/>
        /// Two special cases:
        /// <ul>
        /// <li>
        /// If called on a HmiCollection, this indicates whether the
        /// <strong>owner</strong> is willing to accept children of the given type
        /// ('hmiType').
        /// </li>
        /// <li>
        /// For 'ordinary objects', this methods indicates whether the logical parent
        /// o a given child of type 'hmiType' is the object the method is called on.
        /// Another way to test this is to check, whether the parent of the handle
        /// of the child object corresponds to the handle of this object.
        /// </li>
        /// </ul>
        /// </summary>
        /// <param name="hmiType">the type to test for</param>
        /// <returns>true when there something can have child objects of the type
        /// indicated by hmiType</returns>
        bool MayHaveChildren(Type hmiType);

        /// <summary>
        /// Indicates whether objects of the given type may have children.
        /// </summary>
        /// <param name="coreTypeInfo">the type to check.</param>
        /// <returns>true if the type may have children, otherwise false.</returns>
        bool MayHaveChildren(IObjectTypeInfo coreTypeInfo);

        /// <summary>
        /// Separate from HasChildren and MayHaveChildren; its rules are not stated here, so do not
        /// treat it as either.
        /// </summary>
        bool __HasChildren(Type hmiType);

        /// <summary>
        /// Used by TObjectTreeView to create child navigation tree
        /// </summary>
        IHmiObjectCollection GetChildCollection(Type hmiType);

        /// <summary>
        /// Used by TObjectTreeView to create child navigation tree for a specific query [e.g. TObjectTreeView.ChildQuery]
        /// </summary>
        /// <param name="hmiType">the type of the child collection you are looking for</param>
        /// <returns>the requested child collection</returns>
        IHmiObjectCollection GetQueryBasedChildCollection(Type hmiType);


    }
}
