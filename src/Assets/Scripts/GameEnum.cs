/*
 * Integer codes for the two bet and result kinds, odd and even.
 */
using UnityEngine;

[System.Serializable]
public class BET_TYPE
{	
	public const int ODD_TYPE 	= 1;
	public const int EVEN_TYPE 	= 2;
}
