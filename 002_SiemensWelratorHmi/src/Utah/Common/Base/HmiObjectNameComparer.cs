/*
 * Orders IHmiObject instances by Name using string.Compare's culture-sensitive comparison, with
 * null objects sorted before any non-null one.
 */
using System.Collections.Generic;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
   public class HmiObjectNameComparer : Comparer<IHmiObject>
   {
      #region IComparer<IHmiObject> members

      public override int Compare( IHmiObject x, IHmiObject y )
      {
			if (x == null)
			 { 
			    if ( y == null )
			    {
				   return 0;
			    }

			    return -1;
			 }

			 if (y == null)
			 {
			    return 1;
			 }

			 // Null names sort before non-null names.
			 return string.Compare( x.Name, y.Name );
      }
      #endregion
   }
}
