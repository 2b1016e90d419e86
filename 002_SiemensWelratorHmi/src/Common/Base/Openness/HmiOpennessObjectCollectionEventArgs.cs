/*
 * Event data that carries the single object a collection change refers to, as passed to the
 * constructor.
 */
using System;

namespace Siemens.Welrator.Hmi.Common.Base.Openness
{
  public class HmiOpennessObjectCollectionEventArgs : EventArgs
  {
    public HmiOpennessObjectCollectionEventArgs(object hmiOpennessObject) => this.HmiOpennessObject = hmiOpennessObject;

    public object HmiOpennessObject { get; }
  }
}
