/*
 * Holds an attack's numeric settings and its text. The numbers can be read as one packed array and
 * the text as a three-string array.
 */
using UnityEngine;


public class attackpower : MonoBehaviour
{
	public int iattacktemplate;
	public int iattackturnspecial;
	public int iprimarydmg;
	public int isecondarydmg;
	public int ibane;
	public int iroutine;
	public int izone;
	public int iboosterNOTUSED;
	public int itype;
	public int imove;
	public int ibane2;
	public int iboon;
	public int itargetsyntax;
	public int ibanefactor;
	public int[] iattackvalues = new int[14];
	private string sname; 
	public string sshortdesc;
	public string sflavquote;
	private string[] sattackstrings = new string[3];
	/// <summary>
	/// Copies the fourteen fields into fixed slots, from index 0 for iattacktemplate to index 13
	/// for ibanefactor. It returns the same field array every time, so a caller keeping a reference
	/// sees the values written by later calls.
	/// </summary>
	public int[] iattackstate()
	{
		iattackvalues[0] = iattacktemplate;
		iattackvalues [1] = iattackturnspecial;
		iattackvalues[2] = iprimarydmg;
		iattackvalues[3] = isecondarydmg;
		iattackvalues[4] = ibane;
		iattackvalues[5] = iroutine;
		iattackvalues[6] = izone;
		iattackvalues[7] = iboosterNOTUSED;
		iattackvalues[8] = itype;
		iattackvalues[9] = imove;
		iattackvalues [10] = ibane2;
		iattackvalues [11] = iboon;
		iattackvalues [12] = itargetsyntax;
		iattackvalues [13] = ibanefactor;
		return iattackvalues;
	}
	public string[] sattackwords()
	{
		// The name comes from the GameObject's name each time, so renaming the object changes slot
		// 0.
		sname = gameObject.name;
		sattackstrings [0] = sname;
		sattackstrings [1] = sshortdesc;
		sattackstrings [2] = sflavquote;

		return sattackstrings;
	}

}
