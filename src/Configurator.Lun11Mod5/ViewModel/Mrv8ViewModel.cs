/*
 * View model for an eight-output module that is switched on by one bit of EnableMON and lists
 * eight MrvOutViewModel items. Toggling Enabled swaps the status image and raises Updated. The
 * constructor builds the outputs before it picks the image and refreshes bindings.
 */
using System.Collections.Generic;
using NorbeRex.Lun11Mod5.Model;

namespace NorbeRex.Lun11Mod5.ViewModel
{
	public class Mrv8ViewModel : SimBaseViewModel
	{
		private const uint Mrv8EnableBit = 0x4000;

		private Lun11m5ConfigurationProxy ConfigProxy
		{
			get { return _model as Lun11m5ConfigurationProxy; }
		}
		public List<MrvOutViewModel> Outs
		{
			get { return m_Outs; }
			protected set { m_Outs = value; }
		}

		private List<MrvOutViewModel> m_Outs = new List<MrvOutViewModel>();

		public Mrv8ViewModel(Lun11m5ConfigurationProxy confProxy) : base(confProxy)
		{
			InitOuts();
			ChangeImagePath();
			Update();
		}

        public override void Update()
        {
            base.Update();
            UpdateBinding(this);
        }

		protected override void ChangeImagePath()
		{
			ImagePath = Enabled ? "ok-green.png" : "ko-red.png";
		}
		private void InitOuts()
		{
			m_Outs.Clear();
			for (int i = 0; i < 8; i++)
			{
				// Indexes run from 0 to 7; MrvOutViewModel adds its own offset when it reaches
				// into the shared per-output arrays.
				m_Outs.Add(new MrvOutViewModel(_model, i));
			}
		}

		public bool Enabled
		{
			get { return (ConfigProxy.Configuration.EnableMON & Mrv8EnableBit) != 0; }
			set
			{
				if (value)
				{
					ConfigProxy.Configuration.EnableMON |= Mrv8EnableBit;
				}
				else
				{
					ConfigProxy.Configuration.EnableMON &= ~Mrv8EnableBit;
				}
				ChangeImagePath();
				RaiseUpdated();
			}
		}
		public bool IsChangedEnabled { get { return !Enabled.Equals(OrirginalEnabled); } }
		public bool OrirginalEnabled
		{
			get
			{
                // Reads the original configuration copy and tests only bit 0x4000; other EnableMON
                // bits do not affect the result.
                var confLun11 = _model.GetOriginalLunConfigurationProxy() as Lun11m5ConfigurationProxy;
                return (confLun11.Configuration.EnableMON & Mrv8EnableBit) != 0;
			}
		}

	}
}
