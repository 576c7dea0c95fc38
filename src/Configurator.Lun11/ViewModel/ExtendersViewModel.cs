/*
 * Builds one extender view model for each possible extender over the shared model, and provides a
 * lookup from extender type to its display text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Documents;
using NorbeRex.Lun11.Model;
using NorbeRex.Lun11.Model.Consts;
using NorbeRex.Lun11.Model.Enums;

namespace NorbeRex.Lun11.ViewModel
{
    public class ExtendersViewModel : Lun11ViewModelBase
    {
        public static readonly Dictionary<ExtenderType, string> ExtenderTypes = new Dictionary<ExtenderType, string>
        {
            {ExtenderType.N, Languages.Language.ExtenderType_Lun11H }, 
            {ExtenderType.E, Languages.Language.ExtenderType_Lun11E }
        };

        public ExtendersViewModel(BaseLun11ConfigurationProxy model) : base(model)
        {
            // Indices run from 0 to MaxExtenders - 1, and each ExtenderViewModel gets the same
            // model plus its own index.
            Extenders = Enumerable.Range(0, Lun11Consts.MaxExtenders).Select(i => new ExtenderViewModel(model, i)).ToList();
        }

        public List<ExtenderViewModel> Extenders { get; set; }
    }
}
