/*
 * Holds one feed entry and derives a plain-text description and a line-limited text from its HTML
 * description. The constructor and the Description setter both HTML-decode the description and
 * pass it to StripHTML, which writes the stripped text and the truncated text back into fields. If
 * only whitespace remains, the title replaces the description, plain text and truncated text. The
 * Tooltip property builds its text from the title, author, date, downloads and size.
 */
using System;
using System.Text;
using System.Web;
using System.Text.RegularExpressions;

namespace NetDevMonitor
{
	internal class ThwackItem
	{
		#region Fields
		/// <summary>
		/// Highest newline count whose characters StripHTML still copies into the truncated text.
		/// </summary>
		private const int MAX_LINES = 15;
		private string _title = string.Empty;
		private string _link = string.Empty;
		private DateTime _pubDate = DateTime.MinValue;
		private string _author = string.Empty;
		private String _description = String.Empty;
		private string _unformatted = String.Empty;
		private string _tooltip = String.Empty;
		private string _downloads = String.Empty;
		private string _views = String.Empty;
		private string _enclosureUrl = String.Empty;
		private string _enclosureSize = String.Empty;
		/// <summary>
		/// Starts at -1 and changes only through the FileID setter.
		/// </summary>
		private int _fileID = -1;
		#endregion

		#region Public Methods

		internal ThwackItem()
		{
		}

		internal ThwackItem(String title, String link, string pubDate, string author, String description,
					string downloads, string views, string enclosureUrl, string enclosureSize)
		{
			_title = title;
			_link = link;
			SetPublicationDateFromString(pubDate);
			_author = author;
			_description = description;
			_downloads = downloads;
			_views = views;
			_enclosureUrl = enclosureUrl;
			_enclosureSize = enclosureSize;

			// StripHTML overwrites _unformatted, so the whitespace check below sees the
			// tag-stripped text.
			_unformatted = HttpUtility.HtmlDecode(_description);
			StripHTML(_unformatted);
			if (_unformatted.Trim().Length <= 0)
			{
				_description = _title;
				_unformatted = _title;
				_tooltip = _title;
			}
		}
		
		internal void SetPublicationDateFromString(string s)
		{
			_pubDate = ConvertToDateTime(s);
		}

		private DateTime ConvertToDateTime(string s)
		{
			DateTime dt = DateTime.MinValue;
			// TryParse leaves dt at DateTime.MinValue when parsing fails, so a null or unreadable
			// date yields MinValue.
			DateTime.TryParse(s, out dt);
			return dt;
		}

		#endregion

		#region Properties

		internal string Title
		{
			get { return _title; }
			set { _title = value; }
		}

		internal string Link
		{
			get { return _link; }
			set { _link = value; }
		}
		internal DateTime PubDate
		{
			get { return _pubDate; }
			set { _pubDate = value; }
		}

		internal string Author
		{
			get { return _author; }
			set { _author = value; }
		}

		internal string Downloads
		{
			get { return _downloads; }
			set { _downloads = value; }
		}

		internal string Views
		{
			get { return _views; }
			set { _views = value; }
		}

		internal string EnclosureUrl
		{
			get { return _enclosureUrl; }
			set { _enclosureUrl = value; }
		}

		internal int FileID
		{
			get { return _fileID; }
			set { _fileID = value; }
		}
		internal string EnclosureSize
		{
			get { return _enclosureSize; }
			set { _enclosureSize = value; }
		}

		internal string Description
		{
			set
			{
				_description = value;
				_unformatted = HttpUtility.HtmlDecode(_description);
				StripHTML(_unformatted);
				if (_unformatted.Trim().Length <= 0)
				{
					_description = _title;
					_unformatted = _title;
					_tooltip = _title;
				}
			}
			get
			{
				return _description;
			}
		}
		internal string UnformattedDescription
		{
			get
			{
				return _unformatted;
			}
		}

		internal string Tooltip
		{
			get
			{
				// Index 0 is the newline, so the title is followed by a blank line and then one
				// tab-aligned line each for author, date, downloads and size.
				return string.Format("{1}{0}{0}Author:\t\t{2}{0}Date:\t\t{3}{0}Downloads:\t{4}\t{0}Size:\t\t{5}",
				Environment.NewLine, _title, _author, _pubDate, _downloads, _enclosureSize);
			}
		}

		#endregion

		#region Private Methods
		/// <summary>
		/// Removes the known prefix and suffix, then keeps the digits after the last non-digit. For
		/// example, "abc/1234" becomes 1234. Null input returns -1.
		/// </summary>
		private int GetFileID(string input)
		{
			int fileID = -1;
			if (input != null)
			{
				string s = input.Trim().ToLower();
				s = s.Replace("http://thwack.com/files/folders/", string.Empty);
				s = s.Replace("/download.aspx", string.Empty);
				if (int.TryParse(s, out fileID))
				{
					return fileID;
				}
				char[] ar = s.ToCharArray();
				s = string.Empty;
				foreach (char c in ar)
				{
					if ((c <= '9') && (c >= '0'))
					{
						s = s + c;
					}
					else
					{
						s = string.Empty;
					}
				}
				if (int.TryParse(s, out fileID))
				{
					return fileID;
				}
			}

			return fileID;
		}

		private void StripHTML(string input)
		{
			// The lazy pattern removes each tag that sits on one line. A dot does not match a
			// newline, so tags that span lines stay.
			string noHTML = Regex.Replace(input, @"<.*?>", string.Empty);
			StringBuilder sb = new StringBuilder();
			bool overFlow = false;
			bool nonWhiteSpaceFound = false;
			char[] ar = noHTML.ToCharArray();

			int charsSinceWrap = 0;
			int nlCount = 0;

			for (int i = 0; i < ar.Length; i++)
			{
				bool append = true;
				// The counter resets only at an inserted wrap and not at real newlines.
				charsSinceWrap++;

				// Newlines and spaces are dropped until the first visible character.
				if ((ar[i] == '\n') && (nonWhiteSpaceFound == true))
				{
					nlCount++;
				}
				else if ((ar[i] == '\n') && (nonWhiteSpaceFound == false))
				{
					append = false;
				}
				// wordwrap hack
				else if ((ar[i] == ' ') && (charsSinceWrap > 60) && (nonWhiteSpaceFound == true))
				{
					ar[i] = '\n';
					nlCount++;
					charsSinceWrap = 0;
				}
				else if ((ar[i] == ' ') && (nonWhiteSpaceFound == false))
				{
					append = false;
				}
				else
				{
					nonWhiteSpaceFound = true;
				}
				if (!overFlow)
				{
					if (append == true)
					{
						// The character that raises nlCount to 16 is not copied, and overFlow then
						// stops all further copying.
						if (nlCount <= MAX_LINES)
						{
							sb.Append(ar[i]);
						}
						else
						{
							overFlow = true;
						}
					}
				}
			}
			_tooltip = sb.ToString();
			if (overFlow)
			{
				_tooltip = _tooltip + Environment.NewLine + "...";
			}
			// Holds the full array with its wraps and is never truncated.
			_unformatted = new string(ar);
		}
		#endregion



	}
}
