/*
 * Exposes one localized text through several platform interfaces by forwarding every member to a
 * single implementation object. The constructor overload chosen fixes which implementation is
 * used: the first two build a TtpCoreTextImplementation from their arguments, and the
 * attribute-set overload builds a TtpCoreTextAttributeImplementation, which keeps the text in a
 * named attribute of an attribute set. Each member casts that object to the interface it serves
 * and calls the same member there, so results, exceptions and side effects all come from the
 * implementation. A cast to an interface the implementation lacks throws InvalidCastException when
 * that member is called, not at construction.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.DataExchange;
using Siemens.Automation.CommonServices.CommonObjectIdService;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;

namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization
{
	public class TransparentTextProxy : ITransparentTextProxy, IBrowsable, IServiceProvider, IOpenLinkSupport, IPropertyContainer, ICommonObjectIdSupport, Siemens.Automation.Basics.IWorkingContextProvider
	{
		#region Fields

		/// <summary>
		/// Assigned once by whichever constructor runs and never replaced, so a proxy keeps one
		/// storage strategy for its whole lifetime.
		/// </summary>
		private readonly ITtpImplementation s_Implementation;

		#endregion Fields

		public TransparentTextProxy(TTPRelationInfo relationInfo, Siemens.Automation.Basics.Browsing.IBrowsable browsable)
		{
			s_Implementation = new TtpCoreTextImplementation(relationInfo, browsable);
		}

		public TransparentTextProxy(TTPRelationInfo relationInfo, IBrowsable parent, Siemens.Automation.Basics.Browsing.IBrowsable category, BrowsableCreatorCallback creatorCallback)
		{
			s_Implementation = new TtpCoreTextImplementation(relationInfo, parent, category, creatorCallback);
		}

		/// <summary>
		/// Argument checks happen in the implementation's constructor: it throws if attributeSet or
		/// category is null, if attributeName is null or empty, or if the attribute set has no core
		/// object.
		/// </summary>
		public TransparentTextProxy(TTPRelationInfo relationInfo, Siemens.Automation.ObjectFrame.IGenericAttributeSet attributeSet, string attributeName, Siemens.Automation.ObjectFrame.ICoreObject category)
		{
			s_Implementation = new TtpCoreTextAttributeImplementation(relationInfo, attributeSet, attributeName, category);
		}

		#region IBrowsable interface

		bool IBrowsable.IsLink { get { return ((IBrowsable)s_Implementation).IsLink; } }
		bool IBrowsable.IsDeleted { get { return ((IBrowsable)s_Implementation).IsDeleted; } }
		bool IBrowsable.SupportsMultiRelationQuery { get { return ((IBrowsable)s_Implementation).SupportsMultiRelationQuery; } }
		IBrowsableTypeInfo IBrowsable.GetBrowsableType() { return ((IBrowsable)s_Implementation).GetBrowsableType(); }

		IBrowsableCollection IBrowsable.GetRelatedObjects(
			string[] relationNames,
			IBrowsingFilter filter,
			IBrowsingSorter sorter,
			string[] preloadAttributes,
			BrowsableCollectionBehavior collectionBehavior)
		{
			return ((IBrowsable)s_Implementation).GetRelatedObjects(relationNames, filter, sorter, preloadAttributes, collectionBehavior);
		}

		#endregion IBrowsable interface

		#region ITransparentTextProxy interface

		IBrowsable ITransparentTextProxy.Category { get { return ((ITransparentTextProxy)s_Implementation).Category; } }
		bool ITransparentTextProxy.IsFormatted { get { return ((ITransparentTextProxy)s_Implementation).IsFormatted; } }
		bool ITransparentTextProxy.IsReadOnly { get { return ((ITransparentTextProxy)s_Implementation).IsReadOnly; } }

		/// <summary>
		/// A null culture is passed on unchanged; the attribute-based implementation treats it as
		/// the invariant culture.
		/// </summary>
		string ITransparentTextProxy.GetText(CultureInfo cultureInfo)
		{
			return ((ITransparentTextProxy)s_Implementation).GetText(cultureInfo);
		}

		IEnumerable<KeyValuePair<CultureInfo, string>> ITransparentTextProxy.GetTexts(IEnumerable<CultureInfo> culturesToCheck, bool returnDefaults)
		{
			return ((ITransparentTextProxy)s_Implementation).GetTexts(culturesToCheck, returnDefaults);
		}

		void ITransparentTextProxy.SetText(CultureInfo cultureInfo, string text)
		{
			((ITransparentTextProxy)s_Implementation).SetText(cultureInfo, text);
		}

		void ITransparentTextProxy.SetTexts(IEnumerable<KeyValuePair<CultureInfo, string>> texts)
		{
			((ITransparentTextProxy)s_Implementation).SetTexts(texts);
		}

		bool ITransparentTextProxy.IsDefaultText(CultureInfo cultureInfo)
		{
			return ((ITransparentTextProxy)s_Implementation).IsDefaultText(cultureInfo);
		}

		/// <summary>
		/// The attribute-based implementation throws NotSupportedException here and in every
		/// open-link member, so these calls only succeed with the other implementation.
		/// </summary>
		int ITransparentTextProxy.AddToFixedList(Siemens.Automation.Basics.Browsing.IBrowsable browsable)
		{
			return ((ITransparentTextProxy)s_Implementation).AddToFixedList(browsable);
		}

		string ITransparentTextProxy.GetOpenLink(Siemens.Automation.Basics.Browsing.IBrowsable source, string domaintype, Siemens.Automation.Basics.Browsing.IBrowsable destination)
		{
			return ((ITransparentTextProxy)s_Implementation).GetOpenLink(source, domaintype, destination);
		}

		IEnumerable<KeyValuePair<string, Siemens.Automation.Basics.Browsing.IBrowsable>> ITransparentTextProxy.ResolveOpenLink(Siemens.Automation.Basics.Browsing.IBrowsable source, IEnumerable<KeyValuePair<string, string>> domainTypeToOpenLink)
		{
			return ((IOpenLinkSupport)s_Implementation).ResolveOpenLink(source, domainTypeToOpenLink);
		}

		#endregion ITransparentTextProxy interface

		#region IPropertyContainer interface

		IPropertyAdapter IPropertyContainer.this[string name] { get { return ((IPropertyContainer)s_Implementation)[name]; } }

		IList<string> IPropertyContainer.Properties { get { return ((IPropertyContainer)s_Implementation).Properties; } }

		/// <summary>
		/// Handlers are attached to the implementation's event rather than stored here; the
		/// attribute-based implementation's accessors are empty, so handlers added through it are
		/// never called.
		/// </summary>
		event EventHandler IPropertyContainer.ObjectChanged
		{
			add { ((IPropertyContainer)s_Implementation).ObjectChanged += value; }
			remove { ((IPropertyContainer)s_Implementation).ObjectChanged -= value; }
		}

		#endregion IPropertyContainer interface

		#region IOpenLinkSupport interface

		IEnumerable<KeyValuePair<string, Siemens.Automation.Basics.Browsing.IBrowsable>> IOpenLinkSupport.ResolveOpenLink(Siemens.Automation.Basics.Browsing.IBrowsable source, IEnumerable<KeyValuePair<string, string>> relationToOpenLink)
		{
			return ((ITransparentTextProxy)s_Implementation).ResolveOpenLink(source, relationToOpenLink);
		}

		string IOpenLinkSupport.GetOpenLink(Siemens.Automation.Basics.Browsing.IBrowsable source, string relation, Siemens.Automation.Basics.Browsing.IBrowsable destination)
		{
			return ((IOpenLinkSupport)s_Implementation).GetOpenLink(source, relation, destination);
		}

		#endregion IOpenLinkSupport interface

		#region IServiceProvider interface

		/// <summary>
		/// Services are resolved by the implementation. For the attribute-based one the object
		/// returned is that implementation itself, not this proxy, so it compares unequal to the
		/// proxy by reference.
		/// </summary>
		object IServiceProvider.GetService(System.Type serviceType)
		{
			return ((IServiceProvider)s_Implementation).GetService(serviceType);
		}

		#endregion IServiceProvider interface

		#region ICommonObjectIdSupport interface

		/// <summary>
		/// Grouped with the object id members because the id support works from the same working
		/// context as the implementation.
		/// </summary>
		Siemens.Automation.Basics.IWorkingContext Siemens.Automation.Basics.IWorkingContextProvider.WorkingContext
		{
			get { return ((Siemens.Automation.Basics.IWorkingContextProvider)s_Implementation).WorkingContext; }
		}

		string ICommonObjectIdSupport.ResolverDlcId { get { return ((ICommonObjectIdSupport)s_Implementation).ResolverDlcId; } }

		/// <summary>
		/// The returned object and the bytes written to the writer both come from the
		/// implementation; this proxy adds nothing to the id.
		/// </summary>
		object ICommonObjectIdSupport.WriteId(object commonObject, CommonObjectIdFormat format, ICommonObjectIdWriter writer)
		{
			return ((ICommonObjectIdSupport)s_Implementation).WriteId(commonObject, format, writer);
		}

		#endregion ICommonObjectIdSupport interface
	}
}
