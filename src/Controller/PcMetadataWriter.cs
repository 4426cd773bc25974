/*
 * Builds a binary PC metadata file from a project's title, achievement and rich-presence data, and
 * writes it under the build root. CreateDatabase runs the steps in order: it calls P4.CheckoutFile
 * on the target, fills a fresh Database with tables, writes it through WriteDatabase, then calls
 * P4.AddFile. Each table is a set of records sorted by key, and table ids and some string keys
 * come from a lowercase hash of a name. When written, each Table looks at its keys and record
 * sizes to choose no index, an array index or a hash-table index. The database's table of contents
 * is itself a Table whose records are whole nested tables.
 */
namespace ServiceConfig.Controller
{
	using System;
	using System.IO;
	using System.Text;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using System.Diagnostics;
	using ServiceConfig.Model;
	using ServiceConfig.View;

	using System.Drawing;
	using System.Drawing.Drawing2D;

	public class PcMetadataWriter : Project2c
	{
		//
		// PC Metadata.dat format defintion
		//
		//
		private const uint PC_METADATA_VERSION = 2;

		/// <summary>
		/// Source of achievements, languages, rich-presence data and the data and build roots; set
		/// once in the constructor.
		/// </summary>
		private Project m_Project;
		/// <summary>
		/// Assigned only by CreateDatabase and read by WriteDatabase, so WriteDatabase must run
		/// after CreateDatabase has built it.
		/// </summary>
		private Database m_Database;
		/// <summary>
		/// Fallback folder for icon paths that do not open as given; copied from project.DataRoot.
		/// </summary>
		private string m_DirectoryPath;

		/// <summary>
		/// Last mixing step, applied once after all bytes are folded in: add the value shifted left
		/// by 3, xor in its shift right by 11, then add its shift left by 15.
		/// </summary>
		private static UInt32 atFinalizeHash(UInt32 partialHashValue)
		{
			UInt32 hashValue = partialHashValue + (partialHashValue << 3);
			hashValue ^= (hashValue >> 11);
			hashValue += (hashValue << 15);
			return hashValue;
		}

		/// <summary>
		/// Folds in one byte at a time: add the byte, add the value shifted left by 10, then xor in
		/// the value shifted right by 6. Only the first size bytes of data are read. initValue lets
		/// one hash carry on from another, and zero-length input still passes through the final
		/// step.
		/// </summary>
		private static UInt32 atDataHash(byte[] data, UInt32 size, UInt32 initValue)
		{
			UInt32 hashValue = initValue;
			for (UInt32 index = 0; index < size; index++)
			{
				hashValue += data[index];
				hashValue += (hashValue << 10);
				hashValue ^= (hashValue >> 6);
			}
			return atFinalizeHash(hashValue);
		}

		/// <summary>
		/// Table ids, DoesTableExist and the title-name key all call this with an initial value of
		/// 0. Encoding.ASCII turns any non-ASCII character into '?', so names that differ only in
		/// such characters get the same hash.
		/// </summary>
		public static UInt32 atStringHash(String s, UInt32 initValue)
		{
			// We hash the string in lowercase, internally we use wchar_t,
			// but on game consoles we use byte so for compatibility with
			// the console versions we downconvert and hash bytes here.
			byte[] stringBytes = Encoding.ASCII.GetBytes(s.ToLower());
			return PcMetadataWriter.atDataHash(stringBytes, (UInt32)stringBytes.Length, initValue);
		}

		//
		// PC Metadata.dat database generator
		// 
		//
		public PcMetadataWriter(Project project)
		{
			this.m_Project = project;
			m_DirectoryPath = project.DataRoot;
		}

		/// <summary>
		/// Both overloads return the fixed text "(unknown)" whatever id, name or language is
		/// passed.
		/// </summary>
		private String GetString(UInt32 id, String langid)
		{
			return "(unknown)";
		}
		private String GetString(String name, String langid)
		{
			return "(unknown)";
		}


		/// <summary>
		/// Adds one 10-byte record for each non-Platinum achievement, keyed 1, 2, 3 and so on in
		/// project order. Skipping Platinum without using up a key keeps the keys contiguous, so
		/// Analyze can pick an array index or none at all.
		/// </summary>
		private void CreateAchievementMetaDataTable(Database db)
		{
			Database.Table meta = new Database.Table("Achievement_Metadata");
			UInt32 index = 1;
			foreach (Achievement ach in m_Project.Achievements)
			{
				if (ach.TrophyGrade == eTrophyGrade.Platinum)
				{
					continue;
				}

				byte flags = 0;

				if (!ach.Hidden)
				{
					flags |= 0x1;
				}

				// Put bits 2-3 in the value of the unlock method
				int tUnlockMethod = (int)ach.Unlock;
				// Example: a visible achievement (bit 0 set) with unlock value 2 gets flags 0x1 |
				// 0x4 = 0x5.
				flags |= (byte)(tUnlockMethod << 1);

				// Score is narrowed to a byte, while MaxProgress is kept as an 8-byte long.
				AchievementMetaData data = new AchievementMetaData(index, (byte)ach.Score, flags, ach.Goal.MaxProgress);
				meta.AddRecord(data);

				index++;
			}
			db.AddTable(meta);
		}

