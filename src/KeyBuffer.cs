/*
 * Keeps one shared table mapping every Windows Forms key code to a pressed flag. SetKeyDown and
 * SetKeyUp write it, IsKeyDown and IsKeyUp read it, and ClearBuffer marks every key released.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace cg
{
	public class KeyBuffer
	{
		private static KeyBuffer instance = null;
		private Dictionary<int, bool> keysDownBuffer;

		private KeyBuffer()
		{
			keysDownBuffer = new Dictionary<int, bool>();

			String[] keyNames = Enum.GetNames(typeof(Keys));
			foreach (String key in keyNames)
			{
				int keyValue = (int)Enum.Parse(typeof(Keys), key);
				// Several Keys names share one value, so only the first is added. Lookups index
				// the table directly, so a value absent here throws KeyNotFoundException, such as
				// a key combined with a modifier flag.
				if (!keysDownBuffer.ContainsKey(keyValue))
				{
					keysDownBuffer.Add(keyValue, false);
				}
			}
		}

		public static KeyBuffer Instance()
		{
			if (instance == null)
			{
				instance = new KeyBuffer();
			}
			return instance;
		}

		internal void SetKeyDown(Keys key)
		{
			keysDownBuffer[(int)key] = true;
		}

		internal void SetKeyUp(Keys key)
		{
			keysDownBuffer[(int)key] = false;
		}

		public bool IsKeyDown(Keys key)
		{
			return keysDownBuffer[(int)key];
		}

		public bool IsKeyUp(Keys key)
		{
			return !keysDownBuffer[(int)key];
		}

		public void ClearBuffer()
		{
			// Iterates a copy of the table, so the writes below don't change the collection being
			// enumerated.
			Dictionary<int, bool> oldKeysDownBuffer = new Dictionary<int, bool>(keysDownBuffer);
			foreach (int key in oldKeysDownBuffer.Keys)
			{
				keysDownBuffer[key] = false;
			}
		}
	}
}
