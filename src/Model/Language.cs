using System;

namespace ServiceConfig.Model
{
	/// <summary>
	/// A language the project can be localized into. Code is the project's own key for every
	/// string; the other codes are what each platform's files call the same language.
	/// </summary>
	[Serializable]
	public class Language
	{
		public string Name { get; set; }
		public string Code { get; set; }
		public string ShortCode { get; set; }
		/// <summary>
		/// Further codes for the same language, separated by commas.
		/// </summary>
		public string AltCode { get; set; }
		public string SocialClub { get; set; }
		public string SolvitraName { get; set; }

		public Language()
		{
			Name = String.Empty;
			Code = String.Empty;
			ShortCode = String.Empty;
			AltCode = String.Empty;
			SocialClub = String.Empty;
			SolvitraName = String.Empty;
		}

		public Language(string name, string code, string shortCode, string altCode, string socialClub, string solvitraName)
		{
			Name = name;
			Code = code;
			ShortCode = shortCode;
			AltCode = altCode;
			SocialClub = socialClub;
			SolvitraName = solvitraName;
		}

		/// <summary>
		/// Languages read from a project file are other instances than Global.LanguageMap's, so
		/// two languages are the same when their codes are.
		/// </summary>
		public override bool Equals(object obj)
		{
			return obj is Language other && other.Code == Code;
		}

		public override int GetHashCode()
		{
			return (Code ?? "").GetHashCode();
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
