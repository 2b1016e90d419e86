/*
 * Stores the localized text of one property as a CoreTextAttribute kept under a named attribute of
 * a generic attribute set, and serves it through the transparent-text, browsing, property, service
 * and object-id interfaces. Reads fall back to a default text when the attribute or a culture's
 * entry is missing; the default comes from the owning core object's IPropertyAccess, or is empty
 * when the relation info says to use GetRelatedObjects. Writes create the attribute lazily, only
 * when the new text differs from the default, and every change is written back through the
 * attribute-set setter. Relation and open-link features throw NotSupportedException, and the
 * browsing members return fixed values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.CommonObjectIdService;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;
using Siemens.Automation.DataExchange;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.Basics;

using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization
{
	/// <summary>
	/// Implementation without a core text object: holds TTPRelationInfo, GenericAttributeSet, string, ICoreObject
	/// </summary>
	internal class TtpCoreTextAttributeImplementation : ITtpImplementation, ITransparentTextProxy, IBrowsable, IServiceProvider, IPropertyContainer, ICommonObjectIdSupport, IWorkingContextProvider, IOpenLinkSupport
	{
		#region Constants

		/// <summary>
		/// Id of the command processor dlc
		/// </summary>
		private const string s_CommandProcessorString = "Siemens.Automation.CommonServices.CommandProcessor";

		#endregion Constants

		#region Fields

		/// <summary>
		/// The relation info decides where default texts come from and is written into the object
		/// id; the category is attached to every attribute this class creates or accepts.
		/// </summary>
		private readonly TTPRelationInfo s_RelationInfo;
		private readonly IGenericAttributeSet s_AttributeSet;
		private readonly string s_AttributeName;
		private readonly ICoreObject s_Category;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// The core object of the attribute set is required because the parent, working context,
		/// read-only state and default texts are all reached through it. An empty attribute name
		/// throws ArgumentNullException as well.
		/// </summary>
		internal TtpCoreTextAttributeImplementation(
			TTPRelationInfo relationInfo,
			IGenericAttributeSet attributeSet,
			string attributeName,
			ICoreObject category)
		{
			if (attributeSet == null)
				throw new ArgumentNullException("attributeSet");

			if (string.IsNullOrEmpty(attributeName))
				throw new ArgumentNullException("attributeName");

			if (category == null)
				throw new ArgumentNullException("category");
			
			if (attributeSet.CoreObject == null)
				throw new ArgumentException("Attribute set has no associated core object!");

			s_RelationInfo = relationInfo;
			s_AttributeSet = attributeSet;
			s_AttributeName = attributeName;
			s_Category = category;
		}

		#endregion Constructors

		#region Internal properties

		/// <summary>
		/// Read from the attribute set on each access rather than cached, so it always reflects the
		/// set's current core object.
		/// </summary>
		private ICoreObject CoreParent { get { return  s_AttributeSet.CoreObject; } }

		private IWorkingContext WorkingContext { get { return CoreParent.WorkingContext; } }

		/// <summary>
		/// Loads the command processor by its id through the working context's DLC manager on every
		/// access; the 'as' cast yields null if the loaded object is not an ICommandProcessor.
		/// </summary>
		private ICommandProcessor CommandProcessor { get { return (WorkingContext.DlcManager.Load(s_CommandProcessorString) as ICommandProcessor); } }

		/// <summary>
		/// The getter fetches the attribute again on each use and yields null if it is absent or of
		/// another type. Because callers edit a CoreTextAttribute and then assign it, the setter is
		/// what stores the change in the attribute set.
		/// </summary>
		private CoreTextAttribute CoreTextAttribute
		{
			get { return s_AttributeSet.GetAttribute(s_AttributeName) as CoreTextAttribute; }
			set { s_AttributeSet.SetAttribute(s_AttributeName, value); }
		}

		#endregion Internal properties

		#region ITransparentTextProxy interface

		IBrowsable ITransparentTextProxy.Category { get { return s_Category as IBrowsable; } }
		bool ITransparentTextProxy.IsFormatted { get { return false; } }
		/// <summary>
		/// True if either the parent object or its persistence is read-only.
		/// </summary>
		bool ITransparentTextProxy.IsReadOnly { get { return CoreParent.IsReadOnly || CoreParent.Persistence.IsReadOnly; } }

		/// <summary>
		/// A null culture is treated as the invariant culture. Example: with no stored attribute
		/// the result is the empty string, not the default; with an attribute lacking an entry for
		/// the culture the default text is returned.
		/// </summary>
		string ITransparentTextProxy.GetText(CultureInfo cultureInfo)
		{
			if (cultureInfo == null)
				cultureInfo = CultureInfo.InvariantCulture;

			if (CoreTextAttribute == null)
				return string.Empty;

			if (CoreTextAttribute[cultureInfo] == null)
				return GetDefaultText(cultureInfo);
			
			return CoreTextAttribute[cultureInfo];
		}

		/// <summary>
		/// Without a stored attribute, returnDefaults true yields one default text per requested
		/// culture and false yields an empty list. With an attribute, cultures whose stored text
		/// counts as default are skipped when returnDefaults is false; for example, with
		/// UseGetRelatedObjects set, a culture with no entry is skipped, while an entry holding a
		/// non-empty text is kept.
		/// </summary>
		IEnumerable<KeyValuePair<CultureInfo, string>> ITransparentTextProxy.GetTexts(IEnumerable<CultureInfo> culturesToCheck, bool returnDefaults)
		{
			if (culturesToCheck == null)
				throw new ArgumentNullException("culturesToCheck");

			CoreTextAttribute coreText = CoreTextAttribute;
			List<KeyValuePair<CultureInfo, string>> result;

			if (coreText == null)
			{
				if (returnDefaults)
				{
					result = new List<KeyValuePair<CultureInfo, string>>();
					foreach (CultureInfo cultureInfo in culturesToCheck)
					{
						string text = GetDefaultText(cultureInfo);
						result.Add(new KeyValuePair<CultureInfo, string>(cultureInfo, text));
					}
				}
				else
				{
					result = new List<KeyValuePair<CultureInfo, string>>(0);
				}
			}
			else
			{
				result = new List<KeyValuePair<CultureInfo, string>>();
				foreach (CultureInfo cultureInfo in culturesToCheck)
				{
					if (!returnDefaults && ((ITransparentTextProxy)this).IsDefaultText(cultureInfo))
						continue;

					string text = coreText[cultureInfo];

					if (text == null)
						text = GetDefaultText(cultureInfo);

					result.Add(new KeyValuePair<CultureInfo, string>(cultureInfo, text));
				}
			}
			return result;
		}

		/// <summary>
		/// Setting a default text while no attribute exists is a no-op, so no attribute is created
		/// just to hold a default; a null text without an attribute always counts as default. The
		/// category check runs before the text is assigned, so a mismatched category throws before
		/// anything changes.
		/// </summary>
		void ITransparentTextProxy.SetText(CultureInfo cultureInfo, string text)
		{
			CoreTextAttribute coreTextAttribute = CoreTextAttribute;

			if (coreTextAttribute == null)
			{
				if (IsDefaultText(cultureInfo, text))
					return;

				coreTextAttribute = CreateCoreTextAttribute();
			}

			CheckAndSetTextCategory(coreTextAttribute);
			coreTextAttribute[cultureInfo] = text;
			CoreTextAttribute = coreTextAttribute;
		}

		/// <summary>
		/// The input is copied to a list because it is enumerated twice, once for the default check
		/// and once to build the attribute; an empty input returns without touching storage.
		/// Duplicate cultures are applied in order, so the last pair for a culture wins.
		/// </summary>
		void ITransparentTextProxy.SetTexts(IEnumerable<KeyValuePair<CultureInfo, string>> texts)
		{
			List<KeyValuePair<CultureInfo, string>> textList = new List<KeyValuePair<CultureInfo, string>>(texts);

			if (textList.Count == 0)
				return;

			CoreTextAttribute coreTextAttribute = CoreTextAttribute;

			if (coreTextAttribute == null)
			{
				if (ContainsOnlyDefaultTexts(textList))
					return;

				coreTextAttribute = CreateCoreTextAttribute(textList);
			}
			else
			{
				// An existing attribute is not edited in place: a new one is built from its
				// contents plus the new texts and then assigned, and that new one is given this
				// instance's category.
				coreTextAttribute = CreateCoreTextAttribute(coreTextAttribute, textList);
			}

			CoreTextAttribute = coreTextAttribute;
		}

		bool ITransparentTextProxy.IsDefaultText(CultureInfo cultureInfo)
		{
			return IsDefaultText(cultureInfo, null);
		}

		/// <summary>
		/// This storage keeps plain text only, so referenced objects and open links cannot be
		/// represented.
		/// </summary>
		int ITransparentTextProxy.AddToFixedList(Siemens.Automation.Basics.Browsing.IBrowsable browsable)
		{
			throw new NotSupportedException("CoreTextAttribute does not support referenced objects!");
		}

		string ITransparentTextProxy.GetOpenLink(Siemens.Automation.Basics.Browsing.IBrowsable source, string domaintype, Siemens.Automation.Basics.Browsing.IBrowsable destination)
		{
			throw new NotSupportedException("CoreTextAttribute does not support referenced objects!");
		}

		IEnumerable<KeyValuePair<string, Siemens.Automation.Basics.Browsing.IBrowsable>> IOpenLinkSupport.ResolveOpenLink(Siemens.Automation.Basics.Browsing.IBrowsable source, IEnumerable<KeyValuePair<string, string>> relationToOpenLink)
		{
			throw new NotSupportedException("CoreTextAttribute does not support referenced objects!");
		}

		string IOpenLinkSupport.GetOpenLink(Siemens.Automation.Basics.Browsing.IBrowsable source, string relation, Siemens.Automation.Basics.Browsing.IBrowsable destination)
		{
			throw new NotSupportedException("CoreTextAttribute does not support referenced objects!");
		}

		IEnumerable<KeyValuePair<string, Siemens.Automation.Basics.Browsing.IBrowsable>> ITransparentTextProxy.ResolveOpenLink(Siemens.Automation.Basics.Browsing.IBrowsable source, IEnumerable<KeyValuePair<string, string>> domainTypeToOpenLink)
		{
			throw new NotSupportedException("CoreTextAttribute does not support referenced objects!");
		}
		#endregion ITransparentTextProxy interface

		#region IPropertyContainer interface

		/// <summary>
		/// A new adapter is created on every index access and is handed the command processor
		/// looked up at that moment.
		/// </summary>
		IPropertyAdapter IPropertyContainer.this[string name] { get { return new TTPPropertyAdapter(this, name, CommandProcessor);  } }

		IList<string> IPropertyContainer.Properties
		{
			get { throw new NotSupportedException("CoreTextAttribute based transparent text proxy does not support IPropertyAdapter.Indexer!"); }
		}

		/// <summary>
		/// No change notifications are raised by this implementation, so subscribing has no effect.
		/// </summary>
		event EventHandler IPropertyContainer.ObjectChanged { add { } remove { } }

		#endregion IPropertyContainer interface

		#region IBrowsable interface

		bool IBrowsable.IsLink { get { return false; } }
		bool IBrowsable.IsDeleted { get { return false; } }
		bool IBrowsable.SupportsMultiRelationQuery{ get { return false; } }
		
		IBrowsableTypeInfo IBrowsable.GetBrowsableType() { return new BrowsableTypeInfo("Siemens.Automation.ObjectFrame.TextBrowsable"); }

		/// <summary>
		/// There are no related objects, so null is returned instead of an empty collection.
		/// </summary>
		IBrowsableCollection IBrowsable.GetRelatedObjects(string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior)
		{
			return null;
		}

		#endregion IBrowsable interface

		#region IServiceProvider interface

		/// <summary>
		/// The same object answers for six interface types; any other type, including
		/// IServiceProvider itself, gives null.
		/// </summary>
		object IServiceProvider.GetService(System.Type serviceType)
		{
			if (serviceType == typeof(ITransparentTextProxy))
				return this;
			if (serviceType == typeof(IOpenLinkSupport))
				return this;
			if (serviceType == typeof(IBrowsable))
				return this;
			if (serviceType == typeof(IPropertyContainer))
				return this;
			if (serviceType == typeof(ICommonObjectIdSupport))
				return this;
			if (serviceType == typeof (IWorkingContextProvider))
				return this;

			return null;
		}

		#endregion IServiceProvider interface

		#region ICommonObjectIdSupport interface

		IWorkingContext IWorkingContextProvider.WorkingContext
		{
			get { return WorkingContext; }
		}

		string ICommonObjectIdSupport.ResolverDlcId { get { return "Siemens.Welrator.Hmi.Utah.Common.Services.HmiCommonObjectIdService"; } }

		/// <summary>
		/// Writes a fixed sequence: an Int16 header of zero, a flags byte marking a string-valued
		/// transparent text proxy (plus the GetRelatedObjects flag when the relation info requests
		/// it), then the relation name. The commonObject and format arguments are not used, and the
		/// returned object is the parent core object.
		/// </summary>
		object ICommonObjectIdSupport.WriteId(object commonObject, CommonObjectIdFormat format, ICommonObjectIdWriter writer)
		{
			if (writer == null)
				throw new ArgumentNullException("writer");

			// write header with length 0
			writer.WriteInt16(0);

			// write parameter flags
			ParameterFlags flags = ParameterFlags.String | ParameterFlags.TransparentTextProxy;
			if (s_RelationInfo.UseGetRelatedObjects)
				flags |= ParameterFlags.TTPUseGetRelatedObjects;

			writer.WriteByte((byte)flags);

			// write relation name
			writer.WriteString(s_RelationInfo.RelationName);

			return CoreParent;
		}

		#endregion ICommonObjectIdSupport interface

		#region Private methods

		/// <summary>
		/// When UseGetRelatedObjects is set, the default is the empty string without asking the
		/// parent; otherwise any result other than Successfull throws InvalidOperationException
		/// instead of returning a partial text.
		/// </summary>
		private string GetDefaultText(CultureInfo culture)
		{
			if (s_RelationInfo.UseGetRelatedObjects)
				return string.Empty;

			PropertyResults result;
			string text = CoreParent.GetHmiBaseObject<IPropertyAccess>().GetDefaultText(s_RelationInfo.RelationName, out result, culture);

			if (result != PropertyResults.Successfull)
				throw new InvalidOperationException("The default value for property <" + s_RelationInfo.RelationName + "> can not be found!");

			return text;
		}

		/// <summary>
		/// An attribute without a category for the parent adopts this instance's category; one with
		/// a different category throws. The comparison is by reference, since both operands are
		/// interfaces.
		/// </summary>
		private void CheckAndSetTextCategory(CoreTextAttribute coreTextAttribute)
		{
			ICoreObject coreObject = coreTextAttribute.GetCategory(CoreParent);
			if (coreObject == null)
			{
				coreTextAttribute.UseCategory(s_Category);
			}
			else if (coreObject != s_Category)
			{
				throw new InvalidOperationException("Wrong text category is used. Expected:" + s_Category + " Got:" + coreObject);
			}
		}

		/// <summary>
		/// Stops at the first non-default text; an empty sequence counts as all-default.
		/// </summary>
		private bool ContainsOnlyDefaultTexts(IEnumerable<KeyValuePair<CultureInfo, string>> texts)
		{
			foreach (KeyValuePair<CultureInfo, string> keyValuePair in texts)
			{
				if (!IsDefaultText(keyValuePair.Key, keyValuePair.Value))
					return false;
			}
			return true;
		}

		/// <summary>
		/// A null text with no stored attribute is default. With UseGetRelatedObjects set, only a
		/// null or empty argument is default. Otherwise, if an attribute exists, the argument is
		/// replaced by the stored text for the culture, so the stored value is what gets checked;
		/// any lookup result other than Successfull throws.
		/// </summary>
		private bool IsDefaultText(CultureInfo culture, string text)
		{
			if ((text == null) && (CoreTextAttribute == null))
				return true;

			if (s_RelationInfo.UseGetRelatedObjects)
				return string.IsNullOrEmpty(text);

			if (CoreTextAttribute != null)
				text = CoreTextAttribute[culture];

			PropertyResults result;
			bool deleteDefault = CoreParent.GetHmiBaseObject<IPropertyAccess>().IsDefaultText(s_RelationInfo.RelationName, text, out result, culture);

			if (result != PropertyResults.Successfull)
				throw new InvalidOperationException("The default value for property <" + s_RelationInfo.RelationName + "> can not be found!");

			return deleteDefault;
		}

		/// <summary>
		/// The category is attached before any text is added, so attributes built here pass the
		/// category check in SetText.
		/// </summary>
		private CoreTextAttribute CreateCoreTextAttribute(IEnumerable<KeyValuePair<CultureInfo, string>> texts = null)
		{
			// Create core text attribute
			CoreTextAttribute result = new CoreTextAttribute();
			result.UseCategory(s_Category);

			// Add translations
			if (texts != null)
				foreach (KeyValuePair<CultureInfo, string> keyValuePair in texts)
					result[keyValuePair.Key] = keyValuePair.Value;

			return result;
		}

		/// <summary>
		/// Copies the default text, default culture, default formatted text, and each culture's
		/// plain and formatted text, then overlays the new texts. Overlaid cultures get a new plain
		/// text but keep the copied formatted text.
		/// </summary>
		private CoreTextAttribute CreateCoreTextAttribute(CoreTextAttribute coreTextAttribute, IEnumerable<KeyValuePair<CultureInfo, string>> texts = null)
		{
			// Create core text attribute
			CoreTextAttribute result = new CoreTextAttribute();
			result.DefaultFormattedText = coreTextAttribute.DefaultFormattedText;
			result.DefaultCulture = coreTextAttribute.DefaultCulture;
			result.DefaultText = coreTextAttribute.DefaultText;
			result.UseCategory(s_Category);

			// Add translations
			foreach (CultureInfo cultureInfo in coreTextAttribute.GetAllCultures())
			{
				result[cultureInfo] = coreTextAttribute[cultureInfo];
				result.SetFormattedText(cultureInfo, coreTextAttribute.GetFormattedText(cultureInfo));
			}
			if (texts != null)
			{
				foreach (KeyValuePair<CultureInfo, string> keyValuePair in texts)
					result[keyValuePair.Key] = keyValuePair.Value;
			}
			return result;
		}
		#endregion Private methods
	}
}
