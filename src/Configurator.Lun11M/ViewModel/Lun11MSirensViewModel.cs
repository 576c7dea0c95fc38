/*
 * Rebuilds the Lun11M siren list. Built-in siren 0 comes first, followed by one siren per enabled
 * extender whose two-bit type resolves to the Lun11H label.
 */
using System.Collections.Generic;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.Model.Enums;
using NorbeRex.Lun11.ViewModel;
using NorbeRex.Lun11M.Model;
using NorbeRex.Lun11M.Properties;
using Languages;
namespace NorbeRex.Lun11M.ViewModel
{
    public class Lun11MSirensViewModel : SirensViewModel
    {
        public Lun11MSirensViewModel(BaseLun11ConfigurationProxy model): base(model){}


        private Lun11ConfigurationProxy Lun11ConfigurationProxy
        {
            get { return _model as Lun11ConfigurationProxy; }
        }

        protected override void CalculateSirensCount()
        {
            Sirens = new List<SirenViewModel>(){new Lun11MSirenViewModel(_model,0)};
            for (var i = 1; i <= Properties.Resources.MaxExtenders; ++i)
            {
                var j = i;
                // Extender i counts from 1 and is enabled when bit i - 1 of EnableExtender is set.
                if ((Lun11ConfigurationProxy.Configuration.EnableExtender & 1 << i - 1) > 0)
                {
                    // ExtendersType packs two bits per extender. For i = 3 the shift is 4, so bits
                    // 4 and 5, masked with 3, give the type.
                    var type = ((Lun11MConfiguration)Lun11ConfigurationProxy.Configuration).ExtendersType >> (i - 1) * 2; 

                    type &=3;
                    string eType;

                    // A type code missing from ExtenderTypes is treated as Lun11H, so that
                    // extender still gets a siren. The choice is made by comparing label strings.
                    if (!Lun11MExtenderViewModel.ExtenderTypes.TryGetValue((ExtenderType)type, out eType))
                        eType = Language.ExtenderType_Lun11H;

                    if (eType == Language.ExtenderType_Lun11H)
                    {
                         Sirens.Add(new Lun11MSirenViewModel(_model, j));
                    }
                    else
                    {
                         Sirens.Remove(new Lun11MSirenViewModel(_model, j));
                    }
                }
                else
                {
                    Sirens.Remove(new Lun11MSirenViewModel(_model, j));
                }
            }
        }
    }
}
