// Image folder format (txt/; read by the panel runtime):
//   one file per language, named "L<language index>.txt" (L0.txt = primary language, L1.txt, ...;
//   a name that hashtable.xml can use as an element name),
//   UTF-8 without byte order mark, lines ending with "\n".
//   Line 1: "<language code>\t<language name>", e.g. "de\tDeutsch".
//   Then one line per text, ascending by TextRef: "<TextRef as decimal>\t<text>", e.g. "12\tLicht".
//   In code, name and text a backslash is written "\\", a tab "\t", a line feed "\n", a carriage
//   return "\r". Every file lists every text; a text not translated into a language carries the
//   text of language 0. Texts are written as they are, including a leading "$Invisible$" (the
//   configurator's mark for texts not shown in its text editor, e.g. file names).
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Text;

namespace Ixlavik.TouchPanel2V20.BusinessLogic
{
	/// <summary>
	/// Multi-language text table addressed by TextRef (the ushort is the index into the table).
	/// Language 0 is the primary language. A text is a system text when it was created by the
	/// system (SetSystemTextMark) rather than entered by the user.
	/// </summary>
	[Serializable]
	public class TextResourceManager : IResourceManager
	{
		/// <summary>
		/// Which texts the text editor shows, exports and cleans up. The order is that of the
		/// editor's filter list.
		/// </summary>
		public enum Filter
		{
			AllTexts,
			SystemTextsOnly,
			UserTextsOnly,
		}

		/// <summary>
		/// The texts of one TextRef, one per language (null = not translated).
		/// </summary>
		[Serializable]
		private class TextResource
		{
			public TextResource(string[] astrTexts, bool boSystemText)
			{
				m_astrTexts = astrTexts;
				m_boSystemText = boSystemText;
			}

			public TextResource Clone()
			{
				return new TextResource((string[])m_astrTexts.Clone(), m_boSystemText);
			}

			public string[] m_astrTexts;
			public bool m_boSystemText;
		}

		/// <summary>
		/// A new table has one language with empty code and name.
		/// </summary>
		public TextResourceManager(Device clDevice)
		{
			m_clDevice = clDevice;
			m_aclLanguageCodes = new ArrayList();
			m_aclLanguageCodes.Add("");
			m_aclLanguageNames = new ArrayList();
			m_aclLanguageNames.Add("");
			m_aclTexts = new ArrayList();
		}

		/// <summary>
		/// There are no built-in texts: the system texts are made by the elements
		/// (GeneralSettings.InitializeAllTexts) and marked with SetSystemTextMark.
		/// </summary>
		public void LoadStandardResources()
		{
		}

		public void UpdateAfterDeserialize(Device clDevice)
		{
			m_clDevice = clDevice;
		}

		#region Languages

		public ushort LanguageCount
		{
			get { return (ushort)m_aclLanguageCodes.Count; }
		}

		/// <summary>
		/// Language in which GetText(TextRef) shows texts.
		/// </summary>
		public ushort CurrentUILanguage
		{
			get { return m_wCurrentUILanguage; }
			set { m_wCurrentUILanguage = value; }
		}

		public string GetLanguageCode(int sdwLanguage)
		{
			return (string)m_aclLanguageCodes[sdwLanguage];
		}

		public string GetLanguageName(int sdwLanguage)
		{
			return (string)m_aclLanguageNames[sdwLanguage];
		}

		public void SetLanguageCode(int sdwLanguage, string strCode)
		{
			m_aclLanguageCodes[sdwLanguage] = strCode;
			LanguagesChanged();
		}

		public void SetLanguageName(int sdwLanguage, string strName)
		{
			m_aclLanguageNames[sdwLanguage] = strName;
			LanguagesChanged();
		}

		public string[] GetLanguageCodes()
		{
			return (string[])m_aclLanguageCodes.ToArray(typeof(string));
		}

		/// <summary>
		/// Returns the index of the language with the code, or -1.
		/// </summary>
		public int FindLanguage(string strCode)
		{
			return m_aclLanguageCodes.IndexOf(strCode);
		}

