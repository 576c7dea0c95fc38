/*
 * Exposes extra settings of a Lun11M configuration as bindable bool and string properties. Each
 * property casts the shared _model to Lun11MConfigurationProxy and reads or writes a byte field of
 * its Configuration, turning the stored byte into a bool. A matching Original property reads the
 * same field from the proxy returned by GetOriginalLunConfigurationProxy, and the IsChanged
 * property compares the two. Setters raise PropertyChanged for the IsChanged property, not for the
 * property itself. The constructor fills missing arrays with defaults and sets AKBControlEnable
 * before it calls CloneAdditional on the model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.ViewModel;
using NorbeRex.Lun11M.Helpers;
using NorbeRex.Lun11M.Model;

namespace NorbeRex.Lun11M.ViewModel
{
    public class Lun11MAdditionalViewModel : AdditionalViewModel

    {
        /// <summary>
        /// Builds a fresh list of the machine's time zones on every access; only the two private
        /// lookup helpers below read it.
        /// </summary>
        private ReadOnlyCollection<TimeZoneInfo> TimeZonesCollection
        {
            get
            {
                return TimeZoneInfo.GetSystemTimeZones();
            }
        }

        public bool EnableRemoteConfigUSB
        {
            get
            {
                // Only a stored value of exactly 1 reads as true, so a stray byte such as 2 shows
                // as unchecked.
                return ((Lun11MConfiguration)((Lun11MConfigurationProxy)this._model).Configuration).EnableRemoteConfigUSB == 1;
            }
            set
            {
                // Stores 0 or 1, then tells the view that the changed flag may have flipped.
                if (!value)
                {
                    ((Lun11MConfiguration)((Lun11MConfigurationProxy)this._model).Configuration).EnableRemoteConfigUSB = 0;
                }
                else
                {
                    ((Lun11MConfiguration)((Lun11MConfigurationProxy)this._model).Configuration).EnableRemoteConfigUSB = 1;
                }
                OnPropertyChanged(nameof(IsChangedEnableRemoteConfigUSB));
            }
        }



        public bool OriginalEnableRemoteConfigUSB
        {
            get
            {
                return ((Lun11MConfiguration)((Lun11MConfigurationProxy)this._model.GetOriginalLunConfigurationProxy()).Configuration).EnableRemoteConfigUSB == 1;
            }
            // Assignments are discarded, so the value always comes from the original
            // configuration.
            set
            {
            }
        }


        public bool DisableJammingSiren
        {
            // The bool is the inverse of the stored byte: a stored 0 reads as true and any
            // non-zero value reads as false. The setter writes 0 for true and 1 for false.
            get { return ((Lun11MConfiguration)((Lun11MConfigurationProxy)this._model).Configuration).DisableJammingSiren == 0; }
            set
            {
                ((Lun11MConfiguration)((Lun11MConfigurationProxy)this._model).Configuration).DisableJammingSiren = (byte)(value ? 0 : 1);
                OnPropertyChanged(nameof(IsChangedDisableJammingSiren));
            }
        }


        public bool IsChangedDisableJammingSiren
        {
            // Both sides use the same inversion, so this compares like with like.
            get { return !DisableJammingSiren.Equals(OriginalDisableJammingSiren); }
        }

        public bool OriginalDisableJammingSiren
        {
            get
            {
                return ((Lun11MConfiguration)((Lun11MConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration).DisableJammingSiren == 0;
            }
        }

        public bool GSMJammingDetEnable
        {
            // Any non-zero byte counts as enabled here, unlike the == 1 checks used for the other
            // flags.
            get { return ((Lun11MConfiguration)((Lun11MConfigurationProxy)this._model).Configuration).GSMJammingDetEnable != 0; }
            set
            {
                ((Lun11MConfiguration)((Lun11MConfigurationProxy)this._model).Configuration).GSMJammingDetEnable = (byte)(value ? 1 : 0);
                OnPropertyChanged(nameof(IsChangedGSMJammingDetEnable));
                // Turning detection off also stores 1 in DisableJammingSiren, so that property
                // then reads false, and its binding is refreshed. Turning detection on leaves the
                // siren field as it was.
                if (!value)
                {
                    ((Lun11MConfiguration)((Lun11MConfigurationProxy)this._model).Configuration).DisableJammingSiren = 1;
                    OnPropertyChanged(nameof(DisableJammingSiren));
                }
            }
        }

        public bool IsChangedGSMJammingDetEnable
        {
            get { return !GSMJammingDetEnable.Equals(OriginalGSMJammingDetEnable); }
        }

        public bool OriginalGSMJammingDetEnable
        {
            get
            {
                return ((Lun11MConfiguration)((Lun11MConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration).GSMJammingDetEnable != 0;
            }
        }

        public bool IsChangedEnableRemoteConfigUSB
        {
            get
            {
                // True whenever the edited value differs from the value loaded into the original
                // proxy.
                return !EnableRemoteConfigUSB.Equals(OriginalEnableRemoteConfigUSB);
            }
        }
        public bool IsChangedEnableSyncTimeFromPCN
        {
            
            get 
            {
                return !EnableSyncTimeFromPCN.Equals(OriginalEnableSyncTimeFromPCN); 
            }
        }

        public bool OriginalEnableSyncTimeFromPCN
        {
            get
            {
                // Same rule as the editable property: only a stored 1 means enabled.
                return ((Lun11MConfiguration)((Lun11MConfigurationProxy)_model.GetOriginalLunConfigurationProxy()).Configuration).TimeSyncEnable == 0x1;
            }
            set          
            {
            }
        }

       


        public Lun11MAdditionalViewModel(BaseLun11ConfigurationProxy model)
            : base(model)
        {
            // A missing sensor block is replaced by a zeroed 48-byte buffer, so later code can
            // index it.
            if (((Lun11MConfiguration)((Lun11MConfigurationProxy)this._model).Configuration).WLSSensorConfig == null)
            {
                ((Lun11MConfiguration)((Lun11MConfigurationProxy)this._model).Configuration).WLSSensorConfig = new byte[48];
            }

            // When there is no camera configuration, 16 entries are created. Each gets a 4-byte
            // zone_num array, and its StateMode is passed through
            // CameraEventSettingsHelper.setBitfield with the arguments 1, 6 and 63.
            if (((Lun11MConfiguration)((Lun11MConfigurationProxy)this._model).Configuration).CrowVideoConfiguration == null)
            {
                ((Lun11MConfiguration)((Lun11MConfigurationProxy)this._model).Configuration).CrowVideoConfiguration = new Lun11MCrowVideoModel[16];
                for (int i = 0; i < 16; i++)
                {
                    ((Lun11MConfiguration)((Lun11MConfigurationProxy)this._model).Configuration).CrowVideoConfiguration[i] = new Lun11MCrowVideoModel { cameraEventSettings = { zone_num = new byte[4] } };
                    ((Lun11MConfiguration)((Lun11MConfigurationProxy)this._model).Configuration).CrowVideoConfiguration[i].StateMode = (byte)CameraEventSettingsHelper.setBitfield(((Lun11MConfiguration)((Lun11MConfigurationProxy)this._model).Configuration).CrowVideoConfiguration[i].StateMode, 1, 6, 63);
                }
            }

            // Enumerable.Range(-12, 25) yields -12 through 12, so the list holds 25 strings, from
            // "-12" to "12".
            TimeZones = new List<string>(Enumerable.Range(-12, 25).Select(x => x.ToString()).ToList());

            ((Lun11MConfiguration)((Lun11MConfigurationProxy)this._model).Configuration).AKBControlEnable = 255;
			
			
            // Runs last, after the defaults and AKBControlEnable have been written into the
            // configuration.
            model.CloneAdditional();
        }

       

        public List<string> TimeZones { get; set; }

        public bool EnableSyncTimeFromPCN
        {
            // A stored 0x1 means time sync is on; any other value means it is off.
            get { return ((Lun11MConfiguration)((Lun11MConfigurationProxy)this._model).Configuration).TimeSyncEnable == 0x1; }
            set
            {
                if (value)
                    ((Lun11MConfiguration)((Lun11MConfigurationProxy)this._model).Configuration).TimeSyncEnable = 0x1;
                else
                {
                    ((Lun11MConfiguration)((Lun11MConfigurationProxy)this._model).Configuration).TimeSyncEnable = 0x0;
                }
                OnPropertyChanged(nameof(IsChangedEnableSyncTimeFromPCN));
            }
        }

        public bool EnableRemotePhoto
        {
            // A stored 1 means enabled; the setter writes only 1 or 0.
            get { return ((Lun11MConfiguration)((Lun11MConfigurationProxy)this._model).Configuration).EnableRemotePhoto == 1; }
            set
            {
                if (value) ((Lun11MConfiguration)((Lun11MConfigurationProxy)this._model).Configuration).EnableRemotePhoto = 1;
                else
                {
                    ((Lun11MConfiguration)((Lun11MConfigurationProxy)this._model).Configuration).EnableRemotePhoto = 0;
                }
                OnPropertyChanged(nameof(IsChangedEnableRemotePhoto));
            }
        }

        public bool IsChangedEnableRemotePhoto
        {
            get { return !EnableRemotePhoto.Equals(OriginalEnableRemotePhoto); }
        }

        /// <summary>
        /// Declared as Object, so the bool is boxed. bool.Equals(object) in
        /// IsChangedEnableRemotePhoto matches it only when it is a boxed bool of the same value. If
        /// the original proxy is not a Lun11MConfigurationProxy, the result is false.
        /// </summary>
        public Object OriginalEnableRemotePhoto
        {
            get
            {
                Lun11MConfigurationProxy originalProxy = _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
                return originalProxy != null && ((Lun11MConfiguration)originalProxy.Configuration).EnableRemotePhoto == 1;
            }
        }

        public bool SendImageOnAlarmButton
        {
            get { return ((Lun11MConfiguration)((Lun11MConfigurationProxy)this._model).Configuration).SendImageOnAlarmButton == 1; }
            set
            {
                if (value) ((Lun11MConfiguration)((Lun11MConfigurationProxy)this._model).Configuration).SendImageOnAlarmButton = 1;

                else
                {
                    ((Lun11MConfiguration)((Lun11MConfigurationProxy)this._model).Configuration).SendImageOnAlarmButton = 0;
                }
                OnPropertyChanged(nameof(IsChangedSendImageOnAlarmButton));
            }
        }

        public bool IsChangedSendImageOnAlarmButton
        {
            get { return !SendImageOnAlarmButton.Equals(OriginalSendImageOnAlarmButton); }
        }

        /// <summary>
        /// Same pattern as OriginalEnableRemotePhoto: it yields false when the original proxy has
        /// the wrong type, otherwise it tests for a stored 1.
        /// </summary>
        public Object OriginalSendImageOnAlarmButton
        {
            get
            {
                Lun11MConfigurationProxy originalProxy = _model.GetOriginalLunConfigurationProxy() as Lun11MConfigurationProxy;
                return originalProxy != null && ((Lun11MConfiguration)originalProxy.Configuration).SendImageOnAlarmButton == 1;
            }
        }

        public string SyncTimeCorrection
        {
            // The getter shows the signed byte as decimal text. The setter uses SByte.Parse: "3"
            // stores 3, "200" throws OverflowException and "abc" throws FormatException.
            get { return ((Lun11MConfiguration)((Lun11MConfigurationProxy)this._model).Configuration).TimeSyncCorrection.ToString(); }

            set
            {
                ((Lun11MConfiguration)((Lun11MConfigurationProxy)this._model).Configuration).TimeSyncCorrection = SByte.Parse(value);
                OnPropertyChanged(nameof(IsChangedSyncTimeCorrection));
            }
        }

        /// <summary>
        /// Maps a display name to that zone's base UTC offset in whole minutes; for example, a
        /// +02:00 zone gives 120. A null or empty name, or no matching zone, gives 255.
        /// </summary>
        private Int16 GetMinutesByTimeZoneDisplayName(string value)
        {
            return string.IsNullOrEmpty(value) ? (Int16)255 : (from timeZoneInfo in TimeZonesCollection where timeZoneInfo.DisplayName == value select (Int16)timeZoneInfo.BaseUtcOffset.TotalMinutes).DefaultIfEmpty((Int16)255).FirstOrDefault();
        }

        /// <summary>
        /// The reverse lookup: 255 gives an empty string. Otherwise the first system zone whose
        /// offset in minutes equals the value wins, since several zones can share one offset. No
        /// match also gives an empty string.
        /// </summary>
        private string GetTimeZoneDisplayNameByMinutes(Int16 timeSyncCorrection)
        {
            if (timeSyncCorrection == 255) return string.Empty;

            foreach (TimeZoneInfo timeZoneInfo in TimeZonesCollection)
            {
                if ((Int16)timeZoneInfo.BaseUtcOffset.TotalMinutes == timeSyncCorrection)
                {
                    return timeZoneInfo.DisplayName;
                }
            }
            return string.Empty;
        }

        public string OriginalSyncTimeCorrection
        {
            get
            {
                // Casts to Lun11ConfigurationProxy rather than the M proxy. If the cast fails, the
                // result is an empty string, which never equals the numeric text of
                // SyncTimeCorrection, so the setting then reports as changed.
                Lun11ConfigurationProxy originalProxy = _model.GetOriginalLunConfigurationProxy() as Lun11ConfigurationProxy;
                return originalProxy != null ? ((Lun11MConfiguration)originalProxy.Configuration).TimeSyncCorrection.ToString() : string.Empty;
            }
        }

        public bool IsChangedSyncTimeCorrection
        {
            // Compares text, so "0" and "0" count as unchanged; the getter's ToString produces no
            // variants such as "+0".
            get { return !SyncTimeCorrection.Equals(OriginalSyncTimeCorrection); }
            // Writes are ignored; the value is always derived from the two sides.
            set { }
        }
    }
}
