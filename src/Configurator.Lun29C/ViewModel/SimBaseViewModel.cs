/*
 * Per-SIM view models derive from this class. It stores which SIM slot a derived class reads from
 * the shared configuration. Derived classes supply the status image through ChangeImagePath, which
 * does nothing here. Update recomputes the image and then raises Refreshed.
 */
using System;
using System.Diagnostics;
using NorbeRex.Lun29C.Model;
using NorbeRex.SharedResources;

namespace NorbeRex.Lun29C.ViewModel
{
	public class SimBaseViewModel : Lun29CViewModelBase
	{
		protected byte m_SimNumber;
		private const String SimNumberMustPositive = "simNumber must be positive";

		public SimBaseViewModel(BaseLun29CConfigurationProxy model)
			: this(model, 0)
		{
		}

		public SimBaseViewModel(BaseLun29CConfigurationProxy model, byte simNumber)
			:base(model)
		{
			Debug.Assert(simNumber >= 0, SimNumberMustPositive);
			m_SimNumber = simNumber;
		}

		/// <summary>
		/// TrimEnd removes every trailing ';', so "12;;" gives "12". SetPhoneNumber appends exactly
		/// one, so "12" is stored as "12;" and a null number becomes ";".
		/// </summary>
		protected static string GetPhoneNumber(string number)
		{
			return string.IsNullOrEmpty(number) ? string.Empty : number.TrimEnd(';');
		}

		protected static string SetPhoneNumber(string number)
		{
			return number + ";";
		}

		protected virtual void ChangeImagePath()
		{			
		}

		public override void Update()
		{
			ChangeImagePath();
			// Всегда когда вызывается метод Update ViewModel обновляется полностью
			RaiseRefreshed();
		}
	}

}