		/// <summary>
		/// Appends a language; its texts are not translated yet.
		/// </summary>
		public void AddLanguage(string strCode, string strName)
		{
			InsertLanguage(LanguageCount, strCode, strName);
		}

		/// <summary>
		/// Inserts a language at wLanguage (undo of DeleteLanguage).
		/// </summary>
		/// <param name="strLanguageCodeAndName">"code = name"</param>
		public void AddLanguage(ushort wLanguage, string strLanguageCodeAndName)
		{
			InsertLanguage(wLanguage, GetLanguageCodeFromText(strLanguageCodeAndName),
				GetLanguageNameFromText(strLanguageCodeAndName));
		}

		private void InsertLanguage(ushort wLanguage, string strCode, string strName)
		{
			m_aclLanguageCodes.Insert(wLanguage, strCode);
			m_aclLanguageNames.Insert(wLanguage, strName);
			foreach (TextResource clText in m_aclTexts)
			{
				if (clText != null)
				{
					ArrayList aclTexts = new ArrayList(clText.m_astrTexts);
					aclTexts.Insert(wLanguage, null);
					clText.m_astrTexts = (string[])aclTexts.ToArray(typeof(string));
				}
			}
			AddUndoUnit(new AddLanguageUndoUnit(this, wLanguage));
			LanguagesChanged();
		}

		/// <summary>
		/// Deletes a language with its texts. For undo, the texts that had a translation are
		/// recorded before the language itself.
		/// </summary>
		public void DeleteLanguage(ushort wLanguage)
		{
			string strCodeAndName = GetLanguageCode(wLanguage) + " = " + GetLanguageName(wLanguage);
			for (int sdwIndex = 0; sdwIndex < m_aclTexts.Count; sdwIndex++)
			{
				TextResource clText = (TextResource)m_aclTexts[sdwIndex];
				if (clText != null)
				{
					if (clText.m_astrTexts[wLanguage] != null)
					{
						AddUndoUnit(new ChangeResourceUndoUnit(this, new TextRef((ushort)sdwIndex), clText.Clone()));
					}
					ArrayList aclTexts = new ArrayList(clText.m_astrTexts);
					aclTexts.RemoveAt(wLanguage);
					clText.m_astrTexts = (string[])aclTexts.ToArray(typeof(string));
				}
			}
			m_aclLanguageCodes.RemoveAt(wLanguage);
			m_aclLanguageNames.RemoveAt(wLanguage);
			if (m_wCurrentUILanguage == wLanguage)
			{
				m_wCurrentUILanguage = 0;
			}
			else if (m_wCurrentUILanguage > wLanguage)
			{
				m_wCurrentUILanguage--;
			}
			AddUndoUnit(new DeleteLanguageUndoUnit(this, wLanguage, strCodeAndName));
			LanguagesChanged();
		}

		/// <summary>
		/// Code of a language text "code = name" (as in the CSV header).
		/// </summary>
		public static string GetLanguageCodeFromText(string strText)
		{
			int sdwPos = strText.IndexOf(" = ");
			return (sdwPos < 0) ? strText.Trim() : strText.Substring(0, sdwPos);
		}

		/// <summary>
		/// Name of a language text "code = name"; empty if there is none.
		/// </summary>
		public static string GetLanguageNameFromText(string strText)
		{
			int sdwPos = strText.IndexOf(" = ");
			return (sdwPos < 0) ? "" : strText.Substring(sdwPos + 3);
		}

		#endregion // Languages

		#region Texts

		public TextRef[] GetResources()
		{
			ArrayList aclRefs = new ArrayList();
			for (int sdwIndex = 0; sdwIndex < m_aclTexts.Count; sdwIndex++)
			{
				if (m_aclTexts[sdwIndex] != null)
				{
					aclRefs.Add(new TextRef((ushort)sdwIndex));
				}
			}
			return (TextRef[])aclRefs.ToArray(typeof(TextRef));
		}

