/*
 * Holds the search items of one group, tagged with an initial that only the constructor sets.
 */
using System.Collections.ObjectModel;

namespace Messe.ViewModel
{
	public class ExhibitorSearchGroup : ObservableCollection<ExhibitorSearchItem>
	{
    string _firstInitial;
    public ExhibitorSearchGroup (string firstInitial)
		{
      FirstInitial = firstInitial;
		}
		
		public string FirstInitial
		{
      get { return _firstInitial; }
			private set
			{
        _firstInitial = value;
			}
		}
	}
}
