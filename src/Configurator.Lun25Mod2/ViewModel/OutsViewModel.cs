/*
 * Builds the outputs page as a fixed-length list of per-output view models plus a status icon. The
 * list is rebuilt in the constructor and again on every Update. Each item's type-change event
 * re-runs the base Update, which recomputes the icon and raises a refresh without rebuilding the
 * list. The icon turns green once any output has a non-zero type.
 */
using System.Collections.Generic;
using NorbeRex.Lun25Mod2.Model;

namespace NorbeRex.Lun25Mod2.ViewModel
{
    public class OutsViewModel : SimBaseViewModel
    {
        private List<OutViewModel> m_Outs;

        public List<OutViewModel> Outs
        {
            get { return m_Outs; }
            protected set { m_Outs = value; }
        }


        public OutsViewModel(BaseLun25m2ConfigurationProxy model)
            : base(model)
        {
            CalculateOutsCount();


            _model.CloneOut();

            base.Update();
        }


        protected override void ChangeImagePath()
        {
            var proxy = _model as Lun25m2ConfigurationProxy;
            
            if (proxy == null)
            {
                ImagePath = "ko-red.png";
                return;
            }

            var result = false;
            // Green as soon as one output has a non-zero Type; an empty or all-zero list stays
            // red.
            foreach (var dic in proxy.Configuration.Outs)
            {
                if (dic.Type != 0x00)
                {
                    result = true;
                    break;
                }
            }

            ImagePath = result ? "ok-green.png" : "ko-red.png";
        }

        protected virtual void CalculateOutsCount()
        {
            CreateDefaultListOutViewModel(Lun25m2Configuration.OutsCountConst);
        }

        protected virtual void CreateDefaultListOutViewModel(int count)
        {
            Outs = new List<OutViewModel>();
            for (var i = 0; i < count; i++)
            {
                var outView = new OutViewModel(_model, i);
                outView.EventTypeChanged += OnTypeChanged;

                Outs.Add(outView);
            }
        }

        private void OnTypeChanged(object sender, NorbeRex.SharedResources.GenericEventArgs<int> e)
        {
            base.Update();
        }

        public override void Update()
        {
            CalculateOutsCount();

            foreach (var outV in Outs)
            {
                // Assigning Zone to itself runs the Zone setter with the current value on each
                // freshly built item.
                outV.Zone = outV.Zone;
            }

            UpdateBinding(this);

            base.Update();
        }
    }
}
