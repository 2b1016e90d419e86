using System;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Cloneable = System.ICloneable;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
	/// <summary>
	/// Serialisierbares DataObject: Alle Formate mit serialisierbaren Daten werden unter einem Präfix gespeichert
	/// und beim Deserialisieren wieder eingelesen. Nicht serialisierbare Daten werden übergangen.
	/// </summary>
	[Serializable()]
	public sealed class UtahDataObject : DataObject, ISerializable, Cloneable
	{
		private const string SerializationPrefix = "SerializedUtahDataObject_";
		/// <summary>1st ctor ignoriert SerializationEntries</summary>
		public UtahDataObject()
		{
		}
		/// <summary>2nd ctor ignoriert SerializationEntries</summary>
		public UtahDataObject(object data)
			: base(data)
		{
		}
		/// <summary>3rd ctor ignoriert SerializationEntries</summary>
		public UtahDataObject(string format, object data)
			: base(format, data)
		{
		}
		/// <summary>4th ctor setzt Objekt aus eingelesenen SerializationEntries zusammen</summary>
		public UtahDataObject(SerializationInfo info, StreamingContext context)
		{
			// This must equal the length of SerializationPrefix (25 characters) so that the
			// substring yields the original format name; if the prefix changes, this value must
			// change too.
			const int skiplen = 25;
			if (info == null)
			{
				throw new ArgumentNullException("info");
			}
			SerializationInfoEnumerator zwe = info.GetEnumerator();
			while (zwe.MoveNext())
			{
				SerializationEntry currentse = zwe.Current;
				// Entries without the prefix are ignored, so other values in the info never become
				// formats.
				if (currentse.Name.StartsWith(SerializationPrefix))
				{
					SetData(currentse.Name.Substring(skiplen), currentse.Value);
				}
			}
		}
		/// <summary>GetObjectData serialisiert die gemerkten Objekte. Nicht serialisierbare Daten werden übergangen.</summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Passing false lists only formats stored directly, without the automatic conversions,
			// so each format is saved once under its own name.
			string[] lw = GetFormats(false);
			if (info == null)
			{
				throw new ArgumentNullException("info");
			}
			foreach (string currentkey in lw)
			{
				object currentdata = GetData(currentkey);
				// Data whose type is not marked serializable is dropped here instead of being
				// added to the info.
				if (currentdata != null && !currentdata.GetType().IsSerializable)
				{
					currentdata = null;
				}
				if (currentdata != null)
				{
					info.AddValue(SerializationPrefix + currentkey, currentdata);
				}
			}
		}
		/// <summary>Clone-Methode, die ein neues UtahDataObject mit allen vorhandenen Formaten und Daten liefert.</summary>
		public object Clone()
		{
			UtahDataObject current = new UtahDataObject();
			string[] formatstrings = GetFormats(false);
			foreach (string currentstring in formatstrings)
			{
				object currentdata = GetData(currentstring);
				// Formats without data are not copied into the new object.
				if (currentdata != null)
				{
					current.SetData(currentstring, currentdata);
				}
			}
			return current;
		}
	}
}
