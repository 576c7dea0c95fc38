/*
 * Edits one entry of the CrowVideoConfiguration array, chosen by the index given to the
 * constructor, by turning its packed words into bindable strings, booleans and integers. Every
 * getter reads the live configuration through lun11ConfigurationProxy. Every setter rewrites a
 * whole word (CameraSettings, StateMode or a cameraEventSettings field) with one field replaced,
 * so the neighbouring fields survive. Most editable values have an Original twin read from the
 * proxy that GetOriginalLunConfigurationProxy returns, and an IsChanged flag comparing the two
 * that the setter announces. The constructor fills never-written camera settings with defaults and
 * builds the ComboBox lists from the static text maps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Configurator.CommonViewModel;
using NorbeRex.Lun11.Extensions;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.ViewModel;
using NorbeRex.Lun11M.Helpers;
using NorbeRex.Lun11M.Model;
using NorbeRex.Lun11M.Model.Enums;
using Languages;
namespace NorbeRex.Lun11M.ViewModel
{
	/// <summary>
	/// Uses _model, ImagePath, Update, RaiseUpdated and OnPropertyChanged from SimBaseViewModel,
	/// and caches no configuration values: each access goes back to the proxy.
	/// </summary>
	public class Lun11MCrowVideoViewModel : SimBaseViewModel
	{
		#region Поля и свойства

		/// <summary>
		/// Filled once by the constructor with Language.NotUse followed by "1" to "192", 193
		/// entries in all, for the Zone1 to Zone4 selectors; GetOriginZone produces strings of the
		/// same form.
		/// </summary>
		public List<string> ZonesNumbers { get; set; }
		/// <summary>
		/// Index of the edited entry in CrowVideoConfiguration, set only in the constructor; every
		/// property works on the element at this index, and WrlsZones skips it when collecting
		/// zones held by the other entries.
		/// </summary>
		private int _number; // номер настройки в массиве

		/// <summary>
		/// Built in the constructor from ResolutionTypes.Values, so each text offered is one the
		/// Resolution setter can map back with FindKeyByValue.
		/// </summary>
		public List<string> Types { get; set; } // Типы разрешений для ComboBox

		/// <summary>
		/// Copy of PicturesCount.Values taken in the constructor, feeding the CountPicturesInSet
		/// setter.
		/// </summary>
		public System.Collections.Generic.List<string> PictureCounts { get; set; } // Количество кадров в серии для ComboBox

		/// <summary>
		/// Copy of PicturesQuality.Values taken in the constructor, feeding the PicQuality setter.
		/// </summary>
		public System.Collections.Generic.List<string> Quality { get; set; } // Качество кадров для ComboBox 

		/// <summary>
		/// Copy of PicturesRates.Values taken in the constructor, feeding the PictureRate setter.
		/// </summary>
		public System.Collections.Generic.List<string> Rates { get; set; } // Частота кадров в серии для ComboBox

		#region Word0 Значения битовых полей
		/// <summary>
		/// Live CameraSettings word of the edited entry; setters pass it to setBitfield and store
		/// the result, so each write starts from the current word. Start/length pairs used on it in
		/// this class: 0/3 GainControl, 3/1 PetFilter, 4/2 NumberOfPulse, 7/1 CameraEnable, 8/3
		/// CountPicturesInSet, 12/1 MuteDetection, 13/1 IndicationLED, 14/2 SystemState, 16/2
		/// Resolution, 18/3 PictureRate, 21/3 HoldOffTime, 24/1 DifJpegRatio, 25/1 JpegMode, 26/1
		/// Contrast, 27/1 Sharpness, 29/3 PicQuality.
		/// </summary>
		private uint _CameraSettings
		{
			get
			{
				return (this.lun11ConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].CameraSettings;
			}
		}

		/// <summary>
		/// Same word taken from the original configuration; only the Original* getters read it, as
		/// the baseline for the IsChanged* comparisons.
		/// </summary>
		private uint _OriginalCameraSettings
		{
			get
			{
				return (this.originalConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].CameraSettings;
			}
		}

		/// <summary>
		/// Field at start 0, length 3; in this class only the constructor's default block writes it
		/// (value 2), and it has no IsChanged flag or notification.
		/// </summary>
		private uint GainControl
		{
			get
			{
				return CameraEventSettingsHelper.getBitfield(_CameraSettings, 0, 3);
			}
			set
			{
				(this.lun11ConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].CameraSettings = //Перезапись с .. бита .. бит
					CameraEventSettingsHelper.setBitfield(_CameraSettings, 0, 3, value);
			}
		}

		/// <summary>
		/// Current proxy: _model cast with as, so a model of another type gives null and every
		/// member reading through it throws NullReferenceException.
		/// </summary>
		private Lun11ConfigurationProxy lun11ConfigurationProxy
		{
			get
			{
				return _model as Lun11ConfigurationProxy;
			}
		}

		/// <summary>
		/// Baseline proxy, fetched from the model on every access. OriginalEnabled returns false
		/// when it is null.
		/// </summary>
		private Lun11MConfigurationProxy originalConfigurationProxy
		{
			get
			{
				return _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
			}
		}

		#endregion

		#region Word1

		#region Группы

		/// <summary>
		/// Tests bit groupNumber of group_mask; Group1 to Group16 pass 0 to 15. Example:
		/// groupNumber 2 builds the mask 0x0004, so a group_mask of 0x0006 yields true.
		/// </summary>
		private bool GetGroupValue(int groupNumber)
		{
			return 0 <
					((this.lun11ConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].cameraEventSettings.group_mask & (ushort)(1 << groupNumber));
		}

		/// <summary>
		/// Sets or clears one bit and keeps the others. Example: clearing groupNumber 2 ANDs with
		/// (ushort)~4 = 0xFFFB, turning 0x0006 into 0x0002. No notification is raised here; the
		/// GroupN setters raise it.
		/// </summary>
		public void SetGroupValue(ushort groupNumber, bool value)
		{
			if (value)
			{
				(this.lun11ConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].cameraEventSettings.group_mask |= (ushort)(1 << groupNumber);
			}
			else
			{
				(this.lun11ConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].cameraEventSettings.group_mask &= (ushort)~(1 << groupNumber);
			}
		}

		#endregion // Группы

		#region StateMode

		/// <summary>
		/// Карта соответствия номеров зон Wrls
		/// </summary>
		private List<string> _WrlsZones;

		/// <summary>
		/// Зона Wrls
		/// </summary>
		public string WrlsZone
		{
			get
			{
				// The zone sits at start 1, length 6 of StateMode; bit 0 of the same byte belongs
				// to Enabled.
				var temp = CameraEventSettingsHelper.getBitfield((this.lun11ConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].StateMode, 1, 6);

				// Raw values 0 to 47 map to the displayed zones 145 to 192; anything else,
				// including the 63 the setter stores for NotUse, is shown as Language.NotUse.
				if (temp > 47 || temp < 0)  // Диапазон корректных значений
				{
					return Language.NotUse;
				}
				else
				{
					// Example: raw 5 is shown as "150", raw 47 as "192".
					return (145 + temp).ToString();
				}
			}
			// Inverse of the getter: NotUse stores 63, any other text stores its number minus 145,
			// so "150" stores 5. Text that is neither NotUse nor an integer makes int.Parse throw
			// before anything is written.
			set
			{
				int param = 0;
				if (value == Language.NotUse)
				{
					param = 63;
				}
				else
				{
					param = int.Parse(value);
					param -= 145;
				}
				(this.lun11ConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].StateMode = (byte)//Перезапись с .. бита .. бит
					CameraEventSettingsHelper.setBitfield((this.lun11ConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].StateMode, 1, 6, (uint)param);
				OnPropertyChanged("IsChangedWrlsZone");
			}
		}

		/// <summary>
		/// Compares displayed texts, so two different raw values that both fall outside 0..47 count
		/// as unchanged.
		/// </summary>
		public bool IsChangedWrlsZone
		{
			get
			{
				return !WrlsZone.Equals(OriginalWrlsZone);
			}
		}

		/// <summary>
		/// Зона оригинал
		/// </summary>
		public string OriginalWrlsZone
		{
			get
			{
				// Same decoding as WrlsZone, applied to the original configuration's StateMode.
				var temp = CameraEventSettingsHelper.getBitfield(
					(this.originalConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].StateMode, 1, 6);// Выделить 

				if (temp > 47 || temp < 0) // Диапазон корректных значений
				{
					return Language.NotUse;
				}
				else
				{
					return (145 + temp).ToString();
				}
			}
		}

		#endregion // StateMode

		#region Word2 CameraSettings

		#region ResolutionTypes

		/// <summary>
		/// Соответствие битов и типов разрешения
		/// </summary>
		public static readonly Dictionary<CrowResolutionEnum, string> ResolutionTypes = new Dictionary
			<CrowResolutionEnum, string>
			{
				{CrowResolutionEnum.r_320X240, Language.Resolution320x240},
				{CrowResolutionEnum.r_640X480, Language.Resolution640x480}
			};

		public string Resolution
		{
			get
			{
				string resolutionString;
				// The two-bit field is cast to CrowResolutionEnum and looked up in
				// ResolutionTypes.
				var tempResolutionEnum = (CrowResolutionEnum)CameraEventSettingsHelper.getBitfield(
					_CameraSettings, 16, 2); // Выделить разрешение настроек

				// A value with no entry in the map falls back to the 320x240 text, so the view
				// always gets a listed choice.
				if (!ResolutionTypes.TryGetValue(tempResolutionEnum, out resolutionString))
				{
					resolutionString = Language.Resolution320x240;
				}
				return resolutionString;
			}
			set
			{
				// FindKeyByValue maps the chosen text back to its enum key, whose number is
				// written into the field while the rest of CameraSettings is kept.
				var resolutionEnum = ResolutionTypes.FindKeyByValue(value);
				(this.lun11ConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].CameraSettings = //Перезапись битовой маски в командной записи
					CameraEventSettingsHelper.setBitfield(_CameraSettings, 16, 2, (uint)resolutionEnum);
				OnPropertyChanged("IsChangedResolution");
			}
		}
		/// <summary>
		/// Compares texts: an unmapped raw value and a real 320x240 setting both display as 320x240
		/// and therefore count as equal. The same holds for the other text fields and their
		/// fallbacks below.
		/// </summary>
		public bool IsChangedResolution
		{
			get
			{
				return !Resolution.Equals(OriginalResolution);
			}
		}

		public string OriginalResolution
		{
			get
			{
				string resolutionString;
				var tempResolutionEnum = (CrowResolutionEnum)CameraEventSettingsHelper.getBitfield(
													_OriginalCameraSettings, 16, 2);// Выделить разрешение настроек

				if (!ResolutionTypes.TryGetValue(tempResolutionEnum, out resolutionString)) // Если битовой маске не соответствует разрешение по умолч
				{
					resolutionString = Language.Resolution320x240;
				}
				return resolutionString;
			}
		}

		#endregion //Разрешение

		#region Count of picture in set

		/// <summary>
		/// Соответствие битов и типов кол-ва кадров в серии
		/// </summary>
		public static readonly Dictionary<CrowPicturesCountEnum, string> PicturesCount = new Dictionary
			<CrowPicturesCountEnum, string>
		{
			{CrowPicturesCountEnum.OneShoot, Language.OneShoot},
			{CrowPicturesCountEnum.TwoShoot, Language.TwoShoot},
			{CrowPicturesCountEnum.ThreeShoot, Language.ThreeShoot},
			{CrowPicturesCountEnum.FourShoot, Language.FourShoot},
			{CrowPicturesCountEnum.FiveShoot, Language.FiveShoot}
		};

		public string CountPicturesInSet
		{
			get
			{
				string crowPicturesCountString;
				// Three-bit field at start 8; unmapped values display as OneShoot.
				var picturesCountEnum = (CrowPicturesCountEnum)CameraEventSettingsHelper.getBitfield(_CameraSettings, 8, 3);

				if(!PicturesCount.TryGetValue(picturesCountEnum, out crowPicturesCountString))
				{
					crowPicturesCountString = Language.OneShoot;
				}
				return crowPicturesCountString;
			}
			set
			{
				// Reverse lookup through PicturesCount, then the key's number is written at start
				// 8, length 3.
				var picturesCountEnum = PicturesCount.FindKeyByValue(value);
				(this.lun11ConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].CameraSettings =
					CameraEventSettingsHelper.setBitfield(_CameraSettings, 8, 3, (uint)picturesCountEnum);
				OnPropertyChanged("IsChangedCountPicturesInSet");
			}
		}

		public bool IsChangedCountPicturesInSet
		{
			get
			{
				return !CountPicturesInSet.Equals(OriginalCountPicturesInSet);
			}
		}

		/// <summary>
		/// Baseline for IsChangedCountPicturesInSet, decoded from the original word with the same
		/// OneShoot fallback.
		/// </summary>
		public string OriginalCountPicturesInSet
		{
			get
			{
				string crowPicturesCountString;
				var picturesCountEnum = (CrowPicturesCountEnum)CameraEventSettingsHelper.getBitfield(_OriginalCameraSettings, 8, 3);

				if (!PicturesCount.TryGetValue(picturesCountEnum, out crowPicturesCountString))
				{
					crowPicturesCountString = Language.OneShoot;
				}
				return crowPicturesCountString;
			}
		}

		#endregion // Count of picture in set
		
		#region Rate of picture in set

		/// <summary>
		/// Соответствие битов и кол-ва кадров в секунду.
		/// </summary>
		public static readonly Dictionary<CrowPicturesRateEnum, string> PicturesRates = new Dictionary
			<CrowPicturesRateEnum, string>
			{
				{CrowPicturesRateEnum.Rate0_3, Language.Rate0_3},
				{CrowPicturesRateEnum.Rate0_5, Language.Rate0_5},
				{CrowPicturesRateEnum.Rate1, Language.Rate1},
				{CrowPicturesRateEnum.Rate1_4, Language.Rate1_4},
				{CrowPicturesRateEnum.Rate2, Language.Rate2},
				{CrowPicturesRateEnum.Rate5, Language.Rate5}
			};

		public string PictureRate
		{
			get
			{
				string pictureRateString;
				// Three-bit field at start 18, directly after the resolution field (start 16,
				// length 2); unmapped values display as Rate0_3.
				var picturesRateEnum = (CrowPicturesRateEnum)CameraEventSettingsHelper.getBitfield(_CameraSettings, 18, 3);

				if (!PicturesRates.TryGetValue(picturesRateEnum, out pictureRateString))
				{
					pictureRateString = Language.Rate0_3;
				}

				return pictureRateString;
			}
			set
			{
				// Перезапись значений битов
				var picturesRateEnum = PicturesRates.FindKeyByValue(value);
				(this.lun11ConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].CameraSettings =
					CameraEventSettingsHelper.setBitfield(_CameraSettings, 18, 3, (uint)picturesRateEnum);
				OnPropertyChanged("IsChangedPictureRate");
			}
		}

		public bool IsChangedPictureRate
		{
			get
			{
				return !PictureRate.Equals(OriginalPictureRate);
			}
		}

		public string OriginalPictureRate
		{
			get
			{
				string pictureRateString;
				// Baseline for IsChangedPictureRate, decoded from the original word with the same
				// Rate0_3 fallback.
				var picturesRateEnum = (CrowPicturesRateEnum)CameraEventSettingsHelper.getBitfield(_OriginalCameraSettings, 18, 3);

				if (!PicturesRates.TryGetValue(picturesRateEnum, out pictureRateString))// Если отсутствует значение или не найдено соответствие, то ставим значение по умолчанию.
				{
					pictureRateString = Language.Rate0_3;
				}
				return pictureRateString;
			}
		}
		#endregion // Rate of picture in set

		#region Picture quality

		/// <summary>
		/// Соответствие битов и Качества картинки
		/// </summary>
		public static readonly Dictionary<CrowPicturesQuality, string> PicturesQuality = new Dictionary
			<CrowPicturesQuality, string>
		{
			{CrowPicturesQuality.TwentyPercent,Language.TwentyPercent},
			{CrowPicturesQuality.ThirtyPercent, Language.ThirtyPercent},
			{CrowPicturesQuality.FortyPercent, Language.FortyPercent},
			{CrowPicturesQuality.FiftyPercent, Language.FiftyPercent},
			{CrowPicturesQuality.SixtyPercent, Language.SixtyPercent},
			{CrowPicturesQuality.SeventyPercent, Language.SeventyPercent},
			{CrowPicturesQuality.EightyPercent, Language.EightyPercent},
			{CrowPicturesQuality.NinetyPercent, Language.NinetyPercent}
		};
		public string PicQuality
		{
			get
			{
				string pictureQualityString;
				// Start 29 with length 3 reaches the top of the 32-bit word; unmapped values
				// display as TwentyPercent.
				var pictureQualityEnum = (CrowPicturesQuality)CameraEventSettingsHelper.getBitfield(_CameraSettings, 29, 3);

				if (!PicturesQuality.TryGetValue(pictureQualityEnum, out pictureQualityString))
				{
					pictureQualityString = Language.TwentyPercent;
				}

				return pictureQualityString;
			}
			set
			{
				var pictureQualityEnum = PicturesQuality.FindKeyByValue(value); // Число для битовой записи.

				(this.lun11ConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].CameraSettings = //Перезаписать битовую маску в команде.
					CameraEventSettingsHelper.setBitfield(_CameraSettings, 29, 3, (uint)pictureQualityEnum);
				OnPropertyChanged("IsChangedPicQuality");
			}
		}

		public bool IsChangedPicQuality
		{
			get
			{
				return !PicQuality.Equals(OriginalPicQuality);
			}
		}

		public string OriginalPicQuality
		{
			get
			{
				string pictureQualityString;
				var pictureQualityEnum = (CrowPicturesQuality)CameraEventSettingsHelper.getBitfield(_OriginalCameraSettings, 29, 3); // Надо выделить 3 бита

				if (!PicturesQuality.TryGetValue(pictureQualityEnum, out pictureQualityString))// Если отсутствует или несоответствие попадающим битам, рисуем значение по умолчанию.
				{
					pictureQualityString = Language.TwentyPercent;
				}
				return pictureQualityString;
			}
		}

		#endregion // Picture quality

		#endregion // Word2

		#region Word3
		/// <summary>
		/// Свойство для Wrls номера.
		/// </summary>
		public List<string> WrlsZones
		{
			get
			{
				// Starts from NotUse plus "145" to "192" (Enumerable.Range(145, 48) gives 48
				// numbers) and is rebuilt on every read, so it follows the current configuration.
				List<string> wrlsZones = new List<string>(Enumerable.Range(145, 48).Select(x => x.ToString()).ToList());
				wrlsZones.Insert(0, Language.NotUse);

				// Walks entries 0 to 15, skips this one, and removes each zone another entry
				// already holds, so a zone taken elsewhere is not offered here. Example: if entry
				// 3 stores raw 5, "150" leaves the other lists; a raw 63 gives "208", which is not
				// in the list, so Remove changes nothing.
				for (int i = 0; i < 16; ++i)
				{
					if (i == _number) continue;

					var num = CameraEventSettingsHelper.getBitfield(
							   (this.lun11ConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[i].StateMode, 1, 6) + 145;

					wrlsZones.Remove(num.ToString());
				}
				return wrlsZones;
			}
			set
			{
				_WrlsZones = value;
			}
		}
		#endregion // Word3 

		#region Bit Bool

		/// <summary>
		/// True when the one-bit field at start 26 is 1; the setter writes 1 or 0.
		/// </summary>
		public bool Contrast
		{
			get
			{
				return CameraEventSettingsHelper.getBitfield(_CameraSettings, 26, 1) == 1;
			}
			set
			{ 
				(this.lun11ConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].CameraSettings = //Перезапись в .. бит ... бит
					CameraEventSettingsHelper.setBitfield(_CameraSettings, 26, 1, (uint)(value ? 1 : 0));
				OnPropertyChanged("IsChangedContrast");
			}
		}
		public bool IsChangedContrast
		{
			get 
			{
				return !Contrast.Equals(OriginalContrast);
			}
		}
		public bool OriginalContrast
		{
			get 
			{
				return CameraEventSettingsHelper.getBitfield(_OriginalCameraSettings, 26, 1) == 1;
			}
		}

        /// <summary>
        /// One-bit field at start 27, just after Contrast.
        /// </summary>
        public bool Sharpness
        {
            get
            {
                return CameraEventSettingsHelper.getBitfield(_CameraSettings, 27, 1) == 1;
            }
            set
            {
                (this.lun11ConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].CameraSettings =
                    CameraEventSettingsHelper.setBitfield(_CameraSettings, 27, 1, (uint)(value ? 1 : 0));
                OnPropertyChanged("IsChangedSharpness");
            }
        }

		public bool IsChangedSharpness
		{
			get
			{
				return !Sharpness.Equals(OriginalSharpness);
			}
		}

		public bool OriginalSharpness
		{
			get
			{
				return CameraEventSettingsHelper.getBitfield(_OriginalCameraSettings, 27, 1) == 1;
			}
		}

		/// <summary>
		/// One-bit field at start 3, between GainControl (start 0, length 3) and NumberOfPulse
		/// (start 4, length 2); both setter branches write that same field, with 1 or 0.
		/// </summary>
		public bool PetFilter
		{
			get
			{
				return CameraEventSettingsHelper.getBitfield(_CameraSettings, 3, 1) == 1;
			}
			set
			{
				if (value)
				{
					(this.lun11ConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].CameraSettings =
					CameraEventSettingsHelper.setBitfield(_CameraSettings, 3, 1, 1);
				}
				else
				{
					(this.lun11ConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].CameraSettings =
					CameraEventSettingsHelper.setBitfield(_CameraSettings, 3, 1, 0);
				}
				OnPropertyChanged("IsChangedPetFilter");
			}
		}

		public bool IsChangedPetFilter
		{
			get
			{
				return !PetFilter.Equals(OriginalPetFilter);
			}
		}

		public bool OriginalPetFilter
		{
			get
			{
				return CameraEventSettingsHelper.getBitfield(_OriginalCameraSettings, 3, 1) == 1;
			}
		}
		#endregion // Word3 Bit Bool

		/// <summary>
		/// This and the uint properties down to NumberOfPulse have no Original or IsChanged pair
		/// and raise no notification; in this class only the constructor's default block writes
		/// them. The value goes straight to setBitfield.
		/// </summary>
		public uint DifJpegRatio
		{
			get
			{
				return CameraEventSettingsHelper.getBitfield(_CameraSettings, 24, 1);
			}
			set
			{
				(this.lun11ConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].CameraSettings =
					CameraEventSettingsHelper.setBitfield(_CameraSettings, 24, 1, value);
			}
		}

		public uint JpegMode
		{
			get
			{
				return CameraEventSettingsHelper.getBitfield(_CameraSettings, 25, 1);
			}
			set
			{
				(this.lun11ConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].CameraSettings =
					CameraEventSettingsHelper.setBitfield(_CameraSettings, 25, 1, value);
			}
		}

		public uint HoldOffTime
		{
			get
			{
				return CameraEventSettingsHelper.getBitfield(_CameraSettings, 21, 3);
			}
			set
			{
				(this.lun11ConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].CameraSettings =
					CameraEventSettingsHelper.setBitfield(_CameraSettings, 21, 3, value);
			}
		}
		
		public uint SystemState
		{
			get
			{
				return CameraEventSettingsHelper.getBitfield(_CameraSettings, 14, 2);
			}
			set
			{
				(this.lun11ConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].CameraSettings =
					CameraEventSettingsHelper.setBitfield(_CameraSettings, 14, 2, value);
			}
		}

		public uint IndicationLED
		{
			get
			{
				return CameraEventSettingsHelper.getBitfield(_CameraSettings, 13, 1);
			}
			set
			{
				(this.lun11ConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].CameraSettings =
					CameraEventSettingsHelper.setBitfield(_CameraSettings, 13, 1, value);
			}
		}

		public uint MuteDetection
		{
			get
			{
				return CameraEventSettingsHelper.getBitfield(_CameraSettings, 12, 1);
			}
			set
			{
				(this.lun11ConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].CameraSettings =
					CameraEventSettingsHelper.setBitfield(_CameraSettings, 12, 1, value);
			}
		}

		public uint CameraEnable
		{
			get
			{
				return CameraEventSettingsHelper.getBitfield(_CameraSettings, 7, 1);
			}
			set
			{
				(this.lun11ConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].CameraSettings =
					CameraEventSettingsHelper.setBitfield(_CameraSettings, 7, 1, value);
			}
		}

		public uint NumberOfPulse
		{
			get
			{
				return CameraEventSettingsHelper.getBitfield(_CameraSettings, 4, 2);
			}
			set
			{
				(this.lun11ConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].CameraSettings =
					CameraEventSettingsHelper.setBitfield(_CameraSettings, 4, 2, value);
			}
		}

		/// <summary>
		/// Read-only view of the index the constructor stored.
		/// </summary>
		public int Number => _number;

		#endregion // Word2 CameraSettings

		#endregion // Поля и свойства

		/// <summary>
		/// Chooses the status icon from the enable bit; called by the constructor and by the
		/// Enabled setter, so the icon follows StateMode.
		/// </summary>
		protected sealed override void ChangeImagePath()
		{
			ImagePath = Enabled
				? "ok-green.png"
				: "ko-red.png";
		}

		#region Enabled

		public bool Enabled
		{
			get
			{
				// Bit 0 of StateMode is the enable flag.
				return ((this.lun11ConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].StateMode & 0x01) == 1;//Операция со значимым битом
			}
			set
			{
				// 0x01 and 0xfe change only bit 0, so the wireless zone in the higher StateMode
				// bits survives a toggle. Example: StateMode 0x0B becomes 0x0A when disabled and
				// 0x0B again when enabled.
				if (value)
				{
					(this.lun11ConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].StateMode |= 0x01;
				}
				else
				{
					(this.lun11ConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].StateMode &= 0xfe;
				}
				// After the write the icon is refreshed, RaiseUpdated tells the base class's
				// listeners, and IsChangedEnabled is announced.
				ChangeImagePath();
				RaiseUpdated();
				OnPropertyChanged("IsChangedEnabled");
			}
		}

		public bool IsChangedEnabled
		{
			get
			{
				return !Enabled.Equals(OriginalEnabled);
			}
		}

		/// <summary>
		/// Yields false when the model has no original proxy, so such an entry shows as changed
		/// once enabled.
		/// </summary>
		public bool OriginalEnabled
		{
			get
			{
				return this.originalConfigurationProxy != null && (
					   (this.originalConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].StateMode & 0x01) == 1;
			}
		}

		#endregion // Enabled

		#region Events Mask

		#region SetZoneAlarm

		public bool ZoneAlarm
		{
			get
			{
				// Event flags live in cameraEventSettings and go through GetCameraGroupState and
				// SetCameraGroupState with an EventsSettings selector; the setters pass the
				// settings by ref so the helper can change them in place.
				return CameraEventSettingsHelper.GetCameraGroupState((this.lun11ConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].cameraEventSettings, EventsSettings.ZonesAlarm);
			}
			set
			{
				CameraEventSettingsHelper.SetCameraGroupState(ref (this.lun11ConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].cameraEventSettings, EventsSettings.ZonesAlarm, value);
				OnPropertyChanged("IsChangedZoneAlarm");
			}
		}

		public bool GroupAlarm
		{
			get
			{
				return CameraEventSettingsHelper.GetCameraGroupState((this.lun11ConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].cameraEventSettings, EventsSettings.GroupsAlarm);
			}
			set
			{
				CameraEventSettingsHelper.SetCameraGroupState(ref (this.lun11ConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].cameraEventSettings, EventsSettings.GroupsAlarm, value);
				OnPropertyChanged("IsChangedGroupAlarm");
			}
		}

		public bool GroupArmed
		{
			get
			{
				return CameraEventSettingsHelper.GetCameraGroupState((this.lun11ConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].cameraEventSettings, EventsSettings.GroupsArm);
			}
			set
			{
				CameraEventSettingsHelper.SetCameraGroupState(ref (this.lun11ConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].cameraEventSettings, EventsSettings.GroupsArm, value);
				OnPropertyChanged("IsChangedGroupArmed");
			}
		}

		public bool GroupOpen
		{
			get
			{
				return CameraEventSettingsHelper.GetCameraGroupState((this.lun11ConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].cameraEventSettings, EventsSettings.GroupsDisarm);
			}
			set
			{
				CameraEventSettingsHelper.SetCameraGroupState(ref (this.lun11ConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].cameraEventSettings, EventsSettings.GroupsDisarm, value);
				OnPropertyChanged("IsChangedGroupOpen");
			}
		}

		public bool GroupFire
		{
			get
			{
				return CameraEventSettingsHelper.GetCameraGroupState((this.lun11ConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].cameraEventSettings, EventsSettings.GroupsFire);
			}
			set
			{
				CameraEventSettingsHelper.SetCameraGroupState(ref (this.lun11ConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].cameraEventSettings, EventsSettings.GroupsFire, value);
				OnPropertyChanged("IsChangedGroupFire");
			}
		}

		#endregion // SetZoneAlarm

		#region Zones

		public string Zone1
		{
			get
			{
				// Slots 0 to 3 of the zone list, handled by getZone and setZone; the constructor
				// allocates zone_num when it is null, before any of these run.
				return CameraEventSettingsHelper.getZone((this.lun11ConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].cameraEventSettings, 0);
			}
			set
			{
				CameraEventSettingsHelper.setZone((this.lun11ConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].cameraEventSettings, 0, value);
				OnPropertyChanged("IsChangedZone1");
			}
		}

		public string Zone2
		{
			get
			{
				return CameraEventSettingsHelper.getZone((this.lun11ConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].cameraEventSettings, 1);
			}
			set
			{
				CameraEventSettingsHelper.setZone((this.lun11ConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].cameraEventSettings, 1, value);
				OnPropertyChanged("IsChangedZone2");
			}
		}

		public string Zone3
		{
			get
			{
				return CameraEventSettingsHelper.getZone((this.lun11ConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].cameraEventSettings, 2);
			}
			set
			{
				CameraEventSettingsHelper.setZone((this.lun11ConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].cameraEventSettings, 2, value);
				OnPropertyChanged("IsChangedZone3");
			}
		}

		public string Zone4
		{
			get
			{
				return CameraEventSettingsHelper.getZone((this.lun11ConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].cameraEventSettings, 3);
			}
			set
			{
				CameraEventSettingsHelper.setZone((this.lun11ConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].cameraEventSettings, 3, value);
				OnPropertyChanged("IsChangedZone4");
			}
		}

		#endregion // Zones

		#region Groups

		/// <summary>
		/// Group1 to Group16 map to bits 0 to 15 of group_mask through GetGroupValue and
		/// SetGroupValue, and each setter announces its own IsChangedGroupN.
		/// </summary>
		public bool Group1
		{
			get
			{
				return GetGroupValue(0);
			}
			set
			{
				SetGroupValue(0, value);
				OnPropertyChanged("IsChangedGroup1");
			}
		}

		public bool Group2
		{
			get
			{
				return GetGroupValue(1);
			}
			set
			{
				SetGroupValue(1, value);
				OnPropertyChanged("IsChangedGroup2");
			}
		}

		public bool Group3
		{
			get
			{
				return GetGroupValue(2);
			}
			set
			{
				SetGroupValue(2, value);
				OnPropertyChanged("IsChangedGroup3");
			}
		}

		public bool Group4
		{
			get
			{
				return GetGroupValue(3);
			}
			set
			{
				SetGroupValue(3, value);
				OnPropertyChanged("IsChangedGroup4");
			}
		}

		public bool Group5
		{
			get
			{
				return GetGroupValue(4);
			}
			set
			{
				SetGroupValue(4, value);
				OnPropertyChanged("IsChangedGroup5");
			}
		}

		public bool Group6
		{
			get
			{
				return GetGroupValue(5);
			}
			set
			{
				SetGroupValue(5, value);
				OnPropertyChanged("IsChangedGroup6");
			}
		}

		public bool Group7
		{
			get
			{
				return GetGroupValue(6);
			}
			set
			{
				SetGroupValue(6, value);
				OnPropertyChanged("IsChangedGroup7");
			}
		}

		public bool Group8
		{
			get
			{
				return GetGroupValue(7);
			}
			set
			{
				SetGroupValue(7, value);
				OnPropertyChanged("IsChangedGroup8");
			}
		}

		public bool Group9
		{
			get
			{
				return GetGroupValue(8);
			}
			set
			{
				SetGroupValue(8, value);
				OnPropertyChanged("IsChangedGroup9");
			}
		}

		public bool Group10
		{
			get
			{
				return GetGroupValue(9);
			}
			set
			{
				SetGroupValue(9, value);
				OnPropertyChanged("IsChangedGroup10");
			}
		}

		public bool Group11
		{
			get
			{
				return GetGroupValue(10);
			}
			set
			{
				SetGroupValue(10, value);
				OnPropertyChanged("IsChangedGroup11");
			}
		}

		public bool Group12
		{
			get
			{
				return GetGroupValue(11);
			}
			set
			{
				SetGroupValue(11, value);
				OnPropertyChanged("IsChangedGroup12");
			}
		}

		public bool Group13
		{
			get
			{
				return GetGroupValue(12);
			}
			set
			{
				SetGroupValue(12, value);
				OnPropertyChanged("IsChangedGroup13");
			}
		}

		public bool Group14
		{
			get
			{
				return GetGroupValue(13);
			}
			set
			{
				SetGroupValue(13, value);
				OnPropertyChanged("IsChangedGroup14");
			}
		}

		public bool Group15
		{
			get
			{
				return GetGroupValue(14);
			}
			set
			{
				SetGroupValue(14, value);
				OnPropertyChanged("IsChangedGroup15");
			}
		}

		public bool Group16
		{
			get
			{
				return GetGroupValue(15);
			}
			set
			{
				SetGroupValue(15, value);
				OnPropertyChanged("IsChangedGroup16");
			}
		}

		#endregion // Groups

		#region Common Properties

		/// <summary>
		/// Each IsChanged* here compares a live getter with the Original* getter of the same field;
		/// the empty setters of the Original* properties discard any value assigned to them.
		/// </summary>
		public bool IsChangedGroup1
		{
			get
			{
				return !Group1.Equals(OriginalGroup1);
			}
		}

		public bool OriginalGroup1
		{
			get
			{
				return GetOriginalGroup(0);
			}
			set
			{ }
		}

		public bool IsChangedGroup2
		{
			get
			{
				return !Group2.Equals(OriginalGroup2);
			}
		}

		public bool OriginalGroup2
		{
			get
			{
				return GetOriginalGroup(1);
			}
			set
			{ }
		}

		public bool IsChangedGroup3
		{
			get
			{
				return !Group3.Equals(OriginalGroup3);
			}
		}

		public bool OriginalGroup3
		{
			get
			{
				return GetOriginalGroup(2);
			}
			set
			{ }
		}

		public bool IsChangedGroup4
		{
			get
			{
				return !Group4.Equals(OriginalGroup4);
			}
		}

		public bool OriginalGroup4
		{
			get
			{
				return GetOriginalGroup(3);
			}
			set
			{ }
		}

		public bool IsChangedGroup5
		{
			get
			{
				return !Group5.Equals(OriginalGroup5);
			}
		}

		public bool OriginalGroup5
		{
			get
			{
				return GetOriginalGroup(4);
			}
			set
			{ }
		}
		/// <summary>
		/// Same bit test as GetGroupValue, on the original configuration. Example: ofset 15 tests
		/// 0x8000.
		/// </summary>
		private bool GetOriginalGroup(int ofset)
		{
			return 0 < ((this.originalConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].cameraEventSettings.group_mask &
							 1 << ofset);
		}

		public bool IsChangedGroup6
		{
			get
			{
				return !Group6.Equals(OriginalGroup6);
			}
		}

		public bool OriginalGroup6
		{
			get
			{
				return GetOriginalGroup(5);
			}
			set
			{ }
		}

		public bool IsChangedGroup7
		{
			get
			{
				return !Group7.Equals(OriginalGroup7);
			}
		}

		public bool OriginalGroup7
		{
			get
			{
				return GetOriginalGroup(6);
			}
			set
			{ }
		}

		public bool IsChangedGroup8
		{
			get
			{
				return !Group8.Equals(OriginalGroup8);
			}
		}

		public bool OriginalGroup8
		{
			get
			{
				return GetOriginalGroup(7);
			}
			set
			{ }
		}

		public bool IsChangedGroup9
		{
			get
			{
				return !Group9.Equals(OriginalGroup9);
			}
		}

		public bool OriginalGroup9
		{
			get
			{
				return GetOriginalGroup(8);
			}
			set
			{ }
		}

		public bool IsChangedGroup10
		{
			get
			{
				return !Group10.Equals(OriginalGroup10);
			}
		}

		public bool OriginalGroup10
		{
			get
			{
				return GetOriginalGroup(9);
			}
			set
			{ }
		}

		public bool IsChangedGroup11
		{
			get
			{
				return !Group11.Equals(OriginalGroup11);
			}
		}

		public bool OriginalGroup11
		{
			get
			{
				return GetOriginalGroup(10);
			}
			set
			{ }
		}

		public bool IsChangedGroup12
		{
			get
			{
				return !Group12.Equals(OriginalGroup12);
			}
		}

		public bool OriginalGroup12
		{
			get
			{
				return GetOriginalGroup(11);
			}
			set
			{ }
		}

		public bool IsChangedGroup13
		{
			get
			{
				return !Group13.Equals(OriginalGroup13);
			}
		}

		public bool OriginalGroup13
		{
			get
			{
				return GetOriginalGroup(12);
			}
			set
			{ }
		}

		public bool IsChangedGroup14
		{
			get
			{
				return !Group14.Equals(OriginalGroup14);
			}
		}

		public bool OriginalGroup14
		{
			get
			{
				return GetOriginalGroup(13);
			}
			set
			{ }
		}

		public bool IsChangedGroup15
		{
			get
			{
				return !Group15.Equals(OriginalGroup15);
			}
		}

		public bool OriginalGroup15
		{
			get
			{
				return GetOriginalGroup(14);
			}
			set
			{ }
		}

		public bool IsChangedGroup16
		{
			get
			{
				return !Group16.Equals(OriginalGroup16);
			}
		}

		public bool OriginalGroup16
		{
			get
			{
				return GetOriginalGroup(15);
			}
			set
			{ }
		}

		public bool IsChangedZone1
		{
			get
			{
				return !Zone1.Equals(OriginalZone1);
			}
		}

		public string OriginalZone1
		{
			get
			{
				return GetOriginZone(0);
			}
		}

		public bool IsChangedZone2
		{
			get
			{
				return !Zone2.Equals(OriginalZone2);
			}
		}

		public string OriginalZone2
		{
			get
			{
				return GetOriginZone(1);
			}
		}

		public bool IsChangedZone3
		{
			get
			{
				return !Zone3.Equals(OriginalZone3);
			}
		}

		public string OriginalZone3
		{
			get
			{
				return GetOriginZone(2);
			}
		}

		public bool IsChangedZone4
		{
			get
			{
				return !Zone4.Equals(OriginalZone4);
			}
		}

		public string OriginalZone4
		{
			get
			{
				return GetOriginZone(3);
			}
		}

		public bool IsChangedZoneAlarm
		{
			get
			{
				return !ZoneAlarm.Equals(OriginalZoneAlarm);
			}
		}

		public bool OriginalZoneAlarm
		{
			get
			{
				// Uses the same helper and selector as ZoneAlarm, so the live and original values
				// are decoded alike.
				var cfg = this._model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
				return CameraEventSettingsHelper.GetCameraGroupState((cfg.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].cameraEventSettings, EventsSettings.ZonesAlarm);
			}
			set
			{ }
		}

		public bool IsChangedGroupAlarm
		{
			get
			{
				return !GroupAlarm.Equals(OriginalGroupAlarm);
			}
		}
		public bool OriginalGroupAlarm
		{
			get
			{
				// Reads bit 1 of SettingsEvent directly and gives false without an original proxy;
				// IsChangedGroupAlarm relies on EventsSettings.GroupsAlarm selecting this same bit
				// in GetCameraGroupState.
				var cfg = this._model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
				return cfg != null && ((cfg.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].cameraEventSettings.SettingsEvent & (1 << 1)) > 0; // значимый бит
			}
			set
			{ }
		}

		public bool IsChangedGroupArmed
		{
			get
			{
				return !GroupArmed.Equals(OriginalGroupArmed);
			}
		}
		public bool OriginalGroupArmed
		{
			get
			{
				// Bit 2 of SettingsEvent, paired with GroupsArm in GroupArmed; false without an
				// original proxy.
				var cfg = this._model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
				return cfg != null && ((cfg.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].cameraEventSettings.SettingsEvent & (1 << 2)) > 0; // значимый бит
			}
			set
			{ }
		}
		public bool IsChangedGroupOpen
		{
			get
			{
				return !GroupOpen.Equals(OriginalGroupOpen);
			}
		}
		public bool OriginalGroupOpen
		{
			get
			{
				// Bit 3 of SettingsEvent, paired with GroupsDisarm in GroupOpen; false without an
				// original proxy.
				var cfg = this._model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
				return cfg != null && ((cfg.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].cameraEventSettings.SettingsEvent & (1 << 3)) > 0; // значимый бит
			}
			set
			{ }
		}
		public bool IsChangedGroupFire
		{
			get
			{
				return !GroupFire.Equals(OriginalGroupFire);
			}
		}
		public bool OriginalGroupFire
		{
			get
			{
				// Bit 4 of SettingsEvent, paired with GroupsFire in GroupFire; false without an
				// original proxy.
				var cfg = this._model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
				return cfg != null && ((cfg.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].cameraEventSettings.SettingsEvent & (1 << 4)) > 0; // значимый бит
			}
			set
			{ }
		}

		/// <summary>
		/// A byte of 0xff gives NotUse; any other byte is shown one higher, so 0 shows "1" and 191
		/// shows "192". The sum is cast back to byte before ToString.
		/// </summary>
		private string GetOriginZone(int zoneIndex)
		{
			if ((this.originalConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].cameraEventSettings.zone_num[zoneIndex] == 0xff)
				return Language.NotUse;
			else
				return
					((byte)
					 ((this.originalConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].cameraEventSettings.zone_num[
						 zoneIndex] + 1)).ToString();
		}
		
		#endregion


		#endregion // Events Mask

		/// <summary>
		/// Condition для proxy
		/// </summary>
		public bool CanConfigureCrowVideo => this.lun11ConfigurationProxy.Configuration.WirelessZonesRecieverType == (byte)WirelesRecieverTypeEnum.Crow && !((this.lun11ConfigurationProxy.Configuration as Lun11MConfiguration).DozorEnable == 1);

		#region Конструкторы
		public Lun11MCrowVideoViewModel(BaseLun11ConfigurationProxy model, int number)
			: base(model)
		{
			// Stored first because every later step reads the entry through _number.
			_number = number;
			// Allocates the four slots used by Zone1 to Zone4 when the entry has none, so getZone
			// and setZone do not meet a null array.
			if ((this.lun11ConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].cameraEventSettings.zone_num == null)
				(this.lun11ConfigurationProxy.Configuration as Lun11MConfiguration).CrowVideoConfiguration[_number].cameraEventSettings.zone_num = new byte[4];

			// NotUse plus "1" to "192", 193 entries.
			ZonesNumbers = new List<string>(Enumerable.Range(1, 192).Select(x => x.ToString()).ToList());
			ZonesNumbers.Insert(0, Language.NotUse);

			// Seeds _WrlsZones with the same 49 strings the WrlsZones getter starts from.
			_WrlsZones = new List<string>(Enumerable.Range(145, 48).Select(x => x.ToString()).ToList());
			_WrlsZones.Insert(0, Language.NotUse);

			#region Не Инициализировавшиеся в конфигурации биты выставляем в default.

			// A word of all zeros or all ones is treated as never written and replaced with
			// defaults. Each assignment goes through a setter that reads the current word and
			// writes it back, so the steps accumulate; the booleans and text choices also raise
			// their IsChanged notifications. Such an entry ends with 320x240, Rate2, OneShoot and
			// NinetyPercent, gain 2, two pulses, camera and LED on, hold-off 4.
			if (_CameraSettings == 0 || _CameraSettings == uint.MaxValue)
			{
				Sharpness = false;
				Contrast = false;
				PetFilter = false;
			
				Resolution = Language.Resolution320x240;
				PictureRate = Language.Rate2;
				CountPicturesInSet = Language.OneShoot;
				PicQuality = Language.NinetyPercent;
				GainControl = 2;
				NumberOfPulse = 2;
				CameraEnable = 1;
				MuteDetection = 0;
				IndicationLED = 1;
				SystemState = 0;
				HoldOffTime = 4;
				DifJpegRatio = 0;
				JpegMode = 0;
			}
			#endregion // Default bits

			// Built after the defaults and from the same dictionaries the setters search, so each
			// offered text can be mapped back by FindKeyByValue.
			Types = new List<string>(ResolutionTypes.Values);

			PictureCounts = new List<string>(PicturesCount.Values);

			Rates = new List<string>(PicturesRates.Values);

			Quality = new List<string>(PicturesQuality.Values);

			// Sets the icon from the enable bit, then the base class's Update runs.
			ChangeImagePath();

			Update();
		}

		/// <summary>
		/// Создание Crow для Не первого proxy 
		/// </summary>
		/// <param name="model">proxy</param>
		/// <param name="crowSettingsNumber">номер настроек</param>
		/// <param name="number"></param>
		public Lun11MCrowVideoViewModel(BaseLun11ConfigurationProxy model, int crowSettingsNumber, int number)
			: this(model, crowSettingsNumber)
		{
			// Enabling first refreshes the icon and notifies listeners; the number is then treated
			// as a displayed wireless zone, so 150 stores raw 5 at start 1 of StateMode, and an
			// entry holding that zone drops "150" from other entries' WrlsZones.
			Enabled = true;
			WrlsZone = number.ToString();
		}
		#endregion // Конструкторы
	}
}
