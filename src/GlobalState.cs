/*
 * Holds one static Hashtable of values shared across the program.
 */
using System.Collections;

internal class GlobalState
{
	internal static Hashtable SharedValues;
}
