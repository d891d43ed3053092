/*
 * Three members: Stack 0, Merge 1 and Break 2. Stack is the default value.
 */
namespace UTTools
{
	public enum Superposition
	{
		Stack,
		Merge,
        Break
	}
}
