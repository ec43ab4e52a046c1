/*
 * Reads UTF-8 text files of space-separated name and value lines into one shared dictionary, and
 * returns the values as strings or parsed numbers. Repeated Load calls fill the same dictionary,
 * and a name repeated within or across files throws. Each getter throws CgLibException when the
 * name is missing or its text doesn't parse.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace cg
{
	public class Properties
	{
		private const String COMMENT = "#";
		private static Properties _instance = null;
		private IDictionary<String, String> properties = new Dictionary<String, String>();

		public static Properties Instance()
		{
			if (_instance == null)
				_instance = new Properties();

			return _instance;
		}

		/// <summary>
		/// Drops only the static reference, so the next Instance() call builds a new, empty table.
		/// Callers still holding the old object keep its contents.
		/// </summary>
		public void Cleanup()
		{
			_instance = null;
		}

		public void Load(String fileName)
		{
			using (FileStream fileStream = new FileStream(fileName, FileMode.Open))
			{
				using (StreamReader streamReader = new StreamReader(fileStream, System.Text.Encoding.UTF8))
				{
					String line;
					while ((line = streamReader.ReadLine()) != null)
					{
						// Lines starting with # and lines with no space are skipped. The name is
						// the text before the first space and the value the text after the last
						// space, so "width  640" gives width → 640 and "a b c" gives a → c.
						if (!line.StartsWith(COMMENT) && line.IndexOf(' ') >= 0)
						{
							String propName = line.Substring(0, line.IndexOf(' '));
							if (properties.ContainsKey(propName)) throw new CgLibException("[cg::Properties] property '" + propName + "' already exists.");
							String propValue = line.Substring(line.LastIndexOf(' ') + 1);
							properties.Add(propName, propValue);
						}
					}
				}
			}
		}
		public bool Exists(String name)
		{
			return properties.ContainsKey(name);
		}

		public int GetInt(String name)
		{
			String propVal;
			int val;
			if (properties.TryGetValue(name, out propVal))
			{
				if (int.TryParse(propVal, out val))
					return val;
			}
			throw new CgLibException(String.Format("[cg::Properties] Cannot convert property '{0}' to <int> (value '{1}').", name, propVal));
		}

		public float GetFloat(String name)
		{
			String propVal;
			float val;
			if (properties.TryGetValue(name, out propVal))
			{
				// TryParse uses the current culture, so the decimal separator follows the
				// machine's number format.
				if (float.TryParse(propVal, out val))
					return val;
			}
			throw new CgLibException(String.Format("[cg::Properties] Cannot convert property '{0}' to <float> (value '{1}').", name, propVal));
		}

		public double GetDouble(String name)
		{
			String propVal;
			double val;
			if (properties.TryGetValue(name, out propVal))
			{
				if (double.TryParse(propVal, out val))
					return val;
			}

			throw new CgLibException(String.Format("[cg::Properties] Cannot convert property '{0}' to <double> (value '{1}').", name, propVal));
		}

		public String GetString(String name)
		{
			String propVal;
			if (properties.TryGetValue(name, out propVal))
			{
				return propVal;
			}
			throw new CgLibException(String.Format("[cg::Properties] Cannot get property '{0}' to <string> (value '{1}').", name, propVal));
		}
	}
}
