/*
 * XmlSerializer model for a submission project. The XboxLiveSubmissionProject root holds one
 * GameConfigProject, and that holds platform, localized-string, achievement and image lists. Every
 * attribute is a string, including IDs and counters such as nextId, so no numeric parsing happens
 * here. The Achievement and Path classes here are separate from other types with the same names.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ServiceConfig.Model.Xlast
{
	[Serializable]
	public class XboxLiveSubmissionProject
	{
		[XmlAttribute]
		public string Version;

		[XmlElement]
		public GameConfigProject GameConfigProject;
	}

	[Serializable]
	public class GameConfigProject
	{
		[XmlAttribute]
		public string name;
		[XmlAttribute]
		public string titleName;
		[XmlAttribute]
		public string projectVersion;
		[XmlAttribute]
		public string schemaVersion;
		[XmlAttribute]
		public string classification;
		[XmlAttribute]
		public string titleId;
		[XmlAttribute]
		public string multiplayer;
		[XmlAttribute]
		public string titleType;
		[XmlAttribute]
		public string arn;

		/// <summary>
		/// This list has no XmlElement attribute, so it is written inside a ProductInformation
		/// wrapper with one Platform element per entry.
		/// </summary>
		public List<Platform> ProductInformation;
		public LocalizedStrings LocalizedStrings;
		public Achievements Achievements;
		public Images Images;
	}

	[Serializable]
	public class Platform
	{
		[XmlAttribute]
		public string name;
		[XmlAttribute]
		public string id;
	}

	[Serializable]
	public class Achievements
	{
		[XmlAttribute]
		public string nextId;

		/// <summary>
		/// XmlElement on a list drops the wrapper element, so every Achievement element sits
		/// directly inside Achievements.
		/// </summary>
		[XmlElement("Achievement")]
		public List<Achievement> achievements;
	}

	[Serializable]
	public class Images
	{
		[XmlElement("Image")]
		public List<Image> images;
	}
	
	[Serializable]
	public class LocalizedStrings
	{
		[XmlAttribute]
		public string defaultLocale;
		
		[XmlAttribute]
		public string nextId;

		[XmlElement("SupportedLocale")]
		public List<SupportedLocale> Locales;

		[XmlElement("LocalizedString")]
		public List<LocalizedString> Strings;
	}

	[Serializable]
	public class SupportedLocale
	{
		[XmlAttribute]
		public string locale;
	}
	
	[Serializable]
	public class LocalizedString
	{
		[XmlAttribute]
		public string id;
		[XmlAttribute]
		public string friendlyName;

		[XmlElement("Translation")]
		public List<Translation> translations;
	}

	[Serializable]
	public class Translation
	{
		/// <summary>
		/// Desc becomes the element's text and locale its attribute, so an entry is written as a
		/// Translation element with a locale attribute around the text.
		/// </summary>
		[XmlText]
		public string Desc;

		[XmlAttribute]
		public string locale;
	}

	[Serializable]
	public class Achievement
	{
		[XmlAttribute]
		public string id;
		[XmlAttribute]
		public string friendlyName;
		[XmlAttribute]
		public string titleStringId;
		[XmlAttribute]
		public string descriptionStringId;
		[XmlAttribute]
		public string unachievedStringId;
		[XmlAttribute]
		public string showUnachieved;
		[XmlAttribute]
		public string achievementType;
		[XmlAttribute]
		public string cred;
		[XmlAttribute]
		public string imageId;
	}

	[Serializable]
	public class Image
	{
		[XmlAttribute]
		public string id;
		[XmlAttribute]
		public string friendlyName;
		/// <summary>
		/// Path here refers to the class below, not System.IO.Path, because this file does not
		/// import System.IO.
		/// </summary>
		public Path Path;
	}

	[Serializable]
	public class Path
	{
		[XmlText]
		public string path;
	}
}
