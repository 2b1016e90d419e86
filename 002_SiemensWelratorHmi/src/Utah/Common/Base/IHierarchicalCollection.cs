using System;
using System.Collections.Generic;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Implemented by collections in hmi.common which must react on changes of the hierarchy (i.e grid)
    /// </summary>
    public interface IHierarchicalCollection
    {
        /// <summary>
        /// called when the hierarchy of an object has changed.
        /// </summary>
        /// <param name="objectsWhoseHierarchyHasChanged">a dictionary with objects as key whose
        /// hierarchy has changed. The value of the dictionary indicates whether the representation has changed too (i.e.
        /// whether an update of the grid view is necessary. </param>
        void HierarchyChanged(IDictionary<HmiObjectHandle, Boolean> objectsWhoseHierarchyHasChanged);
    }
}
