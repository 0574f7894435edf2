/*
 * Chooses how LandXML data is read: all of it into one table, all of it into separate tables, or
 * only a selection.
 */
namespace PelsaTia
{
	public enum LandXMLReadMode
	{
		/// <summary>
		/// The explicit values fix each mode's number, so reordering the members does not change
		/// them.
		/// </summary>
		ReadAllCreateOneTable = 0,
		ReadAllCreateSeperateTables = 1,
		ReadSelectedOnly = 2
	}
}
