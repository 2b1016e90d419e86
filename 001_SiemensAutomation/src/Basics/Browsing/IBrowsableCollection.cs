/*
 * A disposable, indexable ICollection of IBrowsable results whose contents can be paged,
 * refreshed, re-filtered and re-sorted after it is created. CloneFilter and CloneSorter return the
 * current filter and sorter, and these can be passed back through ApplyFilter or ApplySorter; both
 * apply methods report their outcome as a bool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    [PublicImplements]
    public interface IBrowsableCollection : ICollection, IDisposable
    { 
        IBrowsable this[int index] { get;  }     
        int PageSize { get; set; }
        BrowsableCollectionBehavior Behavior { get; }       
        void SetPreloadAttributes(string[] value);
        string[] GetPreloadAttributes();
        bool Contains(IBrowsable value);
        int IndexOf(IBrowsable value);
        void Refresh();
        IBrowsingFilter CloneFilter();
        IBrowsingSorter CloneSorter();
		bool ApplyFilter(IBrowsingFilter filter);	
        bool ApplySorter(IBrowsingSorter sorter);
    }
}
