using UnityEngine;
using System;
using System.Linq;

/// <summary>
/// T is the derived class itself, which must have a public parameterless constructor.
/// </summary>
public abstract class ISaveGameInterface<T> where T : ISaveGameInterface<T>, new()
{
    // dervied classes must convert their fields into a Hashtable
    protected abstract void Save(System.Collections.Hashtable hash);

    // dervied classes must convert a Hashtable to fields
    protected abstract void Load(System.Collections.Hashtable hash);

    // dervied classes must convert a Hashtable to fields, merging the data into existing fields where required
    protected abstract bool Merge(System.Collections.Hashtable hash); 

	private System.Collections.Hashtable hashtable = new System.Collections.Hashtable();

	public System.Collections.Hashtable ToHashtable() 
	{
		if (hashtable == null)
		{
			hashtable = new System.Collections.Hashtable();
		}
		// Save writes into the same cached table each time, so keys loaded earlier that Save
		// doesn't set are kept.
		Save(hashtable);
		return hashtable;
	}

	public void FromHashtable( System.Collections.Hashtable hash )
	{
		if( hash == null )
			return;

		// Keeps the caller's table itself, so later ToHashtable calls write into it.
		hashtable = hash;
		Load(hashtable);
	}

    public bool MergeHashtable(System.Collections.Hashtable hash)
    {
        // With nothing loaded yet, this does a full load and returns false. Otherwise it returns
        // Merge's result.
        if (this.hashtable == null || this.hashtable.Count <= 0)
        {
            FromHashtable(hash);
            return false;
        }

        if (hash != null)
        {
            return Merge(hash);
        }
        return false;
    }
}