		/// <summary>
		/// Returns the icon of the achievement at position achIndex as raw file bytes keyed by
		/// achIndex. It returns null when the index is 0, when the icon path is null, or when
		/// neither path opens as an image. The path is tried as given first, then under the data
		/// root.
		/// </summary>
		private ImageRecord GetImageRecord(UInt32 achIndex)
		{
			if (achIndex == 0)
			{
				return null;
			}
			
			ImageRecord imageRecord = null;

			string imagePath = this.m_Project.Achievements[(int)achIndex].SCIconPath;
			if (imagePath != null)
			{
				Image image = null;
				try
				{
					image = Image.FromStream(File.OpenRead(imagePath));

				}
				catch
				{
					Trace.WriteLine("No PC-specific version found in .\\pc\\" + imagePath);

					//
					// Perhaps it doesn't...
					//
					try
					{
						// This replaces imagePath, so the FileInfo check below reads the prefixed
						// path whenever the first attempt failed.
						imagePath = m_DirectoryPath + "\\" + imagePath;
						image = Image.FromStream(File.OpenRead(imagePath));
					}
					catch
					{
						Trace.WriteLine("...image file not found: " + imagePath + "?");
					}
				}

				//
				// Process image
				//
				if (image != null)
				{
					// Decoding only confirms that the file is an image. The image is disposed, and
					// the file's own bytes are stored rather than a re-encoding.
					image.Dispose();
					FileInfo f = new FileInfo(imagePath);
					if (f.Exists)
					{
						byte[] iconData = File.ReadAllBytes(f.FullName);
						imageRecord = new ImageRecord(achIndex, iconData);
					}
				}
			}

			return imageRecord;
		}

		/// <summary>
		/// Keys are positions in the achievements list, starting at 0. Achievements that have no
		/// usable icon leave gaps in the keys, which Analyze handles with empty array slots or a
		/// hash index.
		/// </summary>
		private void CreateAchievementImageTable(Database db)
		{
			Database.Table images = new Database.Table("Achievement_Images");
			UInt32 index = 0;
			foreach (Achievement ach in this.m_Project.Achievements)
			{
				ImageRecord record = GetImageRecord(index);
				
				if (record != null)
				{
					images.AddRecord(record);
				}

				index++;
			}
			db.AddTable(images);
		}

		private void CreateAchievementStringTable(Database db, Language lang)
		{
			// The table name ends with the language's SocialClub code, giving one table per
			// language, while the text is looked up with lang.Code.
			Database.Table strings = new Database.Table("Achievement_Strings_" + lang.SocialClub);
			UInt32 achievementIndex = 1;
			foreach (Achievement ach in this.m_Project.Achievements)
			{
				// Skip Platinum
				if (ach.TrophyGrade == eTrophyGrade.Platinum)
				{
					continue;
				}

				// Achievement n, counted from 1 as in the metadata table, gets keys 3n-2 for the
				// title, 3n-1 for the unlocked text and 3n for the locked text. Example: the
				// second one gets 4, 5 and 6, so the keys run without gaps from 1.
				UInt32 baseKey = achievementIndex;

				String title = ach.Title[lang.Code];
				String unlock = ach.UnlockedDescription[lang.Code];
				String locked = ach.LockedDescription[lang.Code];

				// Must be aligned with PC Strings database keys in game code
				strings.AddRecord(new UTF8StringRecord(baseKey * 3 - 2, title));
				strings.AddRecord(new UTF8StringRecord(baseKey * 3 - 1, unlock));
				strings.AddRecord(new UTF8StringRecord(baseKey * 3 - 0, locked));

				achievementIndex++;
			}
			db.AddTable(strings);
		}

		/// <summary>
		/// A project with no achievements adds no achievement tables at all. Otherwise it adds
		/// metadata, images and one string table for each entry in Global.LanguageMap.
		/// </summary>
		private void CreateAchievementsDatabase(Database db)
		{
			if (this.m_Project.Achievements.Count == 0)
			{
				return;
			}

			CreateAchievementMetaDataTable(db);
			CreateAchievementImageTable(db);
			foreach (Language lang in Global.LanguageMap)
			{
				CreateAchievementStringTable(db, lang);
			}
		}
		/// <summary>
		/// An existing read-only file is reported and left as it is. Otherwise File.Create makes or
		/// truncates the file, and the whole database is written in one pass.
		/// </summary>
		public void WriteDatabase(string fname, TaskControl c)
		{
			//
			// Sanity checks
			//
			FileInfo f = new FileInfo(fname);

			if (f.Exists)
			{
				if (f.IsReadOnly)
				{
					c.AddMessage(String.Format("\n{0} is read-only", f.FullName));
					return;
				}
			}

			FileStream file = File.Create(f.FullName);
			c.AddMessage(String.Format("Writing to {0}...", f.FullName));
			EndianBinaryWriter bw = new EndianBinaryWriter(file);
			m_Database.Write(bw);
			bw.Close();
		}

