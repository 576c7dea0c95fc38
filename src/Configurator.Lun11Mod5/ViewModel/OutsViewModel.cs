/*
 * Builds the list of output view models for the main controller and its extenders. The list starts
 * with the four main outputs. Each enabled extender whose type maps to the Lun11H name adds two
 * more outputs, numbered after the main ones by extender position. Update rebuilds the list,
 * writes each zone back, refreshes bindings and then updates the base view model.
 */
using System.Collections.Generic;
using System.Linq;
using NorbeRex.Lun11Mod5.Model;
using NorbeRex.Lun11Mod5.Model.Enums;
using NorbeRex.SharedResources;
using Languages;

namespace NorbeRex.Lun11Mod5.ViewModel
{
	public class OutsViewModel : SimBaseViewModel
	{
		private const int MainLunOutsCount = 4;
		private const int MaxExtendersCount = 12;
		private const int MaxOutsOnExtender = 2;
		private const uint ExtenderTypeMask = 3;

		private List<OutViewModel> m_Outs;
		public List<OutViewModel> Outs
		{
			get { return m_Outs; }
			protected set { m_Outs = value; }
		}

		public OutsViewModel(BaseLun11m5ConfigurationProxy model) : base(model)
		{
			CalculateOutsCount();
			_model.CloneOut();
			Update();
		}

		private Lun11m5ConfigurationProxy ConfigProxy
		{
			get { return _model as Lun11m5ConfigurationProxy; }
		}
		protected void CalculateOutsCount()
		{
			CreateDefaultListOutViewModel(MainLunOutsCount);

			for (int j31 = 1; j31 <= MaxExtendersCount; j31++)
			{
				// Extender j31 owns output 4 + 2*(j31 - 1) and the next one; extender 3 owns
				// outputs 8 and 9.
				var beforeJ31 = (j31 - 1)*MaxOutsOnExtender;
			    var maxOut = MainLunOutsCount + beforeJ31;
				if ((ConfigProxy.Configuration.EnableExtender & (1 << (j31 - 1))) > 0)
				{
					// Each extender's type is a 2-bit field of ExtendersType; extender 3 reads
					// bits 4 and 5. A type missing from the lookup is treated as Lun11H.
					var extenderType = (ExtenderType) ((ConfigProxy.Configuration.ExtendersType >> (j31 - 1)*2) &
					                   ExtenderTypeMask);
					string bdType;
					if(!ExtenderViewModel.ExtenderTypes.TryGetValue(extenderType, out bdType))
						bdType = Language.ExtenderType_Lun11H;

					if (bdType == Language.ExtenderType_Lun11H)
					{
						var outV2 = new OutViewModel(_model, maxOut);
						// A type change on an extender output triggers a full Update, which
						// rebuilds the list.
						outV2.EventTypeChanged += OnTypeChanged;
						Outs.Add(outV2);
						var outV1 = new OutViewModel(_model, maxOut + 1);
						outV1.EventTypeChanged += OnTypeChanged;
						Outs.Add(outV1);
					}
					else
					{
						Outs.Remove(new OutViewModel(_model, maxOut));
						Outs.Remove(new OutViewModel(_model, maxOut + 1));
					}
				}
				else
				{
					Outs.Remove(new OutViewModel(_model, maxOut));
					Outs.Remove(new OutViewModel(_model, maxOut + 1));
				}
			}
		}
		/// <summary>
		/// Инициализирует основной контроллер (4 выхода)
		/// </summary>
		protected void CreateDefaultListOutViewModel(int count)
		{
			m_Outs = Enumerable.Range(0, count).Select(i => new OutViewModel(_model, i)).ToList();
		}
		protected override void ChangeImagePath()
		{
			var confLun11 = _model as Lun11m5ConfigurationProxy;
			if(confLun11 == null)
			{
				ImagePath = "ko-red.png";
				return;
			}

			bool hasOut = false;
            // The status image is green when any entry of Configuration.Outs has a non-zero type.
            foreach(var itm in confLun11.Configuration.Outs)
            {
                if(itm.Type != 0)
                {
                    hasOut = true;
                    break;
                }
            }
			ImagePath = hasOut ? "ok-green.png" : "ko-red.png";
		}

		public override void Update()
		{
			CalculateOutsCount();

			foreach (var o in Outs)
			{ o.Zone = o.Zone; }

			UpdateBinding(this);

			base.Update();
		}
		private void OnTypeChanged(object sender, GenericEventArgs<int> e)
		{
			Update();
		}
	}
}