		private TextResource GetEntry(ResourceRef clRef)
		{
			if (clRef == null || clRef.IsEmpty || clRef.ToUInt16() >= m_aclTexts.Count)
			{
				return null;
			}
			return (TextResource)m_aclTexts[clRef.ToUInt16()];
		}

		/// <summary>
		/// Returns a copy of all texts of clRef, or null.
		/// </summary>
		public object GetResource(ResourceRef clRef)
		{
			TextResource clText = GetEntry(clRef);
			return (clText == null) ? null : clText.Clone();
		}

		/// <summary>
		/// Sets or (with null) deletes all texts of clRef and records the old ones for undo.
		/// </summary>
		public void SetResource(ResourceRef clRef, object clValue)
		{
			int sdwIndex = clRef.ToUInt16();
			AddUndoUnit(new ChangeResourceUndoUnit(this, clRef, GetResource(clRef)));
			while (m_aclTexts.Count <= sdwIndex)
			{
				m_aclTexts.Add(null);
			}
			m_aclTexts[sdwIndex] = (clValue == null) ? null : ((TextResource)clValue).Clone();
			if (m_clDevice != null)
			{
				m_clDevice.TextResourceChanged(new TextRef((ushort)sdwIndex), 0);
			}
		}

		/// <summary>
		/// Text in the current UI language.
		/// </summary>
		public string GetText(TextRef clRef)
		{
			return GetText(clRef, m_wCurrentUILanguage);
		}

		/// <summary>
		/// Returns null if the text does not exist or is not translated into the language.
		/// </summary>
		public string GetText(TextRef clRef, int sdwLanguage)
		{
			TextResource clText = GetEntry(clRef);
			return (clText == null) ? null : clText.m_astrTexts[sdwLanguage];
		}

		public void SetText(TextRef clRef, ushort wLanguage, string strText)
		{
			AddUndoUnit(new ChangeResourceUndoUnit(this, clRef, GetResource(clRef)));
			GetEntry(clRef).m_astrTexts[wLanguage] = strText;
			if (m_clDevice != null)
			{
				m_clDevice.TextResourceChanged(clRef, wLanguage);
			}
		}

		/// <summary>
		/// Adds a user text, the same in every language, at the first free place of the table.
		/// </summary>
		public TextRef AddTextResource(string strText)
		{
			string[] astrTexts = new string[LanguageCount];
			for (int sdwLanguage = 0; sdwLanguage < astrTexts.Length; sdwLanguage++)
			{
				astrTexts[sdwLanguage] = strText;
			}
			int sdwIndex = m_aclTexts.IndexOf(null);
			TextRef clRef = new TextRef((ushort)((sdwIndex < 0) ? m_aclTexts.Count : sdwIndex));
			SetResource(clRef, new TextResource(astrTexts, false));
			return clRef;
		}

		/// <summary>
		/// Returns the index of a text with strText in language 0, or -1.
		/// </summary>
		private int FindText(string strText, bool boWithSystemTexts)
		{
			for (int sdwIndex = 0; sdwIndex < m_aclTexts.Count; sdwIndex++)
			{
				TextResource clText = (TextResource)m_aclTexts[sdwIndex];
				if (clText != null && clText.m_astrTexts[0] == strText
					&& (boWithSystemTexts || !clText.m_boSystemText))
				{
					return sdwIndex;
				}
			}
			return -1;
		}

		/// <summary>
		/// Returns a text with strText in language 0, adding one if there is none.
		/// </summary>
		public TextRef FindOrAddTextResource(string strText)
		{
			int sdwIndex = FindText(strText, true);
			return (sdwIndex < 0) ? AddTextResource(strText) : new TextRef((ushort)sdwIndex);
		}

