/*
 * Contract for finding which records of a CoreMap hold changed links and returning them as a
 * comparison result; the distributor uses it, and a different implementation can be supplied
 * through the distributor's constructor.
 */
using System.Collections;
using System.Collections.Generic;
using Siemens.Automation.ObjectFrame.Notification;
using Siemens.Welrator.Hmi.BL.Common.CoreMapComparison;

namespace Siemens.Welrator.Hmi.BL.Common.DynamicDataHandling
{
    public interface IDynamicDataLinkChangeResolver<IDT>
    {
        /// <summary>
        /// Find for changed links
        /// </summary>
        /// <param name="actualCoreMap"></param>
        /// <param name="linkChanges"></param>
        ICoreMapComparisonResult<IDT> FindCoreMapNodesWithModifiedLinks(IDictionary actualCoreMap, IReadOnlyCollection<IAttributeChange> linkChanges);
    }
}
