/*
 * Lists the LandXML data categories; with no explicit values they are numbered 0 to 3 in
 * declaration order.
 */
namespace PelsaTia
{
	public enum LandXMLDataType
	{
		Point,
		Surface,
		Alignment,
		Parcel
	}
}