		/// <summary>
		/// The text a property gets when the user enters strText (in language 0): the property's
		/// current text if it is already strText, else a user text with strText (for markings
		/// also a system text, e.g. a standard "On" with its translations), else a new text.
		/// </summary>
		public TextRef SmartGetNewTextRef(Element clElement, PropertyDescriptor clProperty, string strText,
			bool boIsMarking, out bool boNewTextCreated)
		{
			boNewTextCreated = false;
			TextRef clRef = clProperty.GetValue(clElement) as TextRef;
			if (clRef != null && GetText(clRef, C.LANG_DEFAULT) == strText)
			{
				return clRef;
			}
			int sdwIndex = FindText(strText, boIsMarking);
			if (sdwIndex >= 0)
			{
				return new TextRef((ushort)sdwIndex);
			}
			boNewTextCreated = true;
			return AddTextResource(strText);
		}

		public void DeleteResource(TextRef clRef)
		{
			SetResource(clRef, null);
		}

		public bool IsSystemText(TextRef clRef)
		{
			return GetEntry(clRef).m_boSystemText;
		}

		/// <summary>
		/// Marks every text there is now as a system text.
		/// </summary>
		public void SetSystemTextMark()
		{
			foreach (TextResource clText in m_aclTexts)
			{
				if (clText != null)
				{
					clText.m_boSystemText = true;
				}
			}
		}

		private bool IsInFilter(TextRef clRef, Filter enFilter)
		{
			return enFilter == Filter.AllTexts || IsSystemText(clRef) == (enFilter == Filter.SystemTextsOnly);
		}

		/// <summary>
		/// Deletes the texts of the filter that no element uses.
		/// </summary>
		public void DeleteAllUnusedResources(Filter enFilter)
		{
			foreach (TextRef clRef in GetResources())
			{
				if (IsInFilter(clRef, enFilter) && m_clDevice.Root.GetResourceUsage(clRef) == null)
				{
					DeleteResource(clRef);
				}
			}
		}

		/// <summary>
		/// Drops the free places at the end of the table (references stay as they are).
		/// </summary>
		public void Compact()
		{
			while (m_aclTexts.Count > 0 && m_aclTexts[m_aclTexts.Count - 1] == null)
			{
				m_aclTexts.RemoveAt(m_aclTexts.Count - 1);
			}
			m_aclTexts.TrimToSize();
		}

		/// <summary>
		/// The texts hold nothing to check; the elements check their own texts.
		/// </summary>
		public void Check(ICheckResult clResult, Device.CheckOptions enOptions)
		{
		}

		#endregion // Texts

		#region CSV export and import

		// CSV file: UTF-8, fields separated by ';', quoted with '"' where needed. The header names
		// the languages as "code = name", each further line holds one text in these languages.
		// Import matches the texts by their language 0 text.

		public void ExportAsCsv(string strFile, Filter enFilter)
		{
			using (StreamWriter clWriter = new StreamWriter(strFile, false, Encoding.UTF8))
			{
				string[] astrFields = new string[LanguageCount];
				for (int sdwLanguage = 0; sdwLanguage < LanguageCount; sdwLanguage++)
				{
					astrFields[sdwLanguage] = GetLanguageCode(sdwLanguage) + " = " + GetLanguageName(sdwLanguage);
				}
				WriteCsvLine(clWriter, astrFields);
				foreach (TextRef clRef in GetResources())
				{
					if (IsInFilter(clRef, enFilter))
					{
						WriteCsvLine(clWriter, GetEntry(clRef).m_astrTexts);
					}
				}
			}
		}

		/// <summary>
		/// Returns the languages of a CSV file, as "code = name".
		/// </summary>
		public string[] GetImportLanguages(string strFile)
		{
			using (StreamReader clReader = new StreamReader(strFile, Encoding.Default, true))
			{
				return ReadCsvLine(clReader);
			}
		}

