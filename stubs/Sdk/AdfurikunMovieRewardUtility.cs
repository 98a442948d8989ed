// Stand-in for the Adfurikun reward-video ad SDK: a video is always ready, and playing one tells the
// registered object that it started and was watched to the end.
using System.Collections;
using UnityEngine;

public class AdfurikunMovieRewardUtility
{
	public enum ADF_MovieStatus { PrepareSuccess, StartPlaying, FinishedPlaying, FailedPlaying, AdClose }

	public static AdfurikunMovieRewardUtility instance = new AdfurikunMovieRewardUtility();

	static GameObject movieRewardSrcObject;

	public bool isPreparedMovieReward()
	{
		return true;
	}

	/// <summary>The object whose MovieRewardCallback hears about playback.</summary>
	public void setMovieRewardSrcObject(GameObject obj)
	{
		movieRewardSrcObject = obj;
	}

	/// <summary>Plays a video to the end: sends StartPlaying, then FinishedPlaying.</summary>
	public void playMovieReward()
	{
		Debug.Log("Reward video shown and watched to the end");
		Send(ADF_MovieStatus.StartPlaying);
		Send(ADF_MovieStatus.FinishedPlaying);
	}

	/// <summary>MovieRewardCallback receives [status as int, ad network name, zone id].</summary>
	static void Send(ADF_MovieStatus status)
	{
		if (movieRewardSrcObject == null) return;
		movieRewardSrcObject.SendMessage("MovieRewardCallback", new ArrayList { (int)status, "local", "0" });
	}
}