		/// <summary>
		/// Each language gets a table with one record, keyed by the hash of "TitleName" and not by
		/// position.
		/// </summary>
		private void CreateTitleStringTable(Database db, Language language)
		{
			Database.Table strings = new Database.Table("Title_Strings_" + language.SocialClub);
			
			// Manually add these to all language string tables, they'll never be invalidated
			string titleName = GetString("X_STRINGID_TITLENAME", language.SocialClub);
			UInt32 key = atStringHash("TitleName", 0);
			strings.AddRecord(new UTF8StringRecord(key, titleName));

			db.AddTable(strings);
		}

		private void AddNamedImageToTable(Database.Table t, String imageName, string recordName)
		{
		}
		private void CreateTitleImageTable(Database db)
		{
			Database.Table images = new Database.Table("Title_Images");

			AddNamedImageToTable(images, "X_IMAGEID_GAME", "TitleImage");
			AddNamedImageToTable(images, "X_IMAGEID_GAME_MARKETPLACE", "TitleImage_Marketplace");
			AddNamedImageToTable(images, "X_IMAGEID_GAME_BKGND", "TitleImage_Background");
			AddNamedImageToTable(images, "X_IMAGEID_GAME_BOXART", "TitleImage_BoxArt");

			db.AddTable(images);
		}

		/// <summary>
		/// Adds Title_Images once, then one title string table for each language in
		/// m_Project.SupportedLanguages.
		/// </summary>
		public void CreateTitleMetadataTable(Database db)
		{
			CreateTitleImageTable(db);

			foreach (Language lang in this.m_Project.SupportedLanguages)
			{
				CreateTitleStringTable(db, lang);
			}
		}

		/// <summary>
		/// Writes one table per set position and language, keyed 0, 1, 2 and so on in member order.
		/// Empty sets get no table. A set used by several templates is written once per language,
		/// because its name, and so its hash id, is the same each time.
		/// </summary>
		private void CreateRichPresenceContextStringTable(UInt32 index, RichPresenceSet set, Database db, Language language)
		{
			if (set.Members.Count == 0)
			{
				// Skip for empty sets
				return;
			}

			// Example: the set at position 3 with SocialClub code "en" gives
			// "Rich_Presence_Context_3_Strings_en".
			String tableName = String.Concat("Rich_Presence_Context_", index, "_Strings_", language.SocialClub);

			// Already created (multiple entries using same set)
			if (db.DoesTableExist(tableName))
			{
				return;
			}

			Database.Table strings = new Database.Table(tableName);

			UInt32 key = 0;
			foreach (GameConfigString str in set.Members)
			{
				strings.AddRecord(new UTF8StringRecord(key, str[language.Code]));
				key++;
			}
			db.AddTable(strings);
		}

		/// <summary>
		/// Keys each template by its position in RichPresenceStrings. While walking its tokens, it
		/// also creates the string table for every named set the template uses.
		/// </summary>
		private void CreateRichPresenceTemplateTable(Database db, Language language)
		{
			String tableName = "Rich_Presence_Templates_" + language.SocialClub;

			Database.Table templates = new Database.Table(tableName);

			UInt32 index = 0;
			// Get all the strings
			foreach (RichPresenceString pstr in this.m_Project.RichPresenceStrings)
			{
				string str = pstr.PresenceString[language.Code];
				
				templates.AddRecord(new RichPresenceTemplateRecord(index, str));

				//
				// Find all the named sets in pstr.Tokens
				// Find their index
				// We use this index to generate the 'set' tables, one table for each set
				// First look up the set by name
				//
				foreach (String setName in pstr.Tokens)
				{
					// A linear search by exact, case-sensitive name. setIndex is the set's
					// position in RichPresenceSets and goes into the table name. A token that
					// names no set leaves pSet null and is skipped.
					RichPresenceSet pSet = null;
					UInt32 setIndex = 0;
					foreach (RichPresenceSet s in this.m_Project.RichPresenceSets)
					{
						if (s.SetName == setName)
						{
							pSet = s;
							break;
						}
						setIndex++;
					}

					if (pSet != null)
					{
						// This will *not* add duplicate string tables
						CreateRichPresenceContextStringTable(setIndex, pSet, db, language);
					}
				}

				index++;
			}

			db.AddTable(templates);
		}

		/// <summary>
		/// Adds one 4-byte record, valued 0, for each member position of any nonempty set that a
		/// template refers to. Keys are member positions, not set ids: sets of 3 and 5 members give
		/// keys 0 to 4, each written once.
		/// </summary>
		private void CreateRichPresenceContextDefaultValuesTable(Database db)
		{
			Database.Table defaultValues = new Database.Table("Rich_Presence_Context_Default_Values");

			foreach (var pStr in this.m_Project.RichPresenceStrings)
			{
				for (int j = 0; j < pStr.Tokens.Count; j++)
				{
					RichPresenceSet status_set = null;
					foreach (RichPresenceSet statusSetOption in this.m_Project.RichPresenceSets)
					{
						if (statusSetOption.SetName == pStr.Tokens[j])
						{
							status_set = statusSetOption;
							break;
						}
					}

					if (status_set != null && status_set.Members.Count > 0)
					{
						for (UInt32 k = 0; k < status_set.Members.Count; k++)
						{
							// See note below about overlaps (which shouldn't exist anyway)
							if (!defaultValues.DoesRecordExist(k))
							{
								UInt32 default_value = 0;

								defaultValues.AddRecord(new RichPresenceContextDefaultValueRecord(k, default_value));
							}
						}
					}
				}
			}

			db.AddTable(defaultValues);
		}

