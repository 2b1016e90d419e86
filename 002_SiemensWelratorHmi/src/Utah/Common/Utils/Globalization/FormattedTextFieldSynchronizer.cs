using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.FormattedText.Compression;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.Utah.Globalization.Dlc;
using Siemens.Welrator.Hmi.Utah.Globalization.FormattedText;

namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization
{
	/// <summary>
	/// Provides functions to synchronize the fields in formatted texts
	/// </summary>
	public static class FormattedTextFieldSynchronizer
	{
		#region Public functions

		/// <summary>
		/// Synchronizes the fields in given formatted texts.
		/// Only the fields of the 1st available culture will be taken into consideration.
		/// </summary>
		/// <param name="texts">Dictioanry containing formatted texts for a set of cultures</param>
		/// <param name="fields">On return contains the fields in the 1st available culture</param>
		/// <param name="modifiedLanguages">On return contains the information which of the given formatted texts are modified</param>
		/// <param name="peWorkingContext">Context of the working environment</param>
		/// <returns>On return contains true if the formatted texts are modified,otherwise false</returns>
		public static bool SynchronizeFields(
			IDictionary<CultureInfo, string> texts,
			out IList<FieldInfoIndex> fields,
			out IDictionary<CultureInfo, bool> modifiedLanguages,
			IWorkingContext peWorkingContext)
		{
			// A null dictionary is rejected before any out argument is assigned, so callers never
			// see partial results.
			if (texts == null)
			{
				throw new ArgumentNullException(nameof(texts));
			}

			var mainInfoModified = false;
			modifiedLanguages = new Dictionary<CultureInfo, bool>();

			//if the dictionary of texts is empty do not continue
			if (0 == texts.Count)
			{
				// An empty dictionary reports true with no fields; callers must handle a null
				// field list together with a true result.
				fields = null;
				return true;
			}
			//Provides safe indexing of indexablelist of cultureinfos
			IList<CultureInfo> cultureInfos = new List<CultureInfo>();
			// The keys are copied into a list so they can be addressed by position; the first key
			// in enumeration order becomes the main culture.
			foreach (CultureInfo ci in texts.Keys)
			{
				cultureInfos.Add(ci);
			}
			//Get the CultureInfo and the formatted text of the maintext
			var mainCi = cultureInfos[0];

			IList<CultureInfo> modifiedLanguageList = new List<CultureInfo>();
			// The main culture is counted as already synchronized, so fields found later in other
			// languages are also inserted into it.
			modifiedLanguageList.Add(mainCi);

			//Iterate all texts beginning with the second of them
			for (var textIndex = 1; textIndex < cultureInfos.Count; textIndex++)
			{
				//get the Culture and text from the dictionary
				var cultureInfo = cultureInfos[textIndex];
				// The field list of the main text is parsed again on every pass because earlier
				// passes may have inserted foreign fields into it.
				var formattedText = texts[cultureInfo];
				//get the list of all available fields of the 1st langugae
				var fieldInfoIndexes = GetFieldInfoIndexList(texts[mainCi], peWorkingContext);
				//Synchronize the current text to reflect the new set of fields
				if (SynchronizeFormattedText(formattedText, fieldInfoIndexes, out formattedText, out var foreignFieldInfoIndexes, peWorkingContext))
				{
					// The synchronized text replaces the entry in place, so the caller's
					// dictionary is modified.
					texts[cultureInfo] = formattedText;
					mainInfoModified = true;
					// This check is always true here, since the dictionary is created at the start
					// of the method.
					if(modifiedLanguages != null)
					{
						modifiedLanguages[cultureInfo] = true;
					}
				}
				//Calculate new foreign fieldinfos not editable in current ci's structure and insert it in the previousely synchronized texts
				if (foreignFieldInfoIndexes != null && foreignFieldInfoIndexes.Count > 0)
				{
					//Insert these new fields in previous languages and language-agnostic structure
					InsertFieldsIntoTexts(texts, foreignFieldInfoIndexes, modifiedLanguageList, peWorkingContext);
					mainInfoModified = true;
					//Additionally do a complete update of previously set languages in modifiedLanguages dictionary
					foreach (var previousModifiedLanguage in modifiedLanguageList)
					{
						if (modifiedLanguages != null)
						{
							// Every language synchronized so far received the foreign fields, so
							// each of them must be written back, not only the current one.
							modifiedLanguages[previousModifiedLanguage] = true;
						}
					}
				}

				//Add culture to the language-scope for next iteration
				modifiedLanguageList.Add(cultureInfo);
			}
			//For convenience return in synchronized property infos the updated property infos of the default pattern
			fields = GetFieldInfoIndexList(texts[mainCi], peWorkingContext);

			// Reports whether any text other than the main text changed; insertions caused by
			// foreign fields also set this through the loop above.
			return mainInfoModified;
		}

		/// <summary>
		/// Synchronizes the fields in the given formatted text and the given list of fields.
		/// Only the fields of the 1st available culture will be taken into consideration.
		/// Additionally, also the preexisting texts
		/// </summary>
		/// <param name="oldDefaultText">Formatted text to be synchronized with the list of given fields</param>
		/// <param name="coreTextLanguages">List of languages covered by given fields in formatted text</param>
		/// <param name="newDefaultText">On return contains the formatted text</param>
		/// <param name="textsAreChanged">On return contains true if the formatted text is modified</param>
		/// <param name="fields">The list of fields of the 1st language</param>
		/// <param name="peWorkingContext">The context of the language</param>
		/// <returns>On return contains true if the formatted texts is changed, otherwise false</returns>
		public static bool SynchronizeDefaultText(string oldDefaultText, IList<CultureInfo> coreTextLanguages,
			out string newDefaultText, out bool textsAreChanged,
			IList<FieldInfoIndex> fields, IWorkingContext peWorkingContext)
		{
			//Synchronize the main text to reflect the new set of fields
			var textChanged = SynchronizeFormattedText(oldDefaultText, fields, out newDefaultText,
				out var foreignFieldInfoIndexes, peWorkingContext);

			// Fields left over after matching by index are "foreign": they exist in the default
			// text but in none of the given core text languages.
			textsAreChanged = foreignFieldInfoIndexes is { Count: > 0 };
			//Synchronization of the main text yields foreignFieldInfoIndexes. These are actually fields not covered by the languages present within coreText.
			if (textsAreChanged)
			{
				//Check whether the undefined fields really belong to language defined within the project
				var availableLanguages = GetLanguageCollection(peWorkingContext.DlcManager.Load(typeof(LanguageDlc).ToString()));
				// If even one project language is missing from coreTextLanguages, the foreign
				// fields are kept, because they may belong to that language.
				foreach (var availableLanguage in availableLanguages)
				{
					if (!coreTextLanguages.Contains(availableLanguage))
					{
						//Project configuration contains a language which is not present in the coreText structure.
						//Hence, do not delete these assumed "foreign" fields as they correspond to missing language of project configuration.
						return textChanged;
					}
				}

				//Remove all given fields from the formatted text
				var defaultTextXml = new FormattedTextXml(newDefaultText);
				// The fields are deleted by id, so their ids must already be unique within the
				// default text.
				for (var fieldIndex = 0; fieldIndex < foreignFieldInfoIndexes.Count; fieldIndex++)
				{
					defaultTextXml.DeleteFieldInfo(foreignFieldInfoIndexes[fieldIndex].FieldInfo.Id);
				}

				newDefaultText = defaultTextXml.Xml;
				// Deleting fields always counts as a change, even if the earlier synchronization
				// reported none.
				textChanged = true;
			}

			return textChanged;
		}

		/// <summary>
		/// Configures the  plain given formatted text on necessity
		/// </summary>
		/// <param name="defaultText">Plain old formatted text</param>
		/// <param name="newDefaultText">On return the plain text if conditions for configuring are not met, otherwise the configured plain text</param>
		/// <param name="fields">List of field infos to configure</param>
		/// <returns>On return true is the plain text is configured with the given field infos, otherwise false</returns>
		public static bool ConfigureDefaultText(string defaultText, out string newDefaultText,
			IList<FieldInfoIndex> fields)
		{
			if (fields == null)
			{
				throw new ArgumentNullException($"{nameof(fields)}");
			}

			var textChanged = false;
			// A null or empty text is first turned into an empty formatted text so the XML wrapper
			// has a valid document to work on.
			if (String.IsNullOrEmpty(defaultText))
			{
				defaultText = FormattedTextHelper.GenerateFormattedTextFromPlainText(String.Empty);
				textChanged = true;
			}

			// With an empty list the text is returned unchanged, apart from the empty-text
			// replacement above.
			if (fields.Count > 0)
			{
				//Insert all given fields into the formatted text
				var defaultTextXml = new FormattedTextXml(defaultText);
				foreach (var fieldInfo in fields)
				{
					defaultTextXml.InsertFieldInfo(fieldInfo.FieldInfo);
				}

				defaultText = defaultTextXml.Xml;
				textChanged = true;
			}

			newDefaultText = defaultText;
			return textChanged;
		}

		/// <summary>
		/// <para>
		/// Loads the available CoreText texts into the dictionary.
		/// The noFields output argument is set if no field is available within the dictionary.
		/// </para>
		/// <para>
		/// This method gets the list of the languages from the project configuration
		/// via the Language DLC object.
		/// </para>
		/// </summary>
		/// <param name="coreText">CoreText object which will be used for reading</param>
		/// <param name="ftmlCompressionStrategy">Used strategy for compression/decompression of ftml texts</param>
		/// <param name="peWorkingContext">The working context</param>
		/// <param name="languageDlc">LanguageDLC containing the project cultures</param>
		/// <remarks>
		/// The method should be called only from framework components like Life Cycle, TIA Export,...
		/// </remarks>
		public static IDictionary<CultureInfo, string> LoadDictionaryFromCoreText(ICoreText coreText,
			IFtmlCompressionStrategy ftmlCompressionStrategy, IWorkingContext peWorkingContext,
			ILanguageDlc languageDlc)
		{
			// This overload drops the noFields result and always passes the language DLC, so no
			// persistence-culture filtering takes place.
			return LoadDictionaryFromCoreText(coreText, ftmlCompressionStrategy, out _, peWorkingContext, languageDlc);
		}

		/// <summary>
		/// <para>
		/// Loads the available CoreText texts into the dictionary.
		/// The noFields output argument is set if no field is available within the dictionary.
		/// </para>
		/// <para>
		/// This method gets the list of the languages from the language configuration
		/// object specified via the languages argument. The allowed objects are:
		/// <list type="bullet">
		/// <term>
		/// Language DLC object (<see cref="ILanguageDlc"/>)
		/// </term>
		/// <term>
		/// List of CultureInfo objects (<see cref="IList{CultureInfo}"/>)
		/// </term>
		/// </list>
		/// </para>
		/// </summary>
		/// <param name="coreText">CoreText object which will be used for reading</param>
		/// <param name="ftmlCompressionStrategy">Used strategy for compression/decompression of ftml texts</param>
		/// <param name="noFields">On return it contains true if no field is available in the core text within the project configuration, otherwise false</param>
		/// <param name="peWorkingContext">The working context</param>
		/// <param name="languages">Language DLC or the list of the CultureInfo objects</param>
		/// <remarks>
		/// The method could be called from all HMI design editors.
		/// </remarks>
		public static IDictionary<CultureInfo, string> LoadDictionaryFromCoreText(
			ICoreText coreText,
			IFtmlCompressionStrategy ftmlCompressionStrategy,
			out bool noFields,
			IWorkingContext peWorkingContext,
			object languages)
		{
			// Any object other than a language DLC or a list of cultures later raises
			// ArgumentOutOfRangeException in GetLanguageCollection.
			if (languages == null)
			{
				throw new ArgumentNullException($"{nameof(languages)}");
			}

			var textDictionary = new Dictionary<CultureInfo, string>();
			var noFieldsInDictionary = false;

			// Read project languages for synchronization
			var languagesCollection =
				languages is ILanguageDlc
					? GetLanguageCollection(languages)
					: ClearUnAvailableCultures(GetLanguageCollection(languages), coreText);
			foreach (var cultureInfo in languagesCollection)
			{
				var formattedText = HmiTextHelper.ReadCoreText(coreText, cultureInfo, true, ftmlCompressionStrategy);
				if (String.IsNullOrEmpty(formattedText))
				{
					// Missing texts become empty formatted texts, so every listed language always
					// has a parsable entry.
					formattedText = FormattedTextHelper.GenerateFormattedTextFromPlainText(String.Empty);
				}

				textDictionary.Add(cultureInfo, formattedText);
				// The flag means "fields found"; once it is set, parsing stops for the remaining
				// languages.
				if (!noFieldsInDictionary && GetFields(formattedText, peWorkingContext).Count > 0)
				{
					noFieldsInDictionary = true;
				}
			}

			// The result is inverted so that noFields is true only when no language contains a
			// field.
			noFields = !noFieldsInDictionary;

			return textDictionary;
		}

		/// <summary>
		/// Writes the given text dictionary into the given CoreText object
		/// </summary>
		/// <param name="coreText">CoreText object which will be used for writing</param>
		/// <param name="texts">Dictionary with the formatted texts</param>
		/// <param name="ftmlCompressionStrategy">Used strategy for compression/decompression of ftml texts</param>
		public static void WriteCoreTextFromDictionary(
			ICoreText coreText,
			IDictionary<CultureInfo, string> texts,
			IFtmlCompressionStrategy ftmlCompressionStrategy)
		{
			if (texts == null)
			{
				throw new ArgumentNullException($"{nameof(texts)}");
			}

			// A null dictionary for languagesToModify means every language is written.
			WriteCoreTextFromDictionary(coreText, texts, null, ftmlCompressionStrategy);
		}

		/// <summary>
		/// Writes the given text dictionary into the given CoreText object.
		/// It writes only texts for languages in <paramref name="languagesToModify"/> where modification is set to true.
		/// </summary>
		/// <param name="coreText">CoreText object which will be used for writing</param>
		/// <param name="texts">Dictionary with the formatted texts</param>
		/// <param name="languagesToModify">Dictionary that decides which language is to be modified.</param>
		/// <param name="ftmlCompressionStrategy">Used strategy for compression/decompression of ftml texts</param>
		public static void WriteCoreTextFromDictionary(
			ICoreText coreText,
			IDictionary<CultureInfo, string> texts,
			IDictionary<CultureInfo, bool> languagesToModify,
			IFtmlCompressionStrategy ftmlCompressionStrategy)
		{
			if (texts == null)
			{
				throw new ArgumentNullException($"{nameof(texts)}");
			}

			// Write the texts to the CoreText
			foreach (var textPair in texts)
			{
				// A language that is missing from languagesToModify, or marked false, is skipped
				// and its stored text stays unchanged.
				if (null == languagesToModify
				    || (languagesToModify.TryGetValue(textPair.Key, out var modification) && modification))
				{
					HmiTextHelper.WriteCoreText(coreText, textPair.Value, textPair.Key, true, ftmlCompressionStrategy);
				}
			}
		}

		#endregion

		#region Private functions

		/// <summary>
		/// Synchronizes the fields in the given formatted text and the given list of fields
		/// </summary>
		/// <param name="formattedText">Formatted text to be synchronized with the list of given fields</param>
		/// <param name="fields">List of fields</param>
		/// <param name="synchronizedFormattedText">On return contains the synchronized formatted text</param>
		/// <param name="newFields">On return contains the elements of the given list of @fields which are not used in the text</param>
		/// <param name="peWorkingContext">The context of the language</param>
		/// <returns>On return contains true if the formatted text is changed otherwise false</returns>
		private static bool SynchronizeFormattedText(string formattedText,
			IList<FieldInfoIndex> fields, out string synchronizedFormattedText,
			out IList<FieldInfoIndex> newFields, IWorkingContext peWorkingContext)
		{
			// The ids of the reference fields are recorded before the loops below change the list,
			// for the later check against foreign ids.
			var oldFieldIds = new List<string>();
			foreach (var fieldInfoIndex in fields)
			{
				oldFieldIds.Add(fieldInfoIndex.FieldInfo.Id.ToString());
			}

			var textChanged = false;
			//Initialize output argument
			synchronizedFormattedText = formattedText;
			var textXml = new FormattedTextXml(formattedText);
			// Field references and keywords are inverted into negative indexes so that
			// replacements cannot clash with indexes that are still in use.
			textXml.InvertFieldReferenceIndexes();
			textXml.InvertKeywords();

			var newFieldInfoIndexes = GetFieldInfoIndexList(formattedText, peWorkingContext);
			var newFieldIds = new List<string>();
			foreach (var fieldInfoIndex in newFieldInfoIndexes)
			{
				newFieldIds.Add(fieldInfoIndex.FieldInfo.Id.ToString());
			}

			// This iterates over a copy because matched entries are removed from
			// newFieldInfoIndexes inside the loop.
			foreach (var newFieldInfoIndex in new List<FieldInfoIndex>(newFieldInfoIndexes))
			{
				var fieldIndex = -1;
				foreach (var fieldInfoIndex in fields)
				{
					fieldIndex++;

					//The index is compared. It became to complex to handle it in any other way.
					if (fieldInfoIndex.Index == newFieldInfoIndex.Index)
					{
						var newFieldInfo = fields[fieldIndex].FieldInfo;
						// The index is expected in the form "prefix:number"; without a colon this
						// throws IndexOutOfRangeException.
						var newIndex = newFieldInfoIndex.Index.Split(new char[] {':'})[1];

						//Replacing process
						var xmlBeforeReplace = textXml.Xml;
						if (!newFieldInfoIndex.FieldInfo.IsKeyword)
						{
							// The "-" prefix refers to the inverted index created above.
							textXml.ReplaceFieldInfoByIndex($"-{newIndex}", newFieldInfo);
						}
						else
						{
							textXml.ReplaceFieldInfoByKeyword($"-{newIndex}", newFieldInfo);
						}

						if (textXml.Xml != xmlBeforeReplace)
						{
							textChanged = true;
						}

						// This removes the matched reference field from the caller's list, so on
						// return that list holds only the unmatched fields.
						fields.RemoveAt(fieldIndex); // remove the old fieldInfoIndex
						newFieldInfoIndexes.Remove(newFieldInfoIndex);
						// Only the first matching index is used; the break is needed because the
						// list was just changed.
						break;
					}
				}
			}

			foreach (var fieldInfoIndex in fields)
			{
				var fieldInfo = fieldInfoIndex.FieldInfo;
				var fieldInfoId = fieldInfo.Id.ToString();
				// An unmatched reference field whose id is already used in this text gets a free
				// id, so inserting it cannot duplicate an id.
				if (newFieldIds.Contains(fieldInfoId))
				{
					var freeFieldInfoId = FormattedTextHelper.CreateNewId(newFieldIds);
					var newFieldInfoId = freeFieldInfoId.ToString();
					textXml.ReplaceFieldId(fieldInfoId, newFieldInfoId);
					ReplaceIdInList(newFieldInfoIndexes, fieldInfoId, freeFieldInfoId);
					fieldInfoId = newFieldInfoId;
				}

				textXml.InsertFieldInfo(fieldInfo);
				newFieldIds.Add(fieldInfoId);
				textChanged = true;
			}

			if (textChanged)
			{
				//Invert again for the PE.
				textXml.NormalizeFieldReferenceIndexes();
				textXml.NormalizeKeywords();
				//go through the new fields to change fields from foreign project
				foreach (var newFieldInfo in newFieldInfoIndexes)
				{
					var newFieldInfoId = newFieldInfo.FieldInfo.Id.ToString();
					// Leftover fields whose id collides with a reference id get a new id in the
					// list only, not in the text, so later insertion does not clash.
					if (oldFieldIds.Contains(newFieldInfoId))

					{
						//the id from the foreign project (change it)
						var freeNewFieldInfoId = FormattedTextHelper.CreateNewId(oldFieldIds);
						ReplaceIdInList(newFieldInfoIndexes, newFieldInfoId, freeNewFieldInfoId);
						// The new id is added so that later collisions in this loop do not receive
						// the same free id.
						oldFieldIds.Add(freeNewFieldInfoId.ToString()); //add the new id not the old id!!

					}
				}

				synchronizedFormattedText = textXml.Xml;
			}

			newFields = newFieldInfoIndexes;

			return textChanged;
		}

		/// <summary>
		/// Insert the FieldDefinitions to the given languages
		/// </summary>
		/// <param name="texts">Dictionary containing the formatted texts</param>
		/// <param name="fields">List of FieldInfoIndexes used in the formatted text</param>
		/// <param name="languagesToUpdate">Languages containing the formatted texts</param>
		/// <param name="peWorkingContext">The working context</param>
		private static void InsertFieldsIntoTexts(
			IDictionary<CultureInfo, string> texts, IList<FieldInfoIndex> fields, ICollection<CultureInfo> languagesToUpdate, IWorkingContext peWorkingContext)
		{
			foreach (var fieldIndex in fields)
			{
				var fieldInfo = fieldIndex.FieldInfo;
				var fieldId = fieldInfo.Id.ToString();

				foreach (var cultureInfo in languagesToUpdate)
				{
					// Existing ids are read again for each language because every language may
					// number its fields differently.
					var fieldInfoIndexes = GetFieldInfoIndexList(texts[cultureInfo], peWorkingContext);
					IList<string> existingFieldIds = new List<string>();
					
					foreach (var fieldInfoIndex in fieldInfoIndexes)
					{
						existingFieldIds.Add(fieldInfoIndex.FieldInfo.Id.ToString());
					}

					var textXml = new FormattedTextXml(texts[cultureInfo]);
					//Update the id if the id already exists
					var fieldInfoId = fieldInfo.Id;
					if (existingFieldIds.Contains(fieldId))
					{
						var newFieldId = FormattedTextHelper.CreateNewId(existingFieldIds);
						// The shared field info is changed only for this insertion and restored
						// below, so the next language sees the original id.
						fieldInfo.Id = newFieldId;
					}

					existingFieldIds.Add(fieldInfo.Id.ToString());
					textXml.InsertFieldInfo(fieldInfo);
					if (fieldInfo.Id != fieldInfoId)
					{
						//Set the field info to the original again
						fieldInfo.Id = fieldInfoId;
					}

					// Each field insertion parses and rewrites the text once, so the cost grows
					// with fields × languages.
					texts[cultureInfo] = textXml.Xml;
				}
			}
		}

		/// <summary>
		/// Gets the field info index list of a formatted text
		/// </summary>
		/// <param name="formattedTextXml">Formatted text</param>
		/// <param name="peWorkingContext">The context of the language</param>
		/// <returns>Return the list of the field info indexes used in the given formatted text</returns>
		private static IList<FieldInfoIndex> GetFieldInfoIndexList(string formattedTextXml, IWorkingContext peWorkingContext)
		{
			// A new parser and generator are created for every call; the result reflects only the
			// string that was passed in.
			var formattedTextParser = new FormattedTextParser(peWorkingContext);
			var generator = new GetFieldInfoIndexesGenerator();
			formattedTextParser.Parse(formattedTextXml, generator);
			return generator.FieldInfoIndexes;
		}

		/// <summary>
		/// Gets the field infos of a formatted text
		/// </summary>
		/// <param name="formattedText">Formatted text</param>
		/// <param name="peWorkingContext">The context of the language</param>
		/// <returns>Return the list of the field infos used in the given formatted text</returns>
		private static IList<IFieldInfo> GetFields(string formattedText, IWorkingContext peWorkingContext)
		{
			var formattedTextParser = new FormattedTextParser(peWorkingContext);
			var generator = new GetFieldInfosGenerator();
			formattedTextParser.Parse(formattedText, generator);
			return generator.FieldInfos;
		}

		/// <summary>
		/// Replace the id of the fieldInfoIndex in the list
		/// </summary>
		/// <param name="list">List of the field info indexes</param>
		/// <param name="oldId">Old id of the field info</param>
		/// <param name="newId">New id</param>
		private static void ReplaceIdInList(IList<FieldInfoIndex> list, string oldId, int newId)
		{
			foreach (var fieldInfoIndex in list)
			{
				if (fieldInfoIndex.FieldInfo.Id.ToString() == oldId)
				{
					fieldInfoIndex.FieldInfo.Id = newId;
					// Only the first entry with a matching id is renamed.
					break;
				}
			}
		}

		/// <summary>
		/// Gets the language collection from the given languages
		/// </summary>
		/// <param name="languages">Language Dlc or Language collection</param>
		/// <returns>Language collection which is based in the given languages</returns>
		/// <exception cref="ArgumentOutOfRangeException">
		/// Languages has invalid type other than (ILanguageDlc and IList)
		/// </exception>
		private static IList<CultureInfo> GetLanguageCollection(object languages)
		{
			if (languages is IList<CultureInfo> languageCollection)
			{
				return languageCollection;
			}

			if (languages is ILanguageDlc languageDlc)
			{
				// The DLC languages are copied into a new list, while a list passed in is returned
				// as the same instance.
				return new List<CultureInfo>(languageDlc.ProjectLanguages);
			}

			throw new ArgumentOutOfRangeException($"{nameof(languages)}");
		}

		/// <summary>
		/// Remove all cultures from dictionary that are not used as a "persistence culture" in the current CoreText context
		/// </summary>
		/// <param name="allLanguageCollection">All available languages form the project configuration</param>
		/// <param name="coreText">ICoreText of the textlist</param>
		/// <returns>language collection which contains only culture infos that are used in current core text context</returns>
		/// <exception cref="ArgumentOutOfRangeException">If list is empty, an ArgumentOutOfRangeException is thrown</exception>
		private static IList<CultureInfo> ClearUnAvailableCultures(IList<CultureInfo> allLanguageCollection, ICoreText coreText)
		{
			var cultureManager =
				((IServiceProvider)coreText.Context.EnvironmentRootObject).GetService(typeof(ICultureManager)) as
				ICultureManager;
			var availableCultures = new List<CultureInfo>();

			//Restrict always to the actual how text is displayed
			if (null != cultureManager)
			{
				// The result keeps the order of the persistence cultures and contains only those
				// matched by LCID; it is empty when there is no culture manager.
				foreach (var persistenceCulture in cultureManager.GetPersistenceCultures())
				{
					var language =
						allLanguageCollection.FirstOrDefault(x => x.LCID == persistenceCulture.LCID);

					if (null != language)
					{
						availableCultures.Add(language);
					}
				}
			}

			// This condition is never met, because the list is created just above; an empty list
			// is returned, not thrown.
			if (null == availableCultures)
			{
				throw new ArgumentOutOfRangeException($"{nameof(allLanguageCollection)}");
			}

			return availableCultures;
		}

		#endregion
	}
}