		/// <summary>
		/// Imports the texts of the languages astrLanguageCodes (the first is the primary language)
		/// from a CSV file. All languages must exist; empty fields are skipped.
		/// </summary>
		public void ImportFromCsv(string strFile, string[] astrLanguageCodes)
		{
			using (StreamReader clReader = new StreamReader(strFile, Encoding.Default, true))
			{
				string[] astrHeader = ReadCsvLine(clReader);
				int[] asdwColumns = new int[astrLanguageCodes.Length];
				for (int sdwCode = 0; sdwCode < astrLanguageCodes.Length; sdwCode++)
				{
					asdwColumns[sdwCode] = -1;
					for (int sdwColumn = 0; sdwColumn < astrHeader.Length; sdwColumn++)
					{
						if (GetLanguageCodeFromText(astrHeader[sdwColumn]) == astrLanguageCodes[sdwCode])
						{
							asdwColumns[sdwCode] = sdwColumn;
						}
					}
				}
				while (clReader.Peek() >= 0)
				{
					string[] astrFields = ReadCsvLine(clReader);
					string strText = GetField(astrFields, asdwColumns[0]);
					if (strText.Length > 0)
					{
						TextRef clRef = FindOrAddTextResource(strText);
						for (int sdwCode = 1; sdwCode < astrLanguageCodes.Length; sdwCode++)
						{
							strText = GetField(astrFields, asdwColumns[sdwCode]);
							if (strText.Length > 0)
							{
								SetText(clRef, (ushort)FindLanguage(astrLanguageCodes[sdwCode]), strText);
							}
						}
					}
				}
			}
		}

		private static string GetField(string[] astrFields, int sdwColumn)
		{
			return (sdwColumn < 0 || sdwColumn >= astrFields.Length) ? "" : astrFields[sdwColumn];
		}

		private static void WriteCsvLine(TextWriter clWriter, string[] astrFields)
		{
			for (int sdwField = 0; sdwField < astrFields.Length; sdwField++)
			{
				string strField = (astrFields[sdwField] == null) ? "" : astrFields[sdwField];
				if (strField.IndexOfAny(new char[] { ';', '"', '\r', '\n' }) >= 0)
				{
					strField = "\"" + strField.Replace("\"", "\"\"") + "\"";
				}
				clWriter.Write((sdwField == 0) ? strField : ";" + strField);
			}
			clWriter.WriteLine();
		}

		private static string[] ReadCsvLine(TextReader clReader)
		{
			ArrayList aclFields = new ArrayList();
			StringBuilder clField = new StringBuilder();
			bool boQuoted = false;
			int sdwChar;
			while ((sdwChar = clReader.Read()) >= 0)
			{
				if (boQuoted)
				{
					if (sdwChar != '"')
					{
						clField.Append((char)sdwChar);
					}
					else if (clReader.Peek() == '"')
					{
						clField.Append((char)clReader.Read());
					}
					else
					{
						boQuoted = false;
					}
				}
				else if (sdwChar == '"')
				{
					boQuoted = true;
				}
				else if (sdwChar == ';')
				{
					aclFields.Add(clField.ToString());
					clField.Length = 0;
				}
				else if (sdwChar == '\n')
				{
					break;
				}
				else if (sdwChar != '\r')
				{
					clField.Append((char)sdwChar);
				}
			}
			aclFields.Add(clField.ToString());
			return (string[])aclFields.ToArray(typeof(string));
		}

		#endregion // CSV export and import

		#region Image files

		/// <summary>
		/// Contents of the file of a language (format at the top of this file).
		/// </summary>
		private string GetLanguageFile(int sdwLanguage)
		{
			StringBuilder clFile = new StringBuilder();
			clFile.Append(Escape(GetLanguageCode(sdwLanguage))).Append('\t')
				.Append(Escape(GetLanguageName(sdwLanguage))).Append('\n');
			for (int sdwIndex = 0; sdwIndex < m_aclTexts.Count; sdwIndex++)
			{
				TextResource clText = (TextResource)m_aclTexts[sdwIndex];
				if (clText != null)
				{
					string strText = clText.m_astrTexts[sdwLanguage];
					clFile.Append(sdwIndex).Append('\t')
						.Append(Escape((strText == null) ? clText.m_astrTexts[0] : strText)).Append('\n');
				}
			}
			return clFile.ToString();
		}