		/// <summary>
		/// Uses the same keys as the default-values table, with each record holding 4. An empty set
		/// adds nothing because its member loop never runs.
		/// </summary>
		private void CreateRichPresencePropertiesTable(Database db)
		{
			Database.Table properties = new Database.Table("Rich_Presence_Properties");

			foreach (var pStr in this.m_Project.RichPresenceStrings)
			{
				for (int j = 0; j < pStr.Tokens.Count; j++)
				{
					RichPresenceSet status_set = null;
					foreach (RichPresenceSet statusSetOption in this.m_Project.RichPresenceSets)
					{
						if (statusSetOption.SetName == pStr.Tokens[j])
						{
							status_set = statusSetOption;
							break;
						}
					}

					if (status_set != null)
					{
						for (UInt32 k = 0; k < status_set.Members.Count; k++)
						{
							// This is perfectly possible and should not actually happen, as the individual RichPresenceSets
							// are expected not to have overlaps. However, our library code emulation is not so cleverly designed...
							if (!properties.DoesRecordExist(k))
							{
								UInt32 props = 4;
								
								properties.AddRecord(new RichPresencePropertyRecord(k, props));
							}
						}
					}
				}
			}

			db.AddTable(properties);
		}
		/// <summary>
		/// The order of adding does not change the file, because the table of contents writes
		/// tables in ascending id order.
		/// </summary>
		public void CreateRichPresenceDatabase(Database db)
		{
			// Generate templates table, this comes in Strings tables, one per language
			foreach ( Language lang in m_Project.SupportedLanguages )
			{
				CreateRichPresenceTemplateTable(db, lang);
			}
			// Generate default context values table
			CreateRichPresenceContextDefaultValuesTable(db);
			// Generate the properties table
			CreateRichPresencePropertiesTable(db);
		}
		/// <summary>
		/// Makes the output folder under BuildRoot if needed. It stops with an error, before
		/// building anything, if P4.IsFileMapped reports false for the path. Tables are then built
		/// into a new Database in the order title, achievements, rich presence, and the result is
		/// written.
		/// </summary>
		public void CreateDatabase(string filename, TaskControl c)
		{
			// filename is taken relative to BuildRoot and joined to it with a backslash.
			string pcbuildpath = String.Format(@"{0}\{1}", m_Project.BuildRoot, filename);
			string pcbuilddir = Path.GetDirectoryName(pcbuildpath);

			if (!Directory.Exists(pcbuilddir))
			{
				Directory.CreateDirectory(pcbuilddir);
			}

			string cl = P4.FindOrCreateChangelist(Project2c.GetPendingChangelist(m_Project));

			c.AddMessage("Exporting PC Metadata.dat - Adding/Checking out " + pcbuildpath + " in P4");
			if (!P4.IsFileMapped(pcbuildpath))
			{
				c.AddError("File \"" + pcbuildpath + "\" is not mapped to workspace.");
				return;
			}
			P4.CheckoutFile(cl, pcbuildpath);

			// Initialize empty database
			m_Database = new Database();
			CreateTitleMetadataTable(m_Database);
			c.AddMessage("Created Title Metadata table");
			CreateAchievementsDatabase(m_Database);
			c.AddMessage("Created Achievements database");
			CreateRichPresenceDatabase(m_Database);
			c.AddMessage("Created Presence database");
			WriteDatabase(pcbuildpath, c);

			P4.AddFile(cl, pcbuildpath);

			c.AddMessage("Exported database");
		}

		#region Sub classes
		/// <summary>
		/// The Metadata database, containing one or more tables
		/// </summary>
		public class Database
		{
			#region Sub classes

			/// <summary>
			/// A keyed record collection that sizes and writes itself as a header, then an index,
			/// then the record data. Records are kept sorted by key. Analyze must see the final set
			/// of records: once it has run, GetSize and Write reuse its results, and AddRecord does
			/// not reset them.
			/// </summary>
			public class Table
			{
				/// <summary>
				/// Base for anything stored in a Table. GetSize must equal the number of bytes
				/// Write produces, because index offsets are computed from GetSize.
				/// </summary>
				public abstract class Record
				{
					private UInt32 m_Key;
					public Record(UInt32 key)
					{
						m_Key = key;
					}
					public UInt32 GetKey()
					{
						return m_Key;
					}
					public abstract UInt32 GetSize();
					public abstract void Write(BinaryWriter bw);
				};

				/// <summary>
				/// Written as a single byte at the start of the table header.
				/// </summary>
				private enum IndexType
				{
					NO_INDEX = 0,
					ARRAY_INDEX = 1,
					HASHTABLE_INDEX = 2,
					BTREE_INDEX = 3  // unsupported on the PC
				};

