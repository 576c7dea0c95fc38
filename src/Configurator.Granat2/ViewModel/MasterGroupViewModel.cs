/*
 * Exposes one master group of a configuration model to the view, identified by a group byte, with
 * fixed enable flags and a change flag derived from comparing them.
 */
using NorbeRex.Granat2.Model;

namespace NorbeRex.Granat2.ViewModel
{
	public class MasterGroupViewModel : DecoratorViewModelBase
	{
		public int Number
		{
			get;
			set;
		}
	    private readonly byte _group;

		public MasterGroupViewModel(BaseGranat2ConfigurationProxy model, byte group) : base(model)
		{
		    _group = group;
		}

		public bool OriginalEnabled
		{
			get
			{
				return false;
			}
		} 

		public bool IsChangedEnabled
		{
			get
			{
				// Both getters return false, so this evaluates to false.
				return !Enabled.Equals(OriginalEnabled);
			}
		}

		public bool Enabled
		{
			get
			{
				return false;
			}

			set
			{
				// The assigned value is not stored; listeners are only told to re-read
				// IsChangedEnabled.
				OnPropertyChanged("IsChangedEnabled");
			}
		} 

		public bool NotUsed
		{
			get
			{
				return false;
			}
		} 

		public override void Update()
		{
			UpdateBinding(this);
		
		}
	}
}
