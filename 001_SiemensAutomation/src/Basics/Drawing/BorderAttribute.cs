/*
 * Holds the width, color and line style of a border as plain settable properties, and Clone gives
 * a separate copy of those three values.
 */
#region Using Directives

using System;
using System.Drawing;

using Siemens.Automation.ComponentContracts;

#endregion

namespace Siemens.Automation.Basics.Drawing {
  [PublicUse]
  public class BorderAttribute : ICloneable {
    #region Member variables
    private int width;
    private System.Drawing.Color color;
    private LineStyles lineStyle;    
    #endregion

    #region Public interface
    #region ICloneable
    /// <summary>
    /// MemberwiseClone copies the three fields into a new instance, so setting Width or Color on
    /// the copy leaves the original unchanged.
    /// </summary>
    public object Clone() {
      return this.MemberwiseClone();
    }
    #endregion

    #region Public Properties
    public int Width {
      get {
        return this.width;
      }
      set {
        this.width = value;
      }
    }

    public System.Drawing.Color Color {
      get {
        return this.color;
      }
      set {
        this.color = value;
      }
    }

    public LineStyles LineStyle {
      get {
        return this.lineStyle;
      }
      set {
        this.lineStyle = value;
      }
    }
    #endregion
    #endregion // PublicInterface
  }
}