				public Table(string tableName)
				{
					m_Name = tableName;
					// The id is the lowercase name hash, the same one DoesTableExist computes, so
					// names that differ only in case share an id.
					m_Id = PcMetadataWriter.atStringHash(m_Name.ToLower(), 0);
					m_Analyzed = false;

					m_IndexType = IndexType.NO_INDEX;

					m_MinKey = 0;
					m_MaxKey = 0;
					m_KeySize = 0;

					m_MinRecordSize = 0;
					m_MaxRecordSize = 0;
					m_OffsetSize = 0;

					m_NumRecords = 0;

					// 36 bytes is the header that WriteMetaData writes: four single bytes plus
					// eight 32-bit values.
					m_TotalMetaDataSize = 36;
					m_TotalIndexSize = 0;
					m_TotalDataSize = 0;
					m_TotalSize = 0;

					m_Records = new SortedDictionary<UInt32, Record>();
				}
				public UInt32 GetId()
				{
					return m_Id;
				}
				public UInt32 GetNumRecords()
				{
					return (UInt32)m_Records.Count;
				}
				public bool DoesRecordExist(UInt32 key)
				{
					Record r;
					return m_Records.TryGetValue(key, out r);
				}
				public void AddRecord(Record r)
				{
					// Assigning through the indexer means a record with an existing key replaces
					// the old one instead of throwing.
					m_Records[r.GetKey()] = r;
				}
				public Record this[UInt32 id]
				{
					get
					{
						// Throws KeyNotFoundException when no record has that key.
						return m_Records[id];
					}
				}
				public System.Collections.IDictionaryEnumerator GetRecords()
				{
					return m_Records.GetEnumerator();
				}
				public UInt32 GetSize()
				{
					// Analyzes on the first call only. TableRecord relies on this to size nested
					// tables for the table of contents.
					if (!m_Analyzed)
					{
						Analyze();
					}
					return m_TotalSize;
				}

