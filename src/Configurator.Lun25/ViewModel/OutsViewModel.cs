/*
 * Holds one OutViewModel per output, all built over the same shared model, and shows a green
 * status image when at least one output has a type code other than 0. Each child's
 * EventTypeChanged is wired to the base Update, so changing any output's type recomputes the image
 * and raises the refresh. Update replaces the list with newly built children before rebinding.
 */
using System.Collections.Generic;
using NorbeRex.Lun25.Model;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Extensions;

namespace NorbeRex.Lun25.ViewModel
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

        public OutsViewModel(BaseLun25ConfigurationProxy model)
            : base(model)
        {
            // Builds the children first, then calls CloneOut on the model, then runs only the base
            // Update, which sets the image and raises the refresh without rebuilding the list
            // again.
            CalculateOutsCount();
            _model.CloneOut();
            base.Update();
        }

        /// <summary>
        /// Red when the model is not a Lun25 configuration proxy or every output has type 0; e.g.
        /// one output set to code 1 makes it green.
        /// </summary>
        protected override void ChangeImagePath()
        {
            Lun25ConfigurationProxy confm = _model as Lun25ConfigurationProxy;
            if (confm == null)
            {
                ImagePath = "ko-red.png";
            }
            else
            {
                bool fl = false;
                foreach (var item in confm.Configuration.Outs)
                {
                    if (item.Type != 0)
                    {
                        fl = true;
                        break;
                    }

                }

                ImagePath = fl ? "ok-green.png" : "ko-red.png";
            }
        }

        /// <summary>
        /// Virtual so a derived page can build a different count; here it is
        /// Lun25Configuration.OutsCountConst.
        /// </summary>
        protected virtual void CalculateOutsCount()
        {
            CreateDefaultListOutViewModel(Lun25Configuration.OutsCountConst);
        }

        protected virtual  void CreateDefaultListOutViewModel(int count)
        {
            Outs = new List<OutViewModel>();
            for (int i = 0; i < count; i++)
            {
                OutViewModel model = new OutViewModel(_model, i);
                model.EventTypeChanged += OnTypeChanged;

                Outs.Add(model);
            }
        }

        private void OnTypeChanged(object sender, GenericEventArgs<int> e)
        {
            // Only the status image and refresh are updated, not the list.
            base.Update();
        }

        public override void Update()
        {
            CalculateOutsCount();
            foreach (var o in Outs)
            {
                // Writes back the value just read; with the one-based getter and minus-one setter
                // the stored zone is unchanged, e.g. stored 3 reads 4 and stores 3 again.
                o.Zone = o.Zone;
            }
            UpdateBinding(this);
            base.Update();
        }
    }
}
