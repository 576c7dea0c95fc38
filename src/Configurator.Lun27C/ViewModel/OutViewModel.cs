/*
 * Exposes one output's settings from the shared configuration for binding: type, zone, PGM number,
 * a 16-bit group mask and a 20-character SMS text. The zero-based index given at construction
 * selects this output's entry in each configuration array. Most editable properties have an
 * Original twin read from the snapshot and an IsChanged flag comparing the two. The PGM numbers
 * offered depend on the panel type, the PGMs already claimed and the number held by the other of
 * the first two outputs, so the list is rebuilt on every read. Changes of type and PGM number are
 * announced through events carrying the zero-based output index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Languages;
using NorbeRex.Lun27C.Model;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Extensions;
using System.Text;

namespace NorbeRex.Lun27C.ViewModel
{
	/// <summary>
	/// ViewModel Выходов
	/// </summary>
	public class OutViewModel : DecoratorViewModelBase
	{
		/// <summary>
		/// Output type code to localized label; codes 0, 1 and 2. Type and GetGroupCheck convert
		/// between the two.
		/// </summary>
		private Dictionary<byte, string> _outTypes;
		/// <summary>
		/// Zero-based index into Outs, mainNumPM, pgmLedGroups and SmsMessageOuts; Number adds one
		/// for display.
		/// </summary>
		protected readonly int _number;
		/// <summary>
		/// Rebuilt by RefreshNumPmList on each NumPmList read, so it is never stale when bound.
		/// </summary>
		private List<string> _numPmList;

		#region Properties

		private Lun27CConfigurationProxy ConfigProxy
		{
			get { return _model as Lun27CConfigurationProxy; }
		}

		private Lun27CConfigurationProxy ConfigProxyOrig
		{
			get { return _model.GetOriginalLunConfigurationProxy() as Lun27CConfigurationProxy; }
		}

		private OutConfiguration[] _outsConfigurations
		{
			// Null when the model is not a Lun27CConfigurationProxy; the Zone getter checks for
			// this.
			get { return ConfigProxy != null ? ConfigProxy.Configuration.Outs : null; }
		}

		/// <summary>
		/// Свойство Number.
		/// </summary>
		public int Number
		{
			get { return _number + 1; }
		}

		/// <summary>
		/// Типы выходов.
		/// </summary>
		public List<string> Types { get; set; }

		#endregion

		public OutViewModel(BaseLun27CConfigurationProxy model, int num)
			: base(model)
		{
			_number = num;
			_outTypes = new Dictionary<byte, string>
					{
						{0, Language.NotUsed},
						{1, Language.OutRemoteLED},
						{2, Language.OutPcnControl},
					};
			Types = new List<string>(_outTypes.Values);
			Update();
		}

		#region Смс сообщения на выходы

		/// <summary>
		/// Текст сообщения
		/// </summary>
		public virtual string TextOut
		{
			get
			{
				// Number - 1 equals _number, so this reads this output's own SMS text.
				var bytes = ConfigProxy.Configuration.SmsMessageOuts[Number - 1].txt;
				if (bytes == null)
					return string.Empty;

				// The 40 bytes decode into 20 characters, and the scan stops at the first zero
				// character. For example, 00 41 00 42 00 00 … gives i = 2, GetString reads 4 bytes
				// and returns "AB". A text with no zero uses all 40 bytes.
				var readAll = Encoding.BigEndianUnicode.GetChars(bytes);
				int i;
				for (i = 0; i < 20; i++)
					if (readAll[i] == 0)
						break;
				if (i > 0)
					return Encoding.BigEndianUnicode.GetString(bytes, 0, i*2);
				else
					return string.Empty;
			}
			set
			{
				// BigEndianUnicode uses two bytes per character here, so the 41-byte limit below
				// admits at most 20 characters.
				var arrText = Encoding.BigEndianUnicode.GetBytes(value);
				if (arrText.Length < 41)
				{
					// A fresh zero-filled buffer replaces the old one, so the bytes after the text
					// act as the terminator that the getter scans for. A 21-character value (42
					// bytes) is not stored, yet the change notification is still raised.
					ConfigProxy.Configuration.SmsMessageOuts[Number - 1].txt = new byte[40];
					Array.Copy(arrText, 0, ConfigProxy.Configuration.SmsMessageOuts[Number - 1].txt, 0, arrText.Length);
				}
				OnPropertyChanged("IsChangedTextOut");
			}
		}

		/// <summary>
		/// Оригианльный Текст сообщения
		/// </summary>
		public virtual string OriginalTextOut
		{
			get
			{
				// Same decoding as TextOut, applied to the snapshot configuration.
				var bytes = ConfigProxyOrig.Configuration.SmsMessageOuts[Number - 1].txt;
				if (bytes == null)
					return string.Empty;

				var readAll = Encoding.BigEndianUnicode.GetChars(bytes);
				int i;
				for (i = 0; i < 20; i++)
					if (readAll[i] == 0)
						break;
				if (i > 0)
					return Encoding.BigEndianUnicode.GetString(bytes, 0, i * 2);
				else
					return string.Empty;
			}
		}

		public bool IsChangedTextOut
		{
			// Decoded strings are compared, so bytes after the first zero character do not count
			// as a change.
			get { return !TextOut.Equals(OriginalTextOut); }
		}
		#endregion
		#region Номер ПМ

		/// <summary>
		/// Список номеров ПМ
		/// </summary>
		public List<string> NumPmList
		{
			get
			{
				RefreshNumPmList();
				return _numPmList;
			}
			private set { _numPmList = value; }
		}
		/// <summary>
		/// Offered numbers depend on the panel type: 0 gives 10, 1 gives 4, 2 gives 7, 3 gives 18,
		/// and any other code keeps 10. The list starts as "1".."count". A number is removed when
		/// its bit is set in OutsPGM (bit i is label i+1), or when the other of outputs 0 and 1
		/// holds it. For example, with type 1, OutsPGM = 0b0001 and mainNumPM = {2,3}, output 0
		/// loses "1" and "4" and is left with "2" and "3".
		/// </summary>
		private void RefreshNumPmList()
		{
			var count = 10;
			switch (ConfigProxy.Configuration.SJumpers)
			{
				case 0:
					count = 10;
					break;
				case 1:
					count = 4;
					break;
				case 2:
					count = 7;
					break;
				case 3:
					count = 18;
					break;
				default:
					break;
			}
			_numPmList = new List<string>(Enumerable.Range(1, count).Select(x => x.ToString()).ToList());
			var numPmOut1 = ConfigProxy.Configuration.mainNumPM[0];
			var numPmOut2 = ConfigProxy.Configuration.mainNumPM[1];

			for (var i = 0; i < count; i++)
			{
				if ((ConfigProxy.Configuration.OutsPGM & (ushort)(1 << i)) != 0)
				{		
					_numPmList.Remove((i+1).ToString());
				}
				// mainNumPM is zero-based, so stored index i is compared with loop index i and
				// removes label i+1.
				if (_number == 0)
				{
					if (numPmOut2 == i)
					{
						_numPmList.Remove((i + 1).ToString());
					}
				}
				if (_number == 1)
				{
					if (numPmOut1 == i)
					{
						_numPmList.Remove((i + 1).ToString());
					}
				}
			}
			// Types with count 10 skip the PSpgmOn/PSpgmOff check.
			if (count == 10) return;
			// Only the first five entries are checked; a nonzero on or off value at entry i blocks
			// label i+1.
			for (var i = 0; i < 5; i++)
			{
				var pgmOn = ConfigProxy.Configuration.PSpgmOn[i];
				var pgmOff = ConfigProxy.Configuration.PSpgmOff[i];
				if (pgmOn > 0 || pgmOff > 0)
				{
					_numPmList.Remove((i+1).ToString());
				}
			}
		}

		/// <summary>
		/// Raised with this output's zero-based index. The sender is a fixed string rather than
		/// this view model, so handlers should rely on the args.
		/// </summary>
		public event EventHandler<GenericEventArgs<int>> EventNumPmChanged;

		/// <summary>
		/// Номер ПМ
		/// </summary>
		public string NumPm
		{
			get
			{

				// mainNumPM is stored zero-based and shown one-based: stored 2 reads as "3".
				return (ConfigProxy.Configuration.mainNumPM[_number] + 1).ToString();
			}
			set
			{
				// The value is expected to be a label from NumPmList, so "3" stores 2. A
				// non-numeric string throws FormatException from int.Parse before anything is
				// written.
				ConfigProxy.Configuration.mainNumPM[_number] = (byte)(int.Parse(value) - 1);
				OnPropertyChanged("IsChangedNumPm");
				if (EventNumPmChanged != null) EventNumPmChanged("123", new GenericEventArgs<int>(Number-1));
			}
		}

		/// <summary>
		/// Оригинал Номер ПМ
		/// </summary>
		public string OriginalNumPm
		{
			get
			{
				return (ConfigProxyOrig.Configuration.mainNumPM[_number] + 1).ToString();
			}
		}

		public bool IsChangedNumPm
		{
			get
			{
				return !NumPm.Equals(OriginalNumPm);
			}
		}

		#endregion

	

	#region Группа

		/// <summary>
		/// Group N maps to bit N-1 of this output's mask, so group number 0 is Group1.
		/// </summary>
		private bool GetGroupValue(int groupNumber)
		{
			return (ConfigProxy.Configuration.pgmLedGroups[_number] & (1 << groupNumber)) > 0;
		}

		/// <summary>
		/// Sets or clears one bit and leaves the others alone. From mask 0x05, setting bit 1 gives
		/// 0x07, and clearing bit 0 then gives 0x06.
		/// </summary>
		private void SetGroupValue(byte groupNumber, bool value)
		{
			if (value)
			{
				ConfigProxy.Configuration.pgmLedGroups[_number] |= (UInt32)(1 << groupNumber);
			}
			else
			{
				ConfigProxy.Configuration.pgmLedGroups[_number] &= (UInt32)~(1 << groupNumber);
			}
		}

		private bool GetOriginalGroupValue(int groupNumber)
		{
			// Without a snapshot every group reads false, so each set bit shows as changed.
			return ConfigProxyOrig != null && (ConfigProxyOrig.Configuration.pgmLedGroups[_number] & (1 << groupNumber)) > 0;
		}

		/// <summary>
		/// Group1 through Group16 map to bits 0 through 15, and each setter raises its own
		/// IsChangedGroupN.
		/// </summary>
		public bool Group1
		{
			get { return GetGroupValue(0); }
			set { SetGroupValue(0, value); OnPropertyChanged("IsChangedGroup1"); }
		}

		public bool OriginalGroup1
		{
			get { return GetOriginalGroupValue(0); }
		}

		public bool IsChangedGroup1
		{
			get { return Group1 != OriginalGroup1; }
		}

		public bool Group2
		{
			get { return GetGroupValue(1); }
			set { SetGroupValue(1, value); OnPropertyChanged("IsChangedGroup2"); }
		}

		public bool OriginalGroup2
		{
			get { return GetOriginalGroupValue(1); }
		}

		public bool IsChangedGroup2
		{
			get { return Group2 != OriginalGroup2; }
		}

		public bool Group3
		{
			get { return GetGroupValue(2); }
			set { SetGroupValue(2, value); OnPropertyChanged("IsChangedGroup3"); }
		}

		public bool OriginalGroup3
		{
			get { return GetOriginalGroupValue(2); }
		}

		public bool IsChangedGroup3
		{
			get { return Group3 != OriginalGroup3; }
		}

		public bool Group4
		{
			get { return GetGroupValue(3); }
			set { SetGroupValue(3, value); OnPropertyChanged("IsChangedGroup4"); }
		}

		public bool OriginalGroup4
		{
			get { return GetOriginalGroupValue(3); }
		}

		public bool IsChangedGroup4
		{
			get { return Group4 != OriginalGroup4; }
		}

		public bool Group5
		{
			get { return GetGroupValue(4); }
			set { SetGroupValue(4, value); OnPropertyChanged("IsChangedGroup5"); }
		}

		public bool OriginalGroup5
		{
			get { return GetOriginalGroupValue(4); }
		}

		public bool IsChangedGroup5
		{
			get { return Group5 != OriginalGroup5; }
		}

		public bool Group6
		{
			get { return GetGroupValue(5); }
			set { SetGroupValue(5, value); OnPropertyChanged("IsChangedGroup6"); }
		}

		public bool OriginalGroup6
		{
			get { return GetOriginalGroupValue(5); }
		}

		public bool IsChangedGroup6
		{
			get { return Group6 != OriginalGroup6; }
		}

		public bool Group7
		{
			get { return GetGroupValue(6); }
			set { SetGroupValue(6, value); OnPropertyChanged("IsChangedGroup7"); }
		}

		public bool OriginalGroup7
		{
			get { return GetOriginalGroupValue(6); }
		}

		public bool IsChangedGroup7
		{
			get { return Group7 != OriginalGroup7; }
		}

		public bool Group8
		{
			get { return GetGroupValue(7); }
			set { SetGroupValue(7, value); OnPropertyChanged("IsChangedGroup8"); }
		}

		public bool OriginalGroup8
		{
			get { return GetOriginalGroupValue(7); }
		}

		public bool IsChangedGroup8
		{
			get { return Group8 != OriginalGroup8; }
		}

		public bool Group9
		{
			get { return GetGroupValue(8); }
			set { SetGroupValue(8, value); OnPropertyChanged("IsChangedGroup9"); }
		}

		public bool OriginalGroup9
		{
			get { return GetOriginalGroupValue(8); }
		}

		public bool IsChangedGroup9
		{
			get { return Group9 != OriginalGroup9; }
		}

		public bool Group10
		{
			get { return GetGroupValue(9); }
			set { SetGroupValue(9, value); OnPropertyChanged("IsChangedGroup10"); }
		}

		public bool OriginalGroup10
		{
			get { return GetOriginalGroupValue(9); }
		}

		public bool IsChangedGroup10
		{
			get { return Group10 != OriginalGroup10; }
		}

		public bool Group11
		{
			get { return GetGroupValue(10); }
			set { SetGroupValue(10, value); OnPropertyChanged("IsChangedGroup11"); }
		}

		public bool OriginalGroup11
		{
			get { return GetOriginalGroupValue(10); }
		}

		public bool IsChangedGroup11
		{
			get { return Group11 != OriginalGroup11; }
		}

		public bool Group12
		{
			get { return GetGroupValue(11); }
			set { SetGroupValue(11, value); OnPropertyChanged("IsChangedGroup12"); }
		}

		public bool OriginalGroup12
		{
			get { return GetOriginalGroupValue(11); }
		}

		public bool IsChangedGroup12
		{
			get { return Group12 != OriginalGroup12; }
		}

		public bool Group13
		{
			get { return GetGroupValue(12); }
			set { SetGroupValue(12, value); OnPropertyChanged("IsChangedGroup13"); }
		}

		public bool OriginalGroup13
		{
			get { return GetOriginalGroupValue(12); }
		}

		public bool IsChangedGroup13
		{
			get { return Group13 != OriginalGroup13; }
		}

		public bool Group14
		{
			get { return GetGroupValue(13); }
			set { SetGroupValue(13, value); OnPropertyChanged("IsChangedGroup14"); }
		}

		public bool OriginalGroup14
		{
			get { return GetOriginalGroupValue(13); }
		}

		public bool IsChangedGroup14
		{
			get { return Group14 != OriginalGroup14; }
		}

		public bool Group15
		{
			get { return GetGroupValue(14); }
			set { SetGroupValue(14, value); OnPropertyChanged("IsChangedGroup15"); }
		}

		public bool OriginalGroup15
		{
			get { return GetOriginalGroupValue(14); }
		}

		public bool IsChangedGroup15
		{
			get { return Group15 != OriginalGroup15; }
		}

		public bool Group16
		{
			get { return GetGroupValue(15); }
			set { SetGroupValue(15, value); OnPropertyChanged("IsChangedGroup16"); }
		}

		public bool OriginalGroup16
		{
			get { return GetOriginalGroupValue(15); }
		}

		public bool IsChangedGroup16
		{
			get { return Group16 != OriginalGroup16; }
		}

		#endregion

		#region Check Group

		/// <summary>
		/// These flags are written only by GetGroupCheck and raise no notification themselves;
		/// GetGroupCheck raises all 16 afterwards.
		/// </summary>
		public bool IsGroupCheck1 { get; set; }
		public bool IsGroupCheck2 { get; set; }
		public bool IsGroupCheck3 { get; set; }
		public bool IsGroupCheck4 { get; set; }
		public bool IsGroupCheck5 { get; set; }
		public bool IsGroupCheck6 { get; set; }
		public bool IsGroupCheck7 { get; set; }
		public bool IsGroupCheck8 { get; set; }
		public bool IsGroupCheck9 { get; set; }
		public bool IsGroupCheck10 { get; set; }
		public bool IsGroupCheck11 { get; set; }
		public bool IsGroupCheck12 { get; set; }
		public bool IsGroupCheck13 { get; set; }
		public bool IsGroupCheck14 { get; set; }
		public bool IsGroupCheck15 { get; set; }
		public bool IsGroupCheck16 { get; set; }

		/// <summary>
		/// Flags are computed only for output type 1, according to the panel type: 0 sets groups
		/// 1–8, 1 sets groups 1–4, 2 sets groups 1–2 and 3 sets all 16. For any other panel code
		/// the flags keep their previous values, and groups 9–16 are left untouched in cases 0–2.
		/// Every other output type clears all 16 flags.
		/// </summary>
		private void GetGroupCheck(byte type)
		{
			if (type == 1)
				switch (ConfigProxy.Configuration.SJumpers)
				{
					case 0:
						IsGroupCheck4 = IsGroupCheck3 = IsGroupCheck2 = IsGroupCheck1 = 
						IsGroupCheck8 = IsGroupCheck7 = IsGroupCheck6 = IsGroupCheck5 = true;
						break;
					case 1:
						IsGroupCheck4 = IsGroupCheck3 = IsGroupCheck2 = IsGroupCheck1 = true;
						IsGroupCheck8 = IsGroupCheck7 = IsGroupCheck6 = IsGroupCheck5 = false;
						break;
					case 2:
						IsGroupCheck2 = IsGroupCheck1 = true;
						IsGroupCheck8 = IsGroupCheck7 = IsGroupCheck6 = IsGroupCheck5 = IsGroupCheck4 = IsGroupCheck3 = false;
						break;
					case 3:
						IsGroupCheck4 = IsGroupCheck3 = IsGroupCheck2 = IsGroupCheck1 =
						IsGroupCheck8 = IsGroupCheck7 = IsGroupCheck6 = IsGroupCheck5 =
						IsGroupCheck12 = IsGroupCheck11 = IsGroupCheck10 = IsGroupCheck9 =
						IsGroupCheck16 = IsGroupCheck15 = IsGroupCheck14 = IsGroupCheck13 = true;
						break;
					default:
						break;
				}
			else
			{
				IsGroupCheck15 = IsGroupCheck16 = IsGroupCheck14 = IsGroupCheck13 = IsGroupCheck12 =
				IsGroupCheck11 = IsGroupCheck10 = IsGroupCheck9 = IsGroupCheck8 = IsGroupCheck7 =
				IsGroupCheck6 = IsGroupCheck5 = IsGroupCheck4 = IsGroupCheck3 = IsGroupCheck2 = IsGroupCheck1 = false;
			}
			// All 16 notifications are raised on every call, whether or not a flag changed.
			OnPropertyChanged("IsGroupCheck1");
			OnPropertyChanged("IsGroupCheck2");
			OnPropertyChanged("IsGroupCheck3");
			OnPropertyChanged("IsGroupCheck4");
			OnPropertyChanged("IsGroupCheck5");
			OnPropertyChanged("IsGroupCheck6");
			OnPropertyChanged("IsGroupCheck7");
			OnPropertyChanged("IsGroupCheck8");
			OnPropertyChanged("IsGroupCheck9");
			OnPropertyChanged("IsGroupCheck10");
			OnPropertyChanged("IsGroupCheck11");
			OnPropertyChanged("IsGroupCheck12");
			OnPropertyChanged("IsGroupCheck13");
			OnPropertyChanged("IsGroupCheck14");
			OnPropertyChanged("IsGroupCheck15");
			OnPropertyChanged("IsGroupCheck16");
		}

		#endregion
		#region Зона

		/// <summary>
		/// Номер Зоны
		/// </summary>
		public string ZoneNumber
		{
			get
			{
				// Zone is already one-based, so this text matches the original's Zone + 1 form.
				return Zone.ToString();
			}
			set
			{
				// "5" stores zone index 4. Non-numeric text or a value above 255 throws from
				// byte.Parse, and "0" wraps to a stored 255.
				Zone = byte.Parse(value);
				OnPropertyChanged("IsChangedZoneNumber");
			}
		}

		/// <summary>
		/// Оригинал Номер Зоны
		/// </summary>
		public string OriginalZoneNumber
		{
			get
			{
				// Empty when there is no snapshot, so IsChangedZoneNumber is then true.
				return ConfigProxyOrig != null ? ((byte)(ConfigProxyOrig.Configuration.Outs[_number].Zone + 1)).ToString() : string.Empty;
			}
		}

		/// <summary>
		/// Свойство IsChangedZoneNumber.
		/// </summary>
		public bool IsChangedZoneNumber
		{
			get
			{
				return !ZoneNumber.Equals(OriginalZoneNumber);
			}
		}
		#endregion

		#region Выходы

		/// <summary>
		/// Raised by the Type setter with this view model as sender and its zero-based index.
		/// </summary>
		public event EventHandler<GenericEventArgs<int>> EventTypeChanged;

		/// <summary>
		/// Тип выхода
		/// </summary>
		public string Type
		{
			get
			{
				var text = string.Empty;
				// TryGetValue leaves text null for an unknown code, which IsChangedType relies on.
				_outTypes.TryGetValue(_outsConfigurations[_number].Type, out text);
				var num = _outTypes.KeyByValue(text);
				// Reading Type converts the label back to its code and refreshes the IsGroupCheck
				// flags, so each read raises 16 notifications.
				GetGroupCheck(num);
				return text;
			}
			set
			{
				var text = string.Empty;
				_outTypes.TryGetValue(_outsConfigurations[_number].Type, out text);
				// The label is turned into its code and stored. The setter does not refresh the
				// group flags; they update on the next read of Type.
				var num = _outTypes.KeyByValue(value);
				_outsConfigurations[_number].Type = num;
				OnPropertyChanged("IsChangedType");
				if (EventTypeChanged != null) EventTypeChanged(this, new GenericEventArgs<int>(Number-1));
			}
		}

		/// <summary>
		/// Оригинал Тип выхода
		/// </summary>
		private string GetOriginalType()
		{
			var text = string.Empty;
			if (ConfigProxyOrig != null)
				_outTypes.TryGetValue(ConfigProxyOrig.Configuration.Outs[_number].Type, out text);
			return text;
		}

		/// <summary>
		/// Свойство OriginalType.
		/// </summary>
		public string OriginalType
		{
			get { return GetOriginalType(); }
		}

		/// <summary>
		/// Свойство IsChangedType.
		/// </summary>
		public bool IsChangedType
		{
			get
			{
				// Returns false whenever either label is null, meaning an unknown type code is
				// never reported as changed.
				return OriginalType != null && Type != null && !Type.Equals(OriginalType);
			}
		}

		/// <summary>
		/// Свойство Zone.
		/// </summary>
		public byte Zone
		{
			// Stored zero-based and shown one-based: stored 0 reads 1. Without a configuration it
			// reads 0, and a stored 255 also reads 0, since byte 256 wraps.
			get { if (_outsConfigurations != null) return (byte)(_outsConfigurations[_number].Zone + 1); else return 0; }
			// Value 1 stores 0, and value 0 wraps to a stored 255.
			set { _outsConfigurations[_number].Zone = (byte)(value - 1); }
		}

		#endregion
	}
}