				/// <summary>
				/// Keys that run without gaps from the smallest give an array index. Otherwise a
				/// hash index is used, unless an array padded with empty slots costs at most twice
				/// as much. Example: keys 1, 2 and 4 of 10 bytes each give 30 data bytes, so 1-byte
				/// offsets, and a key range of 4, so 1-byte keys. The hash index is 3 x 2 = 6
				/// bytes, while one dummy slot makes an array of 4 x 1 = 4 bytes. Since 4 is at
				/// most 12, the array wins, and the total is 36 + 4 + 30 = 70.
				/// </summary>
				public void Analyze()
				{
					System.Collections.IDictionaryEnumerator iter = GetRecords();

					// Analyze resets iterator, get first item
					iter.Reset();
					bool Sequential = true;

					// Reinit
					m_MinRecordSize = 0;
					m_MaxRecordSize = 0;

					m_TotalIndexSize = 0;
					m_TotalDataSize = 0;

					m_MinKey = 0;
					m_MaxKey = 0;

					// The first record seeds the minimum key and the size range, so the minimum
					// starts from a real size and not from 0.
					if (iter.MoveNext())
					{
						Record r = (Record)iter.Value;
						m_MinKey = r.GetKey();
						m_MinRecordSize = r.GetSize();
						m_MaxRecordSize = m_MinRecordSize;
					}

					UInt32 expectedKey = m_MinKey;

					iter.Reset();
					while (iter.MoveNext())
					{
						Record r = (Record)iter.Value;

						// Any key that differs from MinKey plus the count seen so far marks the
						// table as not sequential.
						if (expectedKey != r.GetKey())
						{
							Sequential = false;
						}

						//
						// Calculate data size
						//
						m_TotalDataSize += r.GetSize();

						UInt32 rsize = r.GetSize();

						m_MinRecordSize = Math.Min(m_MinRecordSize, rsize);
						m_MaxRecordSize = Math.Max(m_MaxRecordSize, rsize);
						m_MaxKey = Math.Max(m_MaxKey, r.GetKey());

						expectedKey++;
					}

					bool FixedRecordSize = (m_MinRecordSize == m_MaxRecordSize);

					m_NumRecords = GetNumRecords();

					// Sequential or not
					m_IndexType = Sequential ? IndexType.ARRAY_INDEX : IndexType.HASHTABLE_INDEX;

					// If rrrmax <= 255, use byte offsets
					// elsif rrrmax <= 65535 use ushort offsets
					// else use uint offsets
					m_KeySize = 0;      // Declare slot doesn't need key
					m_OffsetSize = 0;   // bytes, ushort or uint
					// Offsets are cumulative byte positions within the data block, so their width
					// follows the total data size.
					if (m_TotalDataSize <= 255)
					{
						m_OffsetSize = 1;
					}
					else if (m_TotalDataSize <= 65535)
					{
						m_OffsetSize = 2;
					}
					else
					{
						m_OffsetSize = 4;
					}

					// The width covers the key range, because the hash index stores each key minus
					// MinKey.
					if (m_MaxKey - m_MinKey + 1 <= 255)
					{
						m_KeySize = 1;
					}
					else if (m_MaxKey - m_MinKey + 1 <= 65535)
					{
						m_KeySize = 2;
					}
					else
					{
						m_KeySize = 4;
					}

					// If index type is Sequential, clear the key size
					if (m_IndexType == IndexType.ARRAY_INDEX)
					{
						m_KeySize = 0;
					}

					UInt32 totaloffsetsize = m_OffsetSize * m_NumRecords;
					UInt32 totalkeysize = m_KeySize * m_NumRecords;

					m_TotalIndexSize = totaloffsetsize + totalkeysize;

					// How many dummy table slots (ie. empty space) if we index sequentially?
					UInt64 numDummyRecords = m_MaxKey - m_MinKey + 1 - m_NumRecords;

					//
					// If exact keyed records, check if it is actually smaller to make a sequential table instead of index table
					//
					if (!Sequential)
					{
						// Total included empty space due to indexing
						UInt64 dataTableSize = m_OffsetSize * (m_NumRecords + numDummyRecords);

						// When padding is accepted, m_NumRecords then counts dummy slots as well.
						// WriteMetaData reports those slots as the difference from the real record
						// count.
						if (dataTableSize <= m_TotalIndexSize * 2.0)
						{
							// Empty space is not too massive
							m_IndexType = IndexType.ARRAY_INDEX;
							m_KeySize = 0;

							m_NumRecords += (UInt32)numDummyRecords;

							m_TotalIndexSize = (UInt32)dataTableSize;

							Sequential = true;
						}
					}

					// Example: three 4-byte records keyed 0 to 2 get no index, for a total of 36 +
					// 0 + 12 = 48.
					if (Sequential && FixedRecordSize && numDummyRecords == 0)
					{
						// Degenerate case - no indexing required at all
						m_IndexType = IndexType.NO_INDEX;
						m_KeySize = 0;
						m_TotalIndexSize = 0;
					}

					m_TotalSize = m_TotalMetaDataSize + m_TotalIndexSize + m_TotalDataSize;

					m_Analyzed = true;
				}
				/// <summary>
				/// Writes the fields in the order the 36-byte size assumes. The dummy count is the
				/// number of slots minus the number of real records. The trace lines repeat the
				/// same values.
				/// </summary>
				public void WriteMetaData(BinaryWriter bw)
				{
					bw.Write((byte)m_IndexType);
					bw.Write((byte)m_KeySize);
					bw.Write((byte)m_OffsetSize);
					bw.Write((byte)0); // Padding

					bw.Write(m_MinRecordSize);
					bw.Write(m_MaxRecordSize);

					bw.Write(m_MinKey);
					bw.Write(m_MaxKey);

					bw.Write(m_NumRecords);
					bw.Write(m_NumRecords - GetNumRecords());

					bw.Write(m_TotalIndexSize);
					bw.Write(m_TotalDataSize);

					Trace.WriteLine("Writing Table '" + m_Name + "'");
					Trace.WriteLine(m_IndexType == IndexType.NO_INDEX ? "\tNo index" : m_IndexType == IndexType.ARRAY_INDEX ? "\tArray index" : "\tHash table index");
					Trace.WriteLine("\tMinimum Key: " + m_MinKey);
					Trace.WriteLine("\tMaximum Key: " + m_MaxKey);
					Trace.WriteLine("\tKey Size: " + m_KeySize);
					Trace.WriteLine(m_MinRecordSize == m_MaxRecordSize ? "\tFixed size records of length " + m_MinRecordSize + " bytes" : "\tVariable length records");
					Trace.WriteLine("\tOffset size: " + m_OffsetSize);
					Trace.WriteLine("\tMinimum Record Size: " + m_MinRecordSize);
					Trace.WriteLine("\tMaximum Record Size: " + m_MaxRecordSize);
					Trace.WriteLine("\tNumber of Records: " + m_NumRecords);
					Trace.WriteLine("\tNumber of Dummy Records: " + (m_NumRecords - GetNumRecords()));
					Trace.WriteLine("\tTotal Index Size: " + m_TotalIndexSize);
					Trace.WriteLine("\tTotal Data Size: " + m_TotalDataSize);
					Trace.WriteLine("\tTotal Size: " + m_TotalSize);
				}
				/// <summary>
				/// An array index writes one cumulative end offset per slot from MinKey to MaxKey,
				/// and a gap slot repeats the previous offset, so it has zero length. Example: keys
				/// 1, 2 and 4 of 10 bytes each give entries 10, 20, 20, 30. A hash index writes,
				/// for each record in key order, its key minus MinKey and then its end offset. With
				/// no index, nothing is written.
				/// </summary>
				public void WriteIndex(BinaryWriter bw)
				{
					System.Collections.IDictionaryEnumerator iter = GetRecords();
					if (m_IndexType == IndexType.ARRAY_INDEX)
					{
						UInt32 nextkey = m_MinKey;
						UInt32 numentriesneeded = m_MinKey;
						UInt32 totalOffset = 0;
						iter.Reset();
						while (iter.MoveNext())
						{
							Record r = (Record)iter.Value;

							// Pad out emtpy space in index
							UInt32 iters = r.GetKey() - nextkey;

							nextkey = r.GetKey();

							// The first record has no record before it, so it gets exactly one
							// entry whatever its key.
							if (nextkey == m_MinKey)
							{
								iters = 1;
							}

							while (iters > 0)
							{
								// Only the last pass of the loop is the record's own slot; the
								// earlier passes fill gaps.
								if (iters == 1)
								{
									totalOffset += r.GetSize();
								}
								if (m_OffsetSize == 1)
								{
									bw.Write((byte)totalOffset);
								}
								else if (m_OffsetSize == 2)
								{
									bw.Write((UInt16)totalOffset);
								}
								else
								{
									bw.Write(totalOffset);
								}
								numentriesneeded++;
								iters--;
							}
						}
					}
					else if (m_IndexType == IndexType.HASHTABLE_INDEX)
					{
						iter.Reset();
						UInt32 totalOffset = 0;
						while (iter.MoveNext())
						{
							Record r = (Record)iter.Value;

							totalOffset += r.GetSize();

							// Keys are stored relative to MinKey, which is what let Analyze size
							// them by the key range.
							UInt32 key = r.GetKey() - m_MinKey;

							if (m_KeySize == 1)
							{
								bw.Write((byte)key);
							}
							else if (m_KeySize == 2)
							{
								bw.Write((UInt16)key);
							}
							else
							{
								bw.Write(key);
							}

							if (m_OffsetSize == 1)
							{
								bw.Write((byte)totalOffset);
							}
							else if (m_OffsetSize == 2)
							{
								bw.Write((UInt16)totalOffset);
							}
							else
							{
								bw.Write(totalOffset);
							}
						}
					}
				}

