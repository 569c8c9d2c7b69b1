/*
 * The saved journal: the recent calls kept as an XML file under the Personal folder, read back
 * as a list of JournalPersons.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace CalreVik
{
	public class XmlHelper
	{
		public List<JournalPersons> list;

		private static string FilePath
		{
			get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "journal.xml"); }
		}

		public XmlHelper()
		{
			list = new List<JournalPersons>();
			if (File.Exists(FilePath))
			{
				using (var stream = File.OpenRead(FilePath))
					list = (List<JournalPersons>)new XmlSerializer(typeof(List<JournalPersons>)).Deserialize(stream);
			}
		}

		// Newest call first.
		public void SortByDate()
		{
			list.Sort((a, b) => b.LastCallTime.CompareTo(a.LastCallTime));
		}

		public void WriteInXml()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			using (var stream = File.Create(FilePath))
				new XmlSerializer(typeof(List<JournalPersons>)).Serialize(stream, list);
		}
	}

	// The contacts read from the address book.
	public class ContactList
	{
		public List<ContactItem> list = new List<ContactItem>();

		// "First Last" for each contact, in the list's order.
		public List<string> GetNames()
		{
			return list.ConvertAll(c => c.firstName + " " + c.lastName);
		}
	}

	public static class Levenshtein
	{
		// The number of single-character insertions, deletions and substitutions that turn a into b.
		public static int GetDistance(string a, string b)
		{
			a = a ?? "";
			b = b ?? "";
			var d = new int[a.Length + 1, b.Length + 1];
			for (int i = 0; i <= a.Length; i++)
				d[i, 0] = i;
			for (int j = 0; j <= b.Length; j++)
				d[0, j] = j;
			for (int i = 1; i <= a.Length; i++)
				for (int j = 1; j <= b.Length; j++)
					d[i, j] = Math.Min(Math.Min(d[i - 1, j] + 1, d[i, j - 1] + 1), d[i - 1, j - 1] + (a[i - 1] == b[j - 1] ? 0 : 1));
			return d[a.Length, b.Length];
		}
	}
}
