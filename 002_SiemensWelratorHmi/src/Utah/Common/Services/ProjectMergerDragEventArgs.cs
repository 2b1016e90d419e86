using System.Windows.Forms;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// Arguments for the ProjectMergerDragEvents
    /// </summary>
    public class ProjectMergerDragEventArgs : ProjectMergerEventArgs
    {
        private DragEventArgs m_dragEventArgs;
        private DragImage m_dragImage;

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="merger">Merger object that caused the event</param>
        /// <param name="control">Control of the merger object that caused the event</param>
        /// <param name="dragEventArgs">The drag event args.</param>
        /// <param name="dragImage">The drag image.</param>
        public ProjectMergerDragEventArgs(IProjectMerger merger, Control control, DragEventArgs dragEventArgs, DragImage dragImage)
            : base(merger, control)
        {
            // dragEventArgs is stored unchecked; DetermineDragDropEffect reads it whenever the
            // merger supports drag and drop.
            m_dragEventArgs = dragEventArgs;


            m_dragImage = dragImage;
        }

        /// <summary>
        /// Gets the DragEventArgs
        /// </summary>
        public DragEventArgs DragEventArgs
        {
            get { return m_dragEventArgs; }
        }

        /// <summary>
        /// Gets and Sets the Dragimage
        /// </summary>
        public DragImage DragImage
        {
            get { return m_dragImage; }
            set { m_dragImage = value; }
        }

        /// <summary>
        /// Calculates a proper DragDropEffect for the given arguments
        /// </summary>
        /// <param name="target">target to merge objects to</param>
        /// <param name="propertyName">Collectionproperty to merge objects to</param>
        /// <returns>proper DragDropEffect</returns>
		/// <param name="rootObjectInfos">Root object infos to merge</param>
		/// <param name="canDropObjects">Returns whether drop is possible and how it is done.</param>
		public DragDropEffects DetermineDragDropEffect(HmiObjectHandle target, string propertyName, System.Collections.IList rootObjectInfos, out CanPasteResults canDropObjects)
        {
            DragDropEffects effect = DragDropEffects.None;
            canDropObjects = CanPasteResults.Impossible;
            if (rootObjectInfos != null && rootObjectInfos.Count >= 0)
            {
                // A merger that does not implement IProjectMergerDragDrop always gives None and
                // Impossible.
                IProjectMergerDragDrop projectMergerDragDrop = Merger as IProjectMergerDragDrop;
                if (projectMergerDragDrop != null)
                {
                    // The effect from key state is computed first, so CanDropObjects judges the
                    // drop with the effect the user asked for.
                    effect = projectMergerDragDrop.GetDragDropEffect(m_dragEventArgs.KeyState, m_dragEventArgs.AllowedEffect, target);
                    canDropObjects = projectMergerDragDrop.CanDropObjects(target, propertyName, rootObjectInfos, effect);
                    // Impossible forces None whatever the key state suggested.
                    if (canDropObjects == CanPasteResults.Impossible)
                    {
                        effect = DragDropEffects.None;
                    }

                    // AsReference switches to Link only when the source allows Link; otherwise the
                    // effect from key state stays.
                    if (canDropObjects == CanPasteResults.AsReference && ((m_dragEventArgs.AllowedEffect & DragDropEffects.Link) > 0))
                    {
                        effect = DragDropEffects.Link;
                    }
                }
            }
            return effect;
        }
    }
}