				/// <summary>
				/// Records go out back to back in key order, with no separators or lengths. Their
				/// extents come only from the index offsets or, when there is no index, from the
				/// fixed record size.
				/// </summary>
				public void WriteData(BinaryWriter bw)
				{
					UInt32 numDummyRecords = this.m_NumRecords - GetNumRecords();
					bool FixedRecordSize = (this.m_MinRecordSize == this.m_MaxRecordSize);
					// Stream all records together
					// This might write dummy records for empty data space
					//
					if (this.m_IndexType == IndexType.HASHTABLE_INDEX ||
						this.m_IndexType == IndexType.ARRAY_INDEX ||
						!FixedRecordSize ||
						numDummyRecords == 0)
					{
						System.Collections.IDictionaryEnumerator iter = GetRecords();
						iter.Reset();
						while (iter.MoveNext())
						{
							((Record)iter.Value).Write(bw);
						}
						return;
					}

					//
					// This code should not be executed in practice, as we don't write dummy records (these don't seem to be supported)
					// 

					UInt32 nextkey = this.m_MinKey;
					UInt32 actualOffset = this.m_MinKey;
					System.Collections.IDictionaryEnumerator iter2 = GetRecords();
					iter2.Reset();
					while (iter2.MoveNext())
					{
						Record r = (Record)iter2.Value;

						// Pad out emtpy space in index
						UInt32 iters = r.GetKey() - nextkey;

						nextkey = r.GetKey();

						if (nextkey == this.m_MinKey)
						{
							iters = 1;
						}

						iters--;
						while (iters > 0)
						{
							byte[] dummy = new byte[this.m_MinRecordSize];
							bw.Write(dummy);

							actualOffset++;

							iters--;
						}

						r.Write(bw);

						actualOffset++;
					}
				}

				// Write out index and data
				public void Write(BinaryWriter bw)
				{
					// The header, index and data all depend on the results of Analyze. They are
					// written in that order, with nothing between them.
					if (!this.m_Analyzed)
					{
						Analyze();
					}

					WriteMetaData(bw);
					WriteIndex(bw);
					WriteData(bw);
				}

				private bool m_Analyzed;
				private IndexType m_IndexType;
				private uint m_MinKey;
				private uint m_MaxKey;
				private uint m_KeySize;
				private uint m_MinRecordSize;
				private uint m_MaxRecordSize;
				private uint m_OffsetSize;
				private uint m_NumRecords;
				private uint m_TotalMetaDataSize;
				private uint m_TotalIndexSize;
				private uint m_TotalDataSize;
				private uint m_TotalSize;
				private string m_Name;
				private uint m_Id;
				/// <summary>
				/// The individual sorted records by key id in the table
				/// </summary>
				private SortedDictionary<UInt32, Record> m_Records;
			}

