/*
 * Backs one row of the Spectra/Paradox output table. Row _number (0-based, shown as Number) reads
 * and writes its own slot in the configuration's PSpgmOn and PSpgmOff byte arrays, turning each
 * byte into a label through a fixed table. The two dropdown lists are rebuilt on every read, so a
 * label already chosen in another of the five slots is not offered for this row. Each setter
 * writes the live configuration, raises the matching IsChanged notification and fires
 * EventNumSpectraChanged with the row index. The Original properties read the same slots from the
 * original proxy.
 */
using System;
using System.Collections.Generic;
using Languages;
using NorbeRex.Lun29C.Model;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Extensions;

namespace NorbeRex.Lun29C.ViewModel
{
	/// <summary>
	/// ViewModel
	/// </summary>
	public class OutViewModelSpectraParadox : DecoratorViewModelBase
	{
		/// <summary>
		/// Maps stored byte codes to display labels: 0 is the not-used entry and 1 to 6 are pair
		/// labels. Both the on and off columns share this table, and KeyByValue maps a chosen label
		/// back to its code.
		/// </summary>
		private Dictionary<byte, string> _numOutsOnOff;
		/// <summary>
		/// Zero-based row index; it selects the element of PSpgmOn and PSpgmOff and is compared
		/// with the mainNumPM entries.
		/// </summary>
		private int _number;
		/// <summary>
		/// Caches for the last rebuilt dropdown lists; they stay null until a refresh runs with
		/// SJumpers nonzero.
		/// </summary>
		private List<string> _numOnSpectraList;
		private List<string> _numOffSpectraList;

		#region Properties

		private Lun29CConfigurationProxy ConfigProxy
		{
			get { return _model as Lun29CConfigurationProxy; }
		}

		/// <summary>
		/// Configuration as it was before editing; only the Original properties read it.
		/// </summary>
		private Lun29CConfigurationProxy ConfigProxyOrig
		{
			get { return _model.GetOriginalLunConfigurationProxy() as Lun29CConfigurationProxy; }
		}

		/// <summary>
		/// Свойство Number.
		/// </summary>
		public int Number
		{
			// One-based number for display; the events below send Number - 1, which is _number
			// again.
			get { return _number + 1; }
		}

		#endregion

		#region Constructor and Init

		public OutViewModelSpectraParadox(BaseLun29CConfigurationProxy model, int num)
			: base(model)
		{
			_number = num;
			_numOutsOnOff = new Dictionary<byte, string>
					{
						{0, Language.NotUse},
						{1, "1 + 2"},
						{2, "2 + 3"},
						{3, "4 + 5"},
						{4, "5 + 6"},
						{5, "7 + 8"},
						{6, "8 + 9"},
					};
			// Runs after the label table is filled, so any property read during the update finds
			// it.
			Update();
		}

		#endregion

		#region Номер события вкл

