/*
 * Members run in order from Micro10 at 0 to Sec5 at 8.
 */
namespace UTTools
{
	public enum UTUpdate
	{
		Micro10,
		Micro50,
		Micro100,
		Micro200,
		Micro300,
		Micro400,
		Micro500,
		Sec1,
		Sec5
	}
}
