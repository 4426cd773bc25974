/*
 * Localized text under one Key, stored as LocalizationString entries per locale. The indexer reads
 * a locale's text or inserts and updates it, and the copy constructor copies each entry into a new
 * object.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System;

namespace ServiceConfig.Model
{
	[Serializable]
	public class GameConfigString
	{
		public GameConfigString()
		{
			Key = String.Empty;
			Localizations = new List<LocalizationString>();
		}

		public GameConfigString(GameConfigString other)
		{
			Key = other.Key;
			Localizations = new List<LocalizationString>();
			// other.Localizations must not be null; each entry is copied so later edits stay
			// separate.
			other.Localizations.ForEach((item) => { Localizations.Add(new LocalizationString(item)); });
		}

		public void RemoveLanguage(Language l)
		{
			// Removes every entry whose Locale equals l.Code, duplicates included.
			Localizations.RemoveAll((LocalizationString a) => { return a.Locale == l.Code; });
		}
		public void SortLocales()
		{
			// Replaces the list with a new sorted instance, so code that still holds the old list
			// no longer sees changes.
			Localizations = Localizations.OrderBy((LocalizationString a) => { return a.Locale; }).ToList();
		}

		[XmlAttribute("Key")]
		public string Key = String.Empty;
		public List<LocalizationString> Localizations;

		#region Language Accessor
		public string this[string locale]
		{
			get
			{
				// Find returns the first match, so with duplicate locales only the first is read;
				// a missing locale reads as "".
				var localizationString = Localizations.Find(a => a.Locale == locale);
				if (localizationString != null)
				{
					return localizationString.Text;
				}

				return String.Empty;
			}
			set
			{
				var localizationString = Localizations.Find(a => a.Locale == locale);
				if (localizationString != null)
				{
					localizationString.Text = value;
				}
				else
				{
					// For example, this["fr"] = "Bonjour" on an empty list adds one entry with
					// Locale "fr".
					localizationString = new LocalizationString();
					localizationString.Locale = locale;
					localizationString.Text = value;
					Localizations.Add(localizationString);
				}
			}
		}
		#endregion

		#region Key
		/// <summary>
		/// Same 8-character scheme as ActivityItem.RandomObjectId, with its own Random.
		/// </summary>
		public static string RandomKey(string prefix)
		{
			return prefix + new string(Enumerable.Repeat("ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789", 8)
			  .Select(s => s[_random.Next(s.Length)]).ToArray());
		}
		static Random _random = new Random();
		#endregion
	}
}
