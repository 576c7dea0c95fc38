/*
 * Lazily creates one shared instance, under a lock, holding a string-to-string dictionary and an
 * integer.
 */
using System.Collections.Generic;

namespace NorbeRex.SharedResources
{
	public class DictionarySingleton
	{
		private static readonly object _lock = new object();
		private static DictionarySingleton _instance;
		/// <summary>
		/// Only the Instance getter is locked; access to Data itself is not synchronized.
		/// </summary>
		public Dictionary<string, string> Data { get; private set; }
		public int DataFrom { get; set; }
		private DictionarySingleton()
		{
			Data = new Dictionary<string, string>();
		}

		public static DictionarySingleton Instance
		{
			get
			{
				lock (_lock)
				{
					if (_instance == null)
					{
						_instance = new DictionarySingleton();
					}
					return _instance;
				}
			}
		}
	}
}
