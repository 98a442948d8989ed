// Stand-in for the Partytrack install-tracking SDK: prints the session start it would have sent.
using UnityEngine;

public static class Partytrack
{
	public static void start()
	{
		Debug.Log("Partytrack: session start");
	}
}
