/*
 * Builds the list of output view models: the count is the extender count times
 * Lun11Consts.OutsPerExtender plus Lun11Consts.OutsPerLun, and each output is created with its
 * index. The constructor builds the list and then calls CloneOut on the model. Update rebuilds the
 * list, reassigns each output's Zone, and then refreshes bindings.
 */
using System.Collections.Generic;
using System.Linq;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.Model.Consts;

namespace NorbeRex.Lun11.ViewModel
{
    public class OutsViewModel : SimBaseViewModel
    {
        private List<OutViewModel> m_Outs;
        public List<OutViewModel> Outs
        {
            get
            {
                return m_Outs;
            }
            protected set
            {
                m_Outs = value;
            }
        }

        public OutsViewModel(BaseLun11ConfigurationProxy model)
            : base(model)
        {
            CalculateOutsCount();
            _model.CloneOut();
        }

        protected virtual void CalculateOutsCount()
        {
            // int.Parse throws if ExtendersCount is not numeric. A value of 2 gives 2 ×
            // OutsPerExtender + OutsPerLun outputs.
            int count = int.Parse(new ZonesViewModel(_model).ExtendersCount) * Lun11Consts.OutsPerExtender + Lun11Consts.OutsPerLun;
            CreateDefaultListOutViewModel(count);
        }

        protected virtual void CreateDefaultListOutViewModel(int count)
        {
            // Replaces the whole list, so each call drops earlier OutViewModel instances. Indices
            // run from 0 to count − 1.
            m_Outs =
                Enumerable.Range(0, count).Select(
                    i => new OutViewModel(_model, i)).ToList();
        }



        public override void Update()
        {
            CalculateOutsCount();

            foreach (var m in Outs)
            {
                m.Zone = m.Zone;//делается для тоо чтобы забиндить сразу список значений
            }
            UpdateBinding(this);
            base.Update();
        }
    }
}