		public List<string> NumOnSpectraList
		{
			get 
			{
				// Rebuilt on each read so the list follows the other rows' current choices; when
				// SJumpers is 0 the previous list, or null, is returned.
				RefreshNumOnSpectraList();
				return _numOnSpectraList; 
			}
			private set
			{
				_numOnSpectraList = value;
			}
		}
		private void RefreshNumOnSpectraList()
		{
			if (ConfigProxy.Configuration.SJumpers == 0) return;
			// Starts from all seven labels; the not-used label is never removed because only codes
			// above 0 are looked up.
			_numOnSpectraList = new List<string>(_numOutsOnOff.Values);
			var num = string.Empty;
			// Reads all five slots whatever the row count, so PSpgmOn must hold at least five
			// elements.
			var ps1 = ConfigProxy.Configuration.PSpgmOn[0];
			var ps2 = ConfigProxy.Configuration.PSpgmOn[1];
			var ps3 = ConfigProxy.Configuration.PSpgmOn[2];
			var ps4 = ConfigProxy.Configuration.PSpgmOn[3];
			var ps5 = ConfigProxy.Configuration.PSpgmOn[4];
			// Each branch removes the labels of the four slots other than this row's own. Example:
			// _number 1 with PSpgmOn = {1, 0, 3, 0, 0} drops "1 + 2" and "4 + 5" and keeps five
			// labels. A code with no label makes TryGetValue give null, which removes nothing.
			// Rows past 4 match no branch and keep the full list.
			if (_number == 0)
			{
				if (ps2 > 0)
				{
					_numOutsOnOff.TryGetValue(ps2, out num);
					_numOnSpectraList.Remove(num);
				}
				if (ps3 > 0)
				{
					_numOutsOnOff.TryGetValue(ps3, out num);
					_numOnSpectraList.Remove(num);
				}
				if (ps4 > 0)
				{
					_numOutsOnOff.TryGetValue(ps4, out num);
					_numOnSpectraList.Remove(num);
				}
				if (ps5 > 0)
				{
					_numOutsOnOff.TryGetValue(ps5, out num);
					_numOnSpectraList.Remove(num);
				}
			}
			if (_number == 1)
			{
				if (ps1 > 0)
				{
					_numOutsOnOff.TryGetValue(ps1, out num);
					_numOnSpectraList.Remove(num);
				}
				if (ps3 > 0)
				{
					_numOutsOnOff.TryGetValue(ps3, out num);
					_numOnSpectraList.Remove(num);
				}
				if (ps4 > 0)
				{
					_numOutsOnOff.TryGetValue(ps4, out num);
					_numOnSpectraList.Remove(num);
				}
				if (ps5 > 0)
				{
					_numOutsOnOff.TryGetValue(ps5, out num);
					_numOnSpectraList.Remove(num);
				}
			}
			if (_number == 2)
			{
				if (ps1 > 0)
				{
					_numOutsOnOff.TryGetValue(ps1, out num);
					_numOnSpectraList.Remove(num);
				}
				if (ps2 > 0)
				{
					_numOutsOnOff.TryGetValue(ps2, out num);
					_numOnSpectraList.Remove(num);
				}
				if (ps4 > 0)
				{
					_numOutsOnOff.TryGetValue(ps4, out num);
					_numOnSpectraList.Remove(num);
				}
				if (ps5 > 0)
				{
					_numOutsOnOff.TryGetValue(ps5, out num);
					_numOnSpectraList.Remove(num);
				}
			}
			if (_number == 3)
			{
				if (ps1 > 0)
				{
					_numOutsOnOff.TryGetValue(ps1, out num);
					_numOnSpectraList.Remove(num);
				}
				if (ps2 > 0)
				{
					_numOutsOnOff.TryGetValue(ps2, out num);
					_numOnSpectraList.Remove(num);
				}
				if (ps3 > 0)
				{
					_numOutsOnOff.TryGetValue(ps3, out num);
					_numOnSpectraList.Remove(num);
				}
				if (ps5 > 0)
				{
					_numOutsOnOff.TryGetValue(ps5, out num);
					_numOnSpectraList.Remove(num);
				}
			}
			if (_number == 4)
			{
				if (ps1 > 0)
				{
					_numOutsOnOff.TryGetValue(ps1, out num);
					_numOnSpectraList.Remove(num);
				}
				if (ps2 > 0)
				{
					_numOutsOnOff.TryGetValue(ps2, out num);
					_numOnSpectraList.Remove(num);
				}
				if (ps3 > 0)
				{
					_numOutsOnOff.TryGetValue(ps3, out num);
					_numOnSpectraList.Remove(num);
				}
				if (ps4 > 0)
				{
					_numOutsOnOff.TryGetValue(ps4, out num);
					_numOnSpectraList.Remove(num);
				}
			}
		}

