/*
 * Holds ten-slot arrays of variable names, values, flags and sequences, plus static counterparts
 * shared by all instances. Nothing here fills or reads them.
 */
using UnityEngine;

public class variabledeets : MonoBehaviour {

	public static int istaticvariablecount = 0;
	public int ivariablecount;
	public string[] svariablenamess = new string[10];
	public static string[] sstaticvariablenamess = new string[10];
	
	public int[] ivariablevals = new int[10];
	public static int[] istaticvariablevals = new int[10];
	
	
	public bool[] bvariablebools = new bool[10];
	public static bool[] bstaticvariablebools = new bool[10];
	
	public int[] isequences = new int[10];

}
