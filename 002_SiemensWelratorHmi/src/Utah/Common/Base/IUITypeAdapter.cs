/*
 * Extends ITypeDescriptorContext with what a property editor needs: the type converter, the UI
 * type editor and its edit style, the edited property name, a primary selection plus the full
 * selected set, and whether editing requires a transaction.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	public interface IUITypeAdapter : ITypeDescriptorContext
	{

		IContext Context { get; set; }
		
		// UITypeEditor
		TypeConverter TypeConverter { get; }
		UITypeEditor TypeEditor { get; }
		UITypeEditorEditStyle EditStyle { get; }

		object      SelectedObject { get;set;}
		bool        RequiresTransaction { get; }
		object[]    GetSelectedObjects();
		string      PropertyName { get;set;}
		void        SetSelectedObjects(object primarySelection, object[] selectedObjects);
		Type        SelectedType { get; }
		PropertyDescriptor[] GetPropertyDescriptors();
	}
}