		/// <summary>
		/// Raised by both setters with the property name as sender and the zero-based row index as
		/// value; OutsViewModel moves its Spectra selection on it.
		/// </summary>
		public event EventHandler<GenericEventArgs<int>> EventNumSpectraChanged;
		/// <summary>
		/// Номер PR 1
		/// </summary>
		public string NumOnSpectra
		{
			get
			{
				// The not-used default holds only when the array is null; otherwise TryGetValue
				// overwrites it, with null for a code outside the table.
				var numOut = Language.NotUse;
				if (ConfigProxy.Configuration.PSpgmOn != null) _numOutsOnOff.TryGetValue(ConfigProxy.Configuration.PSpgmOn[_number], out numOut);
				return numOut;
			}
			set
			{
				// Stores the code whose label matches the chosen text, then notifies so the
				// changed marker is re-evaluated.
				ConfigProxy.Configuration.PSpgmOn[_number] = _numOutsOnOff.KeyByValue(value);
				OnPropertyChanged("IsChangedNumOnSpectra");
				if (EventNumSpectraChanged != null) EventNumSpectraChanged("NumOnSpectra", new GenericEventArgs<int>(Number-1));
			}
		}

		/// <summary>
		/// Оригинал Номер PR 1
		/// </summary>
		public string OriginalNumOnSpectra
		{
			get
			{
				var numOut = Language.NotUse;
				if (ConfigProxyOrig.Configuration.PSpgmOn != null) _numOutsOnOff.TryGetValue(ConfigProxyOrig.Configuration.PSpgmOn[_number], out numOut);
				return numOut;
			}
		}

		/// <summary>
		/// Свойство IsChangedNumOnSpectra.
		/// </summary>
		public bool IsChangedNumOnSpectra
		{
			get
			{
				// True when the live slot and the original slot map to different labels.
				return !NumOnSpectra.Equals(OriginalNumOnSpectra);
			}
		}

		#endregion

		#region Номер события откл
		/// <summary>
		/// Номер PR - list выхода
		/// </summary>
		public List<string> NumOffSpectraList
		{
			get 
			{
				RefreshNumOffSpectraList();
				return _numOffSpectraList; 
			}
			private set
			{
				_numOffSpectraList = value;
			}
		}

		private void RefreshNumOffSpectraList()
		{
			// Same filtering as the on list, applied to PSpgmOff; the on and off columns are
			// filtered independently of each other.
			if (ConfigProxy.Configuration.SJumpers == 0) return;
			_numOffSpectraList = new List<string>(_numOutsOnOff.Values);
			var num = string.Empty;
			var ps1 = ConfigProxy.Configuration.PSpgmOff[0];
			var ps2 = ConfigProxy.Configuration.PSpgmOff[1];
			var ps3 = ConfigProxy.Configuration.PSpgmOff[2];
			var ps4 = ConfigProxy.Configuration.PSpgmOff[3];
			var ps5 = ConfigProxy.Configuration.PSpgmOff[4];
			if (_number == 0)
			{
				if (ps2 > 0)
				{
					_numOutsOnOff.TryGetValue(ps2, out num);
					_numOffSpectraList.Remove(num);
				}
				if (ps3 > 0)
				{
					_numOutsOnOff.TryGetValue(ps3, out num);
					_numOffSpectraList.Remove(num);
				}
				if (ps4 > 0)
				{
					_numOutsOnOff.TryGetValue(ps4, out num);
					_numOffSpectraList.Remove(num);
				}
				if (ps5 > 0)
				{
					_numOutsOnOff.TryGetValue(ps5, out num);
					_numOffSpectraList.Remove(num);
				}
			}
			if (_number == 1)
			{
				if (ps1 > 0)
				{
					_numOutsOnOff.TryGetValue(ps1, out num);
					_numOffSpectraList.Remove(num);
				}
				if (ps3 > 0)
				{
					_numOutsOnOff.TryGetValue(ps3, out num);
					_numOffSpectraList.Remove(num);
				}
				if (ps4 > 0)
				{
					_numOutsOnOff.TryGetValue(ps4, out num);
					_numOffSpectraList.Remove(num);
				}
				if (ps5 > 0)
				{
					_numOutsOnOff.TryGetValue(ps5, out num);
					_numOffSpectraList.Remove(num);
				}
			}
			if (_number == 2)
			{
				if (ps1 > 0)
				{
					_numOutsOnOff.TryGetValue(ps1, out num);
					_numOffSpectraList.Remove(num);
				}
				if (ps2 > 0)
				{
					_numOutsOnOff.TryGetValue(ps2, out num);
					_numOffSpectraList.Remove(num);
				}
				if (ps4 > 0)
				{
					_numOutsOnOff.TryGetValue(ps4, out num);
					_numOffSpectraList.Remove(num);
				}
				if (ps5 > 0)
				{
					_numOutsOnOff.TryGetValue(ps5, out num);
					_numOffSpectraList.Remove(num);
				}
			}
			if (_number == 3)
			{
				if (ps1 > 0)
				{
					_numOutsOnOff.TryGetValue(ps1, out num);
					_numOffSpectraList.Remove(num);
				}
				if (ps2 > 0)
				{
					_numOutsOnOff.TryGetValue(ps2, out num);
					_numOffSpectraList.Remove(num);
				}
				if (ps3 > 0)
				{
					_numOutsOnOff.TryGetValue(ps3, out num);
					_numOffSpectraList.Remove(num);
				}
				if (ps5 > 0)
				{
					_numOutsOnOff.TryGetValue(ps5, out num);
					_numOffSpectraList.Remove(num);
				}
			}
			if (_number == 4)
			{
				if (ps1 > 0)
				{
					_numOutsOnOff.TryGetValue(ps1, out num);
					_numOffSpectraList.Remove(num);
				}
				if (ps2 > 0)
				{
					_numOutsOnOff.TryGetValue(ps2, out num);
					_numOffSpectraList.Remove(num);
				}
				if (ps3 > 0)
				{
					_numOutsOnOff.TryGetValue(ps3, out num);
					_numOffSpectraList.Remove(num);
				}
				if (ps4 > 0)
				{
					_numOutsOnOff.TryGetValue(ps4, out num);
					_numOffSpectraList.Remove(num);
				}
			}
		}

