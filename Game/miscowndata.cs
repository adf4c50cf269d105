using System;

/// <summary>
/// One row of the player's weapons or items: which data entry, how many (or the loaded rounds), the
/// four forge levels, and the sort key (0 for a material, else a cashable item).
/// </summary>
[Serializable]
public class miscowndata : IComparable<miscowndata> {
	public int dataindex;
	public int num;
	public int lv_fire;
	public int lv_speed;
	public int lv_mag;
	public int lv_reload;
	public int sortkey;

	/// <summary>
	/// Materials first, then by data index.
	/// </summary>
	public int CompareTo(miscowndata other) {
		if (sortkey != other.sortkey) {
			return sortkey.CompareTo(other.sortkey);
		}
		return dataindex.CompareTo(other.dataindex);
	}
}
