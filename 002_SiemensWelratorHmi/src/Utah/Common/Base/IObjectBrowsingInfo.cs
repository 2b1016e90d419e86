/*
 * Describes how objects of a type are browsed and picked: applicable types, extra root objects,
 * autocompletion settings, sorting, list columns and scopes, and whether new objects may be
 * created or edited. Several queries come in two overloads, one taking an ITypeDescriptorContext
 * and one an IContext.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Siemens.Automation.Basics;
using Siemens.Welrator.Hmi.Utah.Common.Base.ApplicableTypes;
using Siemens.Welrator.Hmi.Utah.Common.Services;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	public interface IObjectBrowsingInfo
	{
		/// <summary>
		/// A combination of ObjectPickerAdditionalRootObjects flags, so several roots such as
		/// PLCDevice and HMIDevice can be requested at once.
		/// </summary>
		ObjectPickerAdditionalRootObjects AdditionalRootObjects { get; }
		string AutoCompletionDataProvider { get; set; }
		string BaseObjectTypeName { get; }
		IList<string> ConverterPlugin { get; }
		CreationMode CreationMode { get; }
		MultiLanguageString DefaultItemName { get; }
		bool HasProperties { get; }
		bool IsAutoCompletionExtension { get; }
		bool IsEmpty { get; }
		bool IsExtensionType { get; }
		string ManagerType { get; }
		string MappedTypeName { get; }
		AutocompletionPathInfo PathInfo { get; }
		MultiLanguageString ShowAllLabel { get; }
		SortingInfo SortingInfo { get; }
		bool UseConstrainTypes { get; }

		bool CanCreateNewObjects(ITypeDescriptorContext context);
		bool CanEditObject(ITypeDescriptorContext context);
		IList<ApplicableTypeInfo> GetApplicableTypeInfos(ITypeDescriptorContext context);
		IList<ApplicableTypeInfo> GetApplicableTypeInfos(IContext context);
		IList<string> GetApplicableTypes(ITypeDescriptorContext context);
		IList<string> GetApplicableTypes(IContext context);
		IEnumerator<KeyValuePair<string, ColumnInfo>> GetColumnEnumerator();
		ColumnInfo GetColumnInfo(string columnVirtualName);
		short GetColumnPriority(string columnVirtualName);
		int GetColumnWidth(string columnVirtualName);
		IList<ScopeInfo> GetScopeInfos(ITypeDescriptorContext typeDescriptorContext);
	}
}