		private static string Escape(string strText)
		{
			return strText.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		private static string Unescape(string strText)
		{
			StringBuilder clText = new StringBuilder();
			for (int sdwPos = 0; sdwPos < strText.Length; sdwPos++)
			{
				char cChar = strText[sdwPos];
				if (cChar == '\\' && sdwPos + 1 < strText.Length)
				{
					cChar = strText[++sdwPos];
					cChar = (cChar == 't') ? '\t' : (cChar == 'n') ? '\n' : (cChar == 'r') ? '\r' : cChar;
				}
				clText.Append(cChar);
			}
			return clText.ToString();
		}

		/// <summary>
		/// Writes one file per language into strDirectory (format at the top of this file).
		/// </summary>
		public void CreateImageFiles(string strDirectory, IProgressNotify clNotify)
		{
			for (int sdwLanguage = 0; sdwLanguage < LanguageCount; sdwLanguage++)
			{
				if (clNotify != null)
				{
					if (clNotify.HasUserCancelled)
					{
						throw new OperationAbortedException();
					}
					clNotify.SetProgress(sdwLanguage, LanguageCount);
				}
				File.WriteAllText(Path.Combine(strDirectory, "L" + sdwLanguage + ".txt"), GetLanguageFile(sdwLanguage));
			}
		}

		/// <summary>
		/// Reads the languages and texts of strDirectory (format at the top of this file).
		/// </summary>
		public void LoadImageFiles(string strDirectory)
		{
			for (int sdwLanguage = 0; File.Exists(Path.Combine(strDirectory, "L" + sdwLanguage + ".txt")); sdwLanguage++)
			{
				string[] astrLines = File.ReadAllLines(Path.Combine(strDirectory, "L" + sdwLanguage + ".txt"), Encoding.UTF8);
				string[] astrHeader = astrLines[0].Split('\t');
				if (sdwLanguage == 0)
				{
					SetLanguageCode(0, Unescape(astrHeader[0]));
					SetLanguageName(0, Unescape(astrHeader[1]));
				}
				else
				{
					AddLanguage(Unescape(astrHeader[0]), Unescape(astrHeader[1]));
				}
				for (int sdwLine = 1; sdwLine < astrLines.Length; sdwLine++)
				{
					int sdwTab = astrLines[sdwLine].IndexOf('\t');
					TextRef clRef = new TextRef(ushort.Parse(astrLines[sdwLine].Substring(0, sdwTab)));
					string strText = Unescape(astrLines[sdwLine].Substring(sdwTab + 1));
					if (sdwLanguage == 0)
					{
						SetResource(clRef, new TextResource(new string[] { strText }, false));
					}
					else
					{
						SetText(clRef, (ushort)sdwLanguage, strText);
					}
				}
			}
		}

		/// <summary>
		/// Space the language files take on a disk with the given cluster size.
		/// </summary>
		public uint GetTotalDataSize(uint dwClusterSize)
		{
			uint dwSize = 0;
			for (int sdwLanguage = 0; sdwLanguage < LanguageCount; sdwLanguage++)
			{
				dwSize += Device.GetFileSizeOnDisk((uint)Encoding.UTF8.GetByteCount(GetLanguageFile(sdwLanguage)), dwClusterSize);
			}
			return dwSize;
		}

		#endregion // Image files

		#region Helpers

		private void AddUndoUnit(IUndoUnit clUnit)
		{
			if (m_clDevice != null && m_clDevice.UndoManager.Enabled)
			{
				m_clDevice.UndoManager.Add(clUnit);
			}
		}

		private void LanguagesChanged()
		{
			if (m_clDevice != null)
			{
				m_clDevice.Modified = true;
				m_clDevice.BumpImageVersion();
			}
		}

		#endregion // Helpers

		#region Members

		[NonSerialized]
		private Device m_clDevice;
		[NonSerialized]
		private ushort m_wCurrentUILanguage;
		private ArrayList m_aclLanguageCodes;
		private ArrayList m_aclLanguageNames;
		/// <summary>
		/// TextResource per TextRef; null marks a free place.
		/// </summary>
		private ArrayList m_aclTexts;

		#endregion // Members
	}
}
