using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Quanenex
{
	/// <summary>
	/// Texts by key from Resources/Language.csv: a header row "key,English,..." naming one column
	/// per language, then one row per key.
	/// </summary>
	public class LanguageManager : BaseClass
	{
		private const string LANGUAGE_FILE = "Language";

		public Languages ActiveLanguage = Languages.English;

		private List<string> m_Columns;
		private Dictionary<string, List<string>> m_Texts;

		#region Manager
		public void DoStart()
		{
			ActiveLanguage = (Languages)Data.SaveData.languageId;
		}
		#endregion Manager

		#region Localization
		/// <summary>
		/// An unknown key gives string.Empty; a key with no text in the active language gives the
		/// English text.
		/// </summary>
		public string GetLocalizedText(string _key)
		{
			if (m_Texts == null)
			{
				LoadTexts();
			}

			List<string> _row;
			if (_key == null || !m_Texts.TryGetValue(_key, out _row))
			{
				return string.Empty;
			}

			string _text = GetCell(_row, m_Columns.IndexOf(ActiveLanguage.ToString()));
			if (_text == string.Empty)
			{
				_text = GetCell(_row, m_Columns.IndexOf(Languages.English.ToString()));
			}

			return _text;
		}

		string GetCell(List<string> _row, int _column)
		{
			if (_column < 1 || _column >= _row.Count)
			{
				return string.Empty;
			}

			return _row[_column];
		}

		void LoadTexts()
		{
			m_Columns = new List<string>();
			m_Texts = new Dictionary<string, List<string>>();

			TextAsset _asset = UnityEngine.Resources.Load<TextAsset>(LANGUAGE_FILE);
			if (_asset == null)
			{
				Debug.Log("Language file not found");
				return;
			}

			List<List<string>> _rows = ParseCsv(_asset.text);
			if (_rows.Count == 0)
			{
				return;
			}

			m_Columns = _rows[0];
			for (int i = 1; i < _rows.Count; i++)
			{
				if (_rows[i].Count > 0 && _rows[i][0] != string.Empty)
				{
					m_Texts[_rows[i][0]] = _rows[i];
				}
			}
		}

		/// <summary>
		/// Comma separated; a quoted cell may hold commas, line breaks and "" for a quote.
		/// </summary>
		List<List<string>> ParseCsv(string _text)
		{
			List<List<string>> _rows = new List<List<string>>();
			List<string> _row = new List<string>();
			StringBuilder _cell = new StringBuilder();
			bool _quoted = false;

			for (int i = 0; i < _text.Length; i++)
			{
				char _c = _text[i];

				if (_quoted)
				{
					if (_c == '"' && i + 1 < _text.Length && _text[i + 1] == '"')
					{
						_cell.Append('"');
						i++;
					}
					else if (_c == '"')
					{
						_quoted = false;
					}
					else
					{
						_cell.Append(_c);
					}
				}
				else if (_c == '"')
				{
					_quoted = true;
				}
				else if (_c == ',')
				{
					_row.Add(_cell.ToString());
					_cell.Length = 0;
				}
				else if (_c == '\n')
				{
					_row.Add(_cell.ToString());
					_cell.Length = 0;
					_rows.Add(_row);
					_row = new List<string>();
				}
				else if (_c != '\r')
				{
					_cell.Append(_c);
				}
			}

			if (_cell.Length > 0 || _row.Count > 0)
			{
				_row.Add(_cell.ToString());
				_rows.Add(_row);
			}

			return _rows;
		}
		#endregion Localization
	}
}
