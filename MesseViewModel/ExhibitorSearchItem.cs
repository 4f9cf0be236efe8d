/*
 * A flat copy of an exhibitor's Id, Name and Index taken at construction; later changes to the
 * exhibitor do not show here.
 */
using System;
using valbezo.Model;

namespace Messe.ViewModel
{
	public class ExhibitorSearchItem
	{
    public ExhibitorSearchItem(Exhibitor exhibitor)
		{      
			Id = exhibitor.Id;
			Name = exhibitor.Name;
			Index = exhibitor.Index;
		}

    public int Id
    {
      get;
      set;
    }

    public string Name
    {
      get;
      set;
    }

    public int Index
    {
      get;
      set;
    }
  }
}
