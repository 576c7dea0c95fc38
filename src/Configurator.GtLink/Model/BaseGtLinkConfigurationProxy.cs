/*
 * Abstract base for a configuration proxy that can hold a second proxy instance, returned by
 * GetOriginalGtLinkConfigurationProxy, for holding copied values. Clone runs the four abstract
 * partial copies in a fixed order: additional settings, wireless system, wireless, then outputs.
 */
using System;
using System.Runtime.InteropServices;

namespace NorbeRex.GtLink.Model
{
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public abstract class BaseGtLinkConfigurationProxy
	{
		#region Fields
		[NonSerialized]
		protected BaseGtLinkConfigurationProxy OriginalGtLinkConfigurationProxy;

		#endregion

		#region Properties
		public int DeviceId { get; set; }
		public string Version { get; set; }

		public int BootVersion { get; set; }
		#endregion

		#region Methods

		public BaseGtLinkConfigurationProxy GetOriginalGtLinkConfigurationProxy()
		{
			return OriginalGtLinkConfigurationProxy;
		}

		/// <summary>
		/// Derived classes decide what each step copies and whether it creates the second proxy, so
		/// the steps are not independent of this order.
		/// </summary>
		public virtual void Clone()
		{
			CloneAdditional();
			CloneWirelessSystem();
			CloneWireless();
			CloneOut();
			
		}

		public abstract void CloneAdditional();
		public abstract void CloneWirelessSystem();
		public abstract void CloneWireless();
		public abstract void CloneOut();

		#endregion
	}
}