		/// <summary>
		/// Номер PR 2
		/// </summary>
		public string NumOffSpectra
		{
			get
			{
				var numOut = Language.NotUse;
				if (ConfigProxy.Configuration.PSpgmOff != null) _numOutsOnOff.TryGetValue(ConfigProxy.Configuration.PSpgmOff[_number], out numOut);
				return numOut;
			}
			set
			{
				// Fires the same event as the on setter; the two are told apart only by the sender
				// string.
				ConfigProxy.Configuration.PSpgmOff[_number] = _numOutsOnOff.KeyByValue(value);
				OnPropertyChanged("IsChangedNumOffSpectra");
				if (EventNumSpectraChanged != null) EventNumSpectraChanged("NumOffSpectra", new GenericEventArgs<int>(Number-1));
			}
		}

		/// <summary>
		/// Оригинал Номер PR 2
		/// </summary>
		public string OriginalNumOffSpectra
		{
			get
			{
				var numOut = Language.NotUse;
				if (ConfigProxyOrig.Configuration.PSpgmOff != null) _numOutsOnOff.TryGetValue(ConfigProxyOrig.Configuration.PSpgmOff[_number], out numOut);
				return numOut;
			}
		}

		/// <summary>
		/// Свойство IsChangedNumOffSpectra.
		/// </summary>
		public bool IsChangedNumOffSpectra
		{
			get
			{
				return !NumOffSpectra.Equals(OriginalNumOffSpectra);
			}
		}
		#endregion

		/// <summary>
		/// False when _number equals mainNumPM[0] or mainNumPM[1]. Example: mainNumPM = {2, 4}
		/// disables rows 2 and 4, displayed as 3 and 5.
		/// </summary>
		public bool IsEnableNotPgm
		{
			get
			{
				var numPmOut1 = ConfigProxy.Configuration.mainNumPM[0];
				var numPmOut2 = ConfigProxy.Configuration.mainNumPM[1];
				return numPmOut1 != _number && numPmOut2 != _number;
			}
		}
	}
}
