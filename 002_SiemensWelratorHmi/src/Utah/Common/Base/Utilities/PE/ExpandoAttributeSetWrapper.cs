/*
 * While the shared caching controller is active, the wrapper keeps a sorted list of attribute
 * names read once from the wrapped set. It uses that list to answer Names and to return null for
 * unknown names in GetAttribute without querying the wrapped set. Writes by name patch the list in
 * place, while writes by index, reset-to-defaults and the controller's activation event drop it so
 * it is rebuilt on next use. When caching is off, every member forwards to the wrapped set.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.ObjectFrame;
using System.Collections;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Utilities.PE
{
  /// <summary>
  /// This class is a decorator for the given attributeSet. It wraps every call and caches any found names.
  /// It is initially created (or reset) with the first call and stays in cached mode until reset.
  /// This helps to reduce the number of internal calls to the database.
  /// </summary>
  public class ExpandoAttributeSetWrapper : IGenericAttributeSet, IExpandoAttributeSetWrapper
  {
    readonly private IGenericAttributeSet s_OriginalAttributeSet;
    readonly private IExpandoKeyCachingController s_KeyCachingController;
    /// <summary>
    /// The list is kept sorted with the default string comparer so BinarySearch works on it; null
    /// means it must be rebuilt.
    /// </summary>
    private List<string> m_names;

    public ExpandoAttributeSetWrapper(IGenericAttributeSet originalAttributeSet, IExpandoKeyCachingController keyCachingController)
    {
      if (originalAttributeSet == null)
      {
        throw new ArgumentNullException("originalAttributeSet");
      }
      if (keyCachingController == null)
      {
        throw new ArgumentNullException("keyCachingController");
      }

      s_OriginalAttributeSet = originalAttributeSet;
      s_KeyCachingController = keyCachingController;
      // Each activation of caching drops any old list, so names are read again from the current
      // wrapped set.
      s_KeyCachingController.CachingActivated += HandleCachingActivated;
    }

    #region IAttributeSet and IGenericAttributeSet implementation

    int IGenericAttributeSet.AttributeCount
    {
      get { return s_OriginalAttributeSet.AttributeCount; }
    }

    ICoreObject IAttributeSet.CoreObject
    {
      get { return ((IAttributeSet)s_OriginalAttributeSet).CoreObject; }
    }

    string[] IGenericAttributeSet.Names
    {
      get
      {
        if (CachingIsActivated)
        {
          EnsureNameCacheIsInitialized();
          // A copy is returned so callers cannot change the cache.
          return m_names.ToArray();
        }
        return s_OriginalAttributeSet.Names;
      }
    }

    ICollection IGenericAttributeSet.Values
    {
      get { return s_OriginalAttributeSet.Values; }
    }

    object IGenericAttributeSet.GetAttribute(int index)
    {
      return s_OriginalAttributeSet.GetAttribute(index);
    }

    object IGenericAttributeSet.GetAttribute(string name)
    {
      // A name missing from the cache returns null without touching the wrapped set. Names added
      // to the wrapped set by routes other than this wrapper are not seen until the cache is
      // dropped.
      if (CachingIsActivated && !CheckIfNameIsKnown(name))
      {
        return null;
      }
      return s_OriginalAttributeSet.GetAttribute(name);
    }

    IGenericAttributeSetEnumerator IGenericAttributeSet.GetEnumerator()
    {
      return s_OriginalAttributeSet.GetEnumerator();
    }

    void IAttributeSet.ResetToDefaultValues()
    {
      if (CachingIsActivated)
      {
        ResetNameCache();
      }
      ((IAttributeSet)s_OriginalAttributeSet).ResetToDefaultValues();
    }

    void IGenericAttributeSet.SetAttribute(int index, object value)
    {
      if (CachingIsActivated)
      {
        // An index cannot be mapped to a name here, so the whole cache is dropped.
        ResetNameCache();
      }
      s_OriginalAttributeSet.SetAttribute(index, value);
    }

    void IGenericAttributeSet.SetAttribute(string name, object value)
    {
      if (CachingIsActivated)
      {
        // The cache treats a null value as removal of the name and any other value as its
        // addition.
        UpdateNameCache(name, value != null);
      }
      s_OriginalAttributeSet.SetAttribute(name, value);
    }
    #endregion

    #region IExpandoAttributeSetWrapper
    Type IExpandoAttributeSetWrapper.GetUnderlyingType()
    {
      return s_OriginalAttributeSet.GetType();
    }
    #endregion

    private bool CachingIsActivated
    {
      get { return s_KeyCachingController.IsActivated; }
    }

    private void HandleCachingActivated(object sender, EventArgs e)
    {
      ResetNameCache();
    }

    private void UpdateNameCache(string name, bool addName)
    {
      // Without a built list there is nothing to patch, because the list will be read fresh on
      // next use.
      if (m_names != null)
      {
        // When the name is absent, BinarySearch returns the bitwise complement of the insertion
        // point. For example, -3 means insert at index 2, which keeps the list sorted.
        int index = m_names.BinarySearch(name);
        if (addName)
        {
          if (index < 0)
          {
            m_names.Insert(~index, name);
          }
        }
        else if (index >= 0)
        {
          m_names.RemoveAt(index);
        }
      }
    }

    private bool CheckIfNameIsKnown(string name)
    {
      EnsureNameCacheIsInitialized();
      return m_names.BinarySearch(name) >= 0;
    }

    private void EnsureNameCacheIsInitialized()
    {
      if (m_names == null)
      {
        m_names = new List<string>();

        foreach (var name in s_OriginalAttributeSet.Names)
        {
          m_names.Add((string)name);
        }
        m_names.Sort();
      }
    }

    private void ResetNameCache()
    {
      m_names = null;
    }
  }
}
