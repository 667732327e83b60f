/*
 * Holds one subtitle entry as plain settable properties: a language id, the text and its phonetic
 * form, and the From and To times it spans.
 */
using System;


namespace EvroTro
{
	public class Subtitle
	{
		int _languageId;

		public int LanguageId
		{
			get
			{
				return _languageId;
			}
			set
			{
				_languageId = value;
			}
		}

		string _subtitlesText;

		public string SubtitlesText
		{
			get
			{
				return _subtitlesText;
			}
			set
			{
				_subtitlesText = value;
			}
		}


		string _subtitlesPhonetic;
		public string SubtitlesPhonetic
		{
			get
			{
				return _subtitlesPhonetic;
			}
			set
			{
				_subtitlesPhonetic = value;
			}
		}

		TimeSpan _from;

		/// <summary>
		/// Setters store values unchanged, and nothing checks that From precedes To.
		/// </summary>
		public TimeSpan From
		{
			get
			{
				return _from;
			}
			set
			{
				_from = value;
			}
		}

		TimeSpan _to;

		public TimeSpan To
		{
			get
			{
				return _to;
			}
			set
			{
				_to = value;
			}
		}
	}
}
