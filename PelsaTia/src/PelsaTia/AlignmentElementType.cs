/*
 * Lists the element kinds an alignment is built from; with no explicit values they are numbered 0
 * to 3 in declaration order.
 */
namespace PelsaTia
{
	public enum AlignmentElementType
	{
		Line,
		Curve,
		SpiralClothoid,
		Spiral
	}
}
