using System.Collections;
using System.Windows.Forms;

using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// A project merger that takes dropped data: it tells the effect of a drop on a target and
    /// whether the objects can be dropped there.
    /// </summary>
    public interface IProjectMergerDragDrop
    {
        /// <summary>The effect of a drop on the target for the pressed keys and allowed effects.</summary>
        DragDropEffects GetDragDropEffect(int keyState, DragDropEffects allowedEffect, HmiObjectHandle targetHandle);

        /// <summary>How the root objects (<see cref="RootObjectInfo"/>) can be dropped on the target's property.</summary>
        CanPasteResults CanDropObjects(HmiObjectHandle targetHandle, string propertyName, IList rootObjectInfos, DragDropEffects effect);
    }
}
