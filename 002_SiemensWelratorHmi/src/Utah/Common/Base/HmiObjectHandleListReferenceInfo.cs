/*
 * Converts an object's handle-list property to a plain handle array and back, for the
 * reference-info base class. Reading copies the list into an array, or gives an empty array when
 * the property holds no handle list. Writing builds a fresh list and sets the property only when
 * the incoming array differs from the current list in count or in any element.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    using System.ComponentModel;
	using Siemens.Welrator.Hmi.Global;

    public class HmiObjectHandleListReferenceInfo : HandleArrayReferenceInfo
    {
        public HmiObjectHandleListReferenceInfo(PropertyDescriptor property , IFieldValueAccess fieldValueAccess )
            : base(property, fieldValueAccess)
        {
        }

        protected override HmiObjectHandle[] InternalGetValues(IHmiObject o)
        {
            IHmiObjectHandleList list = Attributes.Property.GetValue(o) as IHmiObjectHandleList;
            if( null != list )
            {
                return list.ToArray();
            }

            return new HmiObjectHandle[]{ };
        }

		protected override void InternalSetValues(IHmiObject o, HmiObjectHandle[] handles, BackRefHandling backRefHandling)
        {
            IHmiObjectHandleList list = Attributes.Property.GetValue(o) as IHmiObjectHandleList;
            // Any non-null array starts as new, and only the loop can clear this, when counts
            // match and every element is equal. For example, [A,B] against [A,B] gives false, and
            // [A,B] against [A,C] gives true; a null array is never written.
            bool newValues = (null != handles);
            if( null != handles && null != list &&
                list.Count == handles.Length)
            {
                for(int i = 0 ; i < list.Count && i < handles.Length ; i++)
                {
                    newValues = (list[i] != handles[i]);
                    if( true == newValues)
                    {
                        break;
                    }
                }
            }
            if(true == newValues)
            {
                // create a new list and set it
                IHmiObjectHandleList newList = new HmiObjectHandleList();
                newList.AddRange(handles);

                Attributes.Property.SetValue( o, newList );
            }
        }
    }
}