			/// <summary>
			/// Lets a whole Table act as a record, which is how the table of contents holds the
			/// tables. Its size and bytes are the nested table's full header, index and data.
			/// </summary>
			public class TableRecord : Table.Record
			{
				public TableRecord(UInt32 key, Table table) : base(key)
				{
					m_Table = table;
				}
				public Table GetTable()
				{
					return m_Table;
				}
				public override UInt32 GetSize()
				{
					return m_Table.GetSize();
				}
				public override void Write(BinaryWriter bw)
				{
					m_Table.Write(bw);
				}
				private Table m_Table;
			}
			#endregion
			/// <summary>
			/// The table of contents, keyed by table id. Its index holds the offset where each
			/// nested table ends within its data block.
			/// </summary>
			private Table m_Tables;
			public Database()
			{
				m_Tables = new Table("Database_TOC");
			}
			public UInt32 GetNumTables()
			{
				return m_Tables.GetNumRecords();
			}
			public bool DoesTableExist(String tableName)
			{
				// Uses the same lowercase hash as the Table constructor, so a table can be found
				// by name before it is built, as the context string tables need.
				UInt32 tableId = PcMetadataWriter.atStringHash(tableName.ToLower(), 0);
				return m_Tables.DoesRecordExist(tableId);
			}
			public void AddTable(Table t)
			{
				// A table whose name hashes the same as an existing one replaces it.
				m_Tables.AddRecord(new TableRecord(t.GetId(), t));
			}
			public Table this[UInt32 id]
			{
				get
				{
					// Throws KeyNotFoundException for an unknown id.
					TableRecord t = (TableRecord)m_Tables[id];
					return t.GetTable();
				}
			}
			public System.Collections.IDictionaryEnumerator GetTables()
			{
				return m_Tables.GetRecords();
			}
			/// <summary>
			/// The file layout is a 32-bit version, the four ASCII bytes "META", a 19-character UTC
			/// timestamp with no terminator, then the table of contents with every table nested
			/// inside it.
			/// </summary>
			public void Write(BinaryWriter bw)
			{
				UInt32 version = PC_METADATA_VERSION;
				// Write version
				bw.Write(version);
				// Write magic string
				bw.Write(Encoding.ASCII.GetBytes("META"));
				// Write a timestamp
				String dt = System.DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss");
				bw.Write(Encoding.ASCII.GetBytes(dt));
				m_Tables.Write(bw);
			}
		}
		/// <summary>
		/// Written out per platform achievements
		/// </summary>
		public class AchievementMetaData : Database.Table.Record
		{
			private byte m_Value;
			private byte m_Flags;
			private long m_MaxProgress;

			public AchievementMetaData(UInt32 key, byte value, byte flags, long maxProgress) : base(key)
			{
				m_Value = value;
				m_Flags = flags;
				m_MaxProgress = maxProgress;
			}

			/// <summary>
			/// 1 + 1 + 8 bytes: the value byte, the flags byte and the long MaxProgress, matching
			/// Write.
			/// </summary>
			public override UInt32 GetSize()
			{
				// Fixed size
				return 10;
			}

			public override void Write(BinaryWriter bw)
			{
				bw.Write(m_Value);
				bw.Write(m_Flags);
				bw.Write(m_MaxProgress);
			}
		}

		public class ImageRecord : Database.Table.Record
		{
			private byte[] m_ImageData;

			public ImageRecord(UInt32 key, byte[] imageData) : base(key)
			{
				m_ImageData = imageData;
			}

			public override UInt32 GetSize()
			{
				// The record is the icon file's full contents, so its size is the file length.
				return (UInt32)m_ImageData.Length;
			}

			public override void Write(BinaryWriter bw)
			{
				bw.Write(m_ImageData);
			}
		}
		/// <summary>
		/// UTF8 String record
		/// </summary>
		public class UTF8StringRecord : Database.Table.Record
		{
			private String m_String;
			public UTF8StringRecord(UInt32 key, String str) : base(key)
			{
				m_String = str;
			}

			public override UInt32 GetSize()
			{
				// String size in UTF8 encoding - same as normal
				return (UInt32)Encoding.UTF8.GetByteCount(m_String);
			}

			/// <summary>
			/// No length prefix or terminator is written, so an empty string makes a zero-length
			/// record.
			/// </summary>
			public override void Write(BinaryWriter bw)
			{
				byte[] bytes = Encoding.UTF8.GetBytes(m_String);
				bw.Write(bytes);
			}
		}

		/// <summary>
		/// Writes the same bytes as a plain string record.
		/// </summary>
		public class RichPresenceTemplateRecord : PcMetadataWriter.UTF8StringRecord
		{
			public RichPresenceTemplateRecord(UInt32 key, String str) : base(key, str)
			{
			}
		}

		public class RichPresenceContextDefaultValueRecord : PcMetadataWriter.Database.Table.Record
		{
			private UInt32 m_Value;

			public RichPresenceContextDefaultValueRecord(UInt32 key, UInt32 value) : base(key)
			{
				m_Value = value;
			}

			public override UInt32 GetSize()
			{
				// Fixed size
				return 4;
			}

			public override void Write(BinaryWriter bw)
			{
				bw.Write(m_Value);
			}
		}

		public class RichPresencePropertyRecord : PcMetadataWriter.Database.Table.Record
		{
			private UInt32 m_Value;

			public RichPresencePropertyRecord(UInt32 key, UInt32 value) : base(key)
			{
				m_Value = value;
			}

			public override UInt32 GetSize()
			{
				// Fixed size
				return 4;
			}

			public override void Write(BinaryWriter bw)
			{
				bw.Write(m_Value);
			}
		}
		#endregion
	}
}
