/*
 * Wraps a generic collection supplied by a derived class and exposes it through the non-generic
 * ICollection and IEnumerable members. Each of those members first checks that the wrapper is not
 * disposed. Change notifications reach subscribers of CollectionChangedEvent by calling
 * CollectionInvokeFun. Disposal runs DisposeObject, clears and drops the inner collection, and
 * after that Count, CopyTo and enumeration throw ObjectDisposedException.
 */
using Siemens.Welrator.Hmi.Common.Base.Openness.Interfaces;
using Siemens.Welrator.Hmi.Utah.Common;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Siemens.Welrator.Hmi.Common.Base.Openness
{
  public class HmiOpennessObjectCollection<T> : IHmiOpennessObjectCollection<T>, IHmiOpennessObjectCollectionEvents, ICollection, IEnumerable, IServiceProvider, IDisposable
  {
    private bool isDisposed;

    public event HmiOpennessObjectCollectionChangedEventHandler CollectionChangedEvent;

    /// <summary>
    /// The finalizer passes false, and Dispose does nothing in that case, so cleanup happens only
    /// through IDisposable.Dispose.
    /// </summary>
    ~HmiOpennessObjectCollection() => this.Dispose(false);

    int ICollection.Count
    {
      get
      {
        this.CheckDisposed();
        return this.ObjectCollection.Count;
      }
    }

    /// <summary>
    /// Only this class or a subclass can assign this. Count, CopyTo and GetEnumerator read it
    /// directly, so it must be set before they are used.
    /// </summary>
    public System.Collections.Generic.ICollection<T> ObjectCollection { get; protected set; }

    bool ICollection.IsSynchronized { get; }

    object ICollection.SyncRoot { get; }

    void ICollection.CopyTo(Array array, int index)
    {
      this.CheckDisposed();
      ((ICollection) this.ObjectCollection).CopyTo(array, index);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      this.CheckDisposed();
      return this.ObjectCollection.GetEnumerator();
    }

    public object GetService(Type serviceType)
    {
      if (serviceType == null)
        throw new ArgumentNullException(nameof (serviceType));
      if (!serviceType.IsInstanceOfType(this))
        return null;
      return this;
    }

    void IDisposable.Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    public void CollectionInvokeFun(object sender, HmiOpennessObjectCollectionEventArgs e)
    {
      if (this.CollectionChangedEvent == null)
        return;
      this.CollectionChangedEvent(sender, e);
    }

    /// <summary>
    /// The disposed flag is set only in the disposing branch, after DisposeObject has run and the
    /// inner collection was cleared. A repeated Dispose therefore returns at once.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (this.isDisposed)
        return;
      if (disposing)
      {
        this.DisposeObject();
        this.ObjectCollection?.Clear();
        this.ObjectCollection = (System.Collections.Generic.ICollection<T>) null;
        this.isDisposed = true;
      }
    }

    protected virtual void DisposeObject()
    {
    }

    private void CheckDisposed()
    {
      if (this.isDisposed)
        throw new ObjectDisposedException("HmiOpennessObjectCollection");
    }
  }
}
